// Stand-in for the engine's UI: UnityEngine.UI.ScrollRect, a view that scrolls its content.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// The normalized positions place the content inside the view as the engine does: 0 shows the
    /// content's left (bottom) edge, 1 its right (top) edge; setting one moves content.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType
        {
            Unrestricted = 0,
            Elastic = 1,
            Clamped = 2
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private RectTransform mContent;

        private ScrollRectEvent mOnValueChanged = new ScrollRectEvent();

        private Vector2 mPrevPosition;

        private RectTransform mViewport;

        private bool mHorizontal = true;

        private bool mVertical = true;

        private MovementType mMovementType = MovementType.Elastic;

        public RectTransform content
        {
            get { return mContent; }
            set { mContent = value; }
        }

        /// <summary>The area the content shows through; the ScrollRect's own rect when unset.</summary>
        public RectTransform viewport
        {
            get { return mViewport; }
            set { mViewport = value; }
        }

        /// <summary>Raised in LateUpdate, with normalizedPosition, when the position changed since the last frame.</summary>
        public ScrollRectEvent onValueChanged
        {
            get { return mOnValueChanged; }
            set { mOnValueChanged = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
        }

        public bool horizontal
        {
            get { return mHorizontal; }
            set { mHorizontal = value; }
        }

        public bool vertical
        {
            get { return mVertical; }
            set { mVertical = value; }
        }

        public MovementType movementType
        {
            get { return mMovementType; }
            set { mMovementType = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        /// <summary>
        /// Stops the content's inertia. Only a drag gives the content speed, and no pointer drags
        /// it here, so it is always still.
        /// </summary>
        public void StopMovement()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            mPrevPosition = normalizedPosition;
        }

        /// <summary>As in the engine, the position is compared once a frame, after the content moved.</summary>
        protected virtual void LateUpdate()
        {
            Vector2 position = normalizedPosition;
            if (position != mPrevPosition)
            {
                mPrevPosition = position;
                mOnValueChanged.Invoke(position);
            }
        }

        private RectTransform ViewRect
        {
            get { return mViewport != null ? mViewport : transform as RectTransform; }
        }

        /// <summary>
        /// The content's and the view's lower edge and size along an axis, in the view's space.
        /// Content smaller than the view counts as view-sized, grown around its pivot, as the
        /// engine does.
        /// </summary>
        private bool GetBounds(int axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize)
        {
            contentMin = contentSize = viewMin = viewSize = 0f;
            RectTransform view = ViewRect;
            if (mContent == null || view == null)
            {
                return false;
            }
            Rect contentRect = mContent.rect;
            Vector3 min = view.InverseTransformPoint(mContent.TransformPoint(new Vector3(contentRect.xMin, contentRect.yMin, 0f)));
            Vector3 max = view.InverseTransformPoint(mContent.TransformPoint(new Vector3(contentRect.xMax, contentRect.yMax, 0f)));
            Rect viewRect = view.rect;
            contentMin = axis == 0 ? Mathf.Min(min.x, max.x) : Mathf.Min(min.y, max.y);
            contentSize = axis == 0 ? Mathf.Abs(max.x - min.x) : Mathf.Abs(max.y - min.y);
            viewMin = axis == 0 ? viewRect.xMin : viewRect.yMin;
            viewSize = axis == 0 ? viewRect.width : viewRect.height;
            if (contentSize < viewSize)
            {
                float pivot = axis == 0 ? mContent.pivot.x : mContent.pivot.y;
                float centre = contentMin + contentSize * 0.5f - (viewSize - contentSize) * (pivot - 0.5f);
                contentSize = viewSize;
                contentMin = centre - viewSize * 0.5f;
            }
            return true;
        }

        private float GetNormalizedPosition(int axis)
        {
            float contentMin, contentSize, viewMin, viewSize;
            if (!GetBounds(axis, out contentMin, out contentSize, out viewMin, out viewSize))
            {
                return 0f;
            }
            if (contentSize <= viewSize || Mathf.Approximately(contentSize, viewSize))
            {
                return viewMin > contentMin ? 1f : 0f;
            }
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            float contentMin, contentSize, viewMin, viewSize;
            if (!GetBounds(axis, out contentMin, out contentSize, out viewMin, out viewSize))
            {
                return;
            }
            float hidden = contentSize - viewSize;
            float offset = (viewMin - value * hidden) - contentMin;
            if (Mathf.Abs(offset) <= 0.01f)
            {
                return;
            }
            Vector3 position = mContent.localPosition;
            if (axis == 0)
            {
                position.x += offset;
            }
            else
            {
                position.y += offset;
            }
            mContent.localPosition = position;
        }
    }
}
