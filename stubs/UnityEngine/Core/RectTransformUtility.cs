// Stand-in for the Unity engine: RectTransformUtility, screen and rectangle conversions.
namespace UnityEngine
{
    /// <summary>
    /// Maps screen points into a rectangle's local plane; with no camera this stub takes the point
    /// at z 0, whereas Unity casts it onto the plane.
    /// </summary>
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        /// <summary>A screen point as a point in rect's local plane; false when the ray misses the plane.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (cam == null)
            {
                world = new Vector3(screenPoint.x, screenPoint.y, 0f);
            }
            else
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                Vector3 normal = rect.rotation * Vector3.back;
                float denom = Vector3.Dot(ray.direction, normal);
                if (Mathf.Approximately(denom, 0f))
                {
                    return false;
                }
                float t = Vector3.Dot(rect.position - ray.origin, normal) / denom;
                if (t < 0f)
                {
                    return false;
                }
                world = ray.GetPoint(t);
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
