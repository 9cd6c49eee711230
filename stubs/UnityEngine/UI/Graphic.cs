// Stand-in for the engine's UI: UnityEngine.UI.Graphic, the base of every UI element that would draw.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds colour, material and whether pointer raycasts hit it; nothing is drawn. The enabled
    /// graphics are kept so the event system can find the ones under a point.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static readonly List<Graphic> mActiveGraphics = new List<Graphic>();

        private Color mColor = Color.white;

        private bool mRaycastTarget = true;

        private Material mMaterial;

        /// <summary>The graphics enabled now, in the order they were enabled.</summary>
        internal static List<Graphic> ActiveGraphics
        {
            get { return mActiveGraphics; }
        }

        public virtual Color color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public virtual bool raycastTarget
        {
            get { return mRaycastTarget; }
            set { mRaycastTarget = value; }
        }

        public virtual Material material
        {
            get { return mMaterial; }
            set { mMaterial = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>
        /// Where the engine fills the element's mesh when it rebuilds it. Nothing is drawn here, so
        /// nothing rebuilds; a plain graphic leaves the helper empty.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!mActiveGraphics.Contains(this))
            {
                mActiveGraphics.Add(this);
            }
        }

        protected override void OnDisable()
        {
            mActiveGraphics.Remove(this);
            base.OnDisable();
        }
    }
}
