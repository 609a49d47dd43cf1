/*
 * Adds a glare or bloom pass to a camera image, with an optional distortion that comes from a
 * hidden second camera. Every second frame, OnPreRender renders only the "Distort" layer with a
 * mask shader into a quarter-size texture that persists between frames. OnRenderImage shrinks the
 * source, extracts bright parts, builds four halving levels that are each blurred horizontally
 * then vertically, and mixes them into one texture with weights chosen by the resolution setting.
 * A final material then combines the source, the mixed bloom, the distortion texture and optional
 * edge smoothing into the destination. Materials are refreshed at the start of each OnRenderImage,
 * and the materials, glow camera and glow texture are torn down in OnDisable.
 */
using System;
using UnityEngine;

namespace SporeImageEffects
{
    [ImageEffectAllowedInSceneView]
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("Image Effects/ImageEffectGlare (Optimized)")]
    public class ImageEffectGlare : PostEffectsBase
    {
        /// <summary>
        /// Property IDs are looked up once so the per-frame Set calls avoid string hashing; both
        /// "coeff" entries share one ID but go to different materials.
        /// </summary>
        private static class Uniforms
        {
            internal static readonly int
                DownSample4X_OffSet = Shader.PropertyToID("OffXY"),
                Bright_Scaler = Shader.PropertyToID("_Scaler"),
                Bright_Threshhold = Shader.PropertyToID("_Threshhold"),
                GaussBulr_scaler = Shader.PropertyToID("_scaler"),
                GaussComposite_coeff = Shader.PropertyToID("coeff"),
                GlareComposition_NoiseTex = Shader.PropertyToID("_NoiseTex"),
                GlareComposition_DistortionStrength =
                    Shader.PropertyToID("DistortionStrength"),
                GlareComposition_coeff = Shader.PropertyToID("coeff"),
                GlareComposition_EdgeSharpness = Shader.PropertyToID("_EdgeSharpness"),
                GlareComposition_EdgeThreshold = Shader.PropertyToID("_EdgeThreshold"),
                GlareComposition_EdgeThresholdMin = Shader.PropertyToID("_EdgeThresholdMin"),
                GlareComposition_constrast = Shader.PropertyToID("constrast"),
                GlareComposition_exposure = Shader.PropertyToID("exposure"),
                GlareComposition_MainTex1 = Shader.PropertyToID("_MainTex1"),
                GlareComposition_DistortionTex = Shader.PropertyToID("_DistortionTex");
        }

        public enum BlurType
        {
            StandardFilter = 0,
            GuassFilter = 1
        }

        public enum GuassType
        {
            GuassFilterLQ = 0,
            GuassFilterMQ = 1
        }

        /// <summary>
        /// The code only compares against Low: Low halves the pyramid size and picks BlurMixCoeffL,
        /// and any other value takes the full-size path.
        /// </summary>
        public enum Resolution
        {
            Low = 0,
            High = 2
        }

        /// <summary>
        /// When set, the final composite takes a 1x1 transparent black texture as its main input
        /// instead of the camera image.
        /// </summary>
        public bool IsDebug = false;
        [UnityEngine.SporeSetting.Min(0f)]
        [Tooltip("阻塞值，阈值以下屏蔽，建议0.65")] public float threshold = 0.65f;
        [UnityEngine.SporeSetting.Min(0f)]
        [Tooltip("强度，建议1.06")] public float intensity = 1.06f;

        [Tooltip("用户设置质量高低")] public Resolution resolution = Resolution.High;

        [Tooltip("StandardFilter：原始简单模糊 \r\nGuassFilter:BH后期模糊")]
        public BlurType blurType = BlurType.GuassFilter;

        /// <summary>
        /// Hidden because OnRenderImage overwrites it from resolution each frame in GuassFilter
        /// mode.
        /// </summary>
        [HideInInspector] public GuassType guassType;

        [Range(0.015f, 4f)] [Tooltip("StandardFilter模式的模糊尺寸")]
        public float StandardBlurSize = 1f;

        /// <summary>
        /// Weights for the four blurred levels, _MainTex0 to _MainTex3, in the composite pass, used
        /// when resolution is not Low.
        /// </summary>
        [Tooltip("高质量：四次处理合并系数: A*x+B*y+C*z+D*w")] public Vector4 BlurMixCoeffH =
            new Vector4(0.24f, 0.24f, 0.28f, 0.225f);

        [Tooltip("低质量：四次处理合并系数: A*x+B*y+C*z+D*w")] public Vector4 BlurMixCoeffL =
            new Vector4(0.3f, 0.3f, 0.26f, 0.15f);

        [UnityEngine.SporeSetting.Min(0f)]
        [Tooltip("对比度")] public float constrast = 2.1f;
        [UnityEngine.SporeSetting.Min(0f)]
        [Tooltip("明度")] public float exposure = 13f;

        public bool FXAA = true;
        [Range(0f, 8f)] public float EdgeSharpness = 4f;
        [Range(0.01f, 1f)] public float EdgeThreshold = 0.25f;
        [Range(0.01f, 1f)] public float EdgeThresholdMin = 0.125f;

        public bool Distortion = true;
        [Range(0f, 1f)] public float DistortionStrength = 0.25f;

        public Texture NoiseTexture;

        /// <summary>
        /// Sent to the final composition shader as its "coeff" vector.
        /// </summary>
        [Tooltip("混合 Distort*x+ Bloom*y")] public Vector2 MixCoeff = new Vector2(0.25f, 0.75f);

        public Shader maskShader;
        private Material MaskMaterial = null;
        public Shader DownSample4XShader;
        private Material DownSample4XMaterial = null;
        public Shader BrightPassShader;
        private Material BrightPassMaterial = null;
        public Shader DownSampleShader;
        private Material DownSampleMaterial = null;
        public Shader SampleBlurPassFilterShader;
        private Material SampleBlurPassFilterMaterial = null;
        public Shader MultipleGaussPassFilterShader;
        private Material MultipleGaussPassFilterMaterial = null;
        public Shader MultipleGaussPassFilterMQShader;
        private Material MultipleGaussPassFilterMQMaterial = null;
        public Shader GaussCompositeShader;
        private Material GaussCompositeExMaterial = null;
        public Shader GlareCompositionShader;
        private Material GlareCompositionMaterial = null;

        /// <summary>
        /// Keeps each level's blurred texture alive between the blur loop and the composite draw,
        /// which reads all four at once.
        /// </summary>
        private RenderTexture[] RenderTextureList = new RenderTexture[k_MaxPyramidBlurLevel];

        private Camera m_GlowCamera;
        private GameObject m_GlowCameraObject;
        private Camera sceneCamera;
        private Camera SceneCamera
        {
            get
            {
                if (sceneCamera == null)
                {
                    sceneCamera = GetComponent<Camera>();
                }
                return sceneCamera;
            }
        }
        /// <summary>
        /// Safe despite calling GlowCameraObject: that getter assigns m_GlowCameraObject before it
        /// touches GlowCamera, so the two getters don't recurse.
        /// </summary>
        private Camera GlowCamera
        {
            get
            {
                if (m_GlowCamera == null)
                {
                    m_GlowCamera = GlowCameraObject.GetComponent<Camera>();
                }
                return m_GlowCamera;
            }
        }

        private GameObject GlowCameraObject
        {
            get
            {
                // Unity's object comparison also treats a destroyed object as missing, so the
                // camera object is rebuilt after OnDisable destroyed it.
                if (!m_GlowCameraObject)
                {
                    // HideAndDontSave keeps the helper out of the hierarchy and out of saved
                    // scenes, so it exists only while this component creates it.
                    m_GlowCameraObject = new GameObject("m_GlowCameraObject")
                    {
                        hideFlags = HideFlags.HideAndDontSave
                    };
                    m_GlowCameraObject.AddComponent<Camera>();
                    GlowCamera.orthographic = false;
                    // Kept disabled so it renders only when OnPreRender calls RenderWithShader,
                    // never on its own.
                    GlowCamera.enabled = false;
                    GlowCamera.renderingPath = RenderingPath.VertexLit;
                    GlowCamera.hideFlags = HideFlags.HideAndDontSave;
                }
                return m_GlowCameraObject;
            }
        }

        private RenderTexture m_GlowTexture;

        private const int k_MaxPyramidBlurLevel = 4;

        /// <summary>
        /// Called at the start of every OnRenderImage; it refreshes all nine material fields from
        /// their shaders and reports whether the effect can run.
        /// </summary>
        public override bool CheckResources()
        {
            CheckSupport(false);
            MaskMaterial = CheckShaderAndCreateMaterial(maskShader, MaskMaterial);
            DownSample4XMaterial = CheckShaderAndCreateMaterial(DownSample4XShader,
                DownSample4XMaterial);
            BrightPassMaterial = CheckShaderAndCreateMaterial(BrightPassShader,
                BrightPassMaterial);
            DownSampleMaterial = CheckShaderAndCreateMaterial(DownSampleShader, DownSampleMaterial);
            SampleBlurPassFilterMaterial = CheckShaderAndCreateMaterial(SampleBlurPassFilterShader,
                SampleBlurPassFilterMaterial);
            MultipleGaussPassFilterMaterial = CheckShaderAndCreateMaterial(
                MultipleGaussPassFilterShader, MultipleGaussPassFilterMaterial);
            MultipleGaussPassFilterMQMaterial = CheckShaderAndCreateMaterial(
                MultipleGaussPassFilterMQShader, MultipleGaussPassFilterMQMaterial);
            GaussCompositeExMaterial = CheckShaderAndCreateMaterial(GaussCompositeShader,
                GaussCompositeExMaterial);
            GlareCompositionMaterial = CheckShaderAndCreateMaterial(GlareCompositionShader,
                GlareCompositionMaterial);

            if (!isSupported)
            {
                ReportAutoDisable();
            }

            return isSupported;
        }

        private void Awake()
        {
            sceneCamera = GetComponent<Camera>();
        }

        private void OnEnable()
        {
            SetupShaders();
        }

        /// <summary>
        /// Destroys each material, the helper camera and its object, and returns the glow texture
        /// to the pool; the next enable and render start from scratch.
        /// </summary>
        private void OnDisable()
        {
            if (MaskMaterial)
            {
                DestroyImmediate(MaskMaterial);
            }

            if (DownSample4XMaterial)
            {
                DestroyImmediate(DownSample4XMaterial);
            }

            if (BrightPassMaterial)
            {
                DestroyImmediate(BrightPassMaterial);
            }

            if (DownSampleMaterial)
            {
                DestroyImmediate(DownSampleMaterial);
            }

            if (SampleBlurPassFilterMaterial)
            {
                DestroyImmediate(SampleBlurPassFilterMaterial);
            }

            if (MultipleGaussPassFilterMaterial)
            {
                DestroyImmediate(MultipleGaussPassFilterMaterial);
            }

            if (MultipleGaussPassFilterMQMaterial)
            {
                DestroyImmediate(MultipleGaussPassFilterMQMaterial);
            }

            if (GaussCompositeExMaterial)
            {
                DestroyImmediate(GaussCompositeExMaterial);
            }

            if (GlareCompositionMaterial)
            {
                DestroyImmediate(GlareCompositionMaterial);
            }

            if (m_GlowCamera)
            {
                DestroyImmediate(GlowCamera);
            }

            if (m_GlowCameraObject)
            {
                DestroyImmediate(GlowCameraObject);
            }

            if (m_GlowTexture)
            {
                RenderTexture.ReleaseTemporary(m_GlowTexture);
                // Cleared so OnPreRender allocates a new texture at the camera's current size
                // after re-enabling.
                m_GlowTexture = null;
            }
        }

        /// <summary>
        /// Only fills shader fields that are empty, so shaders assigned in the inspector are kept.
        /// </summary>
        private void SetupShaders()
        {
            if (!maskShader)
            {
                maskShader = Shader.Find("Hidden/DistortMask");
            }

            if (!DownSample4XShader)
            {
                DownSample4XShader = Shader.Find("Hidden/DownSample4X");
            }

            if (!BrightPassShader)
            {
                BrightPassShader = Shader.Find("Hidden/BrightPassEx");
            }

            if (!DownSampleShader)
            {
                DownSampleShader = Shader.Find("Hidden/DownSample");
            }

            if (!SampleBlurPassFilterShader)
            {
                SampleBlurPassFilterShader = Shader.Find("Hidden/SampleBlurPassFilter");
            }

            if (!MultipleGaussPassFilterShader)
            {
                MultipleGaussPassFilterShader = Shader.Find("Hidden/MultipleGaussPassFilter");
            }

            if (!MultipleGaussPassFilterMQShader)
            {
                MultipleGaussPassFilterMQShader = Shader.Find("Hidden/MultipleGaussPassFilterMQ");
            }

            if (!GaussCompositeShader)
            {
                GaussCompositeShader = Shader.Find("Hidden/GaussCompositeEx");
            }

            if (!GlareCompositionShader)
            {
                GlareCompositionShader = Shader.Find("Hidden/GlareCompositionEx");
            }
        }

        private void SetupGlowCamera()
        {
            // CopyFrom must come first because it overwrites every setting; the lines after it
            // then replace the ones the glow pass needs.
            GlowCamera.CopyFrom(SceneCamera);
            GlowCamera.clearFlags = CameraClearFlags.SolidColor;
            if (GlowCamera.actualRenderingPath != RenderingPath.VertexLit)
            {
                GlowCamera.renderingPath = RenderingPath.VertexLit;
            }

            GlowCamera.rect = new Rect(0f, 0f, 1f, 1f);
            GlowCamera.backgroundColor = new Color(0.5f, 0.5f, 0f, 0f);
            GlowCamera.allowHDR = false;
            // Restricts the helper camera to objects on the "Distort" layer, so only they reach
            // the distortion texture.
            GlowCamera.cullingMask = 1 << LayerMask.NameToLayer("Distort");
            GlowCamera.enabled = false;
            // Needs m_GlowTexture to exist already; OnPreRender allocates it before calling this.
            GlowCamera.SetTargetBuffers(m_GlowTexture.colorBuffer, m_GlowTexture.depthBuffer);
        }

        /// <summary>
        /// 预渲染摄像机，渲染了Distort层的资源，仅在每偶数帧进行操作
        /// </summary>
        private void OnPreRender()
        {
            // OnPreRender can still be called for this camera while the component is off, so the
            // check is done here.
            if (!gameObject.activeSelf || !enabled)
            {
                return;
            }

            if (!Distortion)
            {
                return;
            }

            // Only even frames refresh the distortion texture; on odd frames the composite reuses
            // what the previous even frame drew.
            if (Time.frameCount % 2 == 0)
            {
                if (m_GlowTexture == null)
                {
                    // Quarter of the camera size with a 16-bit depth buffer; it is allocated once
                    // and kept until OnDisable, so its size follows the camera at that first
                    // allocation.
                    m_GlowTexture = RenderTexture.GetTemporary(SceneCamera.pixelWidth / 4,
                        SceneCamera.pixelHeight / 4, 16);
                }

                SetupGlowCamera();
                // An empty replacement tag makes every visible object on the mask layer draw with
                // maskShader.
                GlowCamera.RenderWithShader(maskShader, "");

                // OnRenderImage sets guassType from the Low/High setting again before it reads it,
                // so the Gauss shader follows the setting with Distortion off too.
                if (resolution == Resolution.Low)
                {
                    guassType = GuassType.GuassFilterLQ;
                    return;
                }

                if (resolution == Resolution.High)
                {
                    guassType = GuassType.GuassFilterMQ;
                }
            }
        }

        /// <summary>
        /// Blits the source straight through when resources fail; otherwise all temporaries
        /// acquired here are released before returning, except the persistent glow texture.
        /// </summary>
        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (!CheckResources())
            {
                Graphics.Blit(source, destination);
                return;
            }

            var shrinkFactor = resolution == Resolution.Low ? 0.5f : 1.0f;
            var mixCoeff = resolution == Resolution.Low ? BlurMixCoeffL : BlurMixCoeffH;
            RenderTextureFormat texFormat = RenderTextureFormat.DefaultHDR;
            int rtW = source.width / 4;
            int rtH = source.height / 4;
            // For a 1920x1080 source, srcRatio is 0.5625, w is 256 (128 on Low) and h is (int)(256
            // / 0.5625) = 455.
            var srcRatio = (float)source.height / source.width;
            var w = (int)(256f * shrinkFactor);
            var h = (int)(w / srcRatio);
            var blurSize = StandardBlurSize * shrinkFactor;
            var blurLevel = k_MaxPyramidBlurLevel;

            // The Gauss shaders get a fixed step of 1; StandardBlurSize only scales the simple
            // blur.
            if (blurType == BlurType.GuassFilter)
            {
                blurSize = 1.0f;
            }

            RenderTexture rt = RenderTexture.GetTemporary(rtW, rtH, 0, texFormat);
            rt.filterMode = FilterMode.Bilinear;
            float wRatio = 1;
            // wRatio is always 1, so the offset is (1, srcRatio).
            DownSample4XMaterial.SetVector(Uniforms.DownSample4X_OffSet, new Vector2(wRatio, wRatio * srcRatio));
            Graphics.Blit(source, rt, DownSample4XMaterial);

            // The bright-pass input is square, w by w, whatever the source aspect; the x blur step
            // is scaled by srcRatio for that.
            RenderTexture rtbrightpass = RenderTexture.GetTemporary(w, w, 0, texFormat);
            rtbrightpass.filterMode = FilterMode.Bilinear;
            Graphics.Blit(rt, rtbrightpass, DownSample4XMaterial);
            RenderTexture.ReleaseTemporary(rt);

            Material ActualGaussMaterial = MultipleGaussPassFilterMaterial;

            if (blurType == BlurType.GuassFilter)
            {
                guassType = resolution == Resolution.Low ? GuassType.GuassFilterLQ : GuassType.GuassFilterMQ;
                switch (guassType)
                {
                    case GuassType.GuassFilterLQ:
                        ActualGaussMaterial = MultipleGaussPassFilterMaterial;
                        break;
                    case GuassType.GuassFilterMQ:
                        ActualGaussMaterial = MultipleGaussPassFilterMQMaterial;
                        break;
                    default:
                        ActualGaussMaterial = MultipleGaussPassFilterMQMaterial;
                        break;
                }
            }
            else if (blurType == BlurType.StandardFilter)
            {
                ActualGaussMaterial = SampleBlurPassFilterMaterial;
            }
            else
            {
                ActualGaussMaterial = SampleBlurPassFilterMaterial;
            }

            RenderTexture rtDownSample16 = null;
            // Four levels at 256, 128, 64 and 32 pixels (half on Low); level 0 comes from the
            // bright pass, each later one from the level before.
            for (int rtLevel = 0; rtLevel < blurLevel; rtLevel++)
            {
                int pow = (int)Mathf.Pow(2, rtLevel);
                int rt16W = w / pow;
                int rt16H = w / pow;
                if (null == rtDownSample16)
                {
                    RenderTexture rtDownSample = RenderTexture.GetTemporary(rt16W, rt16H, 0,
                        texFormat);
                    rtDownSample.filterMode = FilterMode.Bilinear;
                    BrightPassMaterial.SetFloat(Uniforms.Bright_Scaler, intensity);
                    BrightPassMaterial.SetFloat(Uniforms.Bright_Threshhold, threshold);
                    Graphics.Blit(rtbrightpass, rtDownSample, BrightPassMaterial);
                    // The bright-pass input is no longer needed once level 0 has been filled from
                    // it.
                    RenderTexture.ReleaseTemporary(rtbrightpass);
                    rtDownSample16 = rtDownSample;
                }
                else
                {
                    RenderTexture rtDownSample = RenderTexture.GetTemporary(rt16W, rt16H, 0,
                        texFormat);
                    rtDownSample.filterMode = FilterMode.Bilinear;
                    Graphics.Blit(rtDownSample16, rtDownSample, DownSampleMaterial);
                    // Only the current level's unblurred texture is held; the previous one is
                    // released as soon as it has been downsampled.
                    RenderTexture.ReleaseTemporary(rtDownSample16);
                    rtDownSample16 = rtDownSample;
                }

                RenderTexture rtx = RenderTexture.GetTemporary(rt16W, rt16H, 0, texFormat);
                rtx.filterMode = FilterMode.Bilinear;
                ActualGaussMaterial.SetVector(Uniforms.GaussBulr_scaler,
                    new Vector4(srcRatio * blurSize, 0.0f, 0.0f, 0.0f));
                // Gauss materials use one shader pass per level, index rtLevel, while the simple
                // blur always uses pass 0.
                Graphics.Blit(rtDownSample16, rtx, ActualGaussMaterial,
                    blurType == BlurType.StandardFilter ? 0 : rtLevel);

                RenderTexture rty = RenderTexture.GetTemporary(rt16W, rt16H, 0, texFormat);
                rty.filterMode = FilterMode.Bilinear;
                ActualGaussMaterial.SetVector(Uniforms.GaussBulr_scaler,
                    new Vector4(0.0f, 1.0f * blurSize, 0.0f, 0.0f));
                Graphics.Blit(rtx, rty, ActualGaussMaterial,
                    blurType == BlurType.StandardFilter ? 0 : rtLevel);

                RenderTexture.ReleaseTemporary(rtx);

                RenderTextureList[rtLevel] = rty;

                // Binds level n to _MainTex0 through _MainTex3 of the composite material.
                int texID = Shader.PropertyToID("_MainTex" + (rtLevel));
                GaussCompositeExMaterial.SetTexture(texID, RenderTextureList[rtLevel]);
            }

            RenderTexture.ReleaseTemporary(rtDownSample16);

            GaussCompositeExMaterial.SetVector(Uniforms.GaussComposite_coeff, mixCoeff);

            // Width h and height w, so 455x256 for a 1920x1080 source, matching the source aspect.
            var rtComposite = RenderTexture.GetTemporary(h, w, 0, texFormat);
            rtComposite.filterMode = FilterMode.Bilinear;
            // No source texture: the composite reads only the four bound level textures.
            Graphics.Blit(null, rtComposite, GaussCompositeExMaterial, 0);

            // The level textures are released only after the composite blit has read them.
            for (int rtLevel = 0; rtLevel < blurLevel; rtLevel++)
            {
                RenderTexture.ReleaseTemporary(RenderTextureList[rtLevel]);
                RenderTextureList[rtLevel] = null;
            }

            GlareCompositionMaterial.SetTexture(Uniforms.GlareComposition_NoiseTex, NoiseTexture);
            GlareCompositionMaterial.SetFloat(Uniforms.GlareComposition_DistortionStrength,
                Distortion ? DistortionStrength : 0f);

            GlareCompositionMaterial.SetVector(Uniforms.GlareComposition_coeff, MixCoeff);
            GlareCompositionMaterial.SetFloat(Uniforms.GlareComposition_EdgeSharpness,
                EdgeSharpness);
            GlareCompositionMaterial.SetFloat(Uniforms.GlareComposition_EdgeThreshold,
                EdgeThreshold);
            GlareCompositionMaterial.SetFloat(Uniforms.GlareComposition_EdgeThresholdMin,
                EdgeThresholdMin);

            GlareCompositionMaterial.SetFloat(Uniforms.GlareComposition_constrast, constrast);
            GlareCompositionMaterial.SetFloat(Uniforms.GlareComposition_exposure, exposure);

            GlareCompositionMaterial.SetTexture(Uniforms.GlareComposition_MainTex1, rtComposite);
            GlareCompositionMaterial.SetTexture(Uniforms.GlareComposition_DistortionTex,
                m_GlowTexture);
            if (IsDebug)
            {
                // Pass 1 when FXAA is on, pass 0 otherwise, in both the debug and normal branches.
                Graphics.Blit(BlackTexture, destination, GlareCompositionMaterial, FXAA ? 1 : 0);
            }
            else
            {
                Graphics.Blit(source, destination, GlareCompositionMaterial, FXAA ? 1 : 0);
            }
            
            // Released after the final blit, which samples it as _MainTex1.
            RenderTexture.ReleaseTemporary(rtComposite);
        }

        private static Texture2D s_BlackTexture;
        /// <summary>
        /// One 1x1 fully transparent black texture built on first access and shared by all
        /// instances of this effect.
        /// </summary>
        public static Texture2D BlackTexture
        {
            get
            {
                if (s_BlackTexture != null)
                {
                    return s_BlackTexture;
                }

                s_BlackTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                s_BlackTexture.SetPixel(0, 0, new Color(0, 0, 0, 0));
                s_BlackTexture.Apply();
                return s_BlackTexture;
            }
        }

    }
}
