/*
 * Holds two views of the training interaction flow. InteractionExpressView shows one sport's texts
 * from ConfigDataSport, loops its animation and moves the camera among the sport's camera presets.
 * It receives sport id, finished count, train time and the calling view, and hands the first three
 * back when leaving. InteractionResultView shows the sport name, finished count and the saved
 * "ThisTrainTime".
 */
using System.Collections;
using System.Collections.Generic;
using KT;
using KT.Core;
using UnityEngine;

using System;

public class InteractionExpressView : ViewBase
{
    GameObject ReturnBtn;
    GameObject HomeBtn;
    GameObject StartTrainBtn;

    UILabel SportNameLabel;
    UILabel InteractionLabel;
    UILabel KeyLabel;
    UILabel TipLabel;
    UILabel BreathLabel;
    UILabel ErrorLabel;
    UITable SportExpressTable;
    UILabel NextLabel;
    UILabel LastLabel;
    UIScrollView SportExpressScrollView;

    /// <summary>
    /// State copied from args on each show and sent back unchanged by the return and start buttons.
    /// </summary>
    int coachId;
    int currentSportId;
    int currentFinishSportNum;
    int thisTrainTime;
    /// <summary>
    /// View to return to; chosen by the caller.
    /// </summary>
    ViewType lastView;

    public override ViewType viewType
    {
        get
        {
            return ViewType.InteractionExpressView;
        }
    }
    protected override void Awake()
    {
        base.Awake();
        print(gameObject.name);
        ReturnBtn = Utility.FindChild(gameObject, "ReturnBtn").gameObject;
        HomeBtn = Utility.FindChild(gameObject, "HomeBtn").gameObject;
        SportNameLabel = Utility.FindChild(gameObject, "SportNameLabel").GetComponent<UILabel>();
        InteractionLabel = Utility.FindChild(gameObject, "InteractionLabel").GetComponent<UILabel>();
        KeyLabel = Utility.FindChild(gameObject, "KeyLabel").GetComponent<UILabel>();
        TipLabel = Utility.FindChild(gameObject, "TipLabel").GetComponent<UILabel>();
        BreathLabel = Utility.FindChild(gameObject, "BreathLabel").GetComponent<UILabel>();
        ErrorLabel = Utility.FindChild(gameObject, "ErrorLabel").GetComponent<UILabel>();
        SportExpressTable = Utility.FindChild(gameObject, "SportExpressTable").GetComponent<UITable>();
        SportExpressScrollView = Utility.FindChild(gameObject, "SportExpressScrollView").GetComponent<UIScrollView>();
        StartTrainBtn = Utility.FindChild(gameObject, "StartTrainBtn").gameObject;
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void BeginShowView(object[] args)
    {
        base.BeginShowView(args);
        coachId = PlayerPrefs.GetInt("TrainModeUsingCoachId");

        // Expected args order is [0] sport id, [1] finished count, [2] train time, [3] calling
        // ViewType. Unboxing casts throw if an element has another type.
        currentSportId = (int)args[0];
        currentFinishSportNum = (int)args[1];
        thisTrainTime = (int)args[2];
        
        lastView = (ViewType)args[3];
        // Starts from the first camera preset; RandomCamera later picks among all of them.
        CameraLerpChange.instance.Change(ConfigDataSport.id_Dic[currentSportId].cameraData[0]);

        SportNameLabel.text = ConfigDataSport.id_Dic[currentSportId].name;
        InteractionLabel.text = ConfigDataSport.id_Dic[currentSportId].interactionText;
        KeyLabel.text = ConfigDataSport.id_Dic[currentSportId].keyText;
        TipLabel.text = ConfigDataSport.id_Dic[currentSportId].tipText;
        BreathLabel.text = ConfigDataSport.id_Dic[currentSportId].breathText;
        ErrorLabel.text = ConfigDataSport.id_Dic[currentSportId].errorText;

        // Hidden when opened from the train view, since Return already leads back there.
        StartTrainBtn.SetActive(!(lastView == ViewType.InteractionTrainView));

        SportExpressTable.Reposition();
        SportExpressScrollView.ResetPosition();

        // HideView's StopAllCoroutines also stops RefreshPerSecond, because it is started from
        // this coroutine on the same component.
        StartCoroutine(PlaySport());
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId,"InteractionExpress"));

    }

    public override void HideView(object[] args)
    {
        base.HideView(args);
        StopAllCoroutines();
    }

    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();
        UIEventListener.Get(ReturnBtn).onClick = OnReturnBtn;
        UIEventListener.Get(HomeBtn).onClick = OnHomeBtn;
        UIEventListener.Get(StartTrainBtn).onClick = OnStartTrainBtn;
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();
        UIEventListener.Get(ReturnBtn).onClick = null;
        UIEventListener.Get(HomeBtn).onClick = null;
        UIEventListener.Get(StartTrainBtn).onClick = null;
    }

    void OnReturnBtn(GameObject go)
    {
        PlayBtnClickSound();
        // The fourth element is not passed back; the receiving view keeps its own origin.
        object[] args = { currentSportId, currentFinishSportNum, thisTrainTime };
        ViewManager.instance.ShowView(lastView, args);
    }
    void OnHomeBtn(GameObject go)
    {
        PlayBtnClickSound();
        CharacterManager.instance.GenerateFrontCoach();
        ViewManager.instance.ShowView(ViewType.MainView);
    }
    void OnStartTrainBtn(GameObject go)
    {
        PlayBtnClickSound();
        object[] args = { currentSportId, currentFinishSportNum, thisTrainTime };
        ViewManager.instance.ShowView(ViewType.InteractionTrainView, args);
    }


    /// <summary>
    /// For numberOrTime 1, callbacks are registered after one frame. Start and finish callbacks
    /// then register each other, so the camera moves at each repetition start. Other sports change
    /// camera on a timer.
    /// </summary>
    IEnumerator PlaySport()
    {
        CharacterManager.instance.character.GetComponent<Animator>().SetBool(ConfigDataSport.id_Dic[currentSportId].interactionIdleClipName, true);
        CharacterManager.instance.character.GetComponent<Animator>().ClearAllCallBack(true);
        
        CharacterManager.instance.PlayInteractionAnimator(ConfigDataSport.id_Dic[currentSportId].interactionIdleClipName, currentSportId);
        
        if (ConfigDataSport.id_Dic[currentSportId].numberOrTime == 1)
        {
            yield return new WaitForEndOfFrame();
            CharacterManager.instance.character.GetComponent<Animator>().OnOver(true, () => OnSportStartOnce());
        }
        else
        {
            StartCoroutine(RefreshPerSecond());
        }
    }

    void OnSportFinishOnce()
    {
        // Animator callbacks are not coroutines, so StopAllCoroutines does not end this chain; the
        // activeSelf check stops it once the view is hidden.
        if (gameObject.activeSelf)
        {
            print("动作播放完成");
            CharacterManager.instance.character.GetComponent<Animator>().OnOver(true, () => OnSportStartOnce());
        }
    }

    void OnSportStartOnce()
    {
        if (gameObject.activeSelf)
        {
            print("动作播放开始");
            RandomCamera();
            CharacterManager.instance.character.GetComponent<Animator>().OnOver(true, () => OnSportFinishOnce());
        }

    }

    void RandomCamera()
    {
        List<CameraFloatData> cameraDataList = ConfigDataSport.id_Dic[currentSportId].cameraData;
        int cameraNum = ConfigDataSport.id_Dic[currentSportId].cameraData.Count;
        // The integer Range excludes its maximum, so the index runs from 0 to count−1. If Change
        // returns false, another random index is tried.
        int randomSpot = UnityEngine.Random.Range(0, cameraNum);
        if(!CameraLerpChange.instance.Change(cameraDataList[randomSpot]))
        {
            RandomCamera();
        }
    }
    IEnumerator RefreshPerSecond()
    {
        int cameraTime = 0;
        while (true)
        {
            // Tick 0 is skipped. If the interval were 5, the camera would change at ticks 5, 10,
            // 15 and so on, about one tick per second.
            if (cameraTime != 0 && cameraTime % GlobalDefine.kTimeSportCameraChangeTime == 0)
                RandomCamera();
            cameraTime++;
            yield return new WaitForSeconds(1);
        }
    }
}

