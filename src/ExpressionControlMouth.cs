using System;
using System.Collections.Generic;
using UnityEngine;

public class ExpressionControlMouth: ExpressionControlBase
{
    #region 默认 0
    /// <summary>
    /// Each slider is a weight from 0 to 100, limited by Range in the inspector. It is passed
    /// unchanged as the value argument of the base class setters.
    /// </summary>
    [Header("默认cl")]
    [Range(0, 100)]
    public int Def_cl = 0;
    /// <summary>
    /// Holds the last value pushed for Def_cl, and every other last* field does the same for its
    /// own slider. All of them start at 0, the same as the sliders. A slider left at 0 therefore
    /// writes nothing until it moves. A nonzero value set before play is applied on the first
    /// Update.
    /// </summary>
    private int lastDef_cl = 0;

    [Header("默认op")]
    [Range(0, 100)]
    public int Def_op = 0;
    private int lastDef_op = 0;
    #endregion
    #region 感情12 - 14
    /// <summary>
    /// The sliders from here to Uresi_ss_op use ids 2 to 7 in Update. Egao_op, for example, uses id
    /// 2, so it writes face shape 30 and nose line shape 26.
    /// </summary>
    [Header("微笑op")]
    [Range(0, 100)]
    public int Egao_op = 0;
    private int lastEgao_op = 0;

    [Header("鄙视你op")]
    [Range(0, 100)]
    public int Bisyou_op = 0;
    private int lastBisyou_op = 0;
    #endregion
    #region 笑容16 - 19
    [Header("笑容cl")]
    [Range(0, 100)]
    public int Uresi_cl = 0;
    private int lastUresi_cl = 0;

    [Header("笑容op")]
    [Range(0, 100)]
    public int Uresi_op = 0;
    private int lastUresi_op = 0;

    [Header("小笑容op")]
    [Range(0, 100)]
    public int Uresi_s_op = 0;
    private int lastUresi_s_op = 0;

    [Header("小小笑容op")]
    [Range(0, 100)]
    public int Uresi_ss_op = 0;
    private int lastUresi_ss_op = 0;
    #endregion
    #region 兴奋21 - 25
    /// <summary>
    /// The excitement sliders use ids 8 to 12 in declaration order. Doki_ss_op, declared last, gets
    /// 12 even though its name differs from its neighbours.
    /// </summary>
    [Header("心跳cl")]
    [Range(0, 100)]
    public int Doki_cl = 0;
    private int lastDoki_cl = 0;

    [Header("小心跳op")]
    [Range(0, 100)]
    public int Doki_s_op = 0;
    private int lastDoki_s_op = 0;

    [Header("小心跳cl")]
    [Range(0, 100)]
    public int Doki_s_cl = 0;
    private int lastDoki_s_cl = 0;

    [Header("小小心跳cl")]
    [Range(0, 100)]
    public int Doki_ss_cl = 0;
    private int lastDoki_ss_cl = 0;

    [Header("小小心跳op")]
    [Range(0, 100)]
    public int Doki_ss_op = 0;
    private int lastDoki_ss_op = 0;
    #endregion
    #region 生气27 
    /// <summary>
    /// The sliders from here to Akire_op take consecutive ids 13 to 23 in the order they are
    /// declared.
    /// </summary>
    [Header("生气cl")]
    [Range(0, 100)]
    public int Ikari_cl = 0;
    private int lastIkari_cl = 0;

    [Header("生气op")]
    [Range(0, 100)]
    public int Ikari_op = 0;
    private int lastIkari_op = 0;

    [Header("生气02op")]
    [Range(0, 100)]
    public int Ikari02_op = 0;
    private int lastIkari02_op = 0;
    #endregion
    #region 认真29 - 31
    [Header("认真02op")]
    [Range(0, 100)]
    public int Sinken02_op = 0;
    private int lastSinken02_op = 0;

    [Header("认真03cl")]
    [Range(0, 100)]
    public int Sinken03_cl = 0;
    private int lastSinken03_cl = 0;

