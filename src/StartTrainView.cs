/*
 * Plays a coach's guided workout as a chain of coroutines. BeginShowView loads the coach's
 * warm-up, training and relax sport-id lists into SportLists. Each PlaySport run introduces one
 * sport, counts it to its target and then starts the PlaySport for the next index; it moves to the
 * next stage when a list runs out and to ResultView after the relax stage. Repetition sports are
 * counted by the alternating animator callbacks OnSportStartOnce and OnSportFinishOnce, and timed
 * sports by RefreshPerSecond; both write currentFinishSportNum, which PlaySport polls. The shared
 * flag trainState is true only while a sport is being counted, and it gates those counters and
 * RecordTrainTiming, which adds seconds to the stored daily total and to task progress.
 * BeginShowView must run before any button handler, since it creates SportLists and
 * trainCoroutinesList.
 */
using System.Collections;
using System.Collections.Generic;
using IXTADOR.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开始训练界面
/// </summary>
public class StartTrainView : ViewBase
{
    public override ViewType viewType { get { return ViewType.StartTrainView; } }

    #region 组件
    public GameObject ReturnBtn;
    public GameObject CenterLabel;
    public GameObject CenterBg;
    public GameObject BottomLeftBg;
    public GameObject SportPreLabel;
    public UILabel SportNameLabel;
    public UILabel FinishNumLabel;
    public UILabel TargetNumLabel;
    public GameObject NumLabel;
    public GameObject ExpressBtn;

    public GameObject LastBtn;
    public GameObject NextBtn;
    public GameObject PauseBtn;
    public GameObject ContinueBtn;

    /// <summary>
    /// Tap target handled by OnAllBtn, which shows or hides the Last, Next and Pause row. It is
    /// hidden at the start of each showing and turned on when the ready countdown ends, on resume,
    /// or by CloseFrontBtns.
    /// </summary>
    public GameObject AllBtn;
    /// <summary>
    /// Holds the 3-2-1 resume countdown run by ContinueTrain; while it is active, OnAllBtn ignores
    /// taps.
    /// </summary>
    public GameObject CenterNumber;
    public UILabel CenterNumberLabel;
    public TweenFill CircleSpriteTween;

    public UILabel thisTimeLabel;

    public GameObject HomeBtn;
    #endregion

    #region 成员变量
    /// <summary>
    /// Index 0 is the warm-up list, 1 the training list and 2 the relax list. An entry may be null;
    /// PlaySport and OnLastBtn treat a null stage like an empty one.
    /// </summary>
    List<List<int>> SportLists = new List<List<int>>();
    int coachId;
    int currentSportId;
    /// <summary>
    /// Reps done, or seconds elapsed, for the current sport; PlaySport waits until it reaches the
    /// sport's targetValue.
    /// </summary>
    int currentFinishSportNum;
    /// <summary>
    /// True only from the "Start" cue until the target is reached; while it is false, reps and
    /// seconds are not counted and RecordTrainTiming adds no time.
    /// </summary>
    bool trainState;
    /// <summary>
    /// Stage and index of the sport being played; PlaySport sets them only when it actually starts
    /// a sport, not when it skips past an empty stage.
    /// </summary>
    int currentStage;
    int currentSportIndex;
    /// <summary>
    /// The RefreshPerSecond run of a timed sport; PlaySport stops it before starting the next
    /// sport.
    /// </summary>
    Coroutine currentTrainTimeCoroutine;
    Coroutine hideFrontBtnsCoroutine;
    Coroutine ContinueTrainCoroutine;
    /// <summary>
    /// Every PlaySport coroutine started, so OnLastBtn and OnNextBtn can stop the whole chain; each
    /// sport adds the next one, so the list grows until those handlers clear it.
    /// </summary>
    List<Coroutine> trainCoroutinesList;

    /// <summary>
    /// Seconds trained in this session, sent to SportExpressView and read back as args[0] on
    /// resume.
    /// </summary>
    int thisTrainTime;
    /// <summary>
    /// Stage and last index of the last non-null stage, used by PlaySport to choose the
    /// "FinalSport" cue.
    /// </summary>
    int finalStage;
    int finalSportIndex;
    #endregion

