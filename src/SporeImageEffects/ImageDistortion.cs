/*
 * Distorts the camera image using a mask of the objects on the "Distort" layer. On even frames,
 * OnPreRender renders that layer with maskShader through a hidden, disabled helper camera into
 * m_GlowTexture, a quarter-size temporary texture kept between frames. OnRenderImage then blits
 * the source to the destination with the composite material, passing it the noise texture, the two
 * sliders and that mask. OnDisable destroys the materials and the helper camera and returns the
 * texture to the pool.
 */
using UnityEngine;

namespace SporeImageEffects
{
  [ImageEffectAllowedInSceneView]
  [RequireComponent(typeof(Camera))]
  [AddComponentMenu("Image Effects/ImageDistortion (Optimized)")]
  public class ImageDistortion : PostEffectsBase
  {
    /// <summary>
    /// Property IDs are looked up once, so the per-frame material calls skip string lookups.
    /// </summary>
    private static class Uniforms
    {
      internal static readonly int GlareComposition_NoiseTex = Shader.PropertyToID("_NoiseTex");
      internal static readonly int GlareComposition_DistortTimeFactor = Shader.PropertyToID("_DistortTimeFactor");
      internal static readonly int GlareComposition_DistortionStrength = Shader.PropertyToID("DistortionStrength");
      internal static readonly int GlareComposition_DistortionTex = Shader.PropertyToID("_DistortionTex");
    }

    [Range(0f, 1f)]
    public float DistortTimeFactor = 0.15f;

    [Range(0f, 1f)]
    public float DistortionStrength = 0.25f;

    public Texture NoiseTexture;

    public Shader maskShader;
    private Material MaskMaterial;

    public Shader BHUberCompositeShader;
    private Material BHUberCompositeMaterial;

    private Camera m_GlowCamera;
    private GameObject m_GlowCameraObject;

    private RenderTexture m_GlowTexture;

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
        // Unity's object test also treats a destroyed object as missing, so a new helper is built
        // after OnDisable.
        if (!m_GlowCameraObject)
        {
          // The field is assigned before the camera setup below, so the GlowCamera getter, which
          // calls back into this one, finds this object instead of building another.
          m_GlowCameraObject = new GameObject("m_GlowCameraObject");
          m_GlowCameraObject.hideFlags = HideFlags.HideAndDontSave;
          m_GlowCameraObject.AddComponent<Camera>();
          GlowCamera.orthographic = false;
          // The camera stays disabled so it renders only when OnPreRender calls RenderWithShader.
          GlowCamera.enabled = false;
          GlowCamera.renderingPath = RenderingPath.VertexLit;
          GlowCamera.hideFlags = HideFlags.HideAndDontSave;
        }

        return m_GlowCameraObject;
      }
    }


    public override bool CheckResources()
    {
      CheckSupport(false);
      MaskMaterial = CheckShaderAndCreateMaterial(maskShader, MaskMaterial);
      BHUberCompositeMaterial = CheckShaderAndCreateMaterial(BHUberCompositeShader, BHUberCompositeMaterial);
      if (!isSupported)
        ReportAutoDisable();
      return isSupported;
    }

    private void OnEnable()
    {
      SetupShaders();
    }

    private void OnDisable()
    {
      if (MaskMaterial)
      {
        DestroyImmediate(MaskMaterial);
      }
      if (BHUberCompositeMaterial)
      {
        DestroyImmediate(BHUberCompositeMaterial);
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
        // The texture belongs to the temporary pool: it goes back there, not destroyed, and
        // OnPreRender takes a new one after the next enable.
        RenderTexture.ReleaseTemporary(m_GlowTexture);
        m_GlowTexture = null;
      }
    }

    private void SetupShaders()
    {
      if (!maskShader)
      {
        maskShader = Shader.Find("Hidden/DrawMask");
      }
      if (!BHUberCompositeShader)
      {
        BHUberCompositeShader = Shader.Find("Hidden/ImageDistort");
      }
    }



    private void SetupGlowCamera()
    {
      Camera mainCamera = GetComponent<Camera>();
      // Adds the Distort layer to the main camera's mask and keeps every other layer.
      mainCamera.cullingMask |= (1 << LayerMask.NameToLayer("Distort"));
      // CopyFrom brings over the main camera's pose and projection each call, so the overrides
      // below must come after it.
      GlowCamera.CopyFrom(mainCamera);
      GlowCamera.clearFlags = CameraClearFlags.SolidColor;
      GlowCamera.rect = new Rect(0f, 0f, 1f, 1f);
      GlowCamera.allowHDR = false;
      GlowCamera.backgroundColor = new Color(0.5f, 0.5f, 0f, 0f);
      GlowCamera.cullingMask = 1 << LayerMask.NameToLayer("Distort");
      // Set on each call so the helper draws into the texture currently held.
      GlowCamera.targetTexture = m_GlowTexture;
    }


    private void OnPreRender()
    {
      if (!gameObject.activeSelf || !enabled)
      {
        return;
      }
      // The mask is redrawn only on even frames, and on odd frames m_GlowTexture keeps the
      // previous mask.
      if (Time.frameCount % 2 == 0)
      {
        if (m_GlowTexture == null)
        {
          // A 1920x1080 camera gets a 480x270 texture with a 16-bit depth buffer; it is taken once
          // and held until OnDisable.
          m_GlowTexture = RenderTexture.GetTemporary(SceneCamera.pixelWidth / 4, SceneCamera.pixelHeight / 4, 16);
        }
        SetupGlowCamera();
        if (GlowCamera.actualRenderingPath != RenderingPath.VertexLit)
        {
          GlowCamera.renderingPath = RenderingPath.VertexLit;
        }
        // An empty replacement tag draws every object the camera sees on the Distort layer with
        // maskShader.
        GlowCamera.RenderWithShader(maskShader, "");
      }
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
      if (!CheckResources())
      {
        Graphics.Blit(source, destination);
        return;
      }

      BHUberCompositeMaterial.SetTexture(Uniforms.GlareComposition_NoiseTex, NoiseTexture);
      BHUberCompositeMaterial.SetFloat(Uniforms.GlareComposition_DistortTimeFactor, DistortTimeFactor);
      BHUberCompositeMaterial.SetFloat(Uniforms.GlareComposition_DistortionStrength, DistortionStrength);
      // The mask drawn in OnPreRender is passed as _DistortionTex.
      BHUberCompositeMaterial.SetTexture(Uniforms.GlareComposition_DistortionTex, m_GlowTexture);

      Graphics.Blit(source, destination, BHUberCompositeMaterial);
    }

  }
}
