/*
 * Applies a depth-of-field blur with a rotating hexagonal bokeh as a camera image effect. Each
 * frame, WriteCoc first writes focus data into the source in place with shader pass 0. Pass 1 then
 * runs twice: from the source into a temporary texture sized by ReferencedBufferHeight, and from
 * that texture into the destination. Both runs read blurScale and the six dofScatter vectors that
 * are set on BackgroundQuad just before them.
 */
using UnityEngine;

namespace SporeImageEffects
{
  [RequireComponent(typeof(Camera)), ExecuteInEditMode]
  public class DepthOfFiledEX : PostEffectsBase
  {
    /// <summary>
    /// Height of the intermediate blur texture; its width follows the source aspect ratio.
    /// </summary>
    public int ReferencedBufferHeight = 540;

    public Material BackgroundQuad;
    [Range(0f, 0.8f)]
    public float BackgroundBlurFactor;
    /// <summary>
    /// Maps BackgroundBlurFactor to the divisor s of blurScale; the default curve gives 1 at factor
    /// 0 and falls toward 0 at factor 1.
    /// </summary>
    public AnimationCurve BackgroundBlurCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));

    public float BokehRotateSpeed = 0.73f;
    [Range(0f, 3f)]
    public float BokehIntensity = 1.7f;


    public float focalLength = 10f;
    public float focalSize = 0.05f;
    public float aperture = 0.5f;
    public Transform focalTransform;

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

    private float focalDistance01 = 10f;

    /// <summary>
    /// Six 2D offsets, each of length 0.5, that RotateByAngle turns every frame to make the
    /// dofScatter vectors.
    /// </summary>
    private Vector4[] hexData = new Vector4[]{
      new Vector4(0.000000f, 0.5f, 0f, 0f),
      new Vector4(-0.43301272f, 0.25f, 0f, 0f),
      new Vector4(-0.43301272f, -0.25f, 0f, 0f),
      new Vector4(-0f, -0.5f, 0f, 0f),
      new Vector4(0.43301272f, -0.25f, 0f, 0f),
      new Vector4(0.43301272f, 0.25f, 0f, 0f) };

    private Vector4 offsets = new Vector4(0.00374488814f, 0.00665757833f, 0f, 1.7f);

    public Shader DepthOfFiledShader;

    private void OnEnable()
    {
      // The depth flag is OR-ed in so the camera's other depth modes stay set, and OnDisable
      // clears only this flag.
      MainCam.depthTextureMode |= DepthTextureMode.Depth;
      SetupShaders();
    }

    private void OnDisable()
    {
      MainCam.depthTextureMode &= ~DepthTextureMode.Depth;
    }

    private void SetupShaders()
    {
      if (!DepthOfFiledShader)
      {
        DepthOfFiledShader = Shader.Find("Hidden/DepthOfFieldEx");
      }
    }

    public override bool CheckResources()
    {
      CheckSupport(false);

      if (BackgroundQuad == null)
      {
        BackgroundQuad = CheckShaderAndCreateMaterial(DepthOfFiledShader, BackgroundQuad);
      }

      if (!isSupported)
        ReportAutoDisable();

      return isSupported;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
      if (!CheckResources())
      {
        Graphics.Blit(source, destination);
        return;
      }
      WriteCoc(source, false);

      float s = BackgroundBlurCurve.Evaluate(BackgroundBlurFactor);

      //随时间旋转
      float angle = Time.time * BokehRotateSpeed;

      //实际屏幕比例

      float RefTextureSizeX = ReferencedBufferHeight * ((source.width * 1f) / (source.height * 1f));
      float RefTextureSizeY = ReferencedBufferHeight;

      // With height 540 and a 1920x1080 source the target is 960x540, so at s = 1 blurScale is
      // (1/960, 1/540, 0, BokehIntensity); a smaller s spreads the samples further.
      BackgroundQuad.SetVector("blurScale", new Vector4(1f / (RefTextureSizeX * s), 1f / (RefTextureSizeY * s), 0f, BokehIntensity));
      for (int i = 1; i <= 6; i++)
        BackgroundQuad.SetVector("dofScatter" + i, RotateByAngle(hexData[i - 1], angle));
      RenderTexture renderTexture = RenderTexture.GetTemporary((int)RefTextureSizeX, (int)RefTextureSizeY, 0, source.format);
      Graphics.Blit(source, renderTexture, BackgroundQuad, 1);

      for (int j = 1; j <= 6; j++)
        BackgroundQuad.SetVector("dofScatter" + j, RotateByAngle(hexData[j - 1], angle * 2f));
      Graphics.Blit(renderTexture, destination, BackgroundQuad, 1);
      RenderTexture.ReleaseTemporary(renderTexture);
    }

    void WriteCoc(RenderTexture fromTo, bool fgDilate)
    {
      if (this.aperture < 0f)
      {
        this.aperture = 0f;
      }
      this.focalSize = Mathf.Clamp(this.focalSize, 0f, 2f);
      if(focalTransform)
        this.focalDistance01 = MainCam.WorldToViewportPoint(focalTransform.position).z / MainCam.farClipPlane;
      else
        this.focalDistance01 = this.FocalDistance01(this.focalLength);

      // z grows with aperture: an aperture of 0.5 gives 1/(1 - 0.5) - 1 = 1, and an aperture of 0
      // gives 0.
      BackgroundQuad.SetVector("_CurveParams", new Vector4(1f, this.focalSize, 1f / (1f - this.aperture) - 1f, this.focalDistance01));
      // Tells Unity that this in-place blit onto a texture that may hold content is intended, so
      // it raises no restore warning.
      fromTo.MarkRestoreExpected();
      Graphics.Blit(fromTo, fromTo, BackgroundQuad, 0);
    }

    private float FocalDistance01(float distance)
    {
      // Moves distance minus the near plane along the camera's forward axis from its position,
      // then divides that point's viewport depth by the clip range.
      return MainCam.WorldToViewportPoint((distance - MainCam.nearClipPlane) * MainCam.transform.forward + MainCam.transform.position).z / (MainCam.farClipPlane - MainCam.nearClipPlane);
    }


    private Vector4 RotateByAngle(Vector4 origin, float angle)
    {
      // Gives (x cos a + y sin a, y cos a - x sin a), a rotation by -a that keeps the length, so
      // (0, 0.5) at a = π/2 becomes (0.5, 0).
      return new Vector4(Mathf.Cos(angle) * origin.x + Mathf.Sin(angle) * origin.y, Mathf.Cos(angle) * origin.y - Mathf.Sin(angle) * origin.x, 0f, 0f);
    }


  }
}
