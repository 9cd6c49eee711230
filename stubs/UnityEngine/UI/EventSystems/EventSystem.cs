// Stand-in for the engine's UI: UnityEngine.EventSystems.EventSystem, the scene's selection and pointer raycasts.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> mSystems = new List<EventSystem>();

        private GameObject mCurrentSelected;

        private int mDragThreshold = 10;

        /// <summary>
        /// The first enabled event system.
        /// </summary>
        public static EventSystem current
        {
            get { return mSystems.Count > 0 ? mSystems[0] : null; }
            set
            {
                int index = mSystems.IndexOf(value);
                if (index >= 0)
                {
                    mSystems.RemoveAt(index);
                    mSystems.Insert(0, value);
                }
            }
        }

        /// <summary>
        /// Pixels a pointer moves before a press becomes a drag.
        /// </summary>
        public int pixelDragThreshold
        {
            get { return mDragThreshold; }
            set { mDragThreshold = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return mCurrentSelected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            mCurrentSelected = selected;
        }

        /// <summary>
        /// Whether the mouse pointer is over a UI object. The input module tracks no pointer here
        /// (Input has no mouse or touch attached), so it is over nothing.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            return false;
        }

        /// <summary>
        /// Fills raycastResults with the UI objects under eventData.position, topmost first.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            UnityEngine.UI.GraphicRaycaster.RaycastAll(eventData, raycastResults);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            mSystems.Add(this);
        }

        protected override void OnDisable()
        {
            mSystems.Remove(this);
            base.OnDisable();
        }
    }
}
