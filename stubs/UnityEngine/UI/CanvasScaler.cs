// Stand-in for the engine's UI: UnityEngine.UI.CanvasScaler, how a canvas scales to the screen.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Sets the scale factor of the root canvas beside it, when enabled and each frame, from the
    /// screen size and these settings.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1,
            ConstantPhysicalSize = 2
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2
        }

        private ScaleMode mUiScaleMode = ScaleMode.ConstantPixelSize;

        private Vector2 mReferenceResolution = new Vector2(800f, 600f);

        private ScreenMatchMode mScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;

        private float mMatchWidthOrHeight;

        private float mReferencePixelsPerUnit = 100f;

        public ScaleMode uiScaleMode
        {
            get { return mUiScaleMode; }
            set { mUiScaleMode = value; }
        }

        public Vector2 referenceResolution
        {
            get { return mReferenceResolution; }
            set { mReferenceResolution = value; }
        }

        public ScreenMatchMode screenMatchMode
        {
            get { return mScreenMatchMode; }
            set { mScreenMatchMode = value; }
        }

        /// <summary>0 matches the width, 1 the height.</summary>
        public float matchWidthOrHeight
        {
            get { return mMatchWidthOrHeight; }
            set { mMatchWidthOrHeight = Mathf.Clamp01(value); }
        }

        public float referencePixelsPerUnit
        {
            get { return mReferencePixelsPerUnit; }
            set { mReferencePixelsPerUnit = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Handle();
        }

        private void Update()
        {
            Handle();
        }

        /// <summary>Only a root screen-space canvas takes a scale from its scaler.</summary>
        private void Handle()
        {
            Canvas canvas = GetComponent<Canvas>();
            bool nested = transform.parent != null && transform.parent.GetComponentInParent<Canvas>() != null;
            if (canvas == null || nested || canvas.renderMode == RenderMode.WorldSpace)
            {
                return;
            }
            float scale = ScaleFactor();
            if (canvas.scaleFactor != scale)
            {
                canvas.scaleFactor = scale;
            }
        }

        /// <summary>
        /// Canvas units to screen pixels. With the screen size, weighs the width and height ratios
        /// on a log scale by matchWidthOrHeight (or takes the smaller/larger ratio).
        /// </summary>
        private float ScaleFactor()
        {
            if (mUiScaleMode != ScaleMode.ScaleWithScreenSize)
            {
                return 1f;
            }
            float width = Screen.width / mReferenceResolution.x;
            float height = Screen.height / mReferenceResolution.y;
            switch (mScreenMatchMode)
            {
                case ScreenMatchMode.Expand:
                    return Mathf.Min(width, height);
                case ScreenMatchMode.Shrink:
                    return Mathf.Max(width, height);
                default:
                    float log = Mathf.Lerp(Mathf.Log(width, 2f), Mathf.Log(height, 2f), mMatchWidthOrHeight);
                    return Mathf.Pow(2f, log);
            }
        }
    }
}
