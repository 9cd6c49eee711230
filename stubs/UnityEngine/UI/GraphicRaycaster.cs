// Stand-in for the engine's UI: UnityEngine.UI.GraphicRaycaster, which finds the graphics of its canvas under a screen point.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Sits on a screen-space canvas, whose rect is the screen divided by the canvas's scale
    /// factor, centred. A graphic is hit when it is enabled, a raycast target, under the canvas,
    /// and its rect holds the point.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
        private static readonly List<GraphicRaycaster> mRaycasters = new List<GraphicRaycaster>();

        private bool mIgnoreReversedGraphics = true;

        public bool ignoreReversedGraphics
        {
            get { return mIgnoreReversedGraphics; }
            set { mIgnoreReversedGraphics = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            mRaycasters.Add(this);
        }

        protected override void OnDisable()
        {
            mRaycasters.Remove(this);
            base.OnDisable();
        }

        /// <summary>Adds the hits of every enabled raycaster, topmost (drawn last) first.</summary>
        internal static void RaycastAll(PointerEventData eventData, List<RaycastResult> results)
        {
            List<Graphic> hits = new List<Graphic>();
            foreach (GraphicRaycaster raycaster in mRaycasters.ToArray())
            {
                raycaster.Raycast(eventData.position, hits);
            }
            hits.Sort((a, b) => CompareDrawOrder(b.transform, a.transform));
            foreach (Graphic graphic in hits)
            {
                RaycastResult result = new RaycastResult();
                result.gameObject = graphic.gameObject;
                result.screenPosition = eventData.position;
                results.Add(result);
            }
        }

        private void Raycast(Vector2 screenPoint, List<Graphic> hits)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || canvas.renderMode == RenderMode.WorldSpace)
            {
                return;
            }
            float scale = canvas.scaleFactor;
            Vector3 point = new Vector3((screenPoint.x - Screen.width * 0.5f) / scale, (screenPoint.y - Screen.height * 0.5f) / scale, 0f);
            foreach (Graphic graphic in Graphic.ActiveGraphics)
            {
                RectTransform rect = graphic.rectTransform;
                if (!graphic.raycastTarget || !graphic.isActiveAndEnabled || rect == null || !rect.IsChildOf(transform))
                {
                    continue;
                }
                Rect local = rect.rect;
                Vector3 min = transform.InverseTransformPoint(rect.TransformPoint(new Vector3(local.xMin, local.yMin, 0f)));
                Vector3 max = transform.InverseTransformPoint(rect.TransformPoint(new Vector3(local.xMax, local.yMax, 0f)));
                if (point.x >= Mathf.Min(min.x, max.x) && point.x <= Mathf.Max(min.x, max.x)
                    && point.y >= Mathf.Min(min.y, max.y) && point.y <= Mathf.Max(min.y, max.y))
                {
                    hits.Add(graphic);
                }
            }
        }

        /// <summary>Orders two transforms as the hierarchy draws them: parents first, then siblings in order.</summary>
        private static int CompareDrawOrder(Transform a, Transform b)
        {
            List<int> pathA = SiblingPath(a);
            List<int> pathB = SiblingPath(b);
            for (int i = 0; i < pathA.Count && i < pathB.Count; i++)
            {
                if (pathA[i] != pathB[i])
                {
                    return pathA[i].CompareTo(pathB[i]);
                }
            }
            return pathA.Count.CompareTo(pathB.Count);
        }

        private static List<int> SiblingPath(Transform t)
        {
            List<int> path = new List<int>();
            for (; t != null; t = t.parent)
            {
                path.Insert(0, t.GetSiblingIndex());
            }
            return path;
        }
    }
}