    [Header("认真03op")]
    [Range(0, 100)]
    public int Sinken03_op = 0;
    private int lastSinken03_op = 0;
    #endregion
    #region 嫌恶33
    [Header("嫌恶op")]
    [Range(0, 100)]
    public int Keno_op = 0;
    private int lastKeno_op = 0;
    #endregion
    #region 寂寞34
    [Header("寂寞op")]
    [Range(0, 100)]
    public int Sabisi_op = 0;
    private int lastSabisi_op = 0;
    #endregion
    #region 焦躁35
    [Header("焦躁op")]
    [Range(0, 100)]
    public int Aseri_op = 0;
    private int lastAseri_op = 0;
    #endregion
    #region 不满37
    [Header("不满cl")]
    [Range(0, 100)]
    public int Human_cl = 0;
    private int lastHuman_cl = 0;
    #endregion
    #region 呆住39
    [Header("呆住op")]
    [Range(0, 100)]
    public int Akire_op = 0;
    private int lastAkire_op = 0;
    #endregion
    #region 惊喜41 - 42
    [Header("惊喜op")]
    [Range(0, 100)]
    public int Odoro_op = 0;
    private int lastOdoro_op = 0;

    [Header("小惊喜op")]
    [Range(0, 100)]
    public int Odoro_s_op = 0;
    private int lastOdoro_s_op = 0;
    #endregion
    #region 洋洋自得37-38
    [Header("洋洋自得cl")]
    [Range(0, 100)]
    public int Doya_cl = 0;
    private int lastDoya_cl = 0;

    [Header("洋洋自得op")]
    [Range(0, 100)]
    public int Doya_op = 0;
    private int lastDoya_op = 0;
    #endregion
    #region 吐舌头43
    [Header("吐舌头cl")]
    [Range(0, 100)]
    public int Pero_cl = 0;
    private int lastPero_cl = 0;
    #endregion
    #region 开口
    /// <summary>
    /// The open-mouth sliders use ids 29 to 32 and the A sliders use 33 and 34. Together these end
    /// the run of ids 0 to 34 that goes through SetMouseBlendShape.
    /// </summary>
    [Header("张口op")]
    [Range(0, 100)]
    public int Name_op = 0;
    private int lastName_op = 0;

    [Header("张口含op")]
    [Range(0, 100)]
    public int Kuwae_op = 0;
    private int lastKuwae_op = 0;

    [Header("亲吻op")]
    [Range(0, 100)]
    public int Kisu_op = 0;
    private int lastKisu_op = 0;

    [Header("张口吐舌op")]
    [Range(0, 100)]
    public int Name02_op = 0;
    private int lastName02_op = 0;
    #endregion
    #region Ａ
    /// <summary>
    /// From I_s_op on, each slider continues the face index run at 35 + 28 = 63 and upward. The
    /// other meshes get indices written by hand in Update instead of ones derived from an id.
    /// </summary>
    [Header("小A口型op")]
    [Range(0, 100)]
    public int A_s_op = 0;
    private int lastA_s_op = 0;

    [Header("大A口型op")]
    [Range(0, 100)]
    public int A_l_op = 0;
    private int lastA_l_op = 0;
    #endregion
    #region Ｉ
    [Header("小I口型op")]
    [Range(0, 100)]
    public int I_s_op = 0;
    private int lastI_s_op = 0;

    [Header("大I口型op")]
    [Range(0, 100)]
    public int I_l_op = 0;
    private int lastI_l_op = 0;
    #endregion
    #region Ｕ
    [Header("小U口型op")]
    [Range(0, 100)]
    public int U_s_op = 0;
    private int lastU_s_op = 0;

    [Header("大U口型op")]
    [Range(0, 100)]
    public int U_l_op = 0;
    private int lastU_l_op = 0;
    #endregion
    #region Ｅ
    [Header("小E口型op")]
    [Range(0, 100)]
    public int E_s_op = 0;
    private int lastE_s_op = 0;

    [Header("大E口型op")]
    [Range(0, 100)]
    public int E_l_op = 0;
    private int lastE_l_op = 0;
    #endregion
    #region Ｏ
    [Header("小O口型op")]
    [Range(0, 100)]
    public int O_s_op = 0;
    private int lastO_s_op = 0;

    [Header("大O口型op")]
    [Range(0, 100)]
    public int O_l_op = 0;
    private int lastO_l_op = 0;
    #endregion
    #region Ｎ
    /// <summary>
    /// The N sliders are the last ones whose nose line index follows the id + 24 rule. N_l_cl at id
    /// 44 gives 68.
    /// </summary>
    [Header("小N口型cl")]
    [Range(0, 100)]
    public int N_s_cl = 0;
    private int lastN_s_cl = 0;

