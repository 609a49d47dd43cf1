/*
 * Shows a two-button confirmation dialog as a child view and runs the chosen action by reflection.
 * The caller passes an argument array whose fifth entry, and optionally seventh, names a public
 * parameterless method of this class; BeginShowViewAsChildView looks it up, and the confirm and
 * cancel clicks invoke it. The action methods read extra data from the sixth entry, spend or grant
 * diamonds through ViewCommonElement, write PlayerPrefs and then switch or close views.
 */
using System.Reflection;
using UnityEngine;

public class TipsView : ViewBase {

    public override ViewType viewType {
        get { return ViewType.TipsView; }
    }

    GameObject CancelBtn;
    GameObject ConfirmBtn;
    UILabel ContentLabel;
    UILabel TitleLabel;
    UILabel CancelLabel;
    UILabel ConfirmLabel;

    protected override void Awake() {
        base.Awake();
        print(this.gameObject.name);
        CancelBtn = Utility.FindChild(this.gameObject, "CancelBtn").gameObject;
        ConfirmBtn = Utility.FindChild(this.gameObject, "ConfirmBtn").gameObject;
        TitleLabel = Utility.FindChild(this.gameObject, "TitleLabel").GetComponent<UILabel>();
        CancelLabel = Utility.FindChild(this.gameObject, "CancelLabel").GetComponent<UILabel>();
        ConfirmLabel = Utility.FindChild(this.gameObject, "ConfirmLabel").GetComponent<UILabel>();
        ContentLabel = Utility.FindChild(this.gameObject, "ContentLabel").GetComponent<UILabel>();
    }
    protected override void Start() {
        base.Start();
    }
    public override void BeginShowViewAsChildView(ViewBase parentView, object[] args) {
        base.BeginShowViewAsChildView(parentView, args);

        // Args layout: 0 title, 1 message, 2 confirm label, 3 cancel label, 4 confirm method name,
        // 5 optional payload read by the actions, 6 optional cancel method name. Entries 0 to 4
        // are cast to string, so the array needs at least five.
        Args = args;
        TitleLabel.text = (string)args[0];
        ContentLabel.text = (string)args[1];
        ConfirmLabel.text = (string)args[2];
        CancelLabel.text = (string)args[3];
        // GetMethod finds only public methods with this name and returns null when none matches,
        // in which case the confirm button does nothing.
        methodInfo = this.GetType().GetMethod((string)args[4]);
        if (args.Length >= 7) {
            methodInfoCancel = this.GetType().GetMethod((string)args[6]);
        }
        else {
            methodInfoCancel = null;
        }
    }
    public override void HideView(object[] args) {
        base.HideView(args);
    }

    protected override void BindUIEventListeners() {
        base.BindUIEventListeners();
        UIEventListener.Get(ConfirmBtn).onClick = OnConfirmBtn;
        UIEventListener.Get(CancelBtn).onClick = OnCancelBtn;
    }

    protected override void UnbindUIEventListeners() {
        base.UnbindUIEventListeners();
        UIEventListener.Get(ConfirmBtn).onClick = null;
        UIEventListener.Get(CancelBtn).onClick = null;
    }
    private void OnCancelBtn(GameObject go) {
        PlayBtnClickSound();
        if (methodInfoCancel != null) {
            methodInfoCancel.Invoke(this, null);
        }
        else {
            ReturnParent();
        }

    }
    private void OnConfirmBtn(GameObject go) {
        PlayBtnClickSound();
        if (methodInfo != null) {
            // Invoked with no arguments, so every method named in Args[4] or Args[6] must take
            // none.
            methodInfo.Invoke(this, null);
        }
    }

