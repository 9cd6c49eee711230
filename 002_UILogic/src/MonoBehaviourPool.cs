/*
 * Keeps a stack of inactive copies that are handed out by GetObject and taken back by PoolObject.
 * The constructor makes count copies up front. When the stack is empty, GetObject builds another
 * copy, so the pool grows but never shrinks. Copies are put under mParent both when they are made
 * and when they are returned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ResourceManagement
{
    /// <summary>
    /// Keeps components of type T on copies of a template under one parent; count copies are made
    /// at once. GetObject shows a copy (DoReset for an IRecycled), PoolObject hides it again
    /// (DoClear).
    /// </summary>
    public class MonoBehaviourPool<T> where T : Component
    {
        private Transform mParent;
        private GameObject mTemplate;
        private Vector3 mPosition;
        private Quaternion mRotation;
        private Stack<T> mPool = new Stack<T>();

        public MonoBehaviourPool(Transform parent, int count, GameObject template)
            : this(parent, count, template, Vector3.zero, Quaternion.identity)
        {
        }

        public MonoBehaviourPool(Transform parent, int count, GameObject template, Vector3 position, Quaternion rotation)
        {
            mParent = parent;
            mTemplate = template;
            mPosition = position;
            mRotation = rotation;
            for (int i = 0; i < count; i++)
            {
                // With a count of 0 nothing is made ahead, and the first GetObject builds a copy.
                T obj = Create();
                obj.gameObject.SetActive(false);
                mPool.Push(obj);
            }
        }

        private T Create()
        {
            GameObject go = Object.Instantiate(mTemplate, mPosition, mRotation);
            // Passing false keeps the local values equal to the old world values, so mPosition and
            // mRotation end up as offsets from mParent.
            go.transform.SetParent(mParent, false);
            T obj = go.GetComponent<T>();
            if (obj == null)
            {
                // A template that has no T gets one added, so the result always has the component.
                obj = go.AddComponent<T>();
            }
            return obj;
        }

        public T GetObject()
        {
            T obj = null;
            // Popped entries that compare equal to null are dropped rather than returned.
            while (obj == null && mPool.Count > 0)
            {
                obj = mPool.Pop();
            }
            if (obj == null)
            {
                obj = Create();
            }
            obj.gameObject.SetActive(true);
            IRecycled recycled = obj as IRecycled;
            if (recycled != null)
            {
                // The reset runs after activation, so it works on an active object.
                recycled.DoReset();
            }
            return obj;
        }

        public void PoolObject(T obj)
        {
            if (obj == null)
            {
                return;
            }
            IRecycled recycled = obj as IRecycled;
            if (recycled != null)
            {
                recycled.DoClear();
            }
            obj.gameObject.SetActive(false);
            obj.transform.SetParent(mParent, false);
            // Returning the same object twice puts it on the stack twice, and two later GetObject
            // calls then hand out the same component.
            mPool.Push(obj);
        }
    }
}