/// <summary>
/// Result screen after an interaction session.
/// </summary>
public class InteractionResultView : ViewBase
{
    int coachId;
    int sportId;
    int finishNumber;
    UILabel SportNameLabel;
    UILabel NumberLabel;
    UILabel TimeLabel;
    UILabel EnergyLabel;
    public GameObject HomeBtn;

    public override ViewType viewType
    {
        get
        {
            return ViewType.InteractionResultView;
        }
    }
    protected override void Awake()
    {
        base.Awake();
        SportNameLabel = Utility.FindChild(gameObject, "SportNameLabel").GetComponent<UILabel>();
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
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayMusic, "FrontBgm");
        // Only args[0] (sport id) and args[1] (finished count) are read; the time comes from
        // PlayerPrefs instead.
        sportId = (int)args[0];
        finishNumber = (int)args[1];

        
        coachId = PlayerPrefs.GetInt("TrainModeUsingCoachId");
        SportNameLabel.text = ConfigDataSport.id_Dic[sportId].name + " 本次互动数据";

        NumberLabel.text = finishNumber.ToString();
        // Missing time reads as 0.
        TimeLabel.text = Utility.IntToTimeStr(PlayerPrefs.GetInt("ThisTrainTime",0));
        EnergyLabel.text = "未知千卡";
        CharacterManager.instance.PlayAnimator("TrainFinish");
        CameraLerpChange.instance.Change(-0.4f, 1.75f, 0f, 5f, 200f, 0f, -2f);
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

    void OnHomeBtn(GameObject go)
    {
        PlayBtnClickSound();
        // Home regenerates the front coach before returning to the main view.
        CharacterManager.instance.GenerateFrontCoach();
        ViewManager.instance.ShowView(ViewType.MainView);
    }
}
