using System.Collections.Generic;
using UnityEngine;

namespace ResourceManagement
{
    /// <summary>
    /// Keeps copies of a sample object under one parent: New shows a stored copy or makes one at
    /// the pool's position and rotation, Store hides one for reuse.
    /// </summary>
    public class GameObjectPool
    {
        private GameObject mSample;
        private Vector3 mPosition;
        private Quaternion mRotation;
        private Transform mParent;
        private Stack<GameObject> mPool = new Stack<GameObject>();

        public GameObjectPool(GameObject sample, Vector3 position, Quaternion rotation, Transform parent)
        {
            mSample = sample;
            mPosition = position;
            mRotation = rotation;
            mParent = parent;
        }

        public GameObject New()
        {
            GameObject obj = null;
            while (obj == null && mPool.Count > 0)
            {
                obj = mPool.Pop();
            }
            if (obj == null)
            {
                obj = Object.Instantiate(mSample, mPosition, mRotation);
                obj.transform.SetParent(mParent, false);
            }
            obj.SetActive(true);
            return obj;
        }

        public void Store(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            obj.SetActive(false);
            obj.transform.SetParent(mParent, false);
            mPool.Push(obj);
        }
    }
}
