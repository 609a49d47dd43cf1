/// <summary>
/// Holds the constant animation clip name for the title view's center show.
/// </summary>
public static class TitleViewDefine
{
    public const string kShowCenter1AnimClipName = "TitleView-ShowCenter1";
}
