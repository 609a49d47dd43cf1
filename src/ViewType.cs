/// <summary>
/// None is 0 and the rest take 1, 2 and so on in order, so reordering changes their numbers.
/// </summary>
public enum ViewType
{
    None = 0,
    FirstView,
    MainView,
    CameraView,
    TrainReadyView,
    FrontCoachView,
    StartTrainView,
    ResultView,
    SportExpressView,
    InteractionTrainView,
    InteractionExpressView,
    TipsView,
    InteractionResultView,
    LotteryView,
    LoveView,
    TaskView,
    SetView,
    RecordView,
    TitleView
}