    #region 回调
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// With no args the session starts fresh with the ready countdown. Otherwise args are read as
    /// boxed ints in this order: session seconds, stage, sport index, and the current sport is
    /// replayed from its introduction.
    /// </summary>
    public override void BeginShowView(object[] args)
    {
        base.BeginShowView(args);

        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayMusic, "SportMusic");

        // The three stage lists and the final-sport lookup below are all read from the coach entry
        // for this id.
        coachId = PlayerPrefs.GetInt("TrainModeUsingCoachId");

        SportLists = new List<List<int>>();
        SportLists.Add(ConfigDataCoach.id_Dic[coachId].warmSportList);
        SportLists.Add(ConfigDataCoach.id_Dic[coachId].trainSportList);
        SportLists.Add(ConfigDataCoach.id_Dic[coachId].relaxSportList);

        currentSportId = 0;
        currentFinishSportNum = 0;
        trainState = false;

        trainCoroutinesList = new List<Coroutine>();

        BottomLeftBg.SetActive(false);

        LastBtn.SetActive(false);
        NextBtn.SetActive(false);
        PauseBtn.SetActive(false);
        ContinueBtn.SetActive(false);

        AllBtn.SetActive(false);
        CenterNumber.SetActive(false);

        // Stops coroutines left from an earlier showing of this view before the new session starts
        // its own, so two chains never run at once.
        StopAllCoroutines();
        if (args.Length == 0)
        {
            //没有参数
            currentStage = 0;
            currentSportIndex = 0;
            thisTrainTime = 0;
            StartCoroutine(PlayReadyState());
            // Fixed camera placement used during the ready countdown.
            CameraLerpChange.instance.Change(-0.6f, 1.65f, 0, 5, 200, 0, -2.66f);
        }
        else
        {
            //有参数
            thisTrainTime = (int)args[0];
            currentStage = (int)args[1];
            currentSportIndex = (int)args[2];
            CenterBg.SetActive(true);
            AllBtn.SetActive(true);
            // Resume skips the ready countdown and shows the tap target right away.
            trainCoroutinesList.Add(StartCoroutine(PlaySport(currentSportIndex, currentStage)));
        }

        thisTimeLabel.text = IntToTimeStr(thisTrainTime);

        // Started in both branches; it only counts seconds while trainState is true, so the intro
        // and countdowns are not timed.
        StartCoroutine(RecordTrainTiming());

