/*
 * Exposes eighteen inspector sliders, each ranging from 1 to 100, that reshape a character rig
 * through the ModifyBase helpers. Start sets the list of bone names before base.Start builds the
 * lookup from it. Each frame, Update compares every slider with its last applied value. Only
 * changed sliders re-run their bone writes, and then the new value is recorded. Several sliders
 * write to the same bone, but each one touches different components, so they don't overwrite one
 * another.
 */
using UnityEngine;

public class ModifyBody : ModifyBase
{

    [Header("身高"), Range(1, 100)]
    public int Height = 30;

    [Header("头部大小"), Range(1, 100)]
    public int HeadSize = 50;

    [Header("脖子宽度"), Range(1, 100)]
    public int NeckWidth = 50;

    [Header("脖子厚度"), Range(1, 100)]
    public int NeckThikness = 50;

    [Header("斜方肌大小"), Range(1, 100)]
    public int TrapeziusSize = 50;

    [Header("胸部大小"), Range(1, 100)]
    public int BreastSize = 25;

    [Header("胸部间距"), Range(1, 100)]
    public int BreastSpacing = 50;

    [Header("胸部角度"), Range(1, 100)]
    public int BreastAngle = 50;

    [Header("上躯干宽度"), Range(1, 100)]
    public int UpperTorsoWidth = 50;

    [Header("下躯干宽度"), Range(1, 100)]
    public int LowerTorsoWidth = 50;

    [Header("上臀部宽度"), Range(1, 100)]
    public int UpperHipWidth = 50;

    [Header("下臀部宽度"), Range(1, 100)]
    public int LowerHipWidth = 50;

    [Header("臀部厚度"), Range(1, 100)]
    public int ButtThikness = 40;

    [Header("臀部高度"), Range(1, 100)]
    public int ButtHeight = 40;

    [Header("臀部宽度"), Range(1, 100)]
    public int ButtWidth = 40;

    [Header("臀部角度"), Range(1, 100)]
    public int ButtAngle = 33;

    [Header("膝盖位置Y"), Range(1, 100)]
    public int KneePositionY = 50;

    [Header("裆部位置Y"), Range(1, 100)]
    public int CrotchPositionY = 50;

    /// <summary>
    /// These remembered values start at 0. The sliders can't go below 1 in the inspector, so the
    /// first Update applies every slider once.
    /// </summary>
    private int lastHeight;

    private int lastHeadSize;

    private int lastNeckWidth;

    private int lastNeckThikness;

    private int lastTrapeziusSize;

    private int lastBreastSize;

    private int lastBreastSpacing;

    private int lastBreastAngle;

    private int lastUpperTorsoWidth;

    private int lastLowerTorsoWidth;

    private int lastUpperHipWidth;

    private int lastLowerHipWidth;

    private int lastButtThikness;

    private int lastButtHeight;

    private int lastButtWight;

    private int lastButtAngle;

    private int lastKneePositionY;

    private int lastCrotchPositionY;

    protected override void Start()
    {
        // Replaces the base class's empty list. This must happen before base.Start, which reads
        // the list to resolve each name into a Transform. Every name here must exist under this
        // object, and none may repeat.
        modifyBodyBonesKeys = new System.Collections.Generic.List<string>() {
                "Sport_TPose(Clone)" ,
                "cf_n_height",
                "cf_j_head",
                "cf_d_bust01_L" ,
                "cf_d_bust01_R",
                "cf_d_bust02_L",
                "cf_d_bust02_R",
                "cf_d_bust03_L",
                "cf_d_bust03_R",
                "cf_s_head",
                "cf_s_siri_L",
                "cf_s_siri_R",
                "cf_s_waist01",
                "cf_s_waist02",
                "cf_s_spine01",
                "cf_s_spine02",
                "cf_s_neck",
                "cf_j_neck",
                "cf_j_shoulder_L",
                "cf_j_shoulder_R" ,
                "cf_s_shoulder02_L" ,
                "cf_s_shoulder02_R" ,
                "cf_s_leg01_L" ,
                "cf_s_leg01_R" ,
                "cf_s_thigh03_L" ,
                "cf_s_thigh03_R" ,
                "cf_d_ana" ,
                "cf_d_kokan" ,
                "cf_j_waist01",

            };

        // Any Change call made before this line would find an empty dictionary.
        base.Start();
    }

