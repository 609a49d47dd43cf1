/*
 * Blurs the camera image with a hexagonal pattern whose six sample offsets rotate over time, using
 * two passes through a texture scaled to a fixed reference height. The blur step comes from an
 * animation curve evaluated at BackgroundBlurFactor, and the pattern turns by Time.time times
 * BokehRotateSpeed. Enabling the component adds the depth texture flag to the camera, and
 * disabling it clears that flag again.
 */
using UnityEngine;

namespace SporeImageEffects
{
    [ExecuteInEditMode]
    public class LayeredDepthOfFiled : PostEffectsBase
    {
        /// <summary>
        /// Height of the intermediate texture; the width follows the source aspect, so any screen
        /// size is blurred at this reference scale.
        /// </summary>
        public int ReferencedBufferHeight = 540;
        public AnimationCurve BackgroundBlurCurve =
            new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
        public float BokehRotateSpeed = 0.73f;
        [Range(0f, 3f)] public float BokehIntensity = 1.7f;
        /// <summary>
        /// Six points at radius 0.5, 60 degrees apart; for example 0.43301272² + 0.25² = 0.25.
        /// </summary>
        private Vector4[] hexData = new Vector4[]
        {
            new Vector4(0f, 0.5f, 0f, 0f),
            new Vector4(-0.43301272f, 0.25f, 0f, 0f),
            new Vector4(-0.43301272f, -0.25f, 0f, 0f),
            new Vector4(0f, -0.5f, 0f, 0f),
            new Vector4(0.43301272f, -0.25f, 0f, 0f),
            new Vector4(0.43301272f, 0.25f, 0f, 0f)
        };
        private Vector4 offsets = new Vector4(
            0.0037448881f,
            0.006657578f,
            0.0f, 1.7f);

        public Material BackgroundQuad;
        [Range(0f, 0.8f)] public float BackgroundBlurFactor;

        public Shader DOFSHader;

        private Camera _mainCam;
        public Camera MainCam
        {
            get
            {
                if (_mainCam == null)
                {
                    _mainCam = GetComponent<Camera>();
                }

                return _mainCam;
            }
        }

        private void OnEnable()
        {
            MainCam.depthTextureMode |= DepthTextureMode.Depth;
            SetupShaders();
        }

        private void OnDisable()
        {
            MainCam.depthTextureMode &= ~DepthTextureMode.Depth;
        }

        private void SetupShaders()
        {
            if (!DOFSHader)
            {
                DOFSHader = Shader.Find("Hidden/HexBlur");
            }
        }

        /// <summary>
        /// Builds a material from DOFSHader only when none is assigned, so a material set in the
        /// inspector is kept as it is.
        /// </summary>
        public override bool CheckResources()
        {
            CheckSupport(false);
            
            if (BackgroundQuad == null)
            {
                BackgroundQuad = CheckShaderAndCreateMaterial(DOFSHader, BackgroundQuad);
            }

            if (!isSupported)
            {
                ReportAutoDisable();
            }

            return isSupported;
        }

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (BackgroundQuad)
            {
                // The default curve falls from 1 at factor 0 to 0 at factor 1; the 0.8 cap on the
                // factor keeps it above zero, so the divisions below stay finite.
                float blurScale = BackgroundBlurCurve.Evaluate(BackgroundBlurFactor);
                float _angle = Time.time * BokehRotateSpeed;
                // A 1920x1080 source gives aspect 1.777, target 960x540, and at factor 0 a step of
                // (1/960, 1/540).
                float _aspect = (float)source.width / (float)source.height;
                float _targetWidth = ReferencedBufferHeight * _aspect;
                float _targetHeight = ReferencedBufferHeight;
                BackgroundQuad.SetVector("blurScale",
                    new Vector4(1.0f / (_targetWidth * blurScale),
                    1.0f / (_targetHeight * blurScale), 0, BokehIntensity));
                for (int i = 1; i <= 6; i++)
                {
                    BackgroundQuad.SetVector("dofScatter" + i, RotateByAngle(hexData[i - 1], _angle));
                }
                var rtBackGround = RenderTexture.GetTemporary((int)_targetWidth,
                    (int)_targetHeight, 0, source.format);
                // The first pass uses the pattern at the current angle and writes the reduced-size
                // texture.
                Graphics.Blit(source, rtBackGround, BackgroundQuad, 0);

                for (int i = 1; i <= 6; i++)
                {
                    // The second pass uses twice the angle, so its pattern is turned away from the
                    // first pass's and the two passes don't repeat the same offsets.
                    BackgroundQuad.SetVector("dofScatter" + i,
                        RotateByAngle(hexData[i - 1], _angle * 2));
                }
                Graphics.Blit(rtBackGround, destination, BackgroundQuad, 0);
                RenderTexture.ReleaseTemporary(rtBackGround);
            }
        }

        /// <summary>
        /// Rotates x and y clockwise by angle radians and zeroes z and w: (0, 0.5) at π/2 becomes
        /// (0.5, 0).
        /// </summary>
        private Vector4 RotateByAngle(Vector4 origin, float angle)
        {
            return new Vector4(
                Mathf.Cos(angle) * origin.x + Mathf.Sin(angle) * origin.y,
                Mathf.Cos(angle) * origin.y - Mathf.Sin(angle) * origin.x,
                0f, 0f
                );
        }
    }
}
