/*
 * Builds a scrolling list of task rows, one cloned row per entry in ConfigDataTask.order_Dic, and
 * refills it from per-task states kept in PlayerPrefs. Awake clones the rows once and records each
 * row's GetBtn and GoBtn as dictionary keys. Each refresh rewrites those keys' values with the id
 * of the task now shown in that row, so click handlers find their task through the clicked button.
 * Claiming a reward stores the new state, refreshes the list and opens TipsView with a follow-up
 * offer.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskView : ViewBase {

    public override ViewType viewType {
        get { return ViewType.TaskView; }
    }

    GameObject ReturnBtn;
    GameObject TaskBar;
    UIScrollView TaskBarScrollView;
    UITable TaskBarTable;
    GameObject LoadingTaskLabel;

    protected override void Awake() {
        base.Awake();
        ReturnBtn = Utility.FindChild(this.gameObject, "ReturnBtn").gameObject;
        TaskBar = Utility.FindChild(this.gameObject, "TaskBar").gameObject;
        TaskBarScrollView = Utility.FindChild(this.gameObject, "TaskBarScrollView").GetComponent<UIScrollView>();
        TaskBarTable = Utility.FindChild(this.gameObject, "TaskBarTable").GetComponent<UITable>();
        LoadingTaskLabel = Utility.FindChild(this.gameObject, "LoadingTaskLabel").gameObject;
        // Rows are created only here; later refreshes just reassign and show them, so GetBtnDic
        // and GoBtnDic keep the same button keys for the life of the view.
        CreatTaskBar();
    }
    protected override void Start() {
        base.Start();
    }
    public override void BeginShowView(object[] args) {
        base.BeginShowView(args);
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayMusic, "FrontBgm");

        CameraLerpChange.instance.Change(-0.75f, 1.65f, 0, 5f, 200, 0, -2.66f);
        CharacterManager.instance.PlayAnimator("Task");

        for (int i = 0; i < TaskBarList.Count; i++) {
            TaskBarList[i].SetActive(false);
        }
        LoadingTaskLabel.SetActive(true);
        GetTime();
    }
    Coroutine getTimeCoroutine;
    private void GetTime() {
        // Stops any earlier run, so repeated shows, or GetTime being handed back as a callback, do
        // not leave two of these coroutines running.
        if (getTimeCoroutine != null) {
            StopCoroutine(getTimeCoroutine);
        }
        getTimeCoroutine = StartCoroutine(ViewCommonElement.GetTime(TaskBarListInitData ,GetTime));
    }
    public override void HideView(object[] args) {
        base.HideView(args);
    }

    protected override void BindUIEventListeners() {
        base.BindUIEventListeners();
        UIEventListener.Get(ReturnBtn).onClick = OnReturnBtn;
        foreach (var btn in GoBtnDic) {
            UIEventListener.Get(btn.Key).onClick = OnGoBtnDic;
        }
        foreach (var btn in GetBtnDic) {
            UIEventListener.Get(btn.Key).onClick = OnGetBtnDic;
        }
    }

    protected override void UnbindUIEventListeners() {
        base.UnbindUIEventListeners();
        UIEventListener.Get(ReturnBtn).onClick = null;
        foreach (var btn in GoBtnDic) {
            UIEventListener.Get(btn.Key).onClick = null;
        }
        foreach (var btn in GetBtnDic) {
            UIEventListener.Get(btn.Key).onClick = null;
        }
    }
    private void OnReturnBtn(GameObject go) {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.MainView);
    }
    private void OnGoBtnDic(GameObject go) {
        PlayBtnClickSound();
        // Only task types 2 and 3 lead anywhere: they create the training coach and open
        // TrainReadyView, while other types just play the click sound.
        if (ConfigDataTask.id_Dic[GoBtnDic[go]].type == 2 || ConfigDataTask.id_Dic[GoBtnDic[go]].type == 3) {
            CharacterManager.instance.GenerateTrainCoach();
            ViewManager.instance.ShowView(ViewType.TrainReadyView);
        }
    }
    /// <summary>
    /// Values start at 0 and are overwritten by TaskBarInitData with the id of the task shown in
    /// that row.
    /// </summary>
    Dictionary<GameObject, int> GetBtnDic = new Dictionary<GameObject, int>();
    Dictionary<GameObject, int> GoBtnDic = new Dictionary<GameObject, int>();
    private void OnGetBtnDic(GameObject go) {
        PlayBtnClickSound();
        // Read before TaskBarListInitData reorders the rows, because that refresh may bind this
        // button to a different task and the dialog text below must name the claimed one.
        int taskId = GetBtnDic[go];
        // State 2 moves the task into the finished group, and CastDiamond receives the negated
        // reward.
        PlayerPrefs.SetInt(GlobalDefine.kKeyTaskState(GetBtnDic[go], ViewCommonElement.currentData), 2);
        ViewCommonElement.CastDiamond(-ConfigDataTask.id_Dic[GetBtnDic[go]].diamondReward);
        TaskBarListInitData();

        // TipsView reads these as title, message, confirm label, cancel label and the name of its
        // own method that the confirm button invokes; with no seventh entry its cancel button just
        // closes the dialog.
        object[] args = { "领取奖励",
            ConfigDataTask.id_Dic[taskId].name + " 任务完成\n已获得奖励 "
            + ConfigDataTask.id_Dic[taskId].diamondReward
            + "钻石\n观看广告可额外获得奖励 " + 10 + "钻石",
            "当然观影拿钻石", "放弃" + 10 + "钻石", "DoubleTaskReward"};
        ViewManager.instance.ShowChildView(ViewType.TipsView, args);
    }
    List<GameObject> TaskBarList = new List<GameObject>();
    private void CreatTaskBar() {
        for (int i = 0; i < ConfigDataTask.order_Dic.Count; i++) {
            GameObject go = GameObject.Instantiate(TaskBar, TaskBar.transform.parent);
            GetBtnDic.Add(Utility.FindChild(go, "GetBtn").gameObject, 0);
            GoBtnDic.Add(Utility.FindChild(go, "GoBtn").gameObject, 0);
            TaskBarList.Add(go);
        }
    }
    /// <summary>
    /// Fills slots in three passes over order_Dic keys 1..Count, state 1 first, then 0, then 2,
    /// sharing one slot counter. For example, tasks 1, 2, 3 with states 0, 1, 2 land in slots 0, 1,
    /// 2 as task 2, task 1, task 3. A task with any other stored state gets no slot.
    /// </summary>
    private void TaskBarListInitData() {
        int order = 0;
        for (int i = 0; i < ConfigDataTask.order_Dic.Count; i++) {
            int id = ConfigDataTask.order_Dic[i + 1].id;
            if (PlayerPrefs.GetInt(GlobalDefine.kKeyTaskState(id, ViewCommonElement.currentData)) == 1) {
                TaskBarInitData(order, id, 1);
                order++;
            }
        }
        for (int i = 0; i < ConfigDataTask.order_Dic.Count; i++) {
            int id = ConfigDataTask.order_Dic[i + 1].id;
            if (PlayerPrefs.GetInt(GlobalDefine.kKeyTaskState(id, ViewCommonElement.currentData)) == 0) {
                TaskBarInitData(order, id, 0);
                order++;
            }
        }
        for (int i = 0; i < ConfigDataTask.order_Dic.Count; i++) {
            int id = ConfigDataTask.order_Dic[i + 1].id;
            if (PlayerPrefs.GetInt(GlobalDefine.kKeyTaskState(id, ViewCommonElement.currentData)) == 2) {
                TaskBarInitData(order, id, 2);
                order++;
            }
        }

        TaskBarTable.Reposition();
        TaskBarScrollView.ResetPosition();
        LoadingTaskLabel.SetActive(false);
    }
    private void TaskBarInitData(int order, int id, int state) {
        int type = ConfigDataTask.id_Dic[id].type;
        GameObject GetBtn = Utility.FindChild(TaskBarList[order], "GetBtn").gameObject;
        GameObject GoBtn = Utility.FindChild(TaskBarList[order], "GoBtn").gameObject;

        GetBtnDic[GetBtn] = id;
        GoBtnDic[GoBtn] = id;

        Utility.FindChild(TaskBarList[order], "TaskNameLabel").GetComponent<UILabel>().text = ConfigDataTask.id_Dic[id].name;
        // Exactly one of FinishLabel, GetBtn and GoBtn shows, for states 2, 1 and 0.
        Utility.FindChild(TaskBarList[order], "FinishLabel").gameObject.SetActive(state == 2);
        GetBtn.SetActive(state == 1);
        GoBtn.SetActive(state == 0);

        GameObject TaskTagetLabel = Utility.FindChild(TaskBarList[order], "TaskTagetLabel").gameObject;
        // Hidden for finished and WatchAd tasks; otherwise it shows stored progress over target,
        // each followed by the type's unit, e.g. progress 3 and target 10 give 3/10 with units.
        TaskTagetLabel.SetActive((state == 0 || state == 1) && type != (int)TaskType.WatchAd);
        TaskTagetLabel.GetComponent<UILabel>().text = PlayerPrefs.GetInt(GlobalDefine.kKeyTaskProgress(id, ViewCommonElement.currentData), 0)
            + GlobalDefine.kTaskTypeUnit(type) + "/" + ConfigDataTask.id_Dic[id].target + GlobalDefine.kTaskTypeUnit(type);

        Utility.FindChild(TaskBarList[order], "TaskDiamondRewardLabel").GetComponent<UILabel>().text = "+" + ConfigDataTask.id_Dic[id].diamondReward;
        Utility.FindChild(TaskBarList[order], "IntroduceLabel").GetComponent<UILabel>().text = ConfigDataTask.id_Dic[id].introduce;

        TaskBarList[order].SetActive(true);
    }
}
