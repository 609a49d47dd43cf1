/*
 * Exposes facial expressions as 0–100 sliders and pushes each one into blend shape weights on the
 * face, nose line and eye meshes. Start registers the nine mesh names before the base lookup runs.
 * Each frame Update compares every slider with its remembered last value, writes weights only for
 * the sliders that changed, and then stores the new value. Sliders that nobody touches therefore
 * cause no mesh writes. Most sliders map to one blend shape index on the face and nose line and to
 * an index on the eye group; the exceptions are noted at each block.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExpressionControlEye : ExpressionControlBase
{
    /// <summary>
    /// Each slider is paired with a private last value, and both start at 0, so nothing is written
    /// until a slider moves off 0. A non-zero value set in the inspector before play is applied on
    /// the first Update. Range limits only the inspector slider; values set from code reach the
    /// meshes unclamped.
    /// </summary>
    [Header("默认cl")]
    [Range(0, 100)]
    public int Def_cl = 0;
    private int lastDef_cl = 0;
    [Header("默认op")]
    [Range(0, 100)]
    public int Def_op = 0;
    private int lastDef_op = 0;
    [Header("微笑op")]
    [Range(0, 100)]
    public int Egao_op = 0;
    private int lastEgao_op = 0;
    [Header("微笑cl")]
    [Range(0, 100)]
    public int Egao_cl = 0;
    private int lastEgao_cl = 0;
    [Header("鄙视你op")]
    [Range(0, 100)]
    public int Bisyou_op = 0;
    private int lastBisyou_op = 0;
    [Header("单眨左眼op")]
    [Range(0, 100)]
    public int Winkl_op = 0;
    private int lastWinkl_op = 0;
    [Header("单眨左眼op")]
    [Range(0, 100)]
    public int Winkr_op = 0;
    private int lastWinkr_op = 0;
    [Header("伤心op")]
    [Range(0, 100)]
    public int Setunai_op = 0;
    private int lastSetunai_op = 0;
    [Header("猜测-什么op")]
    [Range(0, 100)]
    public int Tere_op = 0;
    private int lastTere_op = 0;
    [Header("生气op")]
    [Range(0, 100)]
    public int Ikari_op = 0;
    private int lastIkari_op = 0;
    [Header("认真op")]
    [Range(0, 100)]
    public int Sinken_op = 0;
    private int lastSinken_op = 0;
    [Header("别这样op")]
    [Range(0, 100)]
    public int Tumara_op = 0;
    private int lastTumara_op = 0;
    [Header("痛苦op")]
    [Range(0, 100)]
    public int Kurusi_op = 0;
    private int lastKurusi_op = 0;
    [Header("嫌恶op")]
    [Range(0, 100)]
    public int Keno_op = 0;
    private int lastKeno_op = 0;
    [Header("思考op")]
    [Range(0, 100)]
    public int Sian_op = 0;
    private int lastSian_op = 0;
    [Header("悲伤op")]
    [Range(0, 100)]
    public int Kanasi_op = 0;
    private int lastKanasi_op = 0;
    [Header("哭op")]
    [Range(0, 100)]
    public int Naki_op = 0;
    private int lastNaki_op = 0;
    [Header("焦躁op")]
    [Range(0, 100)]
    public int Aseri_op = 0;
    private int lastAseri_op = 0;
    [Header("失望op")]
    [Range(0, 100)]
    public int Rakutan_op = 0;
    private int lastRakutan_op = 0;
    [Header("难过op")]
    [Range(0, 100)]
    public int Komaru_op = 0;
    private int lastKomaru_op = 0;
    [Header("洋洋自得op")]
    [Range(0, 100)]
    public int Doya_op = 0;
    private int lastDoya_op = 0;
    [Header("错误表情")]
    [Range(0, 100)]
    int Gag_op = 0;
    private int lastGag_op = 0;
    [Header("错误表情")]
    [Range(0, 100)]
    int Gyul_op = 0;
    private int lastGyul_op = 0;
    [Header("错误表情")]
    [Range(0, 100)]
    int Gyur_op = 0;
    private int lastGyur_op = 0;
    [Header("错误表情")]
    [Range(0, 100)]
    int Gyu_op = 0;
    private int lastGyu_op = 0;
    [Header("眨眼op")]
    [Range(0, 100)]
    public int Gyul02_op = 0;
    private int lastGyul02_op = 0;
    [Header("眨左眼op")]
    [Range(0, 100)]
    public int Gyur02_op = 0;
    private int lastGyur02_op = 0;
    [Header("眨右眼op")]
    [Range(0, 100)]
    public int Gyu02_op = 0;
    private int lastGyu02_op = 0;
    [Header("眨眼cl")]
    [Range(0, 100)]
    public int Gyu02_cl = 0;
    private int lastGyu02_cl = 0;

    /// <summary>
    /// Replaces the key list with the face, nose line and seven eye mesh names; tooth meshes are
    /// not listed, so they are never registered here.
    /// </summary>
    protected override void Start()
    {
        // Must be assigned before base.Start(), which reads this list once to build the renderer
        // lookup; a name absent from the model is simply not registered.
        SkinnedMeshRenderersKeys = new List<string>() {
      "cf_O_face",
      "cf_O_noseline",
      "cf_O_eyeline",
      "cf_O_eyeline_low",
      "cf_O_namida_L",
      "cf_O_namida_M" ,
      "cf_O_namida_S" ,
      "cf_Ohitomi_L" ,
      "cf_Ohitomi_R" ,
    };
        base.Start();
    }
    /// <summary>
    /// Runs every frame and checks the blocks in order, so when two changed sliders write the same
    /// mesh and index in one frame, the later block's value is the one that stays.
    /// </summary>
    private void Update()
    {
        // Def_cl and Def_op use AllSetBlendShape, so indices 0 and 1 are written on every
        // registered mesh, including the face and nose line.
        if (Def_cl != lastDef_cl)
        {
            AllSetBlendShape(0, Def_cl);
            // Storing the value ends the change, so the weights are not rewritten on the next
            // frame until the slider moves again.
            lastDef_cl = Def_cl;
        }
        if (Def_op != lastDef_op)
        {
            AllSetBlendShape(1, Def_op);
            lastDef_op = Def_op;
        }
        // From here on each expression writes one index to the face, the nose line and the eye
        // group; Egao_op uses 3 on all three targets and Egao_cl uses 2.
        if (Egao_op != lastEgao_op)
        {
            SetBlendShape("cf_O_face", 3, Egao_op);
            SetBlendShape("cf_O_noseline", 3, Egao_op);
            SetEyeBlendShape(3, Egao_op);
            lastEgao_op = Egao_op;
        }
        if (Egao_cl != lastEgao_cl)
        {
            SetBlendShape("cf_O_face", 2, Egao_cl);
            SetBlendShape("cf_O_noseline", 2, Egao_cl);
            SetEyeBlendShape(2, Egao_cl);
            lastEgao_cl = Egao_cl;
        }
        // Bisyou_op starts a run in which the index goes up by one per block, 4 here and 5 for
        // Winkl_op.
        if (Bisyou_op != lastBisyou_op)
        {
            SetBlendShape("cf_O_face", 4, Bisyou_op);
            SetBlendShape("cf_O_noseline", 4, Bisyou_op);
            SetEyeBlendShape(4, Bisyou_op);
            lastBisyou_op = Bisyou_op;
        }
        if (Winkl_op != lastWinkl_op)
        {
            SetBlendShape("cf_O_face", 5, Winkl_op);
            SetBlendShape("cf_O_noseline", 5, Winkl_op);
            SetEyeBlendShape(5, Winkl_op);
            lastWinkl_op = Winkl_op;
        }
        if (Winkr_op != lastWinkr_op)
        {
            SetBlendShape("cf_O_face", 6, Winkr_op);
            SetBlendShape("cf_O_noseline", 6, Winkr_op);
            SetEyeBlendShape(6, Winkr_op);
            lastWinkr_op = Winkr_op;
        }
        if (Setunai_op != lastSetunai_op)
        {
            SetBlendShape("cf_O_face", 7, Setunai_op);
            SetBlendShape("cf_O_noseline", 7, Setunai_op);
            SetEyeBlendShape(7, Setunai_op);
            lastSetunai_op = Setunai_op;
        }
        if (Tere_op != lastTere_op)
        {
            SetBlendShape("cf_O_face", 8, Tere_op);
            SetBlendShape("cf_O_noseline", 8, Tere_op);
            SetEyeBlendShape(8, Tere_op);
            lastTere_op = Tere_op;
        }
        // Still in that run: Ikari_op writes index 9 on the face, the nose line and every
        // registered eye mesh.
        if (Ikari_op != lastIkari_op)
        {
            SetBlendShape("cf_O_face", 9, Ikari_op);
            SetBlendShape("cf_O_noseline", 9, Ikari_op);
            SetEyeBlendShape(9, Ikari_op);
            lastIkari_op = Ikari_op;
        }
        if (Sinken_op != lastSinken_op)
        {
            SetBlendShape("cf_O_face", 10, Sinken_op);
            SetBlendShape("cf_O_noseline", 10, Sinken_op);
            SetEyeBlendShape(10, Sinken_op);
            lastSinken_op = Sinken_op;
        }
        if (Tumara_op != lastTumara_op)
        {
            SetBlendShape("cf_O_face", 11, Tumara_op);
            SetBlendShape("cf_O_noseline", 11, Tumara_op);
            SetEyeBlendShape(11, Tumara_op);
            lastTumara_op = Tumara_op;
        }
        if (Kurusi_op != lastKurusi_op)
        {
            SetBlendShape("cf_O_face", 12, Kurusi_op);
            SetBlendShape("cf_O_noseline", 12, Kurusi_op);
            SetEyeBlendShape(12, Kurusi_op);
            lastKurusi_op = Kurusi_op;
        }
        if (Keno_op != lastKeno_op)
        {
            SetBlendShape("cf_O_face", 13, Keno_op);
            SetBlendShape("cf_O_noseline", 13, Keno_op);
            SetEyeBlendShape(13, Keno_op);
            lastKeno_op = Keno_op;
        }
        if (Sian_op != lastSian_op)
        {
            SetBlendShape("cf_O_face", 14, Sian_op);
            SetBlendShape("cf_O_noseline", 14, Sian_op);
            SetEyeBlendShape(14, Sian_op);
            lastSian_op = Sian_op;
        }
        if (Kanasi_op != lastKanasi_op)
        {
            SetBlendShape("cf_O_face", 14, Kanasi_op);
            SetBlendShape("cf_O_noseline", 14, Kanasi_op);
            SetEyeBlendShape(14, Kanasi_op);
            lastKanasi_op = Kanasi_op;
        }
        if (Naki_op != lastNaki_op)
        {
            SetBlendShape("cf_O_face", 15, Naki_op);
            SetBlendShape("cf_O_noseline", 15, Naki_op);
            SetEyeBlendShape(15, Naki_op);
            lastNaki_op = Naki_op;
        }
        if (Aseri_op != lastAseri_op)
        {
            SetBlendShape("cf_O_face", 16, Aseri_op);
            SetBlendShape("cf_O_noseline", 16, Aseri_op);
            SetEyeBlendShape(16, Aseri_op);
            lastAseri_op = Aseri_op;
        }
        if (Rakutan_op != lastRakutan_op)
        {
            SetBlendShape("cf_O_face", 17, Rakutan_op);
            SetBlendShape("cf_O_noseline", 17, Rakutan_op);
            SetEyeBlendShape(17, Rakutan_op);
            lastRakutan_op = Rakutan_op;
        }
        if (Komaru_op != lastKomaru_op)
        {
            SetBlendShape("cf_O_face", 18, Komaru_op);
            SetBlendShape("cf_O_noseline", 18, Komaru_op);
            SetEyeBlendShape(18, Komaru_op);
            lastKomaru_op = Komaru_op;
        }
        // Doya_op writes index 19, the last block where the face and eye group share the same
        // index.
        if (Doya_op != lastDoya_op)
        {
            SetBlendShape("cf_O_face", 19, Doya_op);
            SetBlendShape("cf_O_noseline", 19, Doya_op);
            SetEyeBlendShape(19, Doya_op);
            lastDoya_op = Doya_op;
        }
        if (Gag_op != lastGag_op)
        {
            SetBlendShape("cf_O_face", 20, Gag_op);
            SetBlendShape("cf_O_noseline", 20, Gag_op);
            SetEyeBlendShape(1, Gag_op);
            lastGag_op = Doya_op;
        }
        // From here on the eye group index is one lower than the face index: Gyul_op writes 21 on
        // the face and nose line but 20 on the eye meshes.
        if (Gyul_op != lastGyul_op)
        {
            SetBlendShape("cf_O_face", 21, Gyul_op);
            SetBlendShape("cf_O_noseline", 21, Gyul_op);
            SetEyeBlendShape(20, Gyul_op);
            lastGyul_op = Gyul_op;
        }
        if (Gyur_op != lastGyur_op)
        {
            SetBlendShape("cf_O_face", 22, Gyur_op);
            SetBlendShape("cf_O_noseline", 22, Gyur_op);
            SetEyeBlendShape(21, Gyur_op);
            lastGyur_op = Gyur_op;
        }
        // Gyu_op writes index 23 on the face and nose line and 22 on the eye group.
        if (Gyu_op != lastGyu_op)
        {
            SetBlendShape("cf_O_face", 23, Gyu_op);
            SetBlendShape("cf_O_noseline", 23, Gyu_op);
            SetEyeBlendShape(22, Gyu_op);
            lastGyu_op = Gyu_op;
        }
        // For these four blink sliders the nose line always gets index 1, while the face uses 24
        // to 27 and the eye group 23 to 26. Def_op also writes index 1 on the nose line through
        // AllSetBlendShape, so the most recent change among these sliders sets that weight.
        if (Gyul02_op != lastGyul02_op)
        {
            SetBlendShape("cf_O_face", 24, Gyul02_op);
            SetBlendShape("cf_O_noseline", 1, Gyul02_op);
            SetEyeBlendShape(23, Gyul02_op);
            lastGyul02_op = Gyul02_op;
        }
        if (Gyur02_op != lastGyur02_op)
        {
            SetBlendShape("cf_O_face", 25, Gyur02_op);
            SetBlendShape("cf_O_noseline", 1, Gyur02_op);
            SetEyeBlendShape(24, Gyur02_op);
            lastGyur02_op = Gyur02_op;
        }
        if (Gyu02_op != lastGyu02_op)
        {
            SetBlendShape("cf_O_face", 26, Gyu02_op);
            SetBlendShape("cf_O_noseline", 1, Gyu02_op);
            SetEyeBlendShape(25, Gyu02_op);
            lastGyu02_op = Gyu02_op;
        }
        if (Gyu02_cl != lastGyu02_cl)
        {
            // This is the last block, so if Gyu02_cl and an earlier slider both change nose line
            // index 1 in the same frame, the weight left on the mesh is Gyu02_cl's.
            SetBlendShape("cf_O_face", 27, Gyu02_cl);
            SetBlendShape("cf_O_noseline", 1, Gyu02_cl);
            SetEyeBlendShape(26, Gyu02_cl);
            lastGyu02_cl = Gyu02_cl;
        }
    }

}
