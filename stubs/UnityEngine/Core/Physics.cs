// Stand-in for the Unity engine: colliders, rays and Physics. Colliders keep their shape; RaycastAll(ray) hits the enabled
// box colliders of active objects, every other ray misses.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public sealed class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        /// <summary>Moves by motion; with no physics here nothing blocks it.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            return CollisionFlags.None;
        }
    }

    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            // Both Raycast overloads miss with an empty hit whatever colliders exist, while
            // Unity's Raycast tests every collider in the scene up to maxDistance.
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        /// <summary>The enabled box colliders of active objects that the ray enters ahead of its origin, in no order.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled)
                {
                    continue;
                }
                // The box in its object's space: the ray's points there keep the ray's distances.
                Vector3 origin = box.transform.InverseTransformPoint(ray.origin);
                Vector3 direction = box.transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float min = box.center[i] - box.size[i] * 0.5f, max = box.center[i] + box.size[i] * 0.5f;
                    if (Mathf.Approximately(direction[i], 0f))
                    {
                        near = origin[i] < min || origin[i] > max ? float.PositiveInfinity : near;
                        continue;
                    }
                    float t1 = (min - origin[i]) / direction[i], t2 = (max - origin[i]) / direction[i];
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                // A ray that starts inside a box does not hit it.
                if (near >= 0f && near <= far)
                {
                    // The hit's normal stays zero here, while Unity sets it to the surface normal
                    // at the hit point.
                    RaycastHit hit = new RaycastHit();
                    hit.point = ray.GetPoint(near);
                    hit.distance = near;
                    hit.collider = box;
                    hits.Add(hit);
                }
            }
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return new RaycastHit[0];
        }
    }
}
