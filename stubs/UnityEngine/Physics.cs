// Stand-in for Unity's Physics raycasts, the colliders (BoxCollider is the one kind the game uses), RaycastHit and LayerMask: rays are tested against the colliders' boxes in world space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the collider and the distance are carried here, unlike Unity's RaycastHit, which also
    /// gives the hit point, normal, transform and more.
    /// </summary>
    public struct RaycastHit
    {
        Collider m_Collider;
        public float distance;

        internal RaycastHit(Collider c, float distance) { m_Collider = c; this.distance = distance; }
        public Collider collider { get { return m_Collider; } }
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Only the built-in layer names resolve here, so any other name gives -1, whereas Unity
        /// also resolves the user layers named in the project's tag settings.
        /// </summary>
        public static int NameToLayer(string name)
        {
            for (int i = 0; i < builtIn.Length; i++) if (builtIn[i] != "" && builtIn[i] == name) return i;
            return -1;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }

        // The nearest hit among enabled colliders on active objects whose layer is in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit h in RaycastAll(ray, maxDistance, layerMask))
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude < 1e-12f) return hits.ToArray();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.isActiveAndEnabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit h;
                if (c.Raycast(ray, out h, maxDistance)) hits.Add(h);
            }
            return hits.ToArray();
        }
    }

    public class Collider : Behaviour
    {
        // The collider's local-to-world matrix (position, rotation and scale through the parents).
        internal Matrix4x4 LocalToWorld
        {
            get
            {
                Matrix4x4 m = Matrix4x4.identity;
                for (Transform t = transform; t != null; t = t.parent)
                    m = Matrix4x4.TRS(t.localPosition, t.localRotation, t.localScale) * m;
                return m;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float d;
            if (!isActiveAndEnabled || !Intersect(ray, out d) || d > maxDistance) return false;
            hitInfo = new RaycastHit(this, d);
            return true;
        }

        internal virtual bool Intersect(Ray ray, out float distance) { distance = 0f; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // The ray goes into the box's local space, where the box is axis-aligned; the ray parameter stays in world units.
        internal override bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            Matrix4x4 inv = LocalToWorld.inverse;
            Vector3 o = inv.MultiplyPoint3x4(ray.origin), d = inv.MultiplyVector(ray.direction);
            Vector3 mn = center - size * 0.5f, mx = center + size * 0.5f;
            // Because tmin starts at 0, a ray whose origin lies inside the box hits it at distance
            // 0 here, whereas Unity's raycasts do not report a collider that contains the origin.
            float tmin = 0f, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < mn[i] || o[i] > mx[i]) return false;
                    continue;
                }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) tmin = t1;
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }
}