    private void Update()
    {
        if (this.Height != this.lastHeight)
        {
            // The root scales from 0.9444 to 1.1285 while the head's range runs downward from
            // 1.0314 to 0.9484. At the default of 30, the root gets 0.9444 + 0.1841 * 0.3 ≈ 0.9996
            // and the head gets 1.0314 - 0.083 * 0.3 ≈ 1.0065.
            ChangeBonesScale(this.Height, "Sport_TPose(Clone)", 0.9444f, 1.1285f);
            ChangeBonesScale(this.Height, "cf_j_head", 1.0314f, 0.9484f);
            lastHeight = this.Height;
        }
        if (this.BreastSize != this.lastBreastSize)
        {
            // The range runs from 0.005 down to -0.015. At the default of 25, this gives 0.005 -
            // 0.02 * 0.25 = 0.0 on local Y.
            ChangeBonesPositionY(this.BreastSize, "cf_d_bust01_L", 0.005f, -0.015f);
            ChangeBonesPositionY(this.BreastSize, "cf_d_bust01_R", 0.005f, -0.015f);

            // The left and right Y rotations use mirrored signs, so the two sides turn in opposite
            // directions by the same amount.
            ChangeBonesEulerAnglesY(this.BreastSize, "cf_d_bust01_L", -19, -27);
            ChangeBonesEulerAnglesY(this.BreastSize, "cf_d_bust01_R", 19, 27);

            // Each of the three bust bone pairs gets per-axis scale. X and Y grow from 0.9 to 1.3,
            // and Z grows faster: 0.85 to 1.45 here and 0.75 to 1.75 for bust02. Because each call
            // keeps the other axes, the order of these calls does not matter.
            ChangeBonesScaleX(this.BreastSize, "cf_d_bust01_L", 0.9f, 1.3f);
            ChangeBonesScaleX(this.BreastSize, "cf_d_bust01_R", 0.9f, 1.3f);
            ChangeBonesScaleY(this.BreastSize, "cf_d_bust01_L", 0.9f, 1.3f);
            ChangeBonesScaleY(this.BreastSize, "cf_d_bust01_R", 0.9f, 1.3f);
            ChangeBonesScaleZ(this.BreastSize, "cf_d_bust01_L", 0.85f, 1.45f);
            ChangeBonesScaleZ(this.BreastSize, "cf_d_bust01_R", 0.85f, 1.45f);

            ChangeBonesScaleX(this.BreastSize, "cf_d_bust02_L", 0.9f, 1.3f);
            ChangeBonesScaleX(this.BreastSize, "cf_d_bust02_R", 0.9f, 1.3f);
            ChangeBonesScaleY(this.BreastSize, "cf_d_bust02_L", 0.9f, 1.3f);
            ChangeBonesScaleY(this.BreastSize, "cf_d_bust02_R", 0.9f, 1.3f);
            ChangeBonesScaleZ(this.BreastSize, "cf_d_bust02_L", 0.75f, 1.75f);
            ChangeBonesScaleZ(this.BreastSize, "cf_d_bust02_R", 0.75f, 1.75f);

            ChangeBonesScaleX(this.BreastSize, "cf_d_bust03_L", 0.9f, 1.3f);
            ChangeBonesScaleX(this.BreastSize, "cf_d_bust03_R", 0.9f, 1.3f);
            ChangeBonesScaleY(this.BreastSize, "cf_d_bust03_L", 0.9f, 1.3f);
            ChangeBonesScaleY(this.BreastSize, "cf_d_bust03_R", 0.9f, 1.3f);
            ChangeBonesScaleZ(this.BreastSize, "cf_d_bust03_L", 0.85f, 1.45f);
            ChangeBonesScaleZ(this.BreastSize, "cf_d_bust03_R", 0.85f, 1.45f);
            this.lastBreastSize = this.BreastSize;
        }
        if (this.BreastSpacing != lastBreastSpacing)
        {
            // The mirrored X ranges move the two sides apart as the slider rises. At 50, the left
            // bone sits at -0.0367 - 0.04 * 0.5 = -0.0567 and the right at +0.0567.
            ChangeBonesPositionX(this.BreastSpacing, "cf_d_bust01_L", -0.0367f, -0.0767f);
            ChangeBonesPositionX(this.BreastSpacing, "cf_d_bust01_R", 0.0367f, 0.0767f);

            // Min equals max, so Z is pinned to 0.04549226 whatever the slider value.
            ChangeBonesPositionZ(this.BreastSpacing, "cf_d_bust01_L", 0.04549226f, 0.04549226f);
            ChangeBonesPositionZ(this.BreastSpacing, "cf_d_bust01_R", 0.04549226f, 0.04549226f);
            lastBreastSpacing = this.BreastSpacing;
        }

        if (this.BreastAngle != lastBreastAngle)
        {
            // X rotation runs from 14 down to -20. At 50, this gives 14 - 34 * 0.5 = -3 degrees on
            // both sides.
            ChangeBonesEulerAnglesX(this.BreastAngle, "cf_d_bust01_L", 14, -20);
            ChangeBonesEulerAnglesX(this.BreastAngle, "cf_d_bust01_R", 14, -20);
            lastBreastAngle = this.BreastAngle;
        }

        if (this.HeadSize != this.lastHeadSize)
        {
            // Head scale is uniform from 0.5 to 1.5, giving 1.0 at 50. This bone is separate from
            // cf_j_head, which the height slider scales.
            ChangeBonesScale(this.HeadSize, "cf_s_head", 0.5f, 1.5f);
            lastHeadSize = this.HeadSize;
        }

        if (this.ButtThikness != this.lastButtThikness)
        {
            // The four cf_s_siri sliders split the work by component: thickness sets scale Z,
            // height sets scale Y, width sets scale X, and angle sets rotation X.
            ChangeBonesScaleZ(this.ButtThikness, "cf_s_siri_L", 0.4f, 1.9f);
            ChangeBonesScaleZ(this.ButtThikness, "cf_s_siri_R", 0.4f, 1.9f);
            lastButtThikness = this.ButtThikness;
        }

        if (this.ButtHeight != this.lastButtHeight)
        {
            ChangeBonesScaleY(this.ButtHeight, "cf_s_siri_L", 0.8f, 1.3f);
            ChangeBonesScaleY(this.ButtHeight, "cf_s_siri_R", 0.8f, 1.3f);
            lastButtHeight = this.ButtHeight;
        }

        // The width slider is tracked in lastButtWight, the field named that way above.
        if (this.ButtWidth != this.lastButtWight)
        {
            ChangeBonesScaleX(this.ButtWidth, "cf_s_siri_L", 0.8f, 1.3f);
            ChangeBonesScaleX(this.ButtWidth, "cf_s_siri_R", 0.8f, 1.3f);
            lastButtWight = this.ButtWidth;
        }

        if (this.ButtAngle != this.lastButtAngle)
        {
            // At the default of 33, the X rotation is -15 + 45 * 0.33 = -0.15 degrees.
            ChangeBonesEulerAnglesX(this.ButtAngle, "cf_s_siri_L", -15, 30);
            ChangeBonesEulerAnglesX(this.ButtAngle, "cf_s_siri_R", -15, 30);
            this.lastButtAngle = this.ButtAngle;
        }

        if (this.UpperHipWidth != this.lastUpperHipWidth)
        {
            // These waist and spine bones also get position Y from the crotch slider below; the
            // width sliders only write scale X, so both settings hold at once.
            ChangeBonesScaleX(this.UpperHipWidth, "cf_s_waist01", 0.5f, 1.5f);
            lastUpperHipWidth = this.UpperHipWidth;
        }

        if (this.LowerHipWidth != this.lastLowerHipWidth)
        {
            ChangeBonesScaleX(this.LowerHipWidth, "cf_s_waist02", 0.5f, 1.5f);
            lastLowerHipWidth = this.LowerHipWidth;
        }

        if (this.LowerTorsoWidth != this.lastLowerTorsoWidth)
        {
            ChangeBonesScaleX(this.LowerTorsoWidth, "cf_s_spine01", 0.5f, 1.5f);
            lastLowerTorsoWidth = this.LowerTorsoWidth;
        }

        if (this.UpperTorsoWidth != this.lastUpperTorsoWidth)
        {
            ChangeBonesScaleX(this.UpperTorsoWidth, "cf_s_spine02", 0.5f, 1.5f);
            lastUpperTorsoWidth = this.UpperTorsoWidth;
        }

        if (this.NeckWidth != this.lastNeckWidth)
        {
            // Neck width and neck thickness share cf_s_neck but write scale X and scale Z
            // respectively.
            ChangeBonesScaleX(this.NeckWidth, "cf_s_neck", 0.5f, 1.5f);
            lastNeckWidth = this.NeckWidth;
        }

        if (this.NeckThikness != this.lastNeckThikness)
        {
            ChangeBonesScaleZ(this.NeckThikness, "cf_s_neck", 0.5f, 1.5f);
            lastNeckThikness = this.NeckThikness;
        }

        if (this.TrapeziusSize != this.lastTrapeziusSize)
        {
            // The shoulder joints move in opposite X directions, and at 50 both sit at 0.
            ChangeBonesPositionX(this.TrapeziusSize, "cf_j_shoulder_L", -0.01f, 0.01f);
            ChangeBonesPositionX(this.TrapeziusSize, "cf_j_shoulder_R", 0.01f, -0.01f);

            // The range starts at 0, so slider 1 gives an X scale of 0.02 and slider 50 gives 1.0.
            ChangeBonesScaleX(this.TrapeziusSize, "cf_s_shoulder02_L", 0, 2f);
            ChangeBonesScaleX(this.TrapeziusSize, "cf_s_shoulder02_R", 0, 2f);
            lastTrapeziusSize = this.TrapeziusSize;
        }

        if (this.KneePositionY != lastKneePositionY)
        {
            // The slider moves leg01 along Y and thigh03 along Z, each by up to 0.05 or 0.01
            // either side of 0, which is hit at 50.
            ChangeBonesPositionY(this.KneePositionY, "cf_s_leg01_L", -0.05f, 0.05f);
            ChangeBonesPositionY(this.KneePositionY, "cf_s_leg01_R", -0.05f, 0.05f);

            ChangeBonesPositionZ(this.KneePositionY, "cf_s_thigh03_L", -0.01f, 0.01f);
            ChangeBonesPositionZ(this.KneePositionY, "cf_s_thigh03_R", -0.01f, 0.01f);
            this.lastKneePositionY = this.KneePositionY;
        }

        if (this.CrotchPositionY != lastCrotchPositionY)
        {
            // Each bone's range is symmetric around 0, so at 50 all of them return to 0 on that
            // axis.
            ChangeBonesPositionY(this.CrotchPositionY, "cf_s_waist02", -0.075f, 0.075f);
            ChangeBonesPositionY(this.CrotchPositionY, "cf_s_waist01", -0.05f, 0.05f);
            ChangeBonesPositionY(this.CrotchPositionY, "cf_s_spine01", -0.05f, 0.05f);
            ChangeBonesPositionY(this.CrotchPositionY, "cf_s_spine02", -0.025f, 0.025f);

            ChangeBonesPositionY(this.CrotchPositionY, "cf_d_ana", -0.010f, 0.010f);
            ChangeBonesPositionZ(this.CrotchPositionY, "cf_d_ana", -0.010f, 0.010f);

            // Unlike the others, this range is entirely negative. At 50 it gives -0.094 + 0.06 *
            // 0.5 = -0.064.
            ChangeBonesPositionY(this.CrotchPositionY, "cf_d_kokan", -0.094f, -0.034f);
            this.lastCrotchPositionY = this.CrotchPositionY;
        }
    }
}
