/*
 * Shapes a character's head by turning inspector sliders, ranged 1 to 100, into changes on named
 * head bones through helper methods of the base class. Start gives the base class the list of bone
 * names it works on before the base start-up runs. Update then polls every slider once per frame
 * against the value it last applied. Only a slider that differs is passed on, with a bone name and
 * a pair of bounds, to a helper for one channel: an axis of position, of scale, or of Euler angle.
 * Several sliders drive the same bone on different channels, and left and right bones are handled
 * as pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModifyHead : ModifyBase
{
    protected override void Start()
    {
        // Holds 36 names, and every bone name that Update passes to a helper is among them, so a
        // slider for a further bone would keep this list and Update in step.
        modifyBodyBonesKeys = new List<string>
        {
            "cf_J_FaceBase", 
            "cf_J_FaceUp_tz",
            "cf_J_FaceUp_ty",
            "cf_J_FaceLow_tz",
            "cf_J_FaceLow_sx",
            "cf_J_Eye02_s_L",
            "cf_J_Eye02_s_R",
            "cf_J_Eye03_s_L",
            "cf_J_Eye03_s_R",
            "cf_J_Eye04_s_L",
            "cf_J_Eye04_s_R",
            "cf_J_Eye08_s_L",
            "cf_J_Eye08_s_R",
            "cf_J_Eye07_s_L",
            "cf_J_Eye07_s_R",
            "cf_J_Eye06_s_L",
            "cf_J_Eye06_s_R",
            "cf_J_Eye01_s_L",
            "cf_J_Eye01_s_R",
            "cf_J_Eye05_s_L",
            "cf_J_Eye05_s_R",
            "cf_J_Eye_rz_L",
            "cf_J_Eye_rz_R",
            "cf_J_NoseBase_rx",
            "cf_J_NoseBridge_rx",
            "cf_J_Chin_Base",
            "cf_J_ChinTip_Base",
            "cf_J_ChinLow",
            "cf_J_Mayu_ty",
            "cf_J_Mayumoto_L",
            "cf_J_Mayumoto_R",
            "cf_J_MayuMid_s_L",
            "cf_J_MayuMid_s_R",
            "cf_J_MayuTip_s_L",
            "cf_J_MayuTip_s_R",
            "cf_J_NoseBase"
        };

        // Runs after the list is assigned, so whatever the base start-up does with
        // modifyBodyBonesKeys already sees these names rather than whatever the field held before.
        base.Start();


    }

    //headBones
    [Header("头部宽度")]
    [Range(1, 100)]
    public int OverallWidth = 50;
    /// <summary>
    /// Each last* field records the value most recently applied for the slider just above it. All
    /// start at 0, below the slider minimum of 1, and every default is at least 1. So the first
    /// Update finds a difference for every slider and applies each one once. A slider set to 0 from
    /// code before then would be skipped until it changes.
    /// </summary>
    private int lastOverallWidth = 0;
    [Header("上脸突出")]
    [Range(1, 100)]
    public int UpperFaceRrotrusion = 50;
    private int lastUpperFaceRrotrusion = 0;
    [Header("脸部长度")]
    [Range(1, 100)]
    public int FaceLenth = 50;
    private int lastFaceLenth = 0;
    [Header("上头大小")]
    [Range(1, 100)]
    public int UppweHeadSize = 50;
    private int lastUppweHeadSize = 0;
    [Header("下脸突出")]
    [Range(1, 100)]
    public int LowerFaceRrotrusion = 50;
    private int lastLowerFaceRrotrusion = 0;
    [Header("下脸宽度")]
    [Range(1, 100)]
    public int LowerFaceWidth = 50;
    private int lastLowerFaceWidth = 0;
    /// <summary>
    /// The three upper-eyelid sliders default to 66 and the three lower-eyelid ones to 33, not the
    /// 50 used by most sliders. Their bound pairs in Update are lopsided around zero to match: the
    /// upper ones reach twice as far above zero as below (-0.0181 to 0.0362), and the lower ones
    /// twice as far below as above (-0.0252 to 0.0126).
    /// </summary>
    [Header("上眼皮参数1")]
    [Range(1, 100)]
    public int UpperEyelidShape1 = 66;
    private int lastUpperEyelidShape1 = 0;
    [Header("上眼皮参数2")]
    [Range(1, 100)]
    public int UpperEyelidShape2 = 66;
    private int lastUpperEyelidShape2 = 0;
    [Header("上眼皮参数3")]
    [Range(1, 100)]
    public int UpperEyelidShape3 = 66;
    private int lastUpperEyelidShape3 = 0;
    [Header("下眼皮参数1")]
    [Range(1, 100)]
    public int LowerEyelidShape1 = 33;
    private int lastLowerEyelidShape1 = 0;
    [Header("下眼皮参数2")]
    [Range(1, 100)]
    public int LowerEyelidShape2 = 33;
    private int lastLowerEyelidShape2 = 0;
    [Header("下眼皮参数3")]
    [Range(1, 100)]
    public int LowerEyelidShape3 = 33;
    private int lastLowerEyelidShape3 = 0;
    [Header("内侧眼眶X")]
    [Range(1, 100)]
    public int InEyelidX = 50;
    private int lastInEyelidX = 0;
    [Header("内侧眼眶Y")]
    [Range(1, 100)]
    public int InEyelidY = 50;
    private int lastInEyelidY = 0;
    [Header("外侧眼眶X")]
    [Range(1, 100)]
    public int OutEyelidX = 50;
    private int lastOutEyelidX = 0;
    [Header("外侧眼眶Y")]
    [Range(1, 100)]
    public int OutEyelidY = 50;
    private int lastOutEyelidY = 0;
    [Header("眼睛高度")]
    [Range(1, 100)]
    public int EyeHeight = 50;
    private int lastEyeHeight = 0;
    [Header("眼睛宽度")]
    [Range(1, 100)]
    public int EyeWidth = 50;
    private int lastEyeWidth = 0;
    [Header("眼睛角度")]
    [Range(1, 100)]
    public int EyeAngle = 25;
    private int lastEyeAngle = 0;
    [Header("两眼位置X")]
    [Range(1, 100)]
    public int EyePositionX = 50;
    private int lastEyePositionX = 0;
    [Header("两眼位置Y")]
    [Range(1, 100)]
    public int EyePositionY = 50;
    private int lastEyePositionY = 0;
    [Header("两眼位置Z")]
    [Range(1, 100)]
    public int EyePositionZ = 50;
    private int lastEyePositionZ = 0;
    /// <summary>
    /// The only slider on cf_J_NoseBase, while the other nose sliders act on cf_J_NoseBase_rx and
    /// cf_J_NoseBridge_rx. It is declared here but checked last in Update.
    /// </summary>
    [Header("鼻子突出")]
    [Range(1, 100)]
    public int NoseAllPositionZ = 50;
    private int lastNoseAllPositionZ = 0;
    [Header("鼻尖突出")]
    [Range(1, 100)]
    public int NoseSize = 25;
    private int lastNoseSize = 0;
    [Header("鼻尖位置Y")]
    [Range(1, 100)]
    public int NosePositionY = 50;
    private int lastNosePositionY = 0;
    [Header("鼻梁位置Z")]
    [Range(1, 100)]
    public int BridgeHeight = 25;
    private int lastBridgeHeight = 0;
    [Header("鼻梁位置Y")]
    [Range(1, 100)]
    public int BridgePositionY = 50;
    private int lastBridgePositionY = 0;
    [Header("鼻梁角度")]
    [Range(1, 100)]
    public int BridgeAngle = 10;
    private int lastBridgeAngle = 0;
    [Header("下颌下部位置")]
    [Range(1, 100)]
    public int LowerJawPosition = 50;
    private int lastLowerJawPosition = 0;
    [Header("下颌下部向后突出")]
    [Range(1, 100)]
    //-0.02 ~ 0.0021;
    public int LowerJawProtrusion = 1;
    private int lastLowerJawProtrusion = 0;
    [Header("下颌位置Y")]
    [Range(1, 100)]
    public int JawPositionY = 50;
    private int lastJawPositionY = 0;
    [Header("下颌宽度")]
    [Range(1, 100)]
    public int JawWidth = 50;
    private int lastJawWidth = 0;
    [Header("下颌向前突出度")]
    [Range(1, 100)]
    public int JawProtrusion = 50;
    private int lastJawProtrusion = 0;
    [Header("下巴尖位置Y")]
    [Range(1, 100)]
    public int ChinPositionY = 50;
    private int lastChinPositionY = 0;
    [Header("下巴尖突出度")]
    [Range(1, 100)]
    public int ChinProtrusion = 50;
    private int lastChinProtrusion = 0;
    /// <summary>
    /// Defaults to the slider minimum of 1, as do LowerJawProtrusion, EyebrowPositionZ and both
    /// eyebrow-shape sliders. These start at whichever end of their bound pair the helper gives to
    /// the value 1.
    /// </summary>
    [Header("下巴尖宽度")]
    [Range(1, 100)]
    public int ChinWidth = 1;
    private int lastChinWidth = 0;
    [Header("眉毛位置Y")]
    [Range(1, 100)]
    public int EyebrowPositionY = 50;
    private int lastEyebrowPositionY = 0;
    [Header("眉毛位置X")]
    [Range(1, 100)]
    public int EyebrowPositionX = 50;
    private int lastEyebrowPositionX = 0;
    [Header("眉毛位置Z")]
    [Range(1, 100)]
    public int EyebrowPositionZ = 1;
    private int lastEyebrowPositionZ = 0;
    [Header("眉毛角度")]
    [Range(1, 100)]
    public int EyebrowAngle = 50;
    private int lastEyebrowAngle = 0;
    [Header("眉毛内侧形状")]
    [Range(1, 100)]
    public int EyebrowShapeInner = 1;
    private int lastEyebrowShapeInner = 0;
    [Header("眉毛外侧形状")]
    [Range(1, 100)]
    public int EyebrowShapeOuter = 1;
    private int lastEyebrowShapeOuter = 0;


    /// <summary>
    /// Polls rather than reacting to events, so a value changed in the inspector or by another
    /// script takes effect on the next frame. A slider equal to its last* value costs only a
    /// comparison.
    /// </summary>
    void Update()
    {
        if (OverallWidth != lastOverallWidth)
        {
            // The arguments are the slider value, a bone name from the Start list, and the two
            // bounds the helper uses for that slider. The bounds are not always in ascending
            // order; EyeAngle, for instance, passes 7.6 and then -53.2.
            ChangeBonesScaleX(OverallWidth, "cf_J_FaceBase", 0.5f, 1.5f);
            lastOverallWidth = OverallWidth;
        }
        if (UpperFaceRrotrusion != lastUpperFaceRrotrusion)
        {
            ChangeBonesPositionZ(UpperFaceRrotrusion, "cf_J_FaceUp_tz", -0.01f, 0.01f);
            lastUpperFaceRrotrusion = UpperFaceRrotrusion;
        }
        if (FaceLenth != lastFaceLenth)
        {
            // cf_J_FaceUp_ty is driven by two sliders: FaceLenth through its Y position, and
            // UppweHeadSize through ChangeBonesScale, the one call here that names no axis.
            ChangeBonesPositionY(FaceLenth, "cf_J_FaceUp_ty", 0.01f, 0.05f);
            lastFaceLenth = FaceLenth;
        }
        if (UppweHeadSize != lastUppweHeadSize)
        {
            ChangeBonesScale(UppweHeadSize, "cf_J_FaceUp_ty", 0.9f, 1.1f);
            lastUppweHeadSize = UppweHeadSize;
        }
        if (LowerFaceRrotrusion != lastLowerFaceRrotrusion)
        {
            // Unlike UpperFaceRrotrusion, whose bounds straddle zero (-0.01 to 0.01), this range
            // lies wholly above zero (0.01 to 0.05).
            ChangeBonesPositionZ(LowerFaceRrotrusion, "cf_J_FaceLow_tz", 0.01f, 0.05f);
            lastLowerFaceRrotrusion = LowerFaceRrotrusion;
        }
        if (LowerFaceWidth != lastLowerFaceWidth)
        {
            ChangeBonesScaleX(LowerFaceWidth, "cf_J_FaceLow_sx", 0.8f, 1.2f);
            lastLowerFaceWidth = LowerFaceWidth;
        }
        if (UpperEyelidShape1 != lastUpperEyelidShape1)
        {
            // Left and right bones get identical bounds on Y, since vertical movement needs no
            // mirroring across the face's centre line. The X-position and Z-angle calls further
            // down give the right bone bounds of opposite sign instead.
            ChangeBonesPositionY(UpperEyelidShape1, "cf_J_Eye02_s_L", -0.0181f, 0.0362f);
            ChangeBonesPositionY(UpperEyelidShape1, "cf_J_Eye02_s_R", -0.0181f, 0.0362f);
            lastUpperEyelidShape1 = UpperEyelidShape1;
        }
        if (UpperEyelidShape2 != lastUpperEyelidShape2)
        {
            ChangeBonesPositionY(UpperEyelidShape2, "cf_J_Eye03_s_L", -0.0203f, 0.0406f);
            ChangeBonesPositionY(UpperEyelidShape2, "cf_J_Eye03_s_R", -0.0203f, 0.0406f);
            lastUpperEyelidShape2 = UpperEyelidShape2;
        }
        if (UpperEyelidShape3 != lastUpperEyelidShape3)
        {
            ChangeBonesPositionY(UpperEyelidShape3, "cf_J_Eye04_s_L", -0.012f, 0.024f);
            ChangeBonesPositionY(UpperEyelidShape3, "cf_J_Eye04_s_R", -0.012f, 0.024f);
            lastUpperEyelidShape3 = UpperEyelidShape3;
        }
        if (LowerEyelidShape1 != lastLowerEyelidShape1)
        {
            ChangeBonesPositionY(LowerEyelidShape1, "cf_J_Eye08_s_L", -0.0252f, 0.0126f);
            ChangeBonesPositionY(LowerEyelidShape1, "cf_J_Eye08_s_R", -0.0252f, 0.0126f);
            lastLowerEyelidShape1 = LowerEyelidShape1;
        }
        if (LowerEyelidShape2 != lastLowerEyelidShape2)
        {
            ChangeBonesPositionY(LowerEyelidShape2, "cf_J_Eye07_s_L", -0.0368f, 0.0184f);
            ChangeBonesPositionY(LowerEyelidShape2, "cf_J_Eye07_s_R", -0.0368f, 0.0184f);
            lastLowerEyelidShape2 = LowerEyelidShape2;
        }
        if (LowerEyelidShape3 != lastLowerEyelidShape3)
        {
            ChangeBonesPositionY(LowerEyelidShape3, "cf_J_Eye06_s_L", -0.032f, 0.016f);
            ChangeBonesPositionY(LowerEyelidShape3, "cf_J_Eye06_s_R", -0.032f, 0.016f);
            lastLowerEyelidShape3 = LowerEyelidShape3;
        }
        if (InEyelidX != lastInEyelidX)
        {
            // Mirrored pair: the left bone's bounds run from 0 to 0.0474 and the right's from 0 to
            // -0.0474, reflections of each other across X = 0.
            ChangeBonesPositionX(InEyelidX, "cf_J_Eye01_s_L", 0f, 0.0474f);
            ChangeBonesPositionX(InEyelidX, "cf_J_Eye01_s_R", 0f, -0.0474f);
            lastInEyelidX = InEyelidX;
        }
        if (InEyelidY != lastInEyelidY)
        {
            ChangeBonesPositionY(InEyelidY, "cf_J_Eye01_s_L", -0.0134f, 0.02f);
            ChangeBonesPositionY(InEyelidY, "cf_J_Eye01_s_R", -0.0134f, 0.02f);
            lastInEyelidY = InEyelidY;
        }
        if (OutEyelidX != lastOutEyelidX)
        {
            // The signs here are the reverse of the inner corners: the left outer bone gets the
            // negative bound (-0.0424) and the right one the positive.
            ChangeBonesPositionX(OutEyelidX, "cf_J_Eye05_s_L", 0f, -0.0424f);
            ChangeBonesPositionX(OutEyelidX, "cf_J_Eye05_s_R", 0f, 0.0424f);
            lastOutEyelidX = OutEyelidX;
        }
        if (OutEyelidY != lastOutEyelidY)
        {
            ChangeBonesPositionY(OutEyelidY, "cf_J_Eye05_s_L", -0.0188f, 0.02f);
            ChangeBonesPositionY(OutEyelidY, "cf_J_Eye05_s_R", -0.0188f, 0.02f);
            lastOutEyelidY = OutEyelidY;
        }
        if (EyeHeight != lastEyeHeight)
        {
            // cf_J_Eye_rz_L and _R carry six sliders between them: scale on Y and X, the Z angle,
            // and position on all three axes. Each slider has its own call and last* field, so
            // changing one leaves the others untouched.
            ChangeBonesScaleY(EyeHeight, "cf_J_Eye_rz_L", 0.5f, 1.5f);
            ChangeBonesScaleY(EyeHeight, "cf_J_Eye_rz_R", 0.5f, 1.5f);
            lastEyeHeight = EyeHeight;
        }
        if (EyeWidth != lastEyeWidth)
        {
            ChangeBonesScaleX(EyeWidth, "cf_J_Eye_rz_L", 0.5f, 1.5f);
            ChangeBonesScaleX(EyeWidth, "cf_J_Eye_rz_R", 0.5f, 1.5f);
            lastEyeWidth = EyeWidth;
        }
        if (EyeAngle != lastEyeAngle)
        {
            // Angle bounds descend for the left eye (7.6 to -53.2) and are negated for the right
            // (-7.6 to 53.2), mirroring the tilt across the face. EyeAngle defaults to 25 rather
            // than 50.
            ChangeBonesEulerAnglesZ(EyeAngle, "cf_J_Eye_rz_L", 7.6f, -53.2f);
            ChangeBonesEulerAnglesZ(EyeAngle, "cf_J_Eye_rz_R", -7.6f, 53.2f);
            lastEyeAngle = EyeAngle;
        }
        if (EyePositionX != lastEyePositionX)
        {
            // The right eye's bounds are the left's negated (0.02 to -0.02 against -0.02 to 0.02),
            // so the pair mirrors across X = 0 instead of both eyes shifting the same way.
            ChangeBonesPositionX(EyePositionX, "cf_J_Eye_rz_L", 0.02f, -0.02f);
            ChangeBonesPositionX(EyePositionX, "cf_J_Eye_rz_R", -0.02f, 0.02f);
            lastEyePositionX = EyePositionX;
        }
        if (EyePositionY != lastEyePositionY)
        {
            ChangeBonesPositionY(EyePositionY, "cf_J_Eye_rz_L", -0.02f, 0.02f);
            ChangeBonesPositionY(EyePositionY, "cf_J_Eye_rz_R", -0.02f, 0.02f);
            lastEyePositionY = EyePositionY;
        }
        if (EyePositionZ != lastEyePositionZ)
        {
            ChangeBonesPositionZ(EyePositionZ, "cf_J_Eye_rz_L", -0.02f, 0.02f);
            ChangeBonesPositionZ(EyePositionZ, "cf_J_Eye_rz_R", -0.02f, 0.02f);
            lastEyePositionZ = EyePositionZ;
        }
        if (NoseSize != lastNoseSize)
        {
            // cf_J_NoseBase_rx takes two sliders: NoseSize on Z (-0.01 to 0.03, default 25) and
            // NosePositionY on Y.
            ChangeBonesPositionZ(NoseSize, "cf_J_NoseBase_rx", -0.01f, 0.03f);
            lastNoseSize = NoseSize;
        }
        if (NosePositionY != lastNosePositionY)
        {
            ChangeBonesPositionY(NosePositionY, "cf_J_NoseBase_rx", -0.02f, 0.02f);
            lastNosePositionY = NosePositionY;
        }
        if (BridgeHeight != lastBridgeHeight)
        {
            // cf_J_NoseBridge_rx takes three sliders: Z position, Y position and the X angle.
            // BridgeAngle's bounds run from 10 down to -90, and it defaults to 10.
            ChangeBonesPositionZ(BridgeHeight, "cf_J_NoseBridge_rx", -0.01f, 0.03f);
            lastBridgeHeight = BridgeHeight;
        }
        if (BridgePositionY != lastBridgePositionY)
        {
            ChangeBonesPositionY(BridgePositionY, "cf_J_NoseBridge_rx", -0.04f, 0.04f);
            lastBridgePositionY = BridgePositionY;
        }
        if (BridgeAngle != lastBridgeAngle)
        {
            ChangeBonesEulerAnglesX(BridgeAngle, "cf_J_NoseBridge_rx", 10f, -90f);
            lastBridgeAngle = BridgeAngle;
        }
        if (LowerJawPosition != lastLowerJawPosition)
        {
            // cf_J_ChinLow takes two sliders. LowerJawPosition moves it on Y with bounds 0 and
            // -0.084. LowerJawProtrusion moves it on Z with the higher bound passed first (0.0021,
            // then -0.02).
            ChangeBonesPositionY(LowerJawPosition, "cf_J_ChinLow", 0f, -0.084f);
            lastLowerJawPosition = LowerJawPosition;
        }
        if (LowerJawProtrusion != lastLowerJawProtrusion)
        {
            ChangeBonesPositionZ(LowerJawProtrusion, "cf_J_ChinLow", 0.0021f, -0.02f);
            lastLowerJawProtrusion = LowerJawProtrusion;
        }
        if (JawPositionY != lastJawPositionY)
        {
            // cf_J_Chin_Base takes three sliders. Its Y bounds descend from 0.01 to -0.01, while
            // width and Z use ascending pairs.
            ChangeBonesPositionY(JawPositionY, "cf_J_Chin_Base", 0.01f, -0.01f);
            lastJawPositionY = JawPositionY;
        }
        if (JawWidth != lastJawWidth)
        {
            ChangeBonesScaleX(JawWidth, "cf_J_Chin_Base", 0.5f, 1.5f);
            lastJawWidth = JawWidth;
        }
        if (JawProtrusion != lastJawProtrusion)
        {
            ChangeBonesPositionZ(JawProtrusion, "cf_J_Chin_Base", -0.02f, 0.02f);
            lastJawProtrusion = JawProtrusion;
        }
        if (ChinPositionY != lastChinPositionY)
        {
            // cf_J_ChinTip_Base takes three sliders, with the widest bounds in this method.
            // ChinWidth passes the integers 1 and 10 for X scale, while the other scale calls stay
            // between 0.5 and 1.5.
            ChangeBonesPositionY(ChinPositionY, "cf_J_ChinTip_Base", -0.0565f, 0.0235f);
            lastChinPositionY = ChinPositionY;
        }
        if (ChinProtrusion != lastChinProtrusion)
        {
            ChangeBonesPositionZ(ChinProtrusion, "cf_J_ChinTip_Base", -0.0325f, 0.0674f);
            lastChinProtrusion = ChinProtrusion;
        }
        if (ChinWidth != lastChinWidth)
        {
            ChangeBonesScaleX(ChinWidth, "cf_J_ChinTip_Base", 1, 10);
            lastChinWidth = ChinWidth;
        }
        if (EyebrowPositionY != lastEyebrowPositionY)
        {
            // cf_J_Mayu_ty takes Y and Z sliders whose bounds both lie above zero: 0.03 to 0.0688
            // on Y, and a narrow 0.106 to 0.11 on Z.
            ChangeBonesPositionY(EyebrowPositionY, "cf_J_Mayu_ty", 0.03f, 0.0688f);
            lastEyebrowPositionY = EyebrowPositionY;
        }
        if (EyebrowPositionZ != lastEyebrowPositionZ)
        {
            ChangeBonesPositionZ(EyebrowPositionZ, "cf_J_Mayu_ty", 0.106f, 0.11f);
            lastEyebrowPositionZ = EyebrowPositionZ;
        }
        if (EyebrowAngle != lastEyebrowAngle)
        {
            // The eyebrow root bones get opposite Z-angle pairs, -15 to 15 on the left and 15 to
            // -15 on the right.
            ChangeBonesEulerAnglesZ(EyebrowAngle, "cf_J_Mayumoto_L", -15f, 15f);
            ChangeBonesEulerAnglesZ(EyebrowAngle, "cf_J_Mayumoto_R", 15f, -15f);
            lastEyebrowAngle = EyebrowAngle;
        }
        if (EyebrowPositionX != lastEyebrowPositionX)
        {
            // Neither pair crosses zero: the left bone's bounds are both negative and the right
            // bone's both positive, with the same magnitudes.
            ChangeBonesPositionX(EyebrowPositionX, "cf_J_Mayumoto_L", -0.05f, -0.0644f);
            ChangeBonesPositionX(EyebrowPositionX, "cf_J_Mayumoto_R", 0.05f, 0.0644f);
            lastEyebrowPositionX = EyebrowPositionX;
        }
        if (EyebrowShapeInner != lastEyebrowShapeInner)
        {
            // For a given side, the inner and outer shape sliders use opposite sign patterns. The
            // left inner bone runs from 0.3 to -30, while the left outer bone runs from -0.3 to
            // 30, and the right side is negated in each case.
            ChangeBonesEulerAnglesZ(EyebrowShapeInner, "cf_J_MayuMid_s_L", 0.3f, -30f);
            ChangeBonesEulerAnglesZ(EyebrowShapeInner, "cf_J_MayuMid_s_R", -0.3f, 30f);
            lastEyebrowShapeInner = EyebrowShapeInner;
        }
        if (EyebrowShapeOuter != lastEyebrowShapeOuter)
        {
            ChangeBonesEulerAnglesZ(EyebrowShapeOuter, "cf_J_MayuTip_s_L", -0.3f, 30f);
            ChangeBonesEulerAnglesZ(EyebrowShapeOuter, "cf_J_MayuTip_s_R", 0.3f, -30f);
            lastEyebrowShapeOuter = EyebrowShapeOuter;
        }
        if (NoseAllPositionZ != lastNoseAllPositionZ)
        {
            // Bounds lie wholly above zero, from 0.0466 to 0.0866.
            ChangeBonesPositionZ(NoseAllPositionZ, "cf_J_NoseBase", 0.0466f, 0.0866f);
            lastNoseAllPositionZ = NoseAllPositionZ;
        }
    }
}