    [Header("大N口型cl")]
    [Range(0, 100)]
    public int N_l_cl = 0;
    private int lastN_l_cl = 0;
    #endregion
    #region 反差
    /// <summary>
    /// Both Neko sliders write nose line shape 1 and do not follow the id + 24 rule.
    /// </summary>
    [Header("猫口型cl")]
    [Range(0, 100)]
    public int Neko_cl = 0;
    private int lastNeko_cl = 0;

    [Header("猫口型op")]
    [Range(0, 100)]
    public int Neko_op = 0;
    private int lastNeko_op = 0;
    #endregion
    #region 逆三角
    [Header("三角口型op")]
    [Range(0, 100)]
    public int San_op = 0;
    private int lastSan_op = 0;
    #endregion
    #region 萌猫咪
    [Header("Niko口型cl")]
    [Range(0, 100)]
    public int Niko_cl = 0;
    private int lastNiko_cl = 0;

    [Header("Niko口型op")]
    [Range(0, 100)]
    public int Niko_op = 0;
    private int lastNiko_op = 0;
    #endregion
    #region 果冻口
    /// <summary>
    /// Mogu_op is declared before Mogu_cl, and it gets the lower face index, 78, against 79 for
    /// Mogu_cl.
    /// </summary>
    [Header("Mogu口型op")]
    [Range(0, 100)]
    public int Mogu_op = 0;
    private int lastMogu_op = 0;

