/*
 * Shows a draw screen where diamonds buy résumé fragments for coaches who are still locked.
 * Showing the view resets the big card to placeholders and refreshes the coach list built once in
 * Awake. The draw button checks that a locked coach remains and opens a tips view, passing
 * "LotteryOnce" and this view. LotteryOnce picks a locked coach, adds a fragment, shows the
 * matching résumé entry, and unlocks the coach once the fragment count reaches its total.
 */
using IXTADOR.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LotteryView : ViewBase
{
    public override ViewType viewType { get { return ViewType.LotteryView; } }

    public GameObject CoachTogglePrefab;
    public UIScrollView CoachUIScrollView;

    private GameObject ReturnBtn;
    private GameObject LotteryBtn;
    private GameObject HelpBtn;

    //大卡
    private UILabel BigCardCoachNameLabel;
    private UILabel BigCardCourseNameLabel;
    private UILabel BigCardResumeLabel;
    private UILabel BigCardResumeCompletionLabel;
    private UITexture BigCardCoachTextrue;
    private GameObject BigCardBg;

    private UILabel LotteryPriceLabel;

    List<GameObject> CoachToggleList = new List<GameObject>();
    /// <summary>
    /// Maps each list toggle object to its coach id; filled together with CoachToggleList.
    /// </summary>
    Dictionary<GameObject, int> CoachToggleDic = new Dictionary<GameObject, int>();  //GameObject-ID

    protected override void Awake()
    {
        base.Awake();

        ReturnBtn = Utility.FindChild(gameObject, "ReturnBtn").gameObject;
        LotteryBtn = Utility.FindChild(gameObject, "LotteryBtn").gameObject;
        HelpBtn = Utility.FindChild(gameObject, "HelpBtn").gameObject;

        BigCardCoachNameLabel = Utility.FindChild(gameObject, "BigCardCoachNameLabel").GetComponent<UILabel>();
        BigCardCourseNameLabel = Utility.FindChild(gameObject, "BigCardCourseNameLabel").GetComponent<UILabel>();
        BigCardResumeLabel = Utility.FindChild(gameObject, "BigCardResumeLabel").GetComponent<UILabel>();
        BigCardResumeCompletionLabel = Utility.FindChild(gameObject, "BigCardResumeCompletionLabel").GetComponent<UILabel>();
        BigCardCoachTextrue = Utility.FindChild(gameObject, "BigCardCoachTextrue").GetComponent<UITexture>();
        BigCardBg = Utility.FindChild(gameObject, "BigCardBg").gameObject;
        LotteryPriceLabel = Utility.FindChild(gameObject, "LotteryPriceLabel").GetComponent<UILabel>();

        // Toggles are created once here and only refreshed on each show.
        ViewCommonElement.CreatCoachToggle(CoachTogglePrefab, CoachToggleList, CoachToggleDic);
    }

    protected override void Start()
    {
        base.Start();

    }

    public override void BeginShowView(object[] args)
    {
        base.BeginShowView(args);

        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayMusic, "FrontBgm");

        CameraLerpChange.instance.Change(0.7f, 1.65f, 0f, 5f, 160f, 0, -2.66f);

        int id = PlayerPrefs.GetInt("FrontModeUsingCoachId", ConfigDataCoach.order_Dic[1].id);

        ViewCommonElement.CoachToggleListInitData(CoachUIScrollView, CoachToggleList, CoachToggleDic, "FrontModeSeeingCoachId");

        CharacterManager.instance.PlayAnimator("Stand_24_00");

        // Hides the previous draw's result until a new draw is made.
        BigCardCoachNameLabel.text = "？？？";
        BigCardCourseNameLabel.text = "？？？";
        BigCardResumeLabel.text = "？？？";
        BigCardResumeCompletionLabel.text = "简历完成度 ？？？";
        BigCardCoachTextrue.mainTexture = null;
        LotteryPriceLabel.text = 100.ToString();
    }

    public override void HideView(object[] args)
    {
        base.HideView(args);
    }

    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();

        UIEventListener.Get(ReturnBtn).onClick = OnReturnBtn;
        UIEventListener.Get(LotteryBtn).onClick = OnLotteryBtn;
        UIEventListener.Get(HelpBtn).onClick = OnHelpBtn;
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();

        UIEventListener.Get(ReturnBtn).onClick = null;
        UIEventListener.Get(LotteryBtn).onClick = null;
        UIEventListener.Get(HelpBtn).onClick = null;
    }

    //按钮事件
    private void OnReturnBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.MainView);
    }

    private void OnLotteryBtn(GameObject go)
    {
        PlayBtnClickSound();

        // ExistLocked is false once every coach is unlocked, so no dialog opens then.
        if (!ExistLocked())
        {
            WindLabelManager.instante.PlayText("教练已全部获取，快去催群主更新吧");
            return;
        }

        // Confirm label depends on whether 100 diamonds are available; the last two entries name
        // the method LotteryOnce and the view that owns it.
        object[] args = new object[] {
            "查阅教练简历",
            "消耗 " + 100 + "钻石 查阅教练简历 ",
            ViewCommonElement.IsDiamondEnough(100)?"来，翻牌子！":"钻石不足，去获取",
            "不了，谢谢",
            "LotteryOnce",
            this
        };
        ViewManager.instance.ShowChildView(ViewType.TipsView, args);

    }

    private bool ExistLocked()
    {
        foreach (var q in ConfigDataCoach.id_Dic)
        {
            // Falls back to the config's locked value when nothing is stored; 1 means locked.
            if (PlayerPrefs.GetInt(GlobalDefine.kKeyCoachIsLocked(q.Key), q.Value.locked) == 1)
            {
                return true;
            }
        }
        return false;
    }

    private int RandomLottery()
    {
        // "LotteyNumber" is 0 only before the first draw, so the first draw always gives coach 2
        // while that coach is still locked.
        if (PlayerPrefs.GetInt("LotteyNumber", 0) == 0)
        {
            if (PlayerPrefs.GetInt(GlobalDefine.kKeyCoachIsLocked(2), ConfigDataCoach.id_Dic[2].locked) == 1)
            {
                return 2;
            }
        }

        List<int> keyList = new List<int>();

        foreach (var q in ConfigDataCoach.id_Dic)
        {
            if (PlayerPrefs.GetInt(GlobalDefine.kKeyCoachIsLocked(q.Key), q.Value.locked) == 1)
            {
                keyList.Add(q.Key);
            }
        }

        // The integer Range excludes the count, so the index is valid. An empty list would throw,
        // so callers need at least one locked coach.
        return keyList[Random.Range(0, keyList.Count)];


    }

    public void LotteryOnce()
    {
        int id = RandomLottery();

        //个人信息界面教练简历碎片收集数
        PlayerPrefs.SetInt("LotteyNumber", PlayerPrefs.GetInt("LotteyNumber", 0) + 1);

        //开始抽将
        BigCardCoachNameLabel.text = ConfigDataCoach.id_Dic[id].name;
        BigCardCourseNameLabel.text = ConfigDataCoach.id_Dic[id].courseName;
        //刷新简历解锁数
        int resumeNumber = PlayerPrefs.GetInt(GlobalDefine.kKeyCoachResumeNumber(id), 0);
        resumeNumber++;
        PlayerPrefs.SetInt(GlobalDefine.kKeyCoachResumeNumber(id), resumeNumber);
        // The fragment count is 1-based and the list is 0-based: with a total of 3, draws one to
        // three show entries 0, 1 and 2.
        BigCardResumeLabel.text = ConfigDataCoach.id_Dic[id].resumeList[resumeNumber - 1];
        //简历完工度
        int total= ConfigDataCoach.id_Dic[id].resumeTotalNumber;
        BigCardResumeCompletionLabel.text = "简历完成度 " + resumeNumber + "/" + ConfigDataCoach.id_Dic[id].resumeTotalNumber;

        //解锁
        if (resumeNumber >=total)
        {
            // Unlocked coaches are stored as 0, which drops them from ExistLocked and
            // RandomLottery.
            PlayerPrefs.SetInt(GlobalDefine.kKeyCoachIsLocked(id), 0);
        }

        //图片
        string iconName = "Texture/Coach_" + id + "/" + ConfigDataClothes.id_Dic[PlayerPrefs.GetInt(GlobalDefine.kKeyCoachUsingClothesId(id), ConfigDataCoach.id_Dic[id].defaultClothesId)].coachPhoto;
        BigCardCoachTextrue.mainTexture = Resources.Load<Texture>(iconName);

        //刷新左边教练列表
        ViewCommonElement.CoachToggleListInitData(CoachUIScrollView, CoachToggleList, CoachToggleDic, "FrontModeSeeingCoachId");

    }

    private void OnHelpBtn(GameObject go)
    {
        PlayBtnClickSound();
        object[] args = new object[] {
                "查阅教练简历规则说明", "1、集齐简历碎片可永久解锁该教练\n2、每次查阅可获得1个简历碎片\n3、已获得的教练不会重复出现简历碎片",
                 "挺好，待会查阅" ,"好的，知道了","ReturnParent"};
        ViewManager.instance.ShowChildView(ViewType.TipsView, args);
    }
}
