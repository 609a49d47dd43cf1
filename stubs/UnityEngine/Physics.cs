// Stand-in for Unity's Physics raycasts, the colliders (box, sphere), RaycastHit and LayerMask: rays are tested against the colliders' shapes in world space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        Collider m_Collider;
        public Vector3 point, normal;
        public float distance;

        internal RaycastHit(Collider c, Vector3 point, Vector3 normal, float distance) { m_Collider = c; this.point = point; this.normal = normal; this.distance = distance; }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask m) { return m.m_Mask; }
        public static implicit operator LayerMask(int i) { LayerMask m = new LayerMask(); m.m_Mask = i; return m; }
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
        public const int AllLayers = -1;

        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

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
        public bool isTrigger;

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
            float d; Vector3 n;
            if (!isActiveAndEnabled || !Intersect(ray, out d, out n) || d > maxDistance) return false;
            hitInfo = new RaycastHit(this, ray.GetPoint(d), n, d);
            return true;
        }

        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal) { distance = 0f; normal = Vector3.zero; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // The ray goes into the box's local space, where the box is axis-aligned; the ray parameter stays in world units.
        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.zero;
            Matrix4x4 m = LocalToWorld, inv = m.inverse;
            Vector3 o = inv.MultiplyPoint3x4(ray.origin), d = inv.MultiplyVector(ray.direction);
            Vector3 mn = center - size * 0.5f, mx = center + size * 0.5f;
            float tmin = 0f, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < mn[i] || o[i] > mx[i]) return false;
                    continue;
                }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                float s = -1f;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            Vector3 ln = Vector3.zero;
            if (axis >= 0) ln[axis] = sign;
            normal = axis >= 0 ? inv.transpose.MultiplyVector(ln).normalized : -ray.direction;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        float WorldRadius
        {
            get
            {
                Matrix4x4 m = LocalToWorld;
                float s = Math.Max(m.MultiplyVector(Vector3.right).magnitude, Math.Max(m.MultiplyVector(Vector3.up).magnitude, m.MultiplyVector(Vector3.forward).magnitude));
                return Math.Abs(radius) * s;
            }
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.zero;
            Vector3 c = LocalToWorld.MultiplyPoint3x4(center);
            float r = WorldRadius;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
            if (q > 0f && b > 0f) return false;
            float disc = b * b - q;
            if (disc < 0f) return false;
            distance = Math.Max(0f, -b - (float)Math.Sqrt(disc));
            normal = (ray.GetPoint(distance) - c).normalized;
            return true;
        }
    }
}