    MethodInfo methodInfo;
    MethodInfo methodInfoCancel;
    object[] Args;
    public void TrainModeBuyClothes() {
        int id = PlayerPrefs.GetInt("TrainModeSeeingCoachId");
        // Args[5] must hold a boxed int clothes id; the coach id comes from PlayerPrefs, not from
        // Args.
        int clothesId = (int)Args[5];
        int price = ConfigDataClothes.id_Dic[clothesId].price;
        if (ViewCommonElement.IsDiamondEnough(price)) {
            // CastDiamond gets the positive price here, while reward paths pass negative amounts.
            // Buying clears the locked flag, equips the clothes on the coach being viewed and
            // saves it before returning to the parent view.
            ViewCommonElement.CastDiamond(price);
            PlayerPrefs.SetInt(GlobalDefine.kKeyClothesIsLocked(clothesId), 0);
            PlayerPrefs.SetInt(GlobalDefine.kKeyCoachUsingClothesId(id), clothesId);
            ViewCommonElement.SaveTrainCoachId();
            ViewManager.instance.ShowView(parentView.viewType);
        }
        else {
            print("钻石不够");
            CharacterManager.instance.GenerateFrontCoach();
            ViewManager.instance.ShowView(ViewType.LoveView);
        }
    }
    public void FrontModeBuyClothes() {
        int id = PlayerPrefs.GetInt("FrontModeSeeingCoachId");
        int clothesId = (int)Args[5];

        int price = ConfigDataClothes.id_Dic[clothesId].price;
        if (ViewCommonElement.IsDiamondEnough(price)) {
            ViewCommonElement.CastDiamond(price);
            PlayerPrefs.SetInt(GlobalDefine.kKeyClothesIsLocked(clothesId), 0);
            PlayerPrefs.SetInt(GlobalDefine.kKeyCoachUsingClothesId(id), clothesId);
            ViewCommonElement.SaveFrontCoachId();
            ViewManager.instance.ShowView(parentView.viewType);
        }
        else {
            print("钻石不够");
            CharacterManager.instance.GenerateFrontCoach();
            ViewManager.instance.ShowView(ViewType.LoveView);
        }
    }
    public void LotteryOnce() {
        // Here Args[5] must be a LotteryView; the fixed price of 100 is charged before its draw
        // runs.
        LotteryView view = (LotteryView)Args[5];
        int price = 100;
        if (ViewCommonElement.IsDiamondEnough(price)) {
            ViewCommonElement.CastDiamond(price);
            view.LotteryOnce();
            ViewManager.instance.HideViewBindParent(parentView.viewType);
        }
        else {
            print("钻石不够");
            ViewManager.instance.ShowView(ViewType.LoveView);
        }
    }
    public void DoubleTaskReward() {
        Advert.advertInstance.ShowAd(1);
        // Stores whole seconds since startup, rounded, under this key when the ad is requested;
        // WatchAdSuccess stores its own time under a different key.
        PlayerPrefs.SetInt("ggkssj", Mathf.RoundToInt(Time.realtimeSinceStartup));
    }
    public void WatchAdSuccess() {
        PlayerPrefs.SetInt("ggjlffsj", Mathf.RoundToInt(Time.realtimeSinceStartup));

        GameManager.instance.ISPJ();
        // Increments the ad counter keyed by ViewCommonElement.currentData, treating a missing
        // value as 0.
        PlayerPrefs.SetInt(GlobalDefine.kKeyWatchTaskAdNumber(ViewCommonElement.currentData), PlayerPrefs.GetInt(GlobalDefine.kKeyWatchTaskAdNumber(ViewCommonElement.currentData), 0) + 1);
        // Grants 10 diamonds, matching the extra reward promised in TaskView's claim dialog.
        ViewCommonElement.CastDiamond(-10);
        WindLabelManager.instante.PlayText("观影成功，获得" + 10 + "钻石");
        ViewManager.instance.HideViewBindParent(parentView.viewType);
    }
    public void ReturnParent() {
        ViewManager.instance.HideViewBindParent(parentView.viewType);
    }
    public void ExitGame() {
        Application.Quit();
    }
    public void Agree() {
        PlayerPrefs.SetInt("Agree", 1);
        ReturnParent();
    }
}
