/*
 * Drives the home page: each time it opens, it sets the music, camera pose and the character's
 * stand animation for the selected front coach. It also turns on the task red mark when any task
 * for the current date is marked finished. Every frame it forwards touch handling to
 * ViewCommonElement.Touch. Its buttons only play a click sound and switch to another view; the
 * training button first generates the training coach.
 */
using UnityEngine;

/// <summary>
/// 主页面
/// </summary>
public class MainView : ViewBase
{
    public override ViewType viewType
    {
        get
        {
            return ViewType.MainView;
        }
    }

    /// <summary>
    /// These four are public and are not looked up in Awake, so they must be assigned before
    /// BindUIEventListeners runs.
    /// </summary>
    public GameObject CameraBtn;
    public GameObject TrainReadyBtn;
    public GameObject ReplaceFrontCoachBtn;
    public GameObject SetBtn;

    private GameObject LoveBtn;
    private GameObject TaskBtn;
    private GameObject CoachBtn;
    private GameObject TaskRedMark;
    private GameObject RecordBtn;

    protected override void Awake()
    {
        base.Awake();
        CoachBtn = Utility.FindChild(gameObject, "CoachBtn").gameObject;
        LoveBtn = Utility.FindChild(gameObject, "LoveBtn").gameObject;
        TaskBtn = Utility.FindChild(gameObject, "TaskBtn").gameObject;
        TaskRedMark = Utility.FindChild(gameObject, "TaskRedMark").gameObject;
        RecordBtn = Utility.FindChild(gameObject, "RecordBtn").gameObject;
    }

    protected override void Start()
    {
        base.Start();
    }

    private Ray ray;
    private RaycastHit hit;
    /// <summary>
    /// Ray and RaycastHit are structs passed by value, so Touch gets copies and these fields keep
    /// their default values in this class.
    /// </summary>
    private void Update()
    {
        ViewCommonElement.Touch(ray, hit);
    }

    public override void BeginShowView(object[] args)
    {
        base.BeginShowView(args);
        Notification.Push<string>(NotificationType.Sounds, SoundsEvent.PlayMusic, "FrontBgm");

        CameraLerpChange.instance.Change(-0.4f,1.65f,0,5f,-170,0,-2.66f);
        // The coach id comes from "FrontModeUsingCoachId", which defaults to 1; it must be a key
        // of ConfigDataCoach.id_Dic or the lookup throws KeyNotFoundException.
        CharacterManager.instance.PlayAnimator(ConfigDataCoach.id_Dic[PlayerPrefs.GetInt("FrontModeUsingCoachId", 1)].standClipName);

        // Hidden first so that the mark only shows when the loop finds a finished task. The early
        // return stops at the first one, since one is enough to show it.
        TaskRedMark.SetActive(false);
        for (int i = 0; i < ConfigDataTask.id_Dic.Count; i++)
        {
            // Task ids are taken as 1 to Count, keyed per date; a missing key reads as NotFinish,
            // so tasks from earlier dates never light the mark.
            if (PlayerPrefs.GetInt(GlobalDefine.kKeyTaskState(i + 1, ViewCommonElement.currentData), (int)TaskState.NotFinish) == (int)TaskState.Finish)
            {
                TaskRedMark.SetActive(true);
                return;
            }
        }
    }

    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();
        UIEventListener.Get(CameraBtn).onClick = OnCameraBtn;
        UIEventListener.Get(TrainReadyBtn).onClick = OnTrainReadyBtn;
        UIEventListener.Get(ReplaceFrontCoachBtn).onClick = OnReplaceFrontCoachBtn;
        UIEventListener.Get(SetBtn).onClick = OnSetBtn;
        UIEventListener.Get(CoachBtn).onClick = OnCoachBtn;
        UIEventListener.Get(LoveBtn).onClick = OnLoveBtn;
        UIEventListener.Get(TaskBtn).onClick = OnTaskBtn;
        UIEventListener.Get(RecordBtn).onClick = OnRecordBtn;
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();
        UIEventListener.Get(CameraBtn).onClick = null;
        UIEventListener.Get(TrainReadyBtn).onClick = null;
        UIEventListener.Get(ReplaceFrontCoachBtn).onClick = null;
        UIEventListener.Get(SetBtn).onClick = null;
        UIEventListener.Get(CoachBtn).onClick = null;
        UIEventListener.Get(LoveBtn).onClick = null;
        UIEventListener.Get(TaskBtn).onClick = null;
        UIEventListener.Get(RecordBtn).onClick = null;
    }

    private void OnCameraBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.CameraView);
    }

    private void OnTrainReadyBtn(GameObject go)
    {
        PlayBtnClickSound();
        // Generates the training coach before switching, presumably so it exists when
        // TrainReadyView opens.
        CharacterManager.instance.GenerateTrainCoach();
        ViewManager.instance.ShowView(ViewType.TrainReadyView);
    }

    private void OnReplaceFrontCoachBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.FrontCoachView);
    }

    private void OnSetBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.SetView);
    }

    private void OnCoachBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.LotteryView);
    }

    private void OnLoveBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.LoveView);
    }

    private void OnTaskBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.TaskView);
    }

    private void OnRecordBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.RecordView);
    }
}
