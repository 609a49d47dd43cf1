/*
 * Shows one coach's course before training starts. The page has a coach selector, three preview
 * sections of sport buttons (warm-up, train, relax), a clothes selector, and return and start
 * buttons. Awake builds fixed pools of buttons once. BeginShowView and the coach toggle handler
 * then refill those pools from ConfigDataCoach and ConfigDataSport for one coach id, hiding any
 * buttons that are not needed. The coach being viewed is stored in PlayerPrefs under
 * "TrainModeSeeingCoachId", and the click handlers read it back from there. Whether StartTrainBtn
 * is active is set from ViewCommonElement.IsAllNoLocked, and every sport and interaction click
 * handler checks it as the unlock flag before navigating.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 运动页面
/// </summary>
public class TrainReadyView : ViewBase
{
    public override ViewType viewType { get { return ViewType.TrainReadyView; } }

    //教练切换
    public GameObject CoachTogglePrefab;
    List<GameObject> CoachToggleList = new List<GameObject>();    //所有选择教练按钮
    /// <summary>
    /// Filled by ViewCommonElement.CreatCoachToggle. OnCoachToggleBtn looks up the clicked toggle
    /// here to get the coach id it stands for.
    /// </summary>
    Dictionary<GameObject, int> CoachToggleDic = new Dictionary<GameObject, int>();    //id是在数组下标的初始值上加初始id，方便通过点击改变对应下标

    /// <summary>
    /// Passed to ViewCommonElement.CoachToggleListInitData together with the toggle list and
    /// dictionary whenever the coach list is refreshed.
    /// </summary>
    public UIScrollView CoachUIScrollView;//ScrollView控制

    //教练信息
    public UILabel CourseNameLabel;
    public UILabel SportNumberLabel;
    public UILabel FrequencyLabel;
    //运动
    public GameObject SportBtnPrefab;
    public GameObject SportTypeBgPrefab;
    UILabel WarmTypeLabel;
    UILabel TrainTypeLabel;
    UILabel RelaxTypeLabel;
    List<GameObject> WarmBtnList = new List<GameObject>();    //热身运动按钮列表
    /// <summary>
    /// Maps each warm-up button to its position in the current coach's warmSportList. Entries start
    /// at 0 and get their real index in SportBtnInitData. Both the preview and interaction handlers
    /// use this index to tell the next view which sport was clicked.
    /// </summary>
    Dictionary<GameObject, int> WarmBtnListDic = new Dictionary<GameObject, int>();
    List<GameObject> TrainBtnList = new List<GameObject>();    //训练运动按钮列表
    Dictionary<GameObject, int> TrainBtnListDic = new Dictionary<GameObject, int>();
    List<GameObject> RelaxBtnList = new List<GameObject>();    //放松运动按钮列表
    Dictionary<GameObject, int> RelaxBtnListDic = new Dictionary<GameObject, int>();

    //课程信息
    public UIScrollView CourseUIScrollView;
    public UITable CourseUITable;

    //互动课程
    List<GameObject> InteractionWarmBtnList = new List<GameObject>();
    List<GameObject> InteractionTrainBtnList = new List<GameObject>();
    List<GameObject> InteractionRelaxBtnList = new List<GameObject>();

    //服装切换
    public GameObject ClothesTogglePrefab;
    List<GameObject> ClothesToggleList = new List<GameObject>();    //所有选择服装按钮
    /// <summary>
    /// Maps each clothes toggle to a clothes id. OnClothesToggle uses that value as the key into
    /// ConfigDataClothes.id_Dic.
    /// </summary>
    Dictionary<GameObject, int> ClothesToggleDic = new Dictionary<GameObject, int>();    

    public UIScrollView ClothesUIScrollView;//ScrollView控制
    /// <summary>
    /// Not serialized. Awake finds it by name under this view.
    /// </summary>
    UITable ClothesUITable;

    //功能按钮
    public GameObject ReturnBtn;
    public GameObject StartTrainBtn;
    public GameObject StartTrainNoBtn;

    /// <summary>
    /// Sibling object under this view's parent. Its DragRotate component allows drag rotation while
    /// the view is shown and is reset to zero when the view hides.
    /// </summary>
    GameObject RotatColliderCha;

    /// <summary>
    /// Builds every pooled element once. Later refreshes only activate, hide and relabel these
    /// objects instead of instantiating new ones.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Needs a sibling named "RotatColliderCha" under the same parent. If Find returns null,
        // reading .gameObject throws and the rest of Awake does not run.
        RotatColliderCha = transform.parent.Find("RotatColliderCha").gameObject;
        
        ClothesUITable = Utility.FindChild(gameObject, "ClothesUITable").GetComponent<UITable>();

        //教练选择栏
        ViewCommonElement.CreatCoachToggle(CoachTogglePrefab, CoachToggleList,CoachToggleDic);

        //运动预览栏
        CreatSportBtn();

        //创建服装按钮
        ViewCommonElement.CreatClothesToggle(ClothesTogglePrefab, ClothesToggleList, ClothesToggleDic);

    }
    /// <summary>
    /// For each category in order (warm, train, relax), clones one section header and then 20 sport
    /// buttons under the prefabs' own parent, so the siblings are created in header-then-buttons
    /// order. Each header's "SportTypeLabel" is kept so SportBtnInitData can write the category
    /// count into it.
    /// </summary>
    void CreatSportBtn()
    {
        // Size of each pool. SportBtnInitData loops only over the pool, so if a coach lists more
        // than 20 sports in one category, only the first 20 are shown.
        int count = 20;
        GameObject go_SportType = Instantiate(SportTypeBgPrefab, SportTypeBgPrefab.transform.parent);
        WarmTypeLabel = Utility.FindChild(go_SportType, "SportTypeLabel").GetComponent<UILabel>();
        go_SportType.SetActive(true);
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(SportBtnPrefab, SportBtnPrefab.transform.parent);
            // Placeholder index. It is overwritten with the button's list position when the button
            // is filled for a coach.
            WarmBtnListDic.Add(go, 0);
            WarmBtnList.Add(go);
            go.SetActive(true);
            // Index k in this list belongs to button k in WarmBtnList. The interaction handler
            // relies on the button being the interaction child's grandparent.
            InteractionWarmBtnList.Add(Utility.FindChild(go, "InteractionBtn").gameObject);
        }
        go_SportType = Instantiate(SportTypeBgPrefab, SportTypeBgPrefab.transform.parent);
        TrainTypeLabel = Utility.FindChild(go_SportType, "SportTypeLabel").GetComponent<UILabel>();
        go_SportType.SetActive(true);
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(SportBtnPrefab, SportBtnPrefab.transform.parent);
            TrainBtnListDic.Add(go, 0);
            TrainBtnList.Add(go);
            go.SetActive(true);
            InteractionTrainBtnList.Add(Utility.FindChild(go, "InteractionBtn").gameObject);
        }
        go_SportType = Instantiate(SportTypeBgPrefab, SportTypeBgPrefab.transform.parent);
        RelaxTypeLabel = Utility.FindChild(go_SportType, "SportTypeLabel").GetComponent<UILabel>();
        go_SportType.SetActive(true);
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(SportBtnPrefab, SportBtnPrefab.transform.parent);
            RelaxBtnListDic.Add(go, 0);
            RelaxBtnList.Add(go);
            go.SetActive(true);
            InteractionRelaxBtnList.Add(Utility.FindChild(go, "InteractionBtn").gameObject);
        }
    }
    /// <summary>
    /// Writes the coach's course name, action count and frequency, plus a per-category count such
    /// as "热身 3个". It then walks each pool: button i is shown and filled from the sport at position
    /// i of that category's list, or hidden if the list is shorter. For example, with three warm-up
    /// sports, buttons 0–2 show with indices 0, 1, 2 and buttons 3–19 are hidden. coachId must be a
    /// key in ConfigDataCoach.id_Dic, and every listed sport id must be in ConfigDataSport.id_Dic,
    /// or the lookups throw.
    /// </summary>
    void SportBtnInitData(int coachId)
    {
        //更新教练信息
        CourseNameLabel.text = ConfigDataCoach.id_Dic[coachId].courseName;
        SportNumberLabel.text = "动作 " + ConfigDataCoach.id_Dic[coachId].sportNumber;
        FrequencyLabel.text = "推荐频率 " + ConfigDataCoach.id_Dic[coachId].frequency;

        WarmTypeLabel.text ="热身 " + ConfigDataCoach.id_Dic[coachId].warmSportList.Count+"个";
        TrainTypeLabel.text = "训练 " + ConfigDataCoach.id_Dic[coachId].trainSportList.Count + "个";
        RelaxTypeLabel.text ="放松 " + ConfigDataCoach.id_Dic[coachId].relaxSportList.Count + "个";

        //更新运动信息
        for (int i = 0; i < WarmBtnList.Count; i++)
        {
            if (i < ConfigDataCoach.id_Dic[coachId].warmSportList.Count)
            {
                
                WarmBtnList[i].SetActive(true);
                int key = ConfigDataCoach.id_Dic[coachId].warmSportList[i];
                WarmBtnListDic[WarmBtnList[i]] = i;
                Utility.FindChild(WarmBtnList[i],"SportNameLabel").GetComponent<UILabel>().text= ConfigDataSport.id_Dic[key].name;
                // The suffix depends on numberOrTime: 1 appends 次 (repetitions), and any other
                // value appends 秒 (seconds). A targetValue of 15 therefore shows "15次" or "15秒".
                Utility.FindChild(WarmBtnList[i], "StateLabel").GetComponent<UILabel>().text= ConfigDataSport.id_Dic[key].targetValue+ (ConfigDataSport.id_Dic[key].numberOrTime==1?"次":"秒");
                // Photos are loaded per coach folder. Coach 2 with sportPhoto "a" gives
                // "Texture/Coach_2/a". If Resources.Load finds nothing, it returns null and the
                // texture is cleared.
                string path = "Texture/Coach_" + coachId + "/" + ConfigDataSport.id_Dic[key].sportPhoto;
                print(path);
                Utility.FindChild(WarmBtnList[i], "CoachPhoto").GetComponent<UITexture>().mainTexture = Resources.Load<Texture>(path);
                // The interaction child is visible only when the sport's isInteraction equals 1.
                // Any other value hides it.
                TransformUtilty.SetActive(Utility.FindChild(WarmBtnList[i], "InteractionBtn"), ConfigDataSport.id_Dic[key].isInteraction == 1);
            }
            else
            {
                WarmBtnList[i].SetActive(false);
            }
        }
        for (int i = 0; i < TrainBtnList.Count; i++)
        {
            if (i < ConfigDataCoach.id_Dic[coachId].trainSportList.Count)
            {
                TrainBtnList[i].SetActive(true);
                int key = ConfigDataCoach.id_Dic[coachId].trainSportList[i];
                TrainBtnListDic[TrainBtnList[i]] = i;
                Utility.FindChild(TrainBtnList[i], "SportNameLabel").GetComponent<UILabel>().text = ConfigDataSport.id_Dic[key].name;
                Utility.FindChild(TrainBtnList[i], "StateLabel").GetComponent<UILabel>().text = ConfigDataSport.id_Dic[key].targetValue + (ConfigDataSport.id_Dic[key].numberOrTime == 1 ? "次" : "秒");
                string path = "Texture/Coach_" + coachId + "/" + ConfigDataSport.id_Dic[key].sportPhoto;
                print(path);
                Utility.FindChild(TrainBtnList[i], "CoachPhoto").GetComponent<UITexture>().mainTexture = Resources.Load<Texture>(path);
                TransformUtilty.SetActive(Utility.FindChild(TrainBtnList[i], "InteractionBtn"), ConfigDataSport.id_Dic[key].isInteraction == 1);
            }
            else
            {
                TrainBtnList[i].SetActive(false);    
            }
        }
        for (int i = 0; i < RelaxBtnList.Count; i++)
        {
            if (i < ConfigDataCoach.id_Dic[coachId].relaxSportList.Count)
            {
                RelaxBtnList[i].SetActive(true);
                int key = ConfigDataCoach.id_Dic[coachId].relaxSportList[i];
                RelaxBtnListDic[RelaxBtnList[i]] = i;
                Utility.FindChild(RelaxBtnList[i], "SportNameLabel").GetComponent<UILabel>().text = ConfigDataSport.id_Dic[key].name;
                Utility.FindChild(RelaxBtnList[i], "StateLabel").GetComponent<UILabel>().text = ConfigDataSport.id_Dic[key].targetValue + (ConfigDataSport.id_Dic[key].numberOrTime == 1 ? "次" : "秒");
                string path = "Texture/Coach_" + coachId + "/" + ConfigDataSport.id_Dic[key].sportPhoto;
                print(path);
                Utility.FindChild(RelaxBtnList[i], "CoachPhoto").GetComponent<UITexture>().mainTexture = Resources.Load<Texture>(path);
                TransformUtilty.SetActive(Utility.FindChild(RelaxBtnList[i], "InteractionBtn"), ConfigDataSport.id_Dic[key].isInteraction == 1);
            }
            else
            {
                RelaxBtnList[i].SetActive(false);      
            }
        }
        // Visible children changed above, so the table is laid out again and the scroll view reset
        // so the list matches the new set of buttons.
        CourseUITable.Reposition();
        CourseUIScrollView.ResetPosition();
    }
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Starts music, enables model dragging, moves the camera, then loads the coach last used in
    /// training mode. If none is stored, it falls back to the coach with order 1. That id is copied
    /// to "TrainModeSeeingCoachId" before the coach toggles are refreshed, because
    /// CoachToggleListInitData is handed that key name.
    /// </summary>
    public override void BeginShowView(object[] args)
    {
        base.BeginShowView(args);
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayMusic, "FrontBgm");
        RotatColliderCha.GetComponent<DragRotate>().ActiveOrStopDrag(true);
        CameraLerpChange.instance.Change(0, 1.65f, 0, 5, 180, 0, -2.66f);
        // 调用教练刷新方法
        int coachId = PlayerPrefs.GetInt("TrainModeUsingCoachId", ConfigDataCoach.order_Dic[1].id);
        PlayerPrefs.SetInt("TrainModeSeeingCoachId", coachId);
        ViewCommonElement.CoachToggleListInitData(CoachUIScrollView, CoachToggleList, CoachToggleDic, "TrainModeSeeingCoachId");
        // Plays the chosen coach's "SwitchCoach" voice line through the sound notification
        // channel.
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(coachId, "SwitchCoach"));
        //刷新运动信息
        SportBtnInitData(coachId);
        //服装列表刷新
        ViewCommonElement.ClothesToggleInitData(coachId, ClothesUIScrollView, ClothesUITable, ClothesToggleList, ClothesToggleDic);
        CharacterManager.instance.PlayAnimator(ConfigDataCoach.id_Dic[coachId].standClipName);

        // Uses the coach's saved clothes id, or the coach's defaultClothesId if none is saved. The
        // result decides which of the two start buttons is visible, and the sport click handlers
        // later check that.
        bool isAllnolock = ViewCommonElement.IsAllNoLocked(coachId,PlayerPrefs.GetInt(GlobalDefine.kKeyCoachUsingClothesId(coachId), ConfigDataCoach.id_Dic[coachId].defaultClothesId));
        StartTrainBtn.SetActive(isAllnolock);
        StartTrainNoBtn.SetActive(!isAllnolock);
    }


    /// <summary>
    /// Resets the model rotation and disables dragging, undoing what BeginShowView enabled.
    /// </summary>
    public override void HideView(object[] args)
    {
        base.HideView(args);
        RotatColliderCha.GetComponent<DragRotate>().TurnZeroAndClose();
        RotatColliderCha.GetComponent<DragRotate>().ActiveOrStopDrag(false);
    }

    /// <summary>
    /// All buttons in one category share a handler. The handlers tell buttons apart through the
    /// dictionaries filled in Awake and SportBtnInitData, so the lists must already be populated
    /// when this runs.
    /// </summary>
    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();
        UIEventListener.Get(ReturnBtn).onClick = OnReturnBtn;
        UIEventListener.Get(StartTrainBtn).onClick = OnStartTrainBtn;
        for (int i = 0; i < CoachToggleList.Count; i++) { UIEventListener.Get(CoachToggleList[i]).onClick = OnCoachToggleBtn; }
        for (int i = 0; i < WarmBtnList.Count; i++) { UIEventListener.Get(WarmBtnList[i]).onClick = OnWarmBtn; }
        for (int i = 0; i < TrainBtnList.Count; i++) { UIEventListener.Get(TrainBtnList[i]).onClick = OnTrainBtn; }
        for (int i = 0; i < RelaxBtnList.Count; i++) { UIEventListener.Get(RelaxBtnList[i]).onClick = OnRelaxBtn; }

        for (int i = 0; i < InteractionWarmBtnList.Count; i++) { UIEventListener.Get(InteractionWarmBtnList[i]).onClick = OnInteractionWarmBtn; }
        for (int i = 0; i < InteractionTrainBtnList.Count; i++) { UIEventListener.Get(InteractionTrainBtnList[i]).onClick = OnInteractionTrainBtn; }
        for (int i = 0; i < InteractionRelaxBtnList.Count; i++) { UIEventListener.Get(InteractionRelaxBtnList[i]).onClick = OnInteractionRelaxBtn; }

        for (int i = 0; i < ClothesToggleList.Count; i++) { UIEventListener.Get(ClothesToggleList[i]).onClick = OnClothesToggle; }
    }
    /// <summary>
    /// Mirrors BindUIEventListeners by setting the onClick delegates back to null.
    /// </summary>
    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();
        UIEventListener.Get(ReturnBtn).onClick = null;
        for (int i = 0; i < CoachToggleList.Count; i++) { UIEventListener.Get(CoachToggleList[i]).onClick = null; }
        for (int i = 0; i < WarmBtnList.Count; i++) { UIEventListener.Get(WarmBtnList[i]).onClick = null; }
        for (int i = 0; i < TrainBtnList.Count; i++) { UIEventListener.Get(TrainBtnList[i]).onClick = null; }
        for (int i = 0; i < RelaxBtnList.Count; i++) { UIEventListener.Get(RelaxBtnList[i]).onClick = null; }

        for (int i = 0; i < InteractionWarmBtnList.Count; i++) { UIEventListener.Get(InteractionWarmBtnList[i]).onClick = null; }
        for (int i = 0; i < InteractionTrainBtnList.Count; i++) { UIEventListener.Get(InteractionTrainBtnList[i]).onClick = null; }
        for (int i = 0; i < InteractionRelaxBtnList.Count; i++) { UIEventListener.Get(InteractionRelaxBtnList[i]).onClick = null; }

        for (int i = 0; i < ClothesToggleList.Count; i++) { UIEventListener.Get(ClothesToggleList[i]).onClick = null; }
    }

   

    //点击返回按钮
    private void OnReturnBtn(GameObject go)
    {
        PlayBtnClickSound();
        CharacterManager.instance.GenerateFrontCoach();
        ViewManager.instance.ShowView(ViewType.MainView);
    }
    //点击开始训练按钮
    private void OnStartTrainBtn(GameObject go)
    {
        PlayBtnClickSound();
        // Saves the coach id before switching views, so the start view can read it.
        ViewCommonElement.SaveTrainCoachId();
            ViewManager.instance.ShowView(ViewType.StartTrainView);
    }
    //点击选择教练按钮
    private void OnCoachToggleBtn(GameObject go)
    {
        PlayBtnClickSound();
        int id = CoachToggleDic[go];
        //更换模型默认衣服数据
        int currentUsingClothesId = PlayerPrefs.GetInt(GlobalDefine.kKeyCoachUsingClothesId(id), ConfigDataCoach.id_Dic[id].defaultClothesId);
        string _clothData = ConfigDataClothes.id_Dic[currentUsingClothesId].clothData;
        string _bodyData = ConfigDataCoach.id_Dic[id].bodyData;
        CharacterManager.instance.GenerateCharacter(_clothData, _bodyData);
        //更新声音
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayCv, GlobalDefine.kKeyCv(id,"SwitchCoach"));
        //运动列表刷新
        SportBtnInitData(id);
        //服装列表刷新
        ViewCommonElement.ClothesToggleInitData(id, ClothesUIScrollView, ClothesUITable, ClothesToggleList, ClothesToggleDic);

        // Written after the refresh calls because they take id directly. Later click handlers read
        // the coach from this key.
        PlayerPrefs.SetInt("TrainModeSeeingCoachId", id);
        CharacterManager.instance.PlayAnimator(ConfigDataCoach.id_Dic[id].standClipName);
        bool isAllnolock = ViewCommonElement.IsAllNoLocked(id, currentUsingClothesId);
            StartTrainBtn.SetActive(isAllnolock);
        StartTrainNoBtn.SetActive(!isAllnolock);
    }

    //点击运动预览
    void OnWarmBtn(GameObject go)
    {
        PlayBtnClickSound();
        print(WarmBtnListDic[go]);
        // StartTrainBtn is active only when IsAllNoLocked passed for the current coach and
        // clothes. Otherwise a "not unlocked" message is shown and no view opens.
        if (StartTrainBtn.activeSelf)
        {
            // Arguments for SportExpressView: category 0 for warm-up (1 for train and 2 for relax
            // in the sibling handlers), the viewed coach id, the sport's index within that
            // category list, and this view's type.
            ViewCommonElement.SaveTrainCoachId();        object[] args = { 0, PlayerPrefs.GetInt("TrainModeSeeingCoachId", ConfigDataCoach.order_Dic[1].id), WarmBtnListDic[go], viewType };
            ViewManager.instance.ShowView(ViewType.SportExpressView, args);
        }
        else
        {
            WindLabelManager.instante.PlayText("你还没有解锁该课程");
        }
    }
    void OnTrainBtn(GameObject go)
    {
        PlayBtnClickSound();
        print(TrainBtnListDic[go]);
        if (StartTrainBtn.activeSelf)
        {
            ViewCommonElement.SaveTrainCoachId();        object[] args = { 1, PlayerPrefs.GetInt("TrainModeSeeingCoachId", ConfigDataCoach.order_Dic[1].id), TrainBtnListDic[go], viewType };
            ViewManager.instance.ShowView(ViewType.SportExpressView, args);
        }
        else
        {
            WindLabelManager.instante.PlayText("你还没有解锁该课程");
        }
    }
    void OnRelaxBtn(GameObject go)
    {
        PlayBtnClickSound();
        print(RelaxBtnListDic[go]);
        if (StartTrainBtn.activeSelf)
        {
            ViewCommonElement.SaveTrainCoachId();        object[] args = { 2, PlayerPrefs.GetInt("TrainModeSeeingCoachId", ConfigDataCoach.order_Dic[1].id), RelaxBtnListDic[go], viewType };
            ViewManager.instance.ShowView(ViewType.SportExpressView, args);
        }
        else
        {
            WindLabelManager.instante.PlayText("你还没有解锁该课程");
        }
    }

    //播放固定课程
    //点击互动按钮  跳转到指定互动课程
    void OnInteractionWarmBtn(GameObject go)
    {
        PlayBtnClickSound();
        if (StartTrainBtn.activeSelf)
        {
            // GetInt with no default returns 0 if the key was never set. BeginShowView always sets
            // it first, though.
            int coachId = PlayerPrefs.GetInt("TrainModeSeeingCoachId");
            // The clicked object is the interaction child, so its grandparent is the sport button
            // registered in WarmBtnListDic. If the hierarchy depth changes, this lookup throws.
            int index = WarmBtnListDic[Utility.FindParent(go, 2).gameObject];
            int sportId = ConfigDataCoach.id_Dic[coachId].warmSportList[index];
            // InteractionExpressView gets the sport id itself, not a list index, followed by two
            // zeros and the view to return to.
            object[] args = { sportId, 0,0, viewType };
            ViewCommonElement.SaveTrainCoachId();
            ViewManager.instance.ShowView(ViewType.InteractionExpressView, args);
        }
        else
        {
            WindLabelManager.instante.PlayText("你还没有解锁该课程");
        }
        
    }
    void OnInteractionTrainBtn(GameObject go)
    {
        PlayBtnClickSound();
        if (StartTrainBtn.activeSelf)
        {
            int coachId = PlayerPrefs.GetInt("TrainModeSeeingCoachId");
            // Same parent walk as the warm-up handler, here resolved against the train button
            // dictionary.
            int index = TrainBtnListDic[Utility.FindParent(go, 2).gameObject];
            int sportId = ConfigDataCoach.id_Dic[coachId].trainSportList[index];
            object[] args = { sportId, 0, 0, viewType };
            ViewCommonElement.SaveTrainCoachId();
            ViewManager.instance.ShowView(ViewType.InteractionExpressView, args);
        }
        else
        {
            WindLabelManager.instante.PlayText("你还没有解锁该课程");
        }
    }
    void OnInteractionRelaxBtn(GameObject go)
    {
        PlayBtnClickSound();
        if (StartTrainBtn.activeSelf)
        {
            int coachId = PlayerPrefs.GetInt("TrainModeSeeingCoachId");
            // Same parent walk as the warm-up handler, here resolved against the relax button
            // dictionary.
            int index = RelaxBtnListDic[Utility.FindParent(go, 2).gameObject];
            int sportId = ConfigDataCoach.id_Dic[coachId].relaxSportList[index];
            object[] args = { sportId, 0, 0, viewType };
            ViewCommonElement.SaveTrainCoachId();
            ViewManager.instance.ShowView(ViewType.InteractionExpressView, args);
        }
        else
        {
            WindLabelManager.instante.PlayText("你还没有解锁该课程");
        }
    }
    //点击服装更换
    private void OnClothesToggle(GameObject go)
    {
        print(go.GetComponent<UIToggle>().value);
        PlayBtnClickSound();
        int id = ClothesToggleDic[go];
        int coachId = PlayerPrefs.GetInt("TrainModeSeeingCoachId", ConfigDataCoach.order_Dic[1].id);
        string _clothData = ConfigDataClothes.id_Dic[id].clothData;
        print(_clothData);
        string _bodyData = ConfigDataCoach.id_Dic[coachId].bodyData;
        print(_bodyData);
        CharacterManager.instance.GenerateCharacter(_clothData, _bodyData);
        bool isAllnolock = ViewCommonElement.IsAllNoLocked(coachId, id);
        StartTrainBtn.SetActive(isAllnolock);
        StartTrainNoBtn.SetActive(!isAllnolock);
        // The clothes' locked state comes from PlayerPrefs if stored there, otherwise from config.
        // Only unlocked clothes (value 0) are saved as the coach's current clothes, so locked ones
        // are never kept after a preview.
        if (PlayerPrefs.GetInt(GlobalDefine.kKeyClothesIsLocked(id), ConfigDataClothes.id_Dic[id].locked) == 0)
        {
            PlayerPrefs.SetInt(GlobalDefine.kKeyCoachUsingClothesId(coachId), id);
        }
        else
        {
            if (PlayerPrefs.GetInt(GlobalDefine.kKeyCoachIsLocked(coachId), ConfigDataCoach.id_Dic[coachId].locked) == 0)
            {
                // The purchase prompt appears only when the toggle has just turned on, so clicking
                // a toggle that is already selected does not open it again.
                if (go.GetComponent<UIToggle>().value)
                {
                    // TipsView arguments, in order: title, a message with the price and clothes
                    // name, confirm text that depends on whether there are enough diamonds, cancel
                    // text, the callback key "TrainModeBuyClothes", and the clothes id.
                    object[] args3 = { "购买服装", "消耗 " + ConfigDataClothes.id_Dic[id].price + "钻石 解锁服装 " + ConfigDataClothes.id_Dic[id].name, ViewCommonElement.IsDiamondEnough(ConfigDataClothes.id_Dic[id].price) ? "买买买！" : "钻石不足，去获取", "不了，谢谢", "TrainModeBuyClothes", id };
                    ViewManager.instance.ShowChildView(ViewType.TipsView, args3);
                }
            }
            else
            {
                WindLabelManager.instante.PlayText("需要先解锁该教练，才能买买买哦");
            }
        }
        // Runs on every click, including previews and purchase prompts. It re-syncs the coach
        // toggles with "TrainModeSeeingCoachId".
        ViewCommonElement.CoachToggleListInitData(CoachUIScrollView, CoachToggleList, CoachToggleDic, "TrainModeSeeingCoachId");
    }
}
