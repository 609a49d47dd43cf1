/*
 * Runs an interactive training session in which phone motion or taps drive a coach's exercise
 * animation and count repetitions. BeginShowView reads the sport id, finished count and elapsed
 * seconds from its arguments, fills the labels and picks an input mode from the sport's config. In
 * the sensor modes a public method, found by reflection under the sport's clip name, runs every
 * frame from Update. That method steps a small state machine that posts thresholds through
 * SetTarget and waits on IsFinishTarget before starting PlaySport. Tap mode binds the centre
 * button instead. Each counted repetition updates stored counters and task progress, then
 * registers OnSportFinishOnce, which opens the result view once the target count is reached.
 */
using IXTADOR.Core;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class InteractionTrainView : ViewBase
{
    public override ViewType viewType { get { return ViewType.InteractionTrainView; } }

    private GameObject ReturnBtn;
    private GameObject HomeBtn;
    private GameObject ExpressBtn;

    /// <summary>
    /// Coach id read from PlayerPrefs on each show; it is used only to build the voice-line keys.
    /// </summary>
    private int coachId;

    private int currentSportId;

    private int currentFinishSportNum;

    /// <summary>
    /// Elapsed session seconds, passed in on show and advanced once a second by RecordTrainTiming.
    /// </summary>
    private int thisTrainTime;

    private UILabel SportNameLabel;

    private UILabel FinishNumLabel;

    private UILabel TargetNumLabel;

    private UILabel ThisTrainTimeLabel;

    /// <summary>
    /// Per-frame interaction handler chosen in BeginShowView; null means Update does nothing.
    /// </summary>
    private MethodInfo methodInfo;

    //中心按钮
    private GameObject CenterButton;

    /// <summary>
    /// Live sensor reading in the 0 to 1 range, written every frame by the interaction methods.
    /// </summary>
    private UISlider ValueBar;

    /// <summary>
    /// Shows the current threshold. Its active state doubles as a flag: SetTarget turns it on after
    /// its delay, and IsFinishTarget turns it off on success.
    /// </summary>
    private UISlider TargetBar;

    private UILabel MinValueLabel;

    private UILabel MaxValueLabel;

    [SerializeField]
    private float TargetValue;
    [SerializeField]
    private bool IsMoreThanTargetValue;
    /// <summary>
    /// Step of the interaction state machine; BeginShowView resets it to 0 for sensor modes.
    /// </summary>
    [SerializeField]
    private int state;

    protected override void Awake()
    {
        base.Awake();

        ReturnBtn = Utility.FindChild(gameObject, "ReturnBtn").gameObject;
        HomeBtn = Utility.FindChild(gameObject, "HomeBtn").gameObject;
        ExpressBtn = Utility.FindChild(gameObject, "ExpressBtn").gameObject;

        SportNameLabel = Utility.FindChild(gameObject, "SportNameLabel").GetComponent<UILabel>();
        FinishNumLabel = Utility.FindChild(gameObject, "FinishNumLabel").GetComponent<UILabel>();
        TargetNumLabel = Utility.FindChild(gameObject, "TargetNumLabel").GetComponent<UILabel>();
        ThisTrainTimeLabel = Utility.FindChild(gameObject, "ThisTrainTimeLabel").GetComponent<UILabel>();

        CenterButton = Utility.FindChild(gameObject, "CenterButton").gameObject;
        ValueBar = Utility.FindChild(gameObject, "ValueBar").GetComponent<UISlider>();
        TargetBar = Utility.FindChild(gameObject, "TargetBar").GetComponent<UISlider>();
        MinValueLabel = Utility.FindChild(gameObject, "MinValueLabel").GetComponent<UILabel>();
        MaxValueLabel = Utility.FindChild(gameObject, "MaxValueLabel").GetComponent<UILabel>();

    }

    protected override void Start()
    {
        base.Start();

    }

    /// <summary>
    /// Time of the last accepted centre-button tap, used to throttle taps to one per second.
    /// </summary>
    private float lastDoTime;
    private void Update()
    {
        if (methodInfo != null)
        {
            // Invoke with a null argument list only works because every interaction method takes
            // no parameters.
            methodInfo.Invoke(this, null);
        }
    }

    public override void BeginShowView(object[] args)
    {
        base.BeginShowView(args);

        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayMusic, "InteractionBgm");

        // Stops the timer and any pending SetTarget or PlaySport coroutines from an earlier
        // showing; without this, two timers would both advance thisTrainTime.
        StopAllCoroutines();

        coachId = PlayerPrefs.GetInt("TrainModeUsingCoachId");

        // Arguments must be boxed ints in this order: sport id, finished count, elapsed seconds.
        // Any other type makes the casts throw.
        currentSportId = (int)args[0];
        currentFinishSportNum = (int)args[1];
        thisTrainTime = (int)args[2];

        SportNameLabel.text = ConfigDataSport.id_Dic[currentSportId].name;
        FinishNumLabel.text = currentFinishSportNum.ToString();
        TargetNumLabel.text = ConfigDataSport.id_Dic[currentSportId].interactionTargetValue.ToString();
        ThisTrainTimeLabel.text = Utility.IntToTimeStr(thisTrainTime);

        CameraLerpChange.instance.Change(ConfigDataSport.id_Dic[currentSportId].cameraData[0]);

        // Keeps the screen on while the user exercises without touching it; HideView restores the
        // system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        switch (ConfigDataSport.id_Dic[currentSportId].interacionType)
        {
            case (int)InteractionType.Gravity:
                // GetMethod(string) finds only public members, so the clip name must match a
                // public method here. If nothing matches, methodInfo is null and no sensor input
                // is read.
                methodInfo = GetType().GetMethod(ConfigDataSport.id_Dic[currentSportId].interactionClipName);
                ValueBar.gameObject.SetActive(true);
                // Restarts the state machine so the first Update schedules a fresh target.
                state = 0;
                TargetBar.gameObject.SetActive(false);
                MinValueLabel.text = "失重";
                MaxValueLabel.text = "超重";
                break;
            case (int)InteractionType.GyroRotation:
                methodInfo = GetType().GetMethod(ConfigDataSport.id_Dic[currentSportId].interactionClipName);
                ValueBar.gameObject.SetActive(true);
                state = 0;
                TargetBar.gameObject.SetActive(false);
                MinValueLabel.text = "屏幕朝下";
                MaxValueLabel.text = "屏幕朝上";
                break;
            case (int)InteractionType.TouchStart_TouchEnd:
                // Tap mode binds the centre button; no sensor method runs in Update.
                methodInfo = null;
                // Tap mode has no sensor bars; this handler is cleared in UnbindUIEventListeners
                // rather than rebound per mode.
                UIEventListener.Get(CenterButton).onClick = OnCenterBtn;
                ValueBar.gameObject.SetActive(false);
                TargetBar.gameObject.SetActive(false);
                break;
            default:
                break;
        }

        // Starts the per-second session clock; StopAllCoroutines above guarantees only one runs.
        StartCoroutine(RecordTrainTiming());

        CharacterManager.instance.character.GetComponent<Animator>().SetBool(ConfigDataSport.id_Dic[currentSportId].interactionIdleClipName, false);

        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "InteractionReadyGo"));
        // Starts the idle clip and clears leftover animator callbacks before any repetition
        // begins.
        IdleSport();
    }

    public override void HideView(object[] args)
    {
        base.HideView(args);

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();

        UIEventListener.Get(ReturnBtn).onClick = OnReturnBtn;
        UIEventListener.Get(HomeBtn).onClick = OnHomeBtn;
        UIEventListener.Get(ExpressBtn).onClick = OnExpressBtn;
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();

        UIEventListener.Get(ReturnBtn).onClick = null;
        UIEventListener.Get(HomeBtn).onClick = null;
        UIEventListener.Get(ExpressBtn).onClick = null;

        // CenterButton is bound in BeginShowView rather than BindUIEventListeners, so it is also
        // cleared here.
        UIEventListener.Get(CenterButton).onClick = null;
    }

    //按钮事件
    private void OnReturnBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.TrainReadyView);
    }

    private void OnHomeBtn(GameObject go)
    {
        PlayBtnClickSound();
        CharacterManager.instance.GenerateFrontCoach();
        ViewManager.instance.ShowView(ViewType.MainView);
    }

    private void OnExpressBtn(GameObject go)
    {
        PlayBtnClickSound();
        object[] args = new object[] { currentSportId, currentFinishSportNum, thisTrainTime, viewType };
        ViewManager.instance.ShowView(ViewType.InteractionExpressView, args);
    }

    private void OnCenterBtn(GameObject go)
    {
        //播放动作
        if (Time.time - lastDoTime > 1f)
        {
            lastDoTime = Time.time;
            StartCoroutine(PlaySport());
        }
    }
    /*------------核心逻辑代码-------------*/

    private void IdleSport()
    {
        // Drops pending animation callbacks so a finish callback from a repetition cannot fire
        // while idling.
        CharacterManager.instance.character.GetComponent<Animator>().ClearAllCallBack(true);
        CharacterManager.instance.PlayInteractionAnimator(ConfigDataSport.id_Dic[currentSportId].interactionIdleClipName, currentSportId);
    }

    private IEnumerator PlaySport()
    {
        // Plays nothing once the target count is reached. The clip restarts from time 0 on layer
        // 0, even mid-play, and the repetition is counted only after the frame ends.
        if (currentFinishSportNum < ConfigDataSport.id_Dic[currentSportId].interactionTargetValue)
        {
            CharacterManager.instance.character.GetComponent<Animator>().Play(ConfigDataSport.id_Dic[currentSportId].interactionClipName, 0, 0f);
            yield return new WaitForEndOfFrame();
            OnSportStartOnce();
        }
    }

    private void OnSportFinishOnce()
    {
        // The animation-over callback can arrive after the view has been hidden; the activeSelf
        // check keeps it from switching views then.
        if (gameObject.activeSelf)
        {
            print("动作播放完成");
            // Reaching the target opens the result view with the sport id and final count.
            if (currentFinishSportNum >= ConfigDataSport.id_Dic[currentSportId].interactionTargetValue)
            {
                print("训练结束");
                object[] args = new object[] { currentSportId, currentFinishSportNum };
                Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "FinishTrain"));
                ViewManager.instance.ShowView(ViewType.InteractionResultView, args);
            }
        }

    }

    private void OnSportStartOnce()
    {
        // Same guard as OnSportFinishOnce, because the coroutine that calls this can finish after
        // the view is hidden.
        if (gameObject.activeSelf)
        {
            print("动作播放开始");

            //镜头
            RandomCamera();
            //训练次数
            FinishNumLabel.text = (++currentFinishSportNum).ToString();
            //个人信息界面训练次数显示
            int trainNumber = PlayerPrefs.GetInt(GlobalDefine.kKeyDataTrainNumber(ViewCommonElement.currentData), 0);
            // Lifetime repetition counter stored per profile key, separate from this session's
            // count.
            trainNumber += 1;
            PlayerPrefs.SetInt(GlobalDefine.kKeyDataTrainNumber(ViewCommonElement.currentData), trainNumber);

            // Halfway tip against the sport's targetValue; for example, targetValue 20 plays the
            // tip on repetition 10.
            if (currentFinishSportNum == ConfigDataSport.id_Dic[currentSportId].targetValue / 2)
            {
                Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, ConfigDataSport.id_Dic[currentSportId].clipName + "Tip"));
            }
            else if (currentFinishSportNum > Random.Range(0f, 100f))
            {
                Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "Gasp" + Random.Range(1, 3)));
            }
            else
            {
                // Otherwise counts aloud with a key that wraps every 30, so repetition 47 uses key
                // "17".
                Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, (currentFinishSportNum % 30).ToString()));
            }


            //任务系统
            for (int i = 0; i < ConfigDataTask.order_Dic.Count; i++)
            {
                if (ConfigDataTask.order_Dic[i + 1].type == (int)TaskType.Number)
                {
                    PlayerPrefs.SetInt(GlobalDefine.kKeyTaskProgress(i + 1, ViewCommonElement.currentData), PlayerPrefs.GetInt(GlobalDefine.kKeyDataTrainNumber(ViewCommonElement.currentData)));
                    if (trainNumber >= ConfigDataTask.order_Dic[i + 1].target && PlayerPrefs.GetInt(GlobalDefine.kKeyTaskState(i + 1, ViewCommonElement.currentData), (int)TaskState.NotFinish) == (int)TaskState.NotFinish)
                    {
                        PlayerPrefs.SetInt(GlobalDefine.kKeyTaskState(i + 1, ViewCommonElement.currentData), (int)TaskState.Finish);

                        WindLabelManager.instante.PlayTaskFinish(ConfigDataTask.order_Dic[i + 1].introduce);

                        Notification.Push(NotificationType.Sounds, SoundsEvent.PlaySound, GlobalDefine.kKeyCv(coachId, "Encourage"));
                    }
                }
            }

            // Replaces all callbacks so that exactly OnSportFinishOnce runs when this clip ends.
            CharacterManager.instance.character.GetComponent<Animator>().ClearAllCallBack(true);
            CharacterManager.instance.character.GetComponent<Animator>().OnOver(true, OnSportFinishOnce);
        }
    }

    /// <summary>
    /// 随机镜头
    /// </summary>
    private void RandomCamera()
    {
        // Picks a random camera from the sport's list, retrying by recursion while Change returns
        // false.
        List<CameraFloatData> CameraDatas = ConfigDataSport.id_Dic[currentSportId].cameraData;
        var cameraCount = ConfigDataSport.id_Dic[currentSportId].cameraData.Count;
        // The integer Range excludes its upper bound, so the index stays within the list.
        var randomIndex = Random.Range(0, cameraCount);
        if (!CameraLerpChange.instance.Change(CameraDatas[randomIndex]))
        {
            RandomCamera();
        }
    }

    private IEnumerator RecordTrainTiming()
    {
        // Shows the time, then increments and persists it under "ThisTrainTime". The loop runs
        // until coroutines are stopped or the object is disabled.
        while (true)
        {
            ThisTrainTimeLabel.text = Utility.IntToTimeStr(thisTrainTime);
            thisTrainTime++;
            PlayerPrefs.SetInt("ThisTrainTime", thisTrainTime);
            yield return new WaitForSeconds(1f);
        }
    }

    /*------------交互动作-------------*/

    public void Interaction_Crunch()
    {
        // Gyro-driven cycle: after one second it waits for a value at or below 0.2, then
        // immediately for one at or above 0.4, and then counts a repetition and starts over.
        ValueBar.value = GyroAnglesXtoValue(GameManager.instance.Gyro.transform.localEulerAngles.x);

        switch (state)
        {
            case 0:
                StartCoroutine(SetTarget(0.2f, 1f, false));
                state = 1;
                break;
            case 1:
                // States 1, 3 and 5 wait for SetTarget's coroutine to show the bar, so
                // IsFinishTarget never tests against the previous threshold.
                if (TargetBar.gameObject.activeSelf)
                {
                    state = 2;
                }
                break;
            case 2:
                if (IsFinishTarget())
                {
                    StartCoroutine(SetTarget(0.4f, 0f, true));
                    state = 3;
                }
                break;
            case 3:
                if (TargetBar.gameObject.activeSelf)
                {
                    state = 4;
                }
                break;
            case 4:
                if (IsFinishTarget())
                {
                    StartCoroutine(PlaySport());
                    state = 0;
                }
                break;
            default:
                break;
        }
    }

    public void Interaction_Squat()
    {
        // Acceleration magnitude is in g, so a phone at rest reads about 1 and shows about 0.5 on
        // the bar. The cycle is at or below 0.4, then at or above 0.6 (counting a rep), then at or
        // below 0.4 again before restarting.
        ValueBar.value = Input.acceleration.magnitude / 2f;
        switch (state)
        {
            case 0:
                StartCoroutine(SetTarget(0.4f, 1f, false));
                state = 1;
                break;
            case 1:
                if (TargetBar.gameObject.activeSelf)
                {
                    state = 2;
                }
                break;
            case 2:
                if (IsFinishTarget())
                {
                    StartCoroutine(SetTarget(0.6f, 0f, true));
                    state = 3;
                }
                break;
            case 3:
                if (TargetBar.gameObject.activeSelf)
                {
                    state = 4;
                }
                break;
            case 4:
                if (IsFinishTarget())
                {
                    StartCoroutine(PlaySport());

                    // Scheduled with no delay so the user must settle back down before state 0
                    // posts the next one-second target.
                    StartCoroutine(SetTarget(0.4f, 0f, false));
                    state = 5;
                }
                break;
            case 5:
                if (TargetBar.gameObject.activeSelf)
                {
                    state = 6;
                }
                break;
            case 6:
                if (IsFinishTarget())
                {
                    state = 0;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Cycle: at or above 0.58 after one second, then at or below 0.42, then at or above 0.58
    /// counts a rep. One more at-or-above 0.58 step follows before restarting.
    /// </summary>
    public void Interaction_ButtockBridge()
    {
        ValueBar.value = Input.acceleration.magnitude / 2f;

        switch (state)
        {
            case 0:
                StartCoroutine(SetTarget(0.58f, 1f, true));
                state = 1;
                break;
            case 1:
                if (TargetBar.gameObject.activeSelf)
                {
                    state = 2;
                }
                break;
            case 2:
                if (IsFinishTarget())
                {
                    StartCoroutine(SetTarget(0.42f, 0f, false));

                    state = 3;
                }
                break;
            case 3:
                if (TargetBar.gameObject.activeSelf)
                {
                    state = 4;
                }
                break;
            case 4:
                if (IsFinishTarget())
                {
                    StartCoroutine(PlaySport());
                    StartCoroutine(SetTarget(0.58f, 0f, true));
                    state = 5;
                }
                break;
            case 5:
                if (TargetBar.gameObject.activeSelf)
                {
                    state = 6;
                }
                break;
            case 6:
                if (IsFinishTarget())
                {
                    state = 0;
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Private, so reflection cannot reach it by name; the public Right and Left wrappers let both
    /// configured clip names select it. Cycle: at or below 0.3 after one second, then at or above
    /// 0.5 counts a rep.
    /// </summary>
    private void Interaction_SideCrunch()
    {
        ValueBar.value = GyroAnglesXtoValue(GameManager.instance.Gyro.transform.localEulerAngles.x);

        switch (state)
        {

            case 0:
                StartCoroutine(SetTarget(0.3f, 1f, false));
                state = 1;
                break;
            case 1:
                if (TargetBar.gameObject.activeSelf)
                {
                    state = 2;
                }
                break;
            case 2:
                if (IsFinishTarget())
                {
                    StartCoroutine(SetTarget(0.5f, 0f, true));
                    state = 3;
                }
                break;
            case 3:
                if (TargetBar.gameObject.activeSelf)
                {
                    state = 4;
                }
                break;
            case 4:
                if (IsFinishTarget())
                {
                    StartCoroutine(PlaySport());
                    state = 0;
                }
                break;
            default:
                break;
        }
    }

    public void Interaction_SideCrunch_Right()
    {
        Interaction_SideCrunch();
    }

    public void Interaction_SideCrunch_Left()
    {
        Interaction_SideCrunch();
    }

    //设置目标值
    private IEnumerator SetTarget(float value, float time, bool isMore)
    {
        // The delay sets when the threshold appears; the state machine waits in its odd state
        // until then.
        yield return new WaitForSeconds(time);
        TargetValue = value;
        IsMoreThanTargetValue = isMore;
        TargetBar.gameObject.SetActive(true);
        // For a "less than" target the bar fills from the left up to the value. For "more than" it
        // fills from the right by 1 - value, so 0.6 shades the 0.6 to 1 region.
        if (!isMore)
        {
            TargetBar.fillDirection = UIProgressBar.FillDirection.LeftToRight;
            TargetBar.value = value;
        }
        else
        {
            TargetBar.fillDirection = UIProgressBar.FillDirection.RightToLeft;
            TargetBar.value = 1 - value;
        }
    }


    private bool IsFinishTarget()
    {
        if (IsMoreThanTargetValue)
        {
            if (ValueBar.value >= TargetValue)
            {
                // Hiding the bar on success is what makes the next waiting state hold until
                // SetTarget runs again.
                TargetBar.gameObject.SetActive(false);
                return true;
            }
            return false;
        }
        else
        {
            if (ValueBar.value <= TargetValue)
            {
                TargetBar.gameObject.SetActive(false);
                return true;
            }
            return false;
        }
    }

    //陀螺仪X轴的角度映射到value值
    /// <summary>
    /// 将手机竖屏状态下的陀螺仪X轴的角度(0~360f)转换成一个0~1的值
    /// </summary>
    private float GyroAnglesXtoValue(float GyroAnglesX)
    {
        // Maps 270 to 360 degrees onto 0 to 0.5 and 0 to 90 onto 0.5 to 1, joining at 0.5 where
        // the angle wraps. For example, 300 gives about 0.167 and 45 gives 0.75. Any other angle
        // gives 0.
        if (GyroAnglesX >= 270f&&GyroAnglesX <= 360f)
        {
            return (GyroAnglesX - 270f) / 180f;
        }
        else if (GyroAnglesX >= 0f&&GyroAnglesX <= 90f)
        {
            return  0.5f + GyroAnglesX / 180f;
        }
        return 0;
    }
}
