/// <summary>
/// 图片名字
/// </summary>
public class SpriteNameDefine
{
    /// <summary> 静音节点 </summary>
    public const string kMuteMusicIconName = "Mute";
    /// <summary> 开着音乐节点 </summary>
    public const string kOpneMusicIconName = "Music";
    /// <summary> 开着音效节点 </summary>
    public const string kOpenSoundIconName = "Sound";
    /// <summary> 挂点通路节点图标激活sp </summary>
    public const string kActiveStarIconSpriteName = "pass_icon_star_active";
    /// <summary> 挂点不可用/暗颜色 </summary>
    public const string kUnactiveStarIconSpriteName = "pass_icon_star_hui";
    /// <summary> 可用/亮颜色 </summary>
    public const string kActiveNodeIconSpriteName = "pass_icon_curPass_actived";
    /// <summary>
    /// Together with kActiveNodeIconSpriteName and kUnactiveNodeIconSpriteName, this uses the same
    /// base sprite name; the other two add the "_actived" and "_hui" suffixes.
    /// </summary>
    public const string kCurActiveNodeIconSpriteName = "pass_icon_curPass";
    public const string kUnactiveNodeIconSpriteName = "pass_icon_curPass_hui";
    /// <summary>
    /// The big-star pair: "StarBig" when the star is active and "StarBigBlack" when it is not.
    /// </summary>
    public const string kActiveBigStarIconSpriteName = "StarBig";
    public const string kUnactiveBigStarIconSpriteName = "StarBigBlack";
    /// <summary>
    /// The add, delete and unknown frame sprites share the "prepare_bg_" prefix.
    /// </summary>
    public const string kAddKuangSpriteName = "prepare_bg_on";
    public const string kDeleteKuangSpriteName = "prepare_bg_ban";
    public const string kUnknowKuangSpriteName = "prepare_bg_unknow";
}