    [Header("Mogu口型cl")]
    [Range(0, 100)]
    public int Mogu_cl = 0;
    private int lastMogu_cl = 0;
    #endregion
    #region 吃口
    [Header("Tabe口型op")]
    [Range(0, 100)]
    public int Tabe_op = 0;
    private int lastTabe_op = 0;
    #endregion
    /// <summary>
    /// The key list must be set before base.Start runs, since the base class resolves
    /// renderers from these names there.
    /// </summary>
    protected override void Start()
    {
        // Assigning a new list replaces any list already held in SkinnedMeshRenderersKeys. The
        // four mesh names used in Update all appear in it.
        SkinnedMeshRenderersKeys=new List<string>{
        "cf_O_canine",
        "cf_O_face",
        "cf_O_noseline",
        "cf_O_tooth",
        "o_tang"
        };
        // Runs after the list is set, so the base class sees these five names.
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        #region 默认
        // The pattern used throughout Update: write only when a slider differs from its shadow,
        // then copy it into the shadow so the same value is not written again next frame. For
        // example, if Def_cl moves from 0 to 40, the four shapes are set once and lastDef_cl
        // becomes 40.
        if (Def_cl != lastDef_cl)
        {
            SetMouseBlendShape(Def_cl, 0);
            lastDef_cl = Def_cl;
        }

        if (Def_op != lastDef_op)
        {
            SetMouseBlendShape(Def_op, 1);
            lastDef_op = Def_op;
        }
        #endregion
        #region 感情12 - 14
        // Egao_op uses id 2: face shape 30, nose line shape 26, tooth 2 and o_tang 2.
        if (Egao_op != lastEgao_op)
        {
            SetMouseBlendShape(Egao_op, 2);
            lastEgao_op = Egao_op;
        }
        if (Bisyou_op != lastBisyou_op)
        {
            SetMouseBlendShape(Bisyou_op, 3);
            lastBisyou_op = Bisyou_op;
        }
        #endregion
        #region 笑容16 - 19
        if (Uresi_cl != lastUresi_cl)
        {
            SetMouseBlendShape(Uresi_cl, 4);
            lastUresi_cl = Uresi_cl;
        }
        if (Uresi_op != lastUresi_op)
        {
            SetMouseBlendShape(Uresi_op, 5);
            lastUresi_op = Uresi_op;
        }
        if (Uresi_s_op != lastUresi_s_op)
        {
            SetMouseBlendShape(Uresi_s_op, 6);
            lastUresi_s_op = Uresi_s_op;
        }
        if (Uresi_ss_op != lastUresi_ss_op)
        {
            SetMouseBlendShape(Uresi_ss_op, 7);
            lastUresi_ss_op = Uresi_ss_op;
        }
        #endregion
        #region 兴奋21 - 25
        if (Doki_cl != lastDoki_cl)
        {
            SetMouseBlendShape(Doki_cl, 8);
            lastDoki_cl = Doki_cl;
        }
        if (Doki_s_op != lastDoki_s_op)
        {
            SetMouseBlendShape(Doki_s_op, 9);
            lastDoki_s_op = Doki_s_op;
        }
        if (Doki_s_cl != lastDoki_s_cl)
        {
            SetMouseBlendShape(Doki_s_cl, 10);
            lastDoki_s_cl = Doki_s_cl;
        }
        if (Doki_ss_cl != lastDoki_ss_cl)
        {
            SetMouseBlendShape(Doki_ss_cl, 11);
            lastDoki_ss_cl = Doki_ss_cl;
        }
        if (Doki_ss_op != lastDoki_ss_op)
        {
            SetMouseBlendShape(Doki_ss_op, 12);
            lastDoki_ss_op = Doki_ss_op;
        }
        #endregion
        #region 生气27 
        if (Ikari_cl != lastIkari_cl)
        {
            SetMouseBlendShape(Ikari_cl, 13);
            lastIkari_cl = Ikari_cl;
        }

        if (Ikari_op != lastIkari_op)
        {
            SetMouseBlendShape(Ikari_op, 14);
            lastIkari_op = Ikari_op;
        }

        if (Ikari02_op != lastIkari02_op)
        {
            SetMouseBlendShape(Ikari02_op, 15);
            lastIkari02_op = Ikari02_op;
        }
        #endregion
        #region 认真29 - 31
        if (Sinken02_op != lastSinken02_op)
        {
            SetMouseBlendShape(Sinken02_op, 16);
            lastSinken02_op = Sinken02_op;
        }

        if (Sinken03_cl != lastSinken03_cl)
        {
            SetMouseBlendShape(Sinken03_cl, 17);
            lastSinken03_cl = Sinken03_cl;
        }

        if (Sinken03_op != lastSinken03_op)
        {
            SetMouseBlendShape(Sinken03_op, 18);
            lastSinken03_op = Sinken03_op;
        }
        #endregion
        #region 嫌恶33
        if (Keno_op != lastKeno_op)
        {
            SetMouseBlendShape(Keno_op, 19);
            lastKeno_op = Keno_op;
        }
        #endregion
        #region 寂寞34
        if (Sabisi_op != lastSabisi_op)
        {
            SetMouseBlendShape(Sabisi_op, 20);
            lastSabisi_op = Sabisi_op;
        }
        #endregion
        #region 焦躁35
        if (Aseri_op != lastAseri_op)
        {
            SetMouseBlendShape(Aseri_op, 21);
            lastAseri_op = Aseri_op;
        }
        #endregion
        #region 不满37
        if (Human_cl != lastHuman_cl)
        {
            SetMouseBlendShape(Human_cl, 22);
            lastHuman_cl = Human_cl;
        }
        #endregion
        #region 呆住39
        if (Akire_op != lastAkire_op)
        {
            SetMouseBlendShape(Akire_op, 23);
            lastAkire_op = Akire_op;
        }
        #endregion
        #region 惊喜41 - 42
        if (Odoro_op != lastOdoro_op)
        {
            SetMouseBlendShape(Odoro_op, 24);
            lastOdoro_op = Odoro_op;
        }

        if (Odoro_s_op != lastOdoro_s_op)
        {
            SetMouseBlendShape(Odoro_s_op, 25);
            lastOdoro_s_op = Odoro_s_op;
        }
        #endregion
        #region 洋洋自得37-38
        if (Doya_cl != lastDoya_cl)
        {
            SetMouseBlendShape(Doya_cl, 26);
            lastDoya_cl = Doya_cl;
        }

        if (Doya_op != lastDoya_op)
        {
            SetMouseBlendShape(Doya_op, 27);
            lastDoya_op = Doya_op;
        }
        #endregion
        #region 吐舌头43
        if (Pero_cl != lastPero_cl)
        {
            SetMouseBlendShape(Pero_cl, 28);
            lastPero_cl = Pero_cl;
        }
        #endregion
        #region 开口
        if (Name_op != lastName_op)
        {
            SetMouseBlendShape(Name_op, 29);
            lastName_op = Name_op;
        }

        if (Kuwae_op != lastKuwae_op)
        {
            SetMouseBlendShape(Kuwae_op, 30);
            lastKuwae_op = Kuwae_op;
        }

        if (Kisu_op != lastKisu_op)
        {
            SetMouseBlendShape(Kisu_op, 31);
            lastKisu_op = Kisu_op;
        }

        if (Name02_op != lastName02_op)
        {
            SetMouseBlendShape(Name02_op, 32);
            lastName02_op = Name02_op;
        }
        #endregion
        #region Ａ
        if (A_s_op != lastA_s_op)
        {
            SetMouseBlendShape(A_s_op, 33);
            lastA_s_op = A_s_op;
        }
        if (A_l_op != lastA_l_op)
        {
            SetMouseBlendShape(A_l_op, 34);
            lastA_l_op = A_l_op;
        }
        #endregion
        #region Ｉ
        // Face and nose line use the same offsets as SetMouseBlendShape: 35 gives 63 and 59. The
        // tongue, however, is fixed at shape 1 instead of following the id.
        if (I_s_op != lastI_s_op)
        {
            SetBlendShape("cf_O_face", 35 + 28, I_s_op);
            SetBlendShape("cf_O_noseline", 35 + 24, I_s_op);
            SetBlendShape("o_tang", 1, I_s_op);
            SetToothBlendShape(35, I_s_op);

            lastI_s_op = I_s_op;
        }
        if (I_l_op != lastI_l_op)
        {
            SetBlendShape("cf_O_face", 36 + 28, I_l_op);
            SetBlendShape("cf_O_noseline", 36 + 24, I_l_op);
            // I_s_op and I_l_op both write o_tang shape 1. The slider changed most recently sets
            // its weight. If both change in the same frame, I_l_op wins because it runs later.
            SetBlendShape("o_tang", 1, I_l_op);
            SetToothBlendShape(36, I_l_op);

            lastI_l_op = I_l_op;
        }
        #endregion
        #region Ｕ
        if (U_s_op != lastU_s_op)
        {
            SetBlendShape("cf_O_face", 37 + 28, U_s_op);
            SetBlendShape("cf_O_noseline", 37 + 24, U_s_op);
            SetBlendShape("o_tang", 1, U_s_op);
            // U_s_op, U_l_op and most later open shapes write tooth shape 1 and o_tang shape 1.
            // Each change to any of them overwrites those shared weights.
            SetToothBlendShape(1, U_s_op);

            lastU_s_op = U_s_op;
        }
        if (U_l_op != lastU_l_op)
        {
            SetBlendShape("cf_O_face", 38 + 28, U_l_op);
            SetBlendShape("cf_O_noseline", 38 + 24, U_l_op);
            SetBlendShape("o_tang", 1, U_l_op);
            SetToothBlendShape(1, U_l_op);

            lastU_l_op = U_l_op;
        }
        #endregion
        #region Ｅ
        if (E_s_op != lastE_s_op)
        {
            SetBlendShape("cf_O_face", 39 + 28, E_s_op);
            SetBlendShape("cf_O_noseline", 39 + 24, E_s_op);
            // E_s_op is the only slider here that writes o_tang shape 35. E_l_op below uses shape
            // 1.
            SetBlendShape("o_tang", 35, E_s_op);
            SetToothBlendShape(1, E_s_op);

            lastE_s_op = E_s_op;
        }
        if (E_l_op != lastE_l_op)
        {
            SetBlendShape("cf_O_face", 40 + 28, E_l_op);
            SetBlendShape("cf_O_noseline", 40 + 24, E_l_op);
            SetBlendShape("o_tang", 1, E_l_op);
            SetToothBlendShape(1, E_l_op);

            lastE_l_op = E_l_op;
        }
        #endregion
        #region Ｏ
        if (O_s_op != lastO_s_op)
        {
            SetBlendShape("cf_O_face", 41 + 28, O_s_op);
            SetBlendShape("cf_O_noseline", 41 + 24, O_s_op);
            SetBlendShape("o_tang", 1, O_s_op);
            SetToothBlendShape(1, O_s_op);

            lastO_s_op = O_s_op;
        }
        if (O_l_op != lastO_l_op)
        {
            SetBlendShape("cf_O_face", 42 + 28, O_l_op);
            SetBlendShape("cf_O_noseline", 42 + 24, O_l_op);
            SetBlendShape("o_tang", 1, O_l_op);
            SetToothBlendShape(1, O_l_op);

            lastO_l_op = O_l_op;
        }
        #endregion
        #region Ｎ
        if (N_s_cl != lastN_s_cl)
        {
            SetBlendShape("cf_O_face", 43 + 28, N_s_cl);
            SetBlendShape("cf_O_noseline", 43 + 24, N_s_cl);
            // The N sliders write shape 0 on both o_tang and the teeth. Def_cl also writes this
            // index through SetMouseBlendShape with id 0.
            SetBlendShape("o_tang", 0, N_s_cl);
            SetToothBlendShape(0, N_s_cl);

            lastN_s_cl = N_s_cl;
        }
        if (N_l_cl != lastN_l_cl)
        {
            SetBlendShape("cf_O_face", 44 + 28, N_l_cl);
            SetBlendShape("cf_O_noseline", 44 + 24, N_l_cl);
            SetBlendShape("o_tang", 0, N_l_cl);
            SetToothBlendShape(0, N_l_cl);

            lastN_l_cl = N_l_cl;
        }
        #endregion
        #region 反差
        if (Neko_cl != lastNeko_cl)
        {
            SetBlendShape("cf_O_face", 45 + 28, Neko_cl);
            // Nose line shape 1 is fixed here, rather than 45 + 24.
            SetBlendShape("cf_O_noseline", 1, Neko_cl);
            SetBlendShape("o_tang", 0, Neko_cl);
            SetToothBlendShape(0, Neko_cl);

            lastNeko_cl = Neko_cl;
        }
        if (Neko_op != lastNeko_op)
        {
            SetBlendShape("cf_O_face", 46 + 28, Neko_op);
            SetBlendShape("cf_O_noseline", 1, Neko_op);
            SetBlendShape("o_tang", 1, Neko_op);
            SetToothBlendShape(1, Neko_op);

            lastNeko_op = Neko_op;
        }
        #endregion
        #region 逆三角
        if (San_op != lastSan_op)
        {
            SetBlendShape("cf_O_face", 47 + 28, San_op);
            // San_op and the Niko sliders write nose line shapes 69, 70 and 71. These continue on
            // from the 68 written by N_l_cl.
            SetBlendShape("cf_O_noseline", 69, San_op);
            SetBlendShape("o_tang", 1, San_op);
            SetToothBlendShape(1, San_op);

            lastSan_op = San_op;
        }
        #endregion
        #region 萌猫咪
        if (Niko_cl != lastNiko_cl)
        {
            SetBlendShape("cf_O_face", 48 + 28, Niko_cl);
            SetBlendShape("cf_O_noseline", 70, Niko_cl);
            SetBlendShape("o_tang", 0, Niko_cl);
            SetToothBlendShape(0, Niko_cl);

            lastNiko_cl = Niko_cl;
        }
        if (Niko_op != lastNiko_op)
        {
            SetBlendShape("cf_O_face", 49 + 28, Niko_op);
            SetBlendShape("cf_O_noseline", 71, Niko_op);
            SetBlendShape("o_tang", 1, Niko_op);
            // Niko_op writes tooth shape 38, unlike the other open shapes, which use 1.
            SetToothBlendShape(38, Niko_op);

            lastNiko_op = Niko_op;
        }
        #endregion
        #region 果冻口
        if (Mogu_op != lastMogu_op)
        {
            SetBlendShape("cf_O_face", 50 + 28, Mogu_op);
            SetBlendShape("cf_O_noseline", 1, Mogu_op);
            SetBlendShape("o_tang", 1, Mogu_op);
            SetToothBlendShape(1, Mogu_op);

            lastMogu_op = Mogu_op;
        }
        // Except for face shape 79, Mogu_cl writes index 0 on every mesh.
        if (Mogu_cl != lastMogu_cl)
        {
            SetBlendShape("cf_O_face", 51 + 28, Mogu_cl);
            SetBlendShape("cf_O_noseline", 0, Mogu_cl);
            SetBlendShape("o_tang", 0, Mogu_cl);
            SetToothBlendShape(0, Mogu_cl);

            lastMogu_cl = Mogu_cl;
        }
        #endregion
        #region 吃口
        // Tabe_op writes face shape 80. Across the file, face shapes 28 through 80 are each
        // written by exactly one slider.
        if (Tabe_op != lastTabe_op)
        {
            SetBlendShape("cf_O_face", 52 + 28, Tabe_op);
            SetBlendShape("cf_O_noseline", 1, Tabe_op);
            SetBlendShape("o_tang", 1, Tabe_op);
            SetToothBlendShape(1, Tabe_op);

            lastTabe_op = Tabe_op;
        }
        #endregion
    }
    void SetMouseBlendShape(int value,int BlendShapeID)
    {
        SetBlendShape("cf_O_face", BlendShapeID + 28, value);
        SetBlendShape("cf_O_noseline", BlendShapeID + 24, value);
        SetToothBlendShape(BlendShapeID, value);
        SetBlendShape("o_tang", BlendShapeID, value);
    }
}
