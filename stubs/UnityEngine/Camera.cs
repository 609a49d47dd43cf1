// Stand-in for Unity's Camera: projection settings and the screen/world conversions by the camera's pose and field of view; draws nothing.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public bool allowHDR;
        public RenderTexture targetTexture;
        [SerializeField] float m_Aspect = -1f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height); } }
        float PixelX { get { return targetTexture != null ? 0f : Screen.width * rect.x; } }
        float PixelY { get { return targetTexture != null ? 0f : Screen.height * rect.y; } }

        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
            set { m_Aspect = value; }
        }

        /// <summary>
        /// UsePlayerSettings always resolves to Forward in this stub; Unity gives the path that the
        /// player settings and the hardware actually yield.
        /// </summary>
        public RenderingPath actualRenderingPath { get { return renderingPath == RenderingPath.UsePlayerSettings ? RenderingPath.Forward : renderingPath; } }

        // Camera space looks down -z (right-handed), as Unity's matrices do.
        public Matrix4x4 cameraToWorldMatrix { get { return Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one) * Matrix4x4.Scale(new Vector3(1f, 1f, -1f)); } }

        // Half extents of the view at distance d in front of the camera.
        Vector2 HalfSize(float d)
        {
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * d;
            return new Vector2(h * aspect, h);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3((p.x - PixelX) / pixelWidth, (p.y - PixelY) / pixelHeight, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(PixelX + p.x * pixelWidth, PixelY + p.y * pixelHeight, p.z); }

        // Viewport (0..1, z = distance along the view direction) to world.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 half = HalfSize(v.z);
            Vector3 local = new Vector3((v.x * 2f - 1f) * half.x, (v.y * 2f - 1f) * half.y, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 half = HalfSize(local.z);
            if (half.x == 0f || half.y == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3((local.x / half.x + 1f) * 0.5f, (local.y / half.y + 1f) * 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }

        // Copies the other camera's settings, pose and layer.
        public void CopyFrom(Camera other)
        {
            if (other == null) return;
            foreach (var f in Object.SerializedFields(typeof(Camera)))
                if (f.DeclaringType == typeof(Camera)) f.SetValue(this, f.GetValue(other));
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }

        /// <summary>
        /// Both do nothing in this stub: no buffers are bound and nothing renders, whereas Unity
        /// sets the camera's render targets and renders it with the replacement shader.
        /// </summary>
        public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer) { }
        public void RenderWithShader(Shader shader, string replacementTag) { }
    }
}
