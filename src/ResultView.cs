/*
 * Shows the summary after a training session: the course name of the coach in
 * "TrainModeUsingCoachId", that course's completion count, the session time and a fixed energy
 * text. It then plays the finish animation and moves the camera. The home button regenerates the
 * front coach and returns to the main view.
 */
using UnityEngine;

/// <summary>
/// 训练结果
/// </summary>
public class ResultView : ViewBase
{
    public override ViewType viewType
    {
        get
        {
            return ViewType.ResultView;
        }
    }

    public GameObject HomeBtn;
    private UILabel CourseNameLabel;
    private UILabel NumberLabel;
    private UILabel TimeLabel;
    private UILabel EnergyLabel;
    private int coachId;

    protected override void Awake()
    {
        base.Awake();

        CourseNameLabel = Utility.FindChild(gameObject, "CourseNameLabel").GetComponent<UILabel>();
        NumberLabel = Utility.FindChild(gameObject, "NumberLabel").GetComponent<UILabel>();
        TimeLabel = Utility.FindChild(gameObject, "TimeLabel").GetComponent<UILabel>();
        EnergyLabel = Utility.FindChild(gameObject, "EnergyLabel").GetComponent<UILabel>();

    }

    protected override void Start()
    {
        base.Start();
    }

    public override void BeginShowView(object[] args)
    {
        base.BeginShowView(args);
        Notification.Push<string>(NotificationType.Sounds, SoundsEvent.PlayMusic, "FrontBgm");

        // There is no default here, so a missing key reads as 0; the id must exist in
        // ConfigDataCoach.id_Dic or the lookup throws.
        coachId = PlayerPrefs.GetInt("TrainModeUsingCoachId");
        CourseNameLabel.text = ConfigDataCoach.id_Dic[coachId].courseName;

        int finishNumber = PlayerPrefs.GetInt(GlobalDefine.kKeyCourseFinishNumber(coachId), 0);
        // The count goes up on every showing of this view, so each visit counts as one more
        // completion of that course.
        finishNumber++;
        PlayerPrefs.SetInt(GlobalDefine.kKeyCourseFinishNumber(coachId), finishNumber);
        NumberLabel.text = finishNumber.ToString();

        // The time is read from "ThisTrainTime", defaulting to 0, and formatted by
        // Utility.IntToTimeStr.
        TimeLabel.text = Utility.IntToTimeStr(PlayerPrefs.GetInt("ThisTrainTime", 0));

        EnergyLabel.text = "未知千卡";

        CharacterManager.instance.PlayAnimator("TrainFinish");

        //Character动画开始，摄像机发生变化
        CameraLerpChange.instance.Change(-0.4f, 1.75f, 0, 5f, 200, 0, -2f);
    }

    public override void HideView(object[] args)
    {
        base.HideView(args);
    }

    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();

        UIEventListener.Get(HomeBtn).onClick = OnHomeBtn;
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();
        UIEventListener.Get(HomeBtn).onClick = null;
    }

    private void OnHomeBtn(GameObject go)
    {
        PlayBtnClickSound();
        // Regenerates the front coach before switching, presumably so MainView's stand animation
        // has a character to play on.
        CharacterManager.instance.GenerateFrontCoach();
        ViewManager.instance.ShowView(ViewType.MainView);
    }
}
