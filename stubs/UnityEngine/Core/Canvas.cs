// Stand-in for the Unity engine: Canvas. A screen-space canvas's rectangle is the screen (divided by scaleFactor); a
// ScreenSpaceCamera canvas with a camera sits planeDistance in front of it, scaled to fill its view.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        private float m_ScaleFactor = 1f;
        private Camera m_WorldCamera;
        private float m_PlaneDistance = 100f;

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set
            {
                m_WorldCamera = value;
                FitScreen();
            }
        }

        public bool pixelPerfect { get; set; }

        public float planeDistance
        {
            get { return m_PlaneDistance; }
            set
            {
                m_PlaneDistance = value;
                FitScreen();
            }
        }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set
            {
                m_RenderMode = value;
                FitScreen();
            }
        }

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set
            {
                m_ScaleFactor = value <= 0f ? 1f : value;
                FitScreen();
            }
        }

        /// <summary>
        /// The rect is fitted again only when one of these setters runs; Unity drives a
        /// screen-space canvas's RectTransform continuously, so it follows a later change of screen
        /// size or a move of the camera, and this stub does not.
        /// </summary>
        private void FitScreen()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null || m_RenderMode == RenderMode.WorldSpace)
            {
                return;
            }
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width / m_ScaleFactor, Screen.height / m_ScaleFactor);
            rt.localScale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
            if (m_RenderMode == RenderMode.ScreenSpaceCamera && m_WorldCamera != null)
            {
                Transform cam = m_WorldCamera.transform;
                float height = m_WorldCamera.orthographic ? 2f * m_WorldCamera.orthographicSize : 2f * m_PlaneDistance * Mathf.Tan(m_WorldCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
                float scale = height * m_ScaleFactor / Screen.height / (rt.parent == null ? 1f : rt.parent.lossyScale.x);
                rt.position = cam.position + cam.forward * m_PlaneDistance;
                rt.rotation = cam.rotation;
                rt.localScale = new Vector3(scale, scale, scale);
            }
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }
}
