/*
 * Defines the UI view kinds and maps each one to its prefab path string, so callers can find a
 * view's prefab from its ViewType. ViewEventType separately classifies events by direction between
 * views and the system.
 */
using System.Collections.Generic;

public class UIConfig
{
}

/// <summary>
/// Members take the default values 0, 1 and 2 in declaration order, so reordering them changes any
/// stored numeric value.
/// </summary>
public enum ViewEventType
{
    viewToView,	/**视图对视图 */ 
    viewToSystem,	/**视图对系统 */ 
    systemToView	/**系统对视图 */ 
}

/**视图类型 */
public enum ViewType
{
    /// <summary>
    /// Placeholder kind with no entry in s_viewPrefabPathDic, so indexing the dictionary with it
    /// throws KeyNotFoundException; use TryGetValue when the kind may be INVALID.
    /// </summary>
    INVALID, 
    /// <summary>
    /// INVALID takes the default value 0, so an unassigned ViewType field reads as INVALID;
    /// FirstView is 1, and inserting a member shifts every later value.
    /// </summary>
    FirstView,
    MainView,
    CameraView,
    TrainReadyView,
    FrontCoachView,     //火车前头视图
    StartTrainView,     //火车偏移循环动画
    ResultView,     //成绩页面
    SportExpressView,   //机械快递视图
    InteractionTrainView,   //互动-小火车
    InteractionExpressView,     //互动-机械快递
    TipsView,   //报错......时间到了....核桃已经碎了....要重玩一次？
    InteractionResultView,      //小游戏奖励物品展示
    LotteryView,        //抽奖页面
    LoveView,       //情侣任务页面
    TaskView,
    SetView,
    RecordView,
    TitleView
}

/// <summary>
/// Every ViewType except INVALID has exactly one entry, each path shaped Prefabs/UI/Name/Name. A
/// new ViewType member needs an entry here too. The field is readonly, but the dictionary's
/// contents can still be changed.
/// </summary>
public class ViewDefine
{
    /**ui视图预制体路径 */
    public static readonly Dictionary<ViewType, string> s_viewPrefabPathDic = new Dictionary<ViewType, string>()
    {
        { ViewType.FirstView, "Prefabs/UI/FirstView/FirstView" },
        { ViewType.MainView, "Prefabs/UI/MainView/MainView" },
        { ViewType.CameraView, "Prefabs/UI/CameraView/CameraView" },
        { ViewType.TrainReadyView, "Prefabs/UI/TrainReadyView/TrainReadyView" },
        { ViewType.FrontCoachView, "Prefabs/UI/FrontCoachView/FrontCoachView" },
        { ViewType.StartTrainView, "Prefabs/UI/StartTrainView/StartTrainView" },
        { ViewType.ResultView, "Prefabs/UI/ResultView/ResultView" },
        { ViewType.SportExpressView, "Prefabs/UI/SportExpressView/SportExpressView" },
        { ViewType.InteractionTrainView, "Prefabs/UI/InteractionTrainView/InteractionTrainView" },
        { ViewType.InteractionExpressView, "Prefabs/UI/InteractionExpressView/InteractionExpressView" },
        { ViewType.TipsView, "Prefabs/UI/TipsView/TipsView" },
        { ViewType.InteractionResultView, "Prefabs/UI/InteractionResultView/InteractionResultView" },
        { ViewType.LotteryView, "Prefabs/UI/LotteryView/LotteryView" },
        { ViewType.LoveView, "Prefabs/UI/LoveView/LoveView" },
        { ViewType.TaskView, "Prefabs/UI/TaskView/TaskView" },
        { ViewType.SetView, "Prefabs/UI/SetView/SetView" },
        { ViewType.RecordView, "Prefabs/UI/RecordView/RecordView" },
        { ViewType.TitleView, "Prefabs/UI/TitleView/TitleView" }
    };
}
