/*
 * Coach and clothes selection screen for front mode. Awake builds the coach and clothes toggles
 * once, and each toggle object is mapped to an id in a dictionary. Browsing and committing use
 * separate PlayerPrefs keys: "FrontModeSeeingCoachId" follows clicks, and "FrontModeUsingCoachId"
 * changes only when Replace is pressed on an unlocked coach. Every click rebuilds the preview
 * character through CharacterManager and sets ReplaceBtn or ReplaceNoBtn from IsAllNoLocked for
 * the viewed coach and clothes.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using System.Linq;
using KT;

public class FrontCoachView : ViewBase
{
    public GameObject CoachTogglePrefab;
    public UIScrollView CoachUIScrollView;
    List<GameObject> CoachToggleList = new List<GameObject>();
    /// <summary>
    /// Maps each coach toggle object to its coach id; click handlers read the id from here.
    /// </summary>
    Dictionary<GameObject, int> CoachToggleDic = new Dictionary<GameObject, int>();

    public GameObject ClothesTogglePrefab;
    public UIScrollView ClothesUIScrollView;
    UITable ClothesUITable;
    List<GameObject> ClothesToggleList = new List<GameObject>();
    /// <summary>
    /// Maps each clothes toggle to a clothes id; the same toggle objects are reused for every
    /// coach, so ClothesToggleInitData rewrites these entries on each coach change.
    /// </summary>
    Dictionary<GameObject, int> ClothesToggleDic = new Dictionary<GameObject, int>();



    public GameObject ReturnBtn;
    public GameObject ReplaceNoBtn;
    public GameObject ReplaceBtn;




    /// <summary>
    /// Sibling object carrying the DragRotate used to spin the preview character.
    /// </summary>
    GameObject RotatColliderCha;

    public override ViewType viewType
    {
        get
        {
            return ViewType.FrontCoachView;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Looked up under the parent transform, so the view needs a sibling named
        // "RotatColliderCha"; if Find returns null, reading .gameObject throws.
        RotatColliderCha = transform.parent.Find("RotatColliderCha").gameObject;


        ClothesUITable = Utility.FindChild(gameObject, "ClothesUITable").GetComponent<UITable>();

        ViewCommonElement.CreatCoachToggle(CoachTogglePrefab, CoachToggleList, CoachToggleDic);
        ViewCommonElement.CreatClothesToggle(ClothesTogglePrefab, ClothesToggleList, ClothesToggleDic);
    }

    /// <summary>
    /// Shows the first N reusable toggles, where N is the length of the coach's clothesList, and
    /// hides the rest. For example, with 5 toggles and 3 clothes, toggles 0–2 are bound to those
    /// ids and toggles 3–4 are hidden.
    /// </summary>
    void ClothesToggleInitData(int coachId)
    {
        for(int i = 0; i < ClothesToggleList.Count; i++)
        {
            if(i < ConfigDataCoach.id_Dic[coachId].clothesList.Count)
            {
                ClothesToggleList[i].SetActive(true);
                int clothesId = ConfigDataCoach.id_Dic[coachId].clothesList[i];
                // No default is given, so an unsaved key reads 0. This branch only turns toggles
                // on; it never turns them off.
                if(ConfigDataCoach.id_Dic[coachId].clothesList[i] == PlayerPrefs.GetInt(GlobalDefine.kKeyCoachUsingClothesId(coachId)))
                {
                    ClothesToggleList[i].GetComponent<UIToggle>().value = true;
                }
                ClothesToggleDic[ClothesToggleList[i]] = clothesId;
                // Path has the form Texture/Coach_{coachId}/{clothesPhoto} and is loaded from
                // Resources.
                string pictrue = "Texture/Coach_" + coachId + "/"+ ConfigDataClothes.id_Dic[clothesId].clothesPhoto;
                print(pictrue);
                Utility.FindChild(ClothesToggleList[i], "ClothesPhoto").GetComponent<UITexture>().mainTexture = Resources.Load<Texture>(pictrue);


                // Star1 is always shown, Star2 from level 2 and Star3 from level 3. Level 1 shows
                // one star and level 3 or higher shows three; Reposition then closes the gaps in
                // the table.
                int startLevel = ConfigDataClothes.id_Dic[clothesId].startLevel;
                TransformUtilty.SetActive(Utility.FindChild(ClothesToggleList[i], "Star1"), true);
                GameObject star2 = Utility.FindChild(ClothesToggleList[i], "Star2").gameObject;
                star2.SetActive(false);
                GameObject star3 = Utility.FindChild(ClothesToggleList[i], "Star3").gameObject;
                star3.SetActive(false);

                if (startLevel >= 2)
                {
                    star2.SetActive(true);
                }
                if(startLevel >=3 )
                {
                    star3.SetActive(true);
                }
                Utility.FindChild(ClothesToggleList[i], "StarTable").GetComponent<UITable>().Reposition();
                Utility.FindChild(ClothesToggleList[i], "ClothesNameLabel").GetComponent<UILabel>().text = ConfigDataClothes.id_Dic[clothesId].name;


                // A saved lock flag overrides the config value, and 1 means locked. The price
                // label is written only for locked clothes.
                if (PlayerPrefs.GetInt(GlobalDefine.kKeyClothesIsLocked(clothesId), ConfigDataClothes.id_Dic[clothesId].locked) == 1)
                {
                    TransformUtilty.SetActive(Utility.FindChild(ClothesToggleList[i], "LockBar"), true);
                    Utility.FindChild(ClothesToggleList[i], "PriceLabel").GetComponent<UILabel>().text = ConfigDataClothes.id_Dic[clothesId].price.ToString();
                }
                else
                    TransformUtilty.SetActive(Utility.FindChild(ClothesToggleList[i], "LockBar"), false);
            }
            else
            {
                ClothesToggleList[i].SetActive(false);
            }
        }
        // Scroll position is reset after the visible item count may have changed.
        ClothesUIScrollView.ResetPosition();
    }

    protected override void Start()
    {
        base.Start();
        
    }

    public override void BeginShowView(object[] args)
    {
        base.BeginShowView(args);
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayMusic, "FrontBgm");
        RotatColliderCha.GetComponent<DragRotate>().ActiveOrStopDrag(true);
        CameraLerpChange.instance.Change(0f, 1.65f, 0f, 5f, 180f, 0f, -2.66f);

        // Falls back to the coach at order 1 when no coach was ever committed.
        int coachId = PlayerPrefs.GetInt("FrontModeUsingCoachId", ConfigDataCoach.order_Dic[1].id);
        // Browsing starts from the committed coach; later clicks change only this key.
        PlayerPrefs.SetInt("FrontModeSeeingCoachId", coachId);

        ViewCommonElement.CoachToggleListInitData(CoachUIScrollView, CoachToggleList, CoachToggleDic, "FrontModeSeeingCoachId");
        ViewCommonElement.ClothesToggleInitData(coachId, ClothesUIScrollView, ClothesUITable, ClothesToggleList, ClothesToggleDic);

        // Buttons reflect the coach's saved clothes, or its default clothes when none are saved.
        bool isUnlock = ViewCommonElement.IsAllNoLocked(coachId, PlayerPrefs.GetInt(GlobalDefine.kKeyCoachUsingClothesId(coachId), ConfigDataCoach.id_Dic[coachId].defaultClothesId));
        ReplaceBtn.SetActive(isUnlock);
        ReplaceNoBtn.SetActive(!isUnlock);
    }

    public override void HideView(object[] args)
    {
        base.HideView(args);
        // Rotation is zeroed before drag is disabled, so the character is not left turned when the
        // view reopens.
        RotatColliderCha.GetComponent<DragRotate>().TurnZeroAndClose();
        RotatColliderCha.GetComponent<DragRotate>().ActiveOrStopDrag(false);
    }

    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();
        UIEventListener.Get(ReturnBtn).onClick = OnReturnBtn;
        UIEventListener.Get(ReplaceBtn).onClick = OnReplaceBtn;
        UIEventListener.Get(ReplaceNoBtn).onClick = OnReplaceNoBtn;

        // Toggle lists are fixed after Awake, so the unbind loops below clear exactly the same
        // objects.
        for (int i = 0; i < CoachToggleList.Count; i++)
        {
            UIEventListener.Get(CoachToggleList[i]).onClick = OnCoachToggleBtn;
        }
        for (int i = 0; i < ClothesToggleList.Count; i++)
        {
            UIEventListener.Get(ClothesToggleList[i]).onClick = OnClothesToggle;
        }
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();
        UIEventListener.Get(ReturnBtn).onClick = null;
        UIEventListener.Get(ReplaceBtn).onClick = null;
        UIEventListener.Get(ReplaceNoBtn).onClick = null;
        for (int i = 0; i < CoachToggleList.Count; i++)
        {
            UIEventListener.Get(CoachToggleList[i]).onClick = null;
        }
        for (int i = 0; i < ClothesToggleList.Count; i++)
        {
            UIEventListener.Get(ClothesToggleList[i]).onClick = null;
        }
    }

    void OnReturnBtn(GameObject go)
    {
        PlayBtnClickSound();
        // Regenerates the front coach through GenerateFrontCoach before leaving, replacing the
        // preview built by toggle clicks.
        CharacterManager.instance.GenerateFrontCoach();
        ViewManager.instance.ShowView(ViewType.MainView);
    }


    /// <summary>
    /// Shown in place of ReplaceBtn while something is locked; it only plays the click sound.
    /// </summary>
    void OnReplaceNoBtn(GameObject go)
    {
        PlayBtnClickSound();
    }

    void OnReplaceBtn(GameObject go)
    {
        PlayBtnClickSound();
        int coachId = PlayerPrefs.GetInt("FrontModeSeeingCoachId", ConfigDataCoach.order_Dic[1].id);
        // A locked coach is not committed, but the view still returns to the main view.
        if (PlayerPrefs.GetInt(GlobalDefine.kKeyCoachIsLocked(coachId), ConfigDataCoach.id_Dic[coachId].locked) == 0)
            PlayerPrefs.SetInt("FrontModeUsingCoachId", coachId);

        CharacterManager.instance.GenerateFrontCoach();
        ViewManager.instance.ShowView(ViewType.MainView);
    }

    /// <summary>
    /// Previews the clicked coach in its saved clothes, or its default clothes. It refreshes the
    /// clothes list for that coach, stores it as the seeing coach and plays its stand clip.
    /// </summary>
    void OnCoachToggleBtn(GameObject go)
    {
        PlayBtnClickSound();
        print(CoachToggleDic[go]);
        int coachId = CoachToggleDic[go];
        int clothesId = PlayerPrefs.GetInt(GlobalDefine.kKeyCoachUsingClothesId(coachId), ConfigDataCoach.id_Dic[coachId].defaultClothesId);
        string clothData = ConfigDataClothes.id_Dic[clothesId].clothData;
        print(clothData);
        string modelAndAnimatorData = ConfigDataCoach.id_Dic[coachId].bodyData;
        print(modelAndAnimatorData);
        CharacterManager.instance.GenerateCharacter(clothData, modelAndAnimatorData);

        ViewCommonElement.ClothesToggleInitData(coachId, ClothesUIScrollView, ClothesUITable, ClothesToggleList, ClothesToggleDic);



        PlayerPrefs.SetInt("FrontModeSeeingCoachId", coachId);
        CharacterManager.instance.PlayAnimator(ConfigDataCoach.id_Dic[coachId].standClipName);


        bool isUnlock = ViewCommonElement.IsAllNoLocked(coachId, clothesId);
        ReplaceBtn.SetActive(isUnlock);
        ReplaceNoBtn.SetActive(!isUnlock);
    }

    /// <summary>
    /// The clicked clothes are previewed on the seeing coach even when locked. Unlocked clothes are
    /// saved as that coach's current clothes.
    /// </summary>
    void OnClothesToggle(GameObject go)
    {
        PlayBtnClickSound();
        int clothesId = ClothesToggleDic[go];
        int coachId = PlayerPrefs.GetInt("FrontModeSeeingCoachId", ConfigDataCoach.order_Dic[1].id);

        string clothData = ConfigDataClothes.id_Dic[clothesId].clothData;
        print(clothData);
        string modelAndAnimatorData = ConfigDataCoach.id_Dic[coachId].bodyData;
        print(modelAndAnimatorData);
        CharacterManager.instance.GenerateCharacter(clothData, modelAndAnimatorData);

        if (PlayerPrefs.GetInt(GlobalDefine.kKeyClothesIsLocked(clothesId), ConfigDataClothes.id_Dic[clothesId].locked) == 0)
        {
            PlayerPrefs.SetInt(GlobalDefine.kKeyCoachUsingClothesId(coachId), clothesId);
        }

        bool isUnlock = ViewCommonElement.IsAllNoLocked(coachId, clothesId);
        ReplaceBtn.SetActive(isUnlock);
        ReplaceNoBtn.SetActive(!isUnlock);

        if( PlayerPrefs.GetInt(GlobalDefine.kKeyClothesIsLocked(clothesId), ConfigDataClothes.id_Dic[clothesId].locked) == 0)
        {
            PlayerPrefs.SetInt(GlobalDefine.kKeyCoachUsingClothesId(coachId), clothesId);
        }
        else
        {
            // For locked clothes, a purchase prompt appears only if the coach itself is unlocked;
            // otherwise a floating message asks to unlock the coach first.
            if(PlayerPrefs.GetInt(GlobalDefine.kKeyCoachIsLocked(coachId), ConfigDataCoach.id_Dic[coachId].locked) == 0)
            {
                // The prompt opens only when this click left the toggle selected.
                if (go.GetComponent<UIToggle>().value)
                {
                    // The confirm caption depends on IsDiamondEnough for the price. The last two
                    // entries, "FrontModeBuyClothes" and clothesId, are passed on to the tips
                    // view.
                    object[] args1 = { "购买服装", "消耗 " + ConfigDataClothes.id_Dic[clothesId].price + "钻石 解锁服装 " + ConfigDataClothes.id_Dic[clothesId].name,
                    (ViewCommonElement.IsDiamondEnough(ConfigDataClothes.id_Dic[clothesId].price)? "买买买！" : "钻石不足，去获取"),
                    "不了，谢谢", "FrontModeBuyClothes", clothesId };
                    ViewManager.instance.ShowChildView(ViewType.TipsView, args1);
                }
            }
            else
            {
                WindLabelManager.instante.PlayText("需要先解锁该教练，才能买买买哦");
            }
        }

        // Coach list is refreshed last, after the seeing id is read above.
        ViewCommonElement.CoachToggleListInitData(CoachUIScrollView, CoachToggleList, CoachToggleDic, "FrontModeSeeingCoachId");
    }


}
