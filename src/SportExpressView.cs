/*
 * Shows one exercise from a coach's routine: its name and text fields, a camera view, and the
 * exercise played on the current character. The routine is held as three stage lists read from the
 * coach config, and a position is a stage plus an index within that stage. GetNext and GetLast
 * find the neighbouring position and skip empty stages. The arrow buttons then reopen this same
 * view at that position and carry the original return view along. Coroutines started on show drive
 * the camera changes, and HideView stops them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using IXTADOR.Core;

public class SportExpressView : ViewBase
{
    private GameObject ReturnBtn;
    private GameObject HomeBtn;

    private GameObject LastBtn;
    private GameObject NextBtn;

    private UILabel SportNameLabel;
    private UILabel KeyLabel;
    private UILabel TipLabel;
    private UILabel BreathLabel;
    private UILabel ErrorLabel;

    private UITable SportExpressTable;

    private UILabel NextLabel;
    private UILabel LastLabel;

    private UIScrollView SportExpressScrollView;

    /// <summary>
    /// The position being shown is a stage (0 to 2) into SportLists and an index into that stage's
    /// list. currentSportId is the config id stored at that position.
    /// </summary>
    private int currentStage;
    private int currentSportId;
    private int coachId;
    private int currentSportIndex;
    /// <summary>
    /// Set only when the caller passes a fifth argument. Otherwise it keeps its earlier value, and
    /// the return button hands it back unchanged.
    /// </summary>
    private int thisTrainTime;
    /// <summary>
    /// The view to return to. The arrow buttons pass it along, so it survives any number of steps
    /// between exercises.
    /// </summary>
    private ViewType lastView;

    /// <summary>
    /// Filled by GetNext and GetLast. When no neighbour exists, these equal the current position.
    /// </summary>
    private int nextStage;
    private int nextSportIndex;

    private int lastStage;
    private int lastSportIndex;

    /// <summary>
    /// Index 0, 1 and 2 hold the warm, train and relax lists of sport ids, in that order.
    /// </summary>
    private List<List<int>> SportLists = new List<List<int>>();


    public override ViewType viewType
    {
        get { return ViewType.SportExpressView; }
    }

    protected override void Awake()
    {
        base.Awake();

        print(gameObject.name);

        ReturnBtn = Utility.FindChild(gameObject, "ReturnBtn").gameObject;
        HomeBtn = Utility.FindChild(gameObject, "HomeBtn").gameObject;

        LastBtn = Utility.FindChild(gameObject, "LastBtn").gameObject;
        NextBtn = Utility.FindChild(gameObject, "NextBtn").gameObject;

        SportNameLabel = Utility.FindChild(gameObject, "SportNameLabel").GetComponent<UILabel>();
        KeyLabel = Utility.FindChild(gameObject, "KeyLabel").GetComponent<UILabel>();
        TipLabel = Utility.FindChild(gameObject, "TipLabel").GetComponent<UILabel>();
        BreathLabel = Utility.FindChild(gameObject, "BreathLabel").GetComponent<UILabel>();
        ErrorLabel = Utility.FindChild(gameObject, "ErrorLabel").GetComponent<UILabel>();

        SportExpressTable = Utility.FindChild(gameObject, "SportExpressTable").GetComponent<UITable>();

        NextLabel = Utility.FindChild(gameObject, "NextLabel").GetComponent<UILabel>();
        LastLabel = Utility.FindChild(gameObject, "LastLabel").GetComponent<UILabel>();

        SportExpressScrollView = Utility.FindChild(gameObject, "SportExpressScrollView").GetComponent<UIScrollView>();
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void BeginShowView(params object[] args)
    {
        base.BeginShowView(args);

        // Expected args are stage, coach id, sport index, return view and an optional train time.
        // Each cast throws if an argument has a different type.
        currentStage = (int)args[0];
        coachId = (int)args[1];
        currentSportIndex = (int)args[2];
        lastView = (ViewType)args[3];

        if (args.Length == 5)
        {
            thisTrainTime = (int)args[4];
        }

        SportLists = new List<List<int>>();
        // The order of these Add calls defines the stage numbers used by GetNext, GetLast and the
        // arrow buttons.
        SportLists.Add(ConfigDataCoach.id_Dic[coachId].warmSportList);
        SportLists.Add(ConfigDataCoach.id_Dic[coachId].trainSportList);
        SportLists.Add(ConfigDataCoach.id_Dic[coachId].relaxSportList);

        currentSportId = SportLists[currentStage][currentSportIndex];

        NextBtn.SetActive(GetNext());
        // When there is no next exercise, GetNext leaves the current position, so the hidden
        // button's label shows the current exercise name. The same holds for the last label.
        NextLabel.text = ConfigDataSport.id_Dic[SportLists[nextStage][nextSportIndex]].name;

        LastBtn.SetActive(GetLast());
        LastLabel.text = ConfigDataSport.id_Dic[SportLists[lastStage][lastSportIndex]].name;

        // The first camera entry gives the opening view. Later changes pick at random from the
        // same list.
        CameraLerpChange.instance.Change(ConfigDataSport.id_Dic[currentSportId].cameraData[0]);

        SportNameLabel.text = ConfigDataSport.id_Dic[currentSportId].name;

        KeyLabel.text = ConfigDataSport.id_Dic[currentSportId].keyText;
        TipLabel.text = ConfigDataSport.id_Dic[currentSportId].tipText;
        BreathLabel.text = ConfigDataSport.id_Dic[currentSportId].breathText;
        ErrorLabel.text = ConfigDataSport.id_Dic[currentSportId].errorText;

        // Lays out the table again after the text changes and moves the scroll view back to its
        // start.
        SportExpressTable.Reposition();
        SportExpressScrollView.ResetPosition();

        StartCoroutine(PlaySport());
    }

    public override void HideView(params object[] args)
    {
        base.HideView(args);

        // Stops PlaySport and RefreshPerSecond. The animator callbacks are not coroutines and are
        // not stopped here, so their handlers check activeSelf.
        StopAllCoroutines();
    }

    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();

        UIEventListener.Get(ReturnBtn).onClick = OnReturnBtn;
        UIEventListener.Get(HomeBtn).onClick = OnHomeBtn;

        UIEventListener.Get(LastBtn).onClick = OnLastBtn;
        UIEventListener.Get(NextBtn).onClick = OnNextBtn;
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();

        UIEventListener.Get(ReturnBtn).onClick = null;
        UIEventListener.Get(HomeBtn).onClick = null;

        UIEventListener.Get(LastBtn).onClick = null;
        UIEventListener.Get(NextBtn).onClick = null;
    }

    private void OnReturnBtn(GameObject go)
    {
        PlayBtnClickSound();

        object[] args = new object[]
            {
                thisTrainTime,
                currentStage,
                currentSportIndex
            };

        ViewManager.instance.ShowView(lastView, args);
    }

    private void OnLastBtn(GameObject go)
    {
        PlayBtnClickSound();

        object[] args = new object[]
            {
                lastStage,
                coachId,
                lastSportIndex,
                lastView
            };

        ViewManager.instance.ShowView(ViewType.SportExpressView, args);
    }

    private void OnNextBtn(GameObject go)
    {
        PlayBtnClickSound();

        object[] args = new object[]
            {
                nextStage,
                coachId,
                nextSportIndex,
                lastView
            };

        ViewManager.instance.ShowView(ViewType.SportExpressView, args);
    }

    /// <summary>
    /// Finds the next position: the same stage if the index can grow, otherwise the first item of
    /// the nearest non-empty later stage, at most two stages ahead. Example with stage counts [2,
    /// 0, 3] at stage 0 index 1: index 2 is past the end, stage 1 is empty and stage 2 has items,
    /// so the result is stage 2 index 0 and true.
    /// </summary>
    private bool GetNext()
    {
        nextSportIndex = currentSportIndex + 1;
        if (nextSportIndex < SportLists[currentStage].Count)
        {
            nextStage = currentStage;
            return true;
        }

        nextStage = currentStage + 1;

        // There is no stage after relax, so the current position is restored and none is reported.
        if (nextStage > 2)
        {
            nextStage = currentStage;
            nextSportIndex = currentSportIndex;
            return false;
        }

        if (SportLists[nextStage].Count != 0)
        {
            nextSportIndex = 0;
            return true;
        }

        // The stage right after was empty, so one more is tried. Only a start at stage 0 keeps
        // this stage within range.
        nextStage = currentStage + 2;

        if (nextStage <= 2 && SportLists[nextStage].Count != 0)
        {
            nextSportIndex = 0;
            return true;
        }

        nextStage = currentStage;
        nextSportIndex = currentSportIndex;
        return false;
    }

    /// <summary>
    /// Mirrors GetNext going backwards: the previous index, otherwise the last item of the nearest
    /// non-empty earlier stage within two stages. With counts [2, 0, 3] at stage 2 index 0, stage 1
    /// is empty, so the result is stage 0 index 1.
    /// </summary>
    private bool GetLast()
    {
        lastSportIndex = currentSportIndex - 1;
        if (lastSportIndex >= 0)
        {
            lastStage = currentStage;
            return true;
        }
        lastStage = currentStage - 1;

        if (lastStage < 0)
        {
            lastStage = currentStage;
            lastSportIndex = currentSportIndex;
            return false;
        }

        if (SportLists[lastStage].Count != 0)
        {
            lastSportIndex = SportLists[lastStage].Count - 1;
            return true;
        }

        lastStage = currentStage - 2;

        if (lastStage >= 0 && SportLists[lastStage].Count != 0)
        {
            lastSportIndex = SportLists[lastStage].Count - 1;
            return true;
        }

        lastStage = currentStage;
        lastSportIndex = currentSportIndex;
        return false;
    }

    private void OnHomeBtn(GameObject go)
    {
        PlayBtnClickSound();

        CharacterManager.instance.GenerateFrontCoach();

        ViewManager.instance.ShowView(ViewType.MainView);
    }


    /// <summary>
    /// Starts the exercise animation, then picks the camera pacing by numberOrTime. A value of 1
    /// uses OnOver callbacks tied to the animation; any other value uses the per-second timer.
    /// </summary>
    IEnumerator PlaySport()
    {
        CharacterManager.instance.character.GetComponent<Animator>().SetBool(ConfigDataSport.id_Dic[currentSportId].idleClipName, true);

        CharacterManager.instance.character.GetComponent<Animator>().ClearAllCallBack(true);

        CharacterManager.instance.PlayAnimator(ConfigDataSport.id_Dic[currentSportId].idleClipName, currentSportId);

        if (ConfigDataSport.id_Dic[currentSportId].numberOrTime == 1)
        {
            yield return new WaitForEndOfFrame();

            CharacterManager.instance.character.GetComponent<Animator>().OnOver(true, OnSportStartOnce);
        }
        else
        {
            StartCoroutine(RefreshPerSecond());
        }
    }

    private void OnSportFinishOnce()
    {
        if (gameObject.activeSelf)
        {
            print("动作播放完成");
            CharacterManager.instance.character.GetComponent<Animator>().OnOver(true, OnSportStartOnce);
        }
    }

    /// <summary>
    /// This handler and OnSportFinishOnce each register the other with OnOver, so successive OnOver
    /// events alternate between them, and the camera changes on every second one. The activeSelf
    /// check ends the chain once the object is inactive.
    /// </summary>
    private void OnSportStartOnce()
    {
        if (gameObject.activeSelf)
        {
            print("动作播放开始");

            RandomCamera();

            CharacterManager.instance.character.GetComponent<Animator>().OnOver(true, OnSportFinishOnce);
        }
    }

    private void RandomCamera()
    {
        List<CameraFloatData> cameraDataList = ConfigDataSport.id_Dic[currentSportId].cameraData;

        int cameraDataCount = ConfigDataSport.id_Dic[currentSportId].cameraData.Count;

        // Range with int bounds excludes the maximum, so the result is a valid index into the
        // camera list.
        int cameraId = UnityEngine.Random.Range(0, cameraDataCount);

        // Draws again until Change accepts an entry. Each retry is a fresh random draw, so an
        // entry can come up more than once.
        if (!CameraLerpChange.instance.Change(cameraDataList[cameraId]))
        {
            RandomCamera();
        }
    }

    IEnumerator RefreshPerSecond()
    {
        int cameraTime = 0;

        while (true)
        {
            // Skips second 0 and then fires on every multiple of kTimeSportCameraChangeTime. With
            // a period of N, the camera changes after N, 2N, 3N seconds, and so on.
            if (cameraTime != 0 && cameraTime % GlobalDefine.kTimeSportCameraChangeTime == 0)
            {
                RandomCamera();
            }
            cameraTime++;
            // The loop never exits by itself and ends only when the coroutine is stopped, as
            // HideView does.
            yield return new WaitForSeconds(1);
        }
    }

}
