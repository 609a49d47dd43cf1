/*
 * Pushes inspector-editable integer values to blend shape slots on the renderer keyed
 * "cf_O_mayuge". Each public field holds a value from 0 to 100 and has a private shadow field that
 * remembers the value last sent. Start registers the renderer key with the base class before
 * running the base start-up, and Update then polls every field each frame, calling SetBlendShape
 * only for fields whose value differs from its shadow. Field pairs map to consecutive indices 0 to
 * 33 in declaration order, so each slot is written only when its value changes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adds no public methods of its own; the only way to drive it is to assign the public fields, from
/// the inspector or from other scripts, and let the next Update pick up the change.
/// </summary>
public class ExpressionControlEyebrow : ExpressionControlBase
{
    /// <summary>
    /// Range limits only the inspector slider; code that assigns a field directly can store values
    /// outside 0 to 100, and Update passes such values on unchanged.
    /// </summary>
    [Header("默认cl")]
    [Range(0, 100)]
    public int Def_cl;
    /// <summary>
    /// Each last field starts at 0, so on the first Update only fields whose serialized value is
    /// nonzero are sent; a field left at 0 sends nothing until it is changed.
    /// </summary>
    private int lastDef_cl;
    [Header("默认op")]
    [Range(0, 100)]
    public int Def_op;
    private int lastDef_op;
    [Header("生气cl")]
    [Range(0, 100)]
    public int Oko_cl;
    private int lastOko_cl;
    [Header("生气op")]
    [Range(0, 100)]
    public int Oko_op;
    private int lastOko_op;
    [Header("担忧cl")]
    [Range(0, 100)]
    public int Koma_cl;
    private int lastKoma_cl;
    [Header("担忧op")]
    [Range(0, 100)]
    public int Koma_op;
    private int lastKoma_op;
    [Header("无聊cl")]
    [Range(0, 100)]
    public int Tmara_cl;
    private int lastTmara_cl;
    [Header("无聊op")]
    [Range(0, 100)]
    public int Tmara_op;
    private int lastTmara_op;
    [Header("左眉疑问cl")]
    [Range(0, 100)]
    public int GimoL_cl;
    private int lastGimoL_cl;
    [Header("左眉疑问op")]
    [Range(0, 100)]
    public int GimoL_op;
    private int lastGimoL_op;
    [Header("右眉疑惑cl")]
    [Range(0, 100)]
    public int GimoR_cl;
    private int lastGimoR_cl;
    [Header("右眉疑惑op")]
    [Range(0, 100)]
    public int GimoR_op;
    private int lastGimoR_op;
    [Header("左眉思考cl")]
    [Range(0, 100)]
    public int SianL_cl;
    private int lastSianL_cl;
    [Header("左眉思考op")]
    [Range(0, 100)]
    public int SianL_op;
    private int lastSianL_op;
    [Header("右眉思考cl")]
    [Range(0, 100)]
    public int SianR_cl;
    private int lastSianR_cl;
    [Header("右眉思考op")]
    [Range(0, 100)]
    public int SianR_op;
    private int lastSianR_op;
    [Header("左眉发怒cl")]
    [Range(0, 100)]
    public int Oko2L_cl;
    private int lastOko2L_cl;
    [Header("左眉发怒op")]
    [Range(0, 100)]
    public int Oko2L_op;
    private int lastOko2L_op;
    [Header("右眉发怒cl")]
    [Range(0, 100)]
    public int Oko2R_cl;
    private int lastOko2R_cl;
    [Header("右眉发怒op")]
    [Range(0, 100)]
    public int Oko2R_op;
    private int lastOko2R_op;
    [Header("认真cl")]
    [Range(0, 100)]
    public int Sinken_cl;
    private int lastSinken_cl;
    [Header("认真op")]
    [Range(0, 100)]
    public int Sinken_op;
    private int lastSinken_op;
    [Header("担忧cl")]
    [Range(0, 100)]
    public int Huan_cl;
    private int lastHuan_cl;
    [Header("担忧op")]
    [Range(0, 100)]
    public int Huan_op;
    private int lastHuan_op;
    [Header("惊喜cl")]
    [Range(0, 100)]
    public int Odoro_cl;
    private int lastOdoro_cl;
    [Header("惊喜op")]
    [Range(0, 100)]
    public int Odoro_op;
    private int lastOdoro_op;
    [Header("失望cl")]
    [Range(0, 100)]
    public int Rakutan_cl;
    private int lastRakutan_cl;
    [Header("失望op")]
    [Range(0, 100)]
    public int Rakutan_op;
    private int lastRakutan_op;
    [Header("洋洋自得cl")]
    [Range(0, 100)]
    public int Doya_cl;
    private int lastDoya_cl;
    [Header("洋洋自得op")]
    [Range(0, 100)]
    public int Doya_op;
    private int lastDoya_op;
    [Header("眨右眼cl")]
    [Range(0, 100)]
    public int Winkl_cl;
    private int lastWinkl_cl;
    [Header("眨右眼op")]
    [Range(0, 100)]
    public int Winkl_op;
    private int lastWinkl_op;
    [Header("眨左眼cl")]
    [Range(0, 100)]
    public int Winkr_cl;
    private int lastWinkr_cl;
    [Header("眨左眼op")]
    [Range(0, 100)]
    public int Winkr_op;
    private int lastWinkr_op;

    /// <summary>
    /// Overrides the base start-up so the renderer key list is in place before the base class runs
    /// its own Start.
    /// </summary>
    protected override void Start()
    {
        // Replaces any existing list with a single key, which is the same string every
        // SetBlendShape call in Update passes, so the two must stay identical if the key is
        // renamed.
        SkinnedMeshRenderersKeys = new List<string>()
        {
            "cf_O_mayuge"
        };
        // Runs after the assignment above, so the base start-up sees the new key list rather than
        // an empty or earlier one.
        base.Start();
    }
    /// <summary>
    /// Polls all 34 fields once per frame with no early exit; each block is independent, so
    /// changing several fields in one frame produces one SetBlendShape call per changed field in
    /// index order.
    /// </summary>
    private void Update()
    {
        // Compares against the shadow value instead of calling SetBlendShape every frame. For
        // example, if Def_cl goes from 0 to 40, this block sends slot 0 the value 40 and stores
        // 40, and later frames skip it until Def_cl changes again.
        if (Def_cl != lastDef_cl)
        {
            SetBlendShape("cf_O_mayuge", 0, Def_cl);
            // Recording the value after the call keeps the block from firing again next frame;
            // removing this line would resend the same value every frame.
            lastDef_cl = Def_cl;
        }
        if (Def_op != lastDef_op)
        {
            SetBlendShape("cf_O_mayuge", 1, Def_op);
            lastDef_op = Def_op;
        }
        // From here each field sends to the slot whose index is its declaration position, so
        // Oko_cl is slot 2 and Oko_op is slot 3; inserting a field means renumbering every later
        // index.
        if (Oko_cl != lastOko_cl)
        {
            SetBlendShape("cf_O_mayuge", 2, Oko_cl);
            lastOko_cl = Oko_cl;
        }
        if (Oko_op != lastOko_op)
        {
            SetBlendShape("cf_O_mayuge", 3, Oko_op);
            lastOko_op = Oko_op;
        }
        if (Koma_cl != lastKoma_cl)
        {
            SetBlendShape("cf_O_mayuge", 4, Koma_cl);
            lastKoma_cl = Koma_cl;
        }
        if (Koma_op != lastKoma_op)
        {
            SetBlendShape("cf_O_mayuge", 5, Koma_op);
            lastKoma_op = Koma_op;
        }
        if (Tmara_cl != lastTmara_cl)
        {
            SetBlendShape("cf_O_mayuge", 6, Tmara_cl);
            lastTmara_cl = Tmara_cl;
        }
        if (Tmara_op != lastTmara_op)
        {
            SetBlendShape("cf_O_mayuge", 7, Tmara_op);
            lastTmara_op = Tmara_op;
        }
        if (GimoL_cl != lastGimoL_cl)
        {
            SetBlendShape("cf_O_mayuge", 8, GimoL_cl);
            lastGimoL_cl = GimoL_cl;
        }
        if (GimoL_op != lastGimoL_op)
        {
            SetBlendShape("cf_O_mayuge", 9, GimoL_op);
            lastGimoL_op = GimoL_op;
        }
        if (GimoR_cl != lastGimoR_cl)
        {
            SetBlendShape("cf_O_mayuge", 10, GimoR_cl);
            lastGimoR_cl = GimoR_cl;
        }
        if (GimoR_op != lastGimoR_op)
        {
            SetBlendShape("cf_O_mayuge", 11, GimoR_op);
            lastGimoR_op = GimoR_op;
        }
        if (SianL_cl != lastSianL_cl)
        {
            SetBlendShape("cf_O_mayuge", 12, SianL_cl);
            lastSianL_cl = SianL_cl;
        }
        if (SianL_op != lastSianL_op)
        {
            SetBlendShape("cf_O_mayuge", 13, SianL_op);
            lastSianL_op = SianL_op;
        }
        if (SianR_cl != lastSianR_cl)
        {
            SetBlendShape("cf_O_mayuge", 14, SianR_cl);
            lastSianR_cl = SianR_cl;
        }
        if (SianR_op != lastSianR_op)
        {
            SetBlendShape("cf_O_mayuge", 15, SianR_op);
            lastSianR_op = SianR_op;
        }
        // Left and right variants occupy adjacent slot pairs, here 16 and 17 for the left side and
        // 18 and 19 for the right.
        if (Oko2L_cl != lastOko2L_cl)
        {
            SetBlendShape("cf_O_mayuge", 16, Oko2L_cl);
            lastOko2L_cl = Oko2L_cl;
        }
        if (Oko2L_op != lastOko2L_op)
        {
            SetBlendShape("cf_O_mayuge", 17, Oko2L_op);
            lastOko2L_op = Oko2L_op;
        }
        if (Oko2R_cl != lastOko2R_cl)
        {
            SetBlendShape("cf_O_mayuge", 18, Oko2R_cl);
            lastOko2R_cl = Oko2R_cl;
        }
        if (Oko2R_op != lastOko2R_op)
        {
            SetBlendShape("cf_O_mayuge", 19, Oko2R_op);
            lastOko2R_op = Oko2R_op;
        }
        if (Sinken_cl != lastSinken_cl)
        {
            SetBlendShape("cf_O_mayuge", 20, Sinken_cl);
            lastSinken_cl = Sinken_cl;
        }
        if (Sinken_op != lastSinken_op)
        {
            SetBlendShape("cf_O_mayuge", 21, Sinken_op);
            lastSinken_op = Sinken_op;
        }
        if (Huan_cl != lastHuan_cl)
        {
            SetBlendShape("cf_O_mayuge", 22, Huan_cl);
            lastHuan_cl = Huan_cl;
        }
        if (Huan_op != lastHuan_op)
        {
            SetBlendShape("cf_O_mayuge", 23, Huan_op);
            lastHuan_op = Huan_op;
        }
        if (Odoro_cl != lastOdoro_cl)
        {
            SetBlendShape("cf_O_mayuge", 24, Odoro_cl);
            lastOdoro_cl = Odoro_cl;
        }
        if (Odoro_op != lastOdoro_op)
        {
            SetBlendShape("cf_O_mayuge", 25, Odoro_op);
            lastOdoro_op = Odoro_op;
        }
        if (Rakutan_cl != lastRakutan_cl)
        {
            SetBlendShape("cf_O_mayuge", 26, Rakutan_cl);
            lastRakutan_cl = Rakutan_cl;
        }
        if (Rakutan_op != lastRakutan_op)
        {
            SetBlendShape("cf_O_mayuge", 27, Rakutan_op);
            lastRakutan_op = Rakutan_op;
        }
        if (Doya_cl != lastDoya_cl)
        {
            SetBlendShape("cf_O_mayuge", 28, Doya_cl);
            lastDoya_cl = Doya_cl;
        }
        if (Doya_op != lastDoya_op)
        {
            SetBlendShape("cf_O_mayuge", 29, Doya_op);
            lastDoya_op = Doya_op;
        }
        if (Winkl_cl != lastWinkl_cl)
        {
            SetBlendShape("cf_O_mayuge", 30, Winkl_cl);
            lastWinkl_cl = Winkl_cl;
        }
        if (Winkl_op != lastWinkl_op)
        {
            SetBlendShape("cf_O_mayuge", 31, Winkl_op);
            lastWinkl_op = Winkl_op;
        }
        // The last field pair uses slots 32 and 33, so the renderer's blend shape list must have
        // at least 34 entries for every field to reach a slot.
        if (Winkr_cl != lastWinkr_cl)
        {
            SetBlendShape("cf_O_mayuge", 32, Winkr_cl);
            lastWinkr_cl = Winkr_cl;
        }
        // Last check in the frame; a change made to Winkr_op by another script later in the same
        // frame is picked up on the next Update.
        if (Winkr_op != lastWinkr_op)
        {
            SetBlendShape("cf_O_mayuge", 33, Winkr_op);
            lastWinkr_op = Winkr_op;
        }
    }
}