        // Keeps the screen on for the whole session; HideView restores the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //设置结束环节的动作
        if (ConfigDataCoach.id_Dic[coachId].relaxSportList != null)
        {
            // The relax stage wins if it exists, then training, then warm-up. For example, a relax
            // list of 4 sports gives finalStage 2 and finalSportIndex 3; an empty but non-null
            // list gives index -1, which no sport matches.
            finalStage = 2;
            finalSportIndex = ConfigDataCoach.id_Dic[coachId].relaxSportList.Count - 1;
        }
        else if (ConfigDataCoach.id_Dic[coachId].trainSportList != null)
        {
            finalStage = 1;
            finalSportIndex = ConfigDataCoach.id_Dic[coachId].trainSportList.Count - 1;
        }
        else if (ConfigDataCoach.id_Dic[coachId].warmSportList != null)
        {
            finalStage = 0;
            finalSportIndex = ConfigDataCoach.id_Dic[coachId].warmSportList.Count - 1;
        }
    }

    public override void HideView(object[] args)
    {
        base.HideView(args);
        // Restores time after a pause, because OnPauseBtn sets timeScale to 0 and only
        // ContinueTrain, Last and Next set it back.
        Time.timeScale = 1;

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();

        UIEventListener.Get(ReturnBtn).onClick = OnReturnBtn;
        UIEventListener.Get(LastBtn).onClick = OnLastBtn;
        UIEventListener.Get(NextBtn).onClick = OnNextBtn;
        UIEventListener.Get(PauseBtn).onClick = OnPauseBtn;
        UIEventListener.Get(ContinueBtn).onClick = OnContinueBtn;
        UIEventListener.Get(AllBtn).onClick = OnAllBtn;
        UIEventListener.Get(HomeBtn).onClick = OnHomeBtn;
        UIEventListener.Get(ExpressBtn).onClick = OnExpressBtn;
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();
        // Clears the handlers set in BindUIEventListeners so taps no longer reach this view.
        UIEventListener.Get(ReturnBtn).onClick = null;
        UIEventListener.Get(LastBtn).onClick = null;
        UIEventListener.Get(NextBtn).onClick = null;
        UIEventListener.Get(PauseBtn).onClick = null;
        UIEventListener.Get(ContinueBtn).onClick = null;
        UIEventListener.Get(AllBtn).onClick = null;
        UIEventListener.Get(HomeBtn).onClick = null;
        UIEventListener.Get(ExpressBtn).onClick = null;
    }

    void OnReturnBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.TrainReadyView);
    }

    void OnLastBtn(GameObject go)
    {
        PlayBtnClickSound();
        // Stops the resume countdown, the auto-hide and every PlaySport of the current chain
        // before one new PlaySport starts, so only one chain drives the sport at a time.
        StopCoroutineMayNull(ContinueTrainCoroutine);
        StopCoroutineMayNull(hideFrontBtnsCoroutine);
        for (int i = 0; i < trainCoroutinesList.Count; i++)
        {
            StopCoroutineMayNull(trainCoroutinesList[i]);
        }
        trainCoroutinesList.Clear();
        // Steps back one sport, and the loop below walks back over stages whose lists are null or
        // empty. For example, stage 2 index 0 with a 5-sport training list gives stage 1 index 4.
        // Stage 0 index 0 goes to stage -1 and is clamped back to 0, 0, which replays the first
        // sport.
        currentSportIndex--;
        //如果越界则切换至上一个环节。
        while (currentSportIndex < 0)
        {
            currentStage--;
            if (currentStage < 0)
            {
                currentStage = 0;
                currentSportIndex = 0;
            }
            else
            {
                currentSportIndex = (SportLists[currentStage] == null ? 0 : SportLists[currentStage].Count) - 1;
            }
        }

        trainCoroutinesList.Add(StartCoroutine(PlaySport(currentSportIndex, currentStage)));

        ContinueBtn.SetActive(false);
        PauseBtn.SetActive(false);
        CenterNumber.SetActive(false);
        // Pressing Last while paused must resume time, since PlaySport waits in scaled seconds and
        // would stall at timeScale 0.
        Time.timeScale = 1;
        // Keeps the buttons visible for 2 seconds after the jump, then hides them.
        hideFrontBtnsCoroutine = StartCoroutine(CloseFrontBtns());
    }

    void OnNextBtn(GameObject go)
    {
        PlayBtnClickSound();
        StopCoroutineMayNull(ContinueTrainCoroutine);
        StopCoroutineMayNull(hideFrontBtnsCoroutine);
        for (int i = 0; i < trainCoroutinesList.Count; i++)
        {
            StopCoroutineMayNull(trainCoroutinesList[i]);
        }
        trainCoroutinesList.Clear();
        // On the last sport of the relax stage, Next restarts that sport instead of finishing. In
        // any other case it asks for index + 1, and PlaySport itself moves on to the next stage
        // when that index is past the end.
        if (currentStage == 2 && currentSportIndex == SportLists[currentStage].Count - 1)
        {
            trainCoroutinesList.Add(StartCoroutine(PlaySport(currentSportIndex, currentStage)));
        }
        else
        {
            trainCoroutinesList.Add(StartCoroutine(PlaySport(currentSportIndex + 1, currentStage)));
        }

        ContinueBtn.SetActive(false);
        PauseBtn.SetActive(false);
        CenterNumber.SetActive(false);
        Time.timeScale = 1;
        hideFrontBtnsCoroutine = StartCoroutine(CloseFrontBtns());
    }

    void OnPauseBtn(GameObject go)
    {
        PlayBtnClickSound();
        // A timeScale of 0 freezes every scaled wait, so PlaySport, RefreshPerSecond and
        // RecordTrainTiming stand still until ContinueTrain, Last or Next sets it back to 1.
        Time.timeScale = 0f;
        // The auto-hide is stopped so the Continue button stays on screen while paused.
        StopCoroutineMayNull(hideFrontBtnsCoroutine);
        ContinueBtn.SetActive(true);
        PauseBtn.SetActive(false);
    }

    void OnContinueBtn(GameObject go)
    {
        PlayBtnClickSound();
        // A second tap restarts the countdown rather than running two at once.
        StopCoroutineMayNull(ContinueTrainCoroutine);
        ContinueTrainCoroutine = StartCoroutine(ContinueTrain());
    }

    void OnAllBtn(GameObject go)
    {
        // There are three cases. If Pause is visible, the row is hidden. While paused or counting
        // back in, taps are ignored. Otherwise the row is shown and hidden again after 2 seconds.
        // The last condition is always true when reached, because the earlier checks have already
        // ruled out either button being visible.
        if (PauseBtn.activeSelf == true)
        {
            NextBtn.SetActive(false);
            LastBtn.SetActive(false);
            PauseBtn.SetActive(false);
            ContinueBtn.SetActive(false);
            StopCoroutineMayNull(hideFrontBtnsCoroutine);
        }
        else if (ContinueBtn.activeSelf == true || CenterNumber.activeSelf == true)
        {
            return;
        }
        else if (PauseBtn.activeSelf == false && ContinueBtn.activeSelf == false)
        {
            NextBtn.SetActive(true);
            LastBtn.SetActive(true);
            PauseBtn.SetActive(true);
            ContinueBtn.SetActive(false);
            StopCoroutineMayNull(hideFrontBtnsCoroutine);
            hideFrontBtnsCoroutine = StartCoroutine(CloseFrontBtns());
        }
    }

    void OnHomeBtn(GameObject go)
    {
        PlayBtnClickSound();
        CharacterManager.instance.GenerateFrontCoach();
        ViewManager.instance.ShowView(ViewType.MainView);
    }

    void OnExpressBtn(GameObject go)
    {
        PlayBtnClickSound();
        // Bundles stage, coach id, sport index, this view's type and the session seconds so the
        // express view can return here.
        object[] pass_value = { currentStage, coachId, currentSportIndex, viewType, thisTrainTime };
        ViewManager.instance.ShowView(ViewType.SportExpressView, pass_value);
    }

    IEnumerator ContinueTrain()
    {
        // The countdown uses WaitForSecondsRealtime because timeScale is still 0 while it runs,
        // and scaled waits would never finish. Time resumes only after the third second.
        CenterNumber.SetActive(true);
        ContinueBtn.SetActive(false);
        PlayCircleTween();
        CenterNumberLabel.text = "3";
        yield return new WaitForSecondsRealtime(1);
        CenterNumberLabel.text = "2";
        yield return new WaitForSecondsRealtime(1);
        CenterNumberLabel.text = "1";
        yield return new WaitForSecondsRealtime(1);
        CenterNumber.SetActive(false);
        Time.timeScale = 1;

        // Hides the row once play resumes.
        NextBtn.SetActive(false);
        LastBtn.SetActive(false);
        PauseBtn.SetActive(false);
    }

    IEnumerator CloseFrontBtns()
    {
        // This is a scaled wait, so it does not advance while paused; OnPauseBtn also stops it.
        yield return new WaitForSeconds(2);
        NextBtn.SetActive(false);
        LastBtn.SetActive(false);
        PauseBtn.SetActive(false);
        ContinueBtn.SetActive(false);

        // Re-enables the tap target so the row can be brought back.
        AllBtn.SetActive(true);
    }

    /// <summary>
    /// 准备状态
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayReadyState()
    {
        // Four one-second steps (the ready label, then 3, 2, 1) run before the tap target appears
        // and the first warm-up sport starts.
        CenterBg.SetActive(true);
        BottomLeftBg.SetActive(false);
        PlayCenterLabel("准备开始", 1);
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "ReadyGo"));
        yield return new WaitForSeconds(1);
        PlayCenterLabel("3", 1);
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlaySound, "Count1");
        yield return new WaitForSeconds(1);
        PlayCenterLabel("2", 1);
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlaySound, "Count1");
        yield return new WaitForSeconds(1);
        PlayCenterLabel("1", 1);
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlaySound, "Count1");
        yield return new WaitForSeconds(1);

        AllBtn.SetActive(true);

        // The first PlaySport goes into trainCoroutinesList so Last and Next can stop it.
        trainCoroutinesList.Add(StartCoroutine(PlaySport(0, 0)));
    }

    /// <summary>
    /// 播放动作
    /// </summary>
    /// <param name="sportListIndex"></param>
    /// <returns></returns>
    IEnumerator PlaySport(int sportListIndex, int stage)
    {
        //越界则切换到下一个环节
        if (SportLists[stage] == null || sportListIndex > SportLists[stage].Count - 1)
        {
            // When the stage list is null or the index is past its end, stages 0 and 1 hand over
            // to index 0 of the next stage, which may skip again in turn. After stage 2 the
            // session ends with the finish cue and ResultView.
            if (stage <= 1)
            {
                trainCoroutinesList.Add(StartCoroutine(PlaySport(0, stage + 1)));
                // This run ends after one frame; the newly started coroutine carries on the chain.
                yield return new WaitForEndOfFrame();
            }
            else
            {
                //训练完成
                print("训练结束");
                Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "FinishTrain"));
                ViewManager.instance.ShowView(ViewType.ResultView);
            }
        }
        else
        {
            //更正currentSportIndex和stage
            currentSportId = SportLists[stage][sportListIndex];
            // From here the coroutine plays one sport. It records the position and resets the
            // count and trainState, so a sport restarted by Last or Next begins from zero. It then
            // runs a scripted introduction and countdown, counts until the target is reached, and
            // starts the PlaySport for the next index before ending.
            currentStage = stage;
            currentFinishSportNum = 0;
            currentSportIndex = sportListIndex;
            trainState = false;

            CharacterManager.instance.character.GetComponent<Animator>().SetBool(ConfigDataSport.id_Dic[currentSportId].idleClipName, true);
            CharacterManager.instance.character.GetComponent<Animator>().ClearAllCallBack(true);
            // Stops the previous sport's per-second counter; a timed sport starts its own below.
            StopCoroutineMayNull(currentTrainTimeCoroutine);
            CharacterManager.instance.PlayAnimator(ConfigDataSport.id_Dic[currentSportId].idleClipName, currentSportId);

            // A numberOrTime of 1 counts repetitions. After one frame the first OnSportStartOnce
            // is registered, and the start/finish callbacks then loop through the introduction
            // with trainState false, so nothing is counted yet. Any other value counts seconds
            // through RefreshPerSecond.
            if (ConfigDataSport.id_Dic[currentSportId].numberOrTime == 1)
            {
                yield return new WaitForEndOfFrame();
                CharacterManager.instance.character.GetComponent<Animator>().OnOver(true, OnSportStartOnce);
            }
            else
            {
                currentTrainTimeCoroutine = StartCoroutine(RefreshPerSecond());
            }

            //设置像机
            CameraLerpChange.instance.Change(ConfigDataSport.id_Dic[currentSportId].cameraData[0]);

            CenterBg.SetActive(true);
            BottomLeftBg.SetActive(false);

            // The first sport of each stage gets its stage cue and a longer label. These checks
            // come before the final-sport check, so a final sport that is also first in its stage
            // gets the stage cue.
            if (stage == 0 && sportListIndex == 0)
            {
                Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "FirstSport"));
                PlayCenterLabel(ConfigDataSport.id_Dic[currentSportId].name, 4.5f);

            }
            else if (stage == 1 && sportListIndex == 0)
            {
                Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "TrainStage"));
                PlayCenterLabel(ConfigDataSport.id_Dic[currentSportId].name, 7);
                // For the first training sport the waits add up to 2.5 + 1.5 + 3 + 3 + 1 + 0.5 + 3
                // + 0.5 = 15 seconds before trainState turns true; in the plain NextSport case the
                // total is 12.5.
                yield return new WaitForSeconds(2.5f);

            }
            else if (stage == 2 && sportListIndex == 0)
            {
                Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "RelaxStage"));
                PlayCenterLabel(ConfigDataSport.id_Dic[currentSportId].name, 8);
                yield return new WaitForSeconds(3.5f);
            }
            else if (stage == finalStage && sportListIndex == finalSportIndex)
            {
                Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "FinalSport"));
                PlayCenterLabel(ConfigDataSport.id_Dic[currentSportId].name, 5.5f);
                yield return new WaitForSeconds(1);
            }
            else
            {
                Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "NextSport"));
                PlayCenterLabel(ConfigDataSport.id_Dic[currentSportId].name, 4.5f);
            }
            yield return new WaitForSeconds(1.5f);
            Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, ConfigDataSport.id_Dic[currentSportId].clipName));

            yield return new WaitForSeconds(3f);
            CenterBg.SetActive(false);
            BottomLeftBg.SetActive(true);
            SportPreLabel.SetActive(true);
            NumLabel.SetActive(false);
            SportNameLabel.text = ConfigDataSport.id_Dic[currentSportId].name;
            yield return new WaitForSeconds(3);
            CharacterManager.instance.character.GetComponent<Animator>().SetBool(ConfigDataSport.id_Dic[currentSportId].idleClipName, false);
            SportPreLabel.SetActive(false);
            NumLabel.SetActive(true);

            FinishNumLabel.text = currentFinishSportNum.ToString();
            TargetNumLabel.text = ConfigDataSport.id_Dic[currentSportId].targetValue.ToString();
            // The target is spoken as a cue keyed by its digits, followed by a "Number" or
            // "Second" cue depending on how the sport is counted.
            Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, ConfigDataSport.id_Dic[currentSportId].targetValue.ToString()));
            yield return new WaitForSeconds(1);

            if (ConfigDataSport.id_Dic[currentSportId].numberOrTime == 1)
            {
                Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "Number"));
            }
            else
            {
                Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "Second"));
            }

            yield return new WaitForSeconds(0.5f);
            CenterBg.SetActive(true);
            PlayCenterLabel("3", 1);
            Notification.Push(NotificationType.Sounds, SoundsEvent.PlaySound, "Count1");
            yield return new WaitForSeconds(1);
            PlayCenterLabel("2", 1);
            Notification.Push(NotificationType.Sounds, SoundsEvent.PlaySound, "Count1");
            yield return new WaitForSeconds(1);
            PlayCenterLabel("1", 1);
            Notification.Push(NotificationType.Sounds, SoundsEvent.PlaySound, "Count1");
            yield return new WaitForSeconds(1);
            CenterBg.SetActive(false);
            Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "Start"));
            yield return new WaitForSeconds(0.5f);
            // Counting starts here; both counters and RecordTrainTiming pick it up on their next
            // step.
            trainState = true;
            CharacterManager.instance.character.GetComponent<Animator>().SetBool(ConfigDataSport.id_Dic[currentSportId].idleClipName, true);

            // Checked once per scaled second, so the next sport can start up to a second after the
            // target is reached; a target of 0 or less passes at once.
            while (currentFinishSportNum < ConfigDataSport.id_Dic[currentSportId].targetValue)
            {
                yield return new WaitForSeconds(1);
            }

            trainState = false;
            // Each sport starts the next one and adds it to the list before this run ends.
            trainCoroutinesList.Add(StartCoroutine(PlaySport(sportListIndex + 1, stage)));

        }
    }

    /// <summary>
    /// 播放完一次运动触发
    /// </summary>
    void OnSportFinishOnce()
    {
        // The activeSelf guard drops callbacks that arrive after the view's GameObject is turned
        // off. While counting, each finished rep adds one and registers the next start only while
        // below the target. With a target of 10, the tenth finish sets the count to 10 and the
        // loop stops for PlaySport to see. Outside counting, the loop always continues.
        if (gameObject.activeSelf == true)
        {
            print("动作播放完成");
            if (trainState)
            {
                currentFinishSportNum++;
                if (currentFinishSportNum < ConfigDataSport.id_Dic[currentSportId].targetValue)
                {
                    CharacterManager.instance.character.GetComponent<Animator>().OnOver(true, OnSportStartOnce);
                }
            }
            else
            {
                CharacterManager.instance.character.GetComponent<Animator>().OnOver(true, OnSportStartOnce);
            }
        }
    }

    /// <summary>
    /// 开始播放运动触发
    /// </summary>
    void OnSportStartOnce()
    {
        // Runs as each rep begins. It switches camera and, while counting, shows the rep about to
        // be done (count + 1) and speaks either the halfway cue or the rep number. It then
        // registers OnSportFinishOnce so start and finish alternate.
        if (gameObject.activeSelf == true)
        {
            print("动作播放开始");
            //切换随机像机
            RandomCamera();

            if (trainState)
            {
                FinishNumLabel.text = (currentFinishSportNum + 1).ToString();
                // The halfway check uses integer division, so a target of 15 plays the tip cue on
                // rep 7 instead of a number.
                if (currentFinishSportNum + 1 == ConfigDataSport.id_Dic[currentSportId].targetValue / 2)
                {
                    Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, ConfigDataSport.id_Dic[currentSportId].clipName + "Tip"));
                }
                else
                {
                    // Count cues wrap after 30: rep 30 speaks "30", and rep 31 speaks "1".
                    Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, (currentFinishSportNum % 30 + 1).ToString()));
                }
            }

            CharacterManager.instance.character.GetComponent<Animator>().OnOver(true, OnSportFinishOnce);
        }
    }

    IEnumerator RefreshPerSecond()
    {
        // time advances only on ticks where trainState is true and starts at 0, so with a target
        // of 30 the count reaches 30 on the 31st counted tick. cameraTime counts every tick from
        // the sport's start, introduction included. The loop never ends by itself; the next
        // PlaySport stops it.
        int time = 0;
        int cameraTime = 0;
        while (true)
        {
            if (trainState)
            {
                currentFinishSportNum = time;
                FinishNumLabel.text = time.ToString();
                if (time != 0)
                {
                    // The first tick at 0 is shown silently.
                    Notification.Push(NotificationType.Sounds, SoundsEvent.PlaySound, "Count2");
                }

                // For a target of 30, the tip cue plays at 15, Left10Second at 20 and Left3Second
                // at 25. Only one cue plays per tick, so with a target of 20 the halfway tip at 10
                // takes the place of Left10Second.
                if (currentFinishSportNum == ConfigDataSport.id_Dic[currentSportId].targetValue / 2)
                {
                    Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, ConfigDataSport.id_Dic[currentSportId].clipName + "Tip"));
                }
                else if (currentFinishSportNum + 10 == ConfigDataSport.id_Dic[currentSportId].targetValue)
                {
                    Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "Left10Second"));
                }
                else if (currentFinishSportNum + 5 == ConfigDataSport.id_Dic[currentSportId].targetValue)
                {
                    Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "Left3Second"));
                }
                time++;
            }

            // Switches camera every kTimeSportCameraChangeTime ticks, skipping tick 0.
            if (cameraTime != 0 && cameraTime % GlobalDefine.kTimeSportCameraChangeTime == 0)
            {
                RandomCamera();
            }
            cameraTime++;
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// 随机切换像机
    /// </summary>
    void RandomCamera()
    {
        // Random.Range with int bounds excludes the max, so any entry can be picked. A false
        // result from Change leads to another draw only when there is more than one entry, so a
        // single-entry list does not recurse.
        var cameraLists = ConfigDataSport.id_Dic[currentSportId].cameraData;

        int randomMaxNum = ConfigDataSport.id_Dic[currentSportId].cameraData.Count;
        int randomIndex = Random.Range(0, randomMaxNum);
        //如果随机的ID和前一个相同，则再随机
        if (!CameraLerpChange.instance.Change(cameraLists[randomIndex]) && randomMaxNum > 1)
        {
            RandomCamera();
        }
    }

    void PlayCenterLabel(string text, float time)
    {
        // Restarts the fade from its beginning with the new duration, so a new label replaces one
        // that is still fading.
        CenterLabel.GetComponent<UILabel>().text = text;
        CenterLabel.GetComponent<TweenAlpha>().duration = time;
        CenterLabel.GetComponent<TweenAlpha>().ResetToBeginning();
        CenterLabel.GetComponent<TweenAlpha>().PlayForward();
    }

    void PlayCircleTween()
    {
        // Restarts the circle fill tween from its beginning for each resume countdown.
        CircleSpriteTween.ResetToBeginning();
        CircleSpriteTween.PlayForward();
    }

    /// <summary>
    /// 如果协程不为空则停止
    /// </summary>
    void StopCoroutineMayNull(Coroutine coroutine)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }

    /// <summary>
    /// 记录今日运动时间
    /// </summary>
    /// <returns></returns>
    IEnumerator RecordTrainTiming()
    {
        // The counter goes on from thisTrainTime (args[0] when returning from SportExpressView),
        // whose seconds the stored daily total already holds.
        int time = thisTrainTime;
        // todayTrainTime is the stored daily total minus the seconds this session has already
        // added. For example, a stored 600 with a resumed thisTrainTime of 120 gives 480. Later,
        // at thisTrainTime 300, the stored total becomes 780, which is 13 whole minutes of task
        // progress.
        int todayTrainTime = PlayerPrefs.GetInt(GlobalDefine.kKeyDataTrainTime(ViewCommonElement.currentData), 0) - thisTrainTime;
        while (true)
        {
            if (trainState)
            {
                // Each counted tick writes the value before incrementing, so the label and stored
                // totals trail the counter by one second.
                thisTrainTime = time;
                thisTimeLabel.text = IntToTimeStr(thisTrainTime);
                time++;
                PlayerPrefs.SetInt("ThisTrainTime", thisTrainTime);
                PlayerPrefs.SetInt(GlobalDefine.kKeyDataTrainTime(ViewCommonElement.currentData), todayTrainTime + thisTrainTime);
                //记录任务进度分钟数
                for (int i = 0; i < ConfigDataTask.order_Dic.Count; i++)
                {
                    // Tasks are read from order_Dic with keys 1 to its Count; only type 2 tasks
                    // track trained minutes.
                    if (ConfigDataTask.order_Dic[i + 1].type == 2)
                    {
                        PlayerPrefs.SetInt(GlobalDefine.kKeyTaskProgress(i + 1, ViewCommonElement.currentData), (todayTrainTime + thisTrainTime) / 60);

                        // A task is marked Finish only while its stored state is still NotFinish
                        // (the default when unset), so the banner and sound play once per task and
                        // currentData key.
                        if ((todayTrainTime + thisTrainTime) / 60 >= ConfigDataTask.order_Dic[i + 1].target && PlayerPrefs.GetInt(GlobalDefine.kKeyTaskState(i + 1, ViewCommonElement.currentData), (int)TaskState.NotFinish) == (int)TaskState.NotFinish)
                        {
                            PlayerPrefs.SetInt(GlobalDefine.kKeyTaskState(i + 1, ViewCommonElement.currentData), (int)TaskState.Finish);
                            WindLabelManager.instante.PlayTaskFinish(ConfigDataTask.order_Dic[i + 1].introduce);
                            Notification.Push(NotificationType.Sounds, SoundsEvent.PlaySound, GlobalDefine.kKeyCv(coachId, "Encourage"));
                        }
                    }
                }
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// 把数字的时间转为字符串
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    string IntToTimeStr(int time)
    {
        // This splits seconds into minutes and seconds. For example, 125 gives
        // "02:05". Minutes are padded to at least two digits and never wrap, so 6000 gives
        // "100:00".
        int minute = time / 60;
        int second = time % 60;
        return minute.ToString().PadLeft(2, '0') + ":" + second.ToString().PadLeft(2, '0');
    }
    #endregion
}
