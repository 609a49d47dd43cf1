/// <summary>
/// Plain enums: config categories and map kinds at global scope, and tween direction, disable and
/// enable conditions, where the signed values pair reverse with -1 and forward with 1.
/// </summary>
public enum ConfigTypeEnum
{
    Map,
    Coach,
    Clothes,
    Sport,
    Task
}

public enum MapType
{
    DisplayMap,
    PassMap,
    DevelopMap
}

namespace AnimationOrTween
{
    /// <summary>
    /// 翻转方向
    /// </summary>
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }

    /// <summary>
    /// 停用状态判断
    /// </summary>
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }

    /// <summary>
    /// 启用条件
    /// </summary>
	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, IgnoreDisabledState = 2, }
}
