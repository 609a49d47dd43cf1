/*
 * Drives the startup screen. When the stream-finish notification arrives, it requests the time,
 * stores the first-run date and shows the terms prompt if it has not been accepted. It then either
 * reveals the any-key button with music and a hidden front coach, or shows a data error. Pressing
 * the button marks task 1 finished for ViewCommonElement.currentData and opens the main view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using KT;

public class FirstView : ViewBase
{
    public GameObject AnyKeyBtn;
    public GameObject LoadingLabel;

    public override ViewType viewType
    {
        get
        {
            return ViewType.FirstView;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Registered in Awake rather than on show, so the stream-finish event is caught even
        // before this view is displayed; it starts the whole time-request chain.
        Notification.AddListener(NotificationType.LoadStream, (int)LoadStreamEvent.LoadStreamFinish, OnStreamFinish);
    }

    void OnStreamFinish()
    {
        LoadingLabel.GetComponent<UILabel>().text = "正在连接服务器...";
        GetTime();
    }

    /// <summary>
    /// Handle of the running time request, kept so that a new call can stop the previous coroutine
    /// first.
    /// </summary>
    Coroutine getTimeCoroutine;
    void GetTime()
    {
        if (getTimeCoroutine != null)
        {
            StopCoroutine(getTimeCoroutine);
        }
        // GetTime itself is passed as the second callback, so that callback restarts the request;
        // stopping the old handle above keeps only one request running.
        getTimeCoroutine = StartCoroutine(ViewCommonElement.GetTime(OnGetTimeFinish, GetTime));
    }
    void OnGetTimeFinish()
    {
        // The empty default means the key was never written, so only the first run stores the
        // date.
        if(PlayerPrefs.GetString("FirstDay", "") == "")
        {
            PlayerPrefs.SetString("FirstDay", ViewCommonElement.currentData);
        }
        if(PlayerPrefs.GetInt("Agree",0) == 0)
        {
            // Positional arguments for the tips child view: title, body, two button captions, then
            // "Agree", null and "ExitGame", which the tips view interprets.
            var args = new object[]
            {"用户须知", "本游戏为完全免费游戏，游戏内为玩家所提供的动作示范仅为参考。每个人的身体结构和状况不同，不可完全照搬游戏内示范。如在健身过程中感到身体不适，请立刻停止健身并及时就医。任何运动都存在受伤风险，请适度训练，保护自己。如在健身过程中受伤或生病，游戏研发商对此不承担任何责任和义务。", "我同意", "不同意", "Agree", null, "ExitGame" };
            ViewManager.instance.ShowChildView(ViewType.TipsView, args);
        }
        // Showing the prompt does not return early, so this branch still runs in the same call.
        if (!GameManager.instance.ISPJ())
        {
            LoadingLabel.SetActive(false);
            AnyKeyBtn.SetActive(true);
            Notification.Push(NotificationType.Sounds, SoundsEvent.PlayMusic, "FrontBgm");
            CharacterManager.instance.GenerateFrontCoach();
            CharacterManager.instance.character.SetActive(false);
        }
        else
        {
            LoadingLabel.GetComponent<UILabel>().text = "数据错误，请联系群主恢复数据。";
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void BeginShowView(object[] args)
    {
        base.BeginShowView(args);
        CameraLerpChange.instance.Change(0f, 1.75f, 2f, 5f, 0f, 0f, -2f);
    }
    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();
        UIEventListener.Get(AnyKeyBtn).onClick = OnAnyKeyBtn;
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();
        UIEventListener.Get(AnyKeyBtn).onClick = null;
    }

    void OnAnyKeyBtn(GameObject go)
    {
        PlayBtnClickSound();
        CharacterManager.instance.character.SetActive(true);
        // An absent key reads as NotFinish, so the first press on a given date writes Finish, and
        // an existing Finish is left alone.
        if (PlayerPrefs.GetInt(GlobalDefine.kKeyTaskState(1, ViewCommonElement.currentData), (int)TaskState.NotFinish) == (int)TaskState.NotFinish)
            PlayerPrefs.SetInt(GlobalDefine.kKeyTaskState(1, ViewCommonElement.currentData), (int)TaskState.Finish);
        ViewManager.instance.ShowView(ViewType.MainView);
        // Gyro control is on only when the saved "Camera" value is 1; the default of 0 keeps it
        // off.
        Camera.main.GetComponent<GyroController>().enabled = PlayerPrefs.GetInt("Camera", 0) == 1;
    }
}
