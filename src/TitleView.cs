/*
 * Lets the player restyle and pose the displayed character and set display options, keeping each
 * choice in PlayerPrefs. Start re-applies the saved glare effect, head-look flag, three facial
 * expressions and rotation mode to CharacterManager's character and the main camera. Each button
 * handler then cycles one stored value and applies it at once, except the skirt and clothes
 * toggles, which only store the value. Facial expressions are handled generically by reflection
 * over the public fields of an expression component, with the saved number acting as the index of
 * the field set to 100.
 */
using System.Reflection;
using UnityEngine;

public class TitleView : ViewBase {

    public override ViewType viewType { get { return ViewType.TitleView; } }

    public GameObject CBBtn;
    public GameObject CTBtn;
    public GameObject CFFBtn;
    public GameObject CBFBtn;
    public GameObject CABtn;
    public GameObject RenderBtn;
    public GameObject HeadLookBtn;
    public GameObject RotateOptionBtn;
    public GameObject ChangeBodyBtn;
    public GameObject MouthBtn;
    public GameObject EyeBtn;
    public GameObject BrowBtn;
    public GameObject CameraBtn;
    public GameObject SportBtn;

    public UIScrollBar BreastSizeScrollBar;
    public UIScrollBar HeightScrollBar;
    public GameObject RotatColliderCamera;
    public GameObject RotatColliderCha;
    public Animation Center1Animation;
    protected override void Awake() {
        base.Awake();
    }
    protected override void Start() {
        base.Start();
        // Missing keys default to glare on and head look off.
        Camera.main.GetComponent<SporeImageEffects.ImageEffectGlare>().enabled = PlayerPrefs.GetInt("render", 1) == 1;
        CharacterManager.instance.character.GetComponent<HeadCortrol>().headLook = PlayerPrefs.GetInt("headlook", 0) == 1;
        
        ExpressionLoad(
            CharacterManager.instance.character.GetComponentInChildren<ExpressionControlMouth>(),
            "mouthExpression"
            );
        ExpressionLoad(
            CharacterManager.instance.character.GetComponentInChildren<ExpressionControlEye>(),
            "eyeExpression"
            );
        ExpressionLoad(
            CharacterManager.instance.character.GetComponentInChildren<ExpressionControlEyebrow>(),
            "browExpression"
            );
        // Both colliders are looked up under the parent, replacing any assigned reference;
        // rotateOption 0 activates one and 1 the other, and any other stored value leaves both
        // inactive.
        RotatColliderCamera = transform.parent.Find("RotatColliderCamera").gameObject;
        RotatColliderCha = transform.parent.Find("RotatColliderCha").gameObject;
        RotatColliderCamera.SetActive(PlayerPrefs.GetInt("rotateOption",0) == 0);
        RotatColliderCha.SetActive(PlayerPrefs.GetInt("rotateOption",0) == 1);
    }
    public override void BeginShowView(object[] args) {
        base.BeginShowView(args);
        bool ifPlayStartText = true;
        // A missing or empty argument array counts as true; otherwise args[0] must be a bool.
        if (args != null && args.Length > 0) {
            ifPlayStartText = (bool)args[0];
        }
        if (ifPlayStartText) {
            PlayShowBtnsAnimation();
        }

    }
    protected override void BindUIEventListeners() {
        base.BindUIEventListeners();
        // The scroll bar methods at the end are public and are not bound here.
        UIEventListener.Get(CBBtn).onClick = OnClickCBBtn;
        UIEventListener.Get(CTBtn).onClick = OnClickCTBtn;
        UIEventListener.Get(CFFBtn).onClick = OnClickCFFBtn;
        UIEventListener.Get(CBFBtn).onClick = OnClickCBFBtn;
        UIEventListener.Get(CABtn).onClick = OnClickCABtn;
        UIEventListener.Get(RenderBtn).onClick = OnClickRenderBtn;
        UIEventListener.Get(HeadLookBtn).onClick = OnClickHeadLookBtn;
        UIEventListener.Get(RotateOptionBtn).onClick = OnClickRotateOptionBtn;
        UIEventListener.Get(ChangeBodyBtn).onClick = OnClickChangeBodyBtn;
        UIEventListener.Get(SportBtn).onClick = OnClickSportBtn;
        UIEventListener.Get(MouthBtn).onClick = OnClickMouthBtn;
        UIEventListener.Get(EyeBtn).onClick = OnClickEyeBtn;
        UIEventListener.Get(BrowBtn).onClick = OnClickBrowBtn;
        UIEventListener.Get(CameraBtn).onClick = OnClickCameraBtn;

    }
    protected override void UnbindUIEventListeners() {
        base.UnbindUIEventListeners();
        UIEventListener.Get(CBBtn).onClick = null;
        UIEventListener.Get(CTBtn).onClick = null;
        UIEventListener.Get(CFFBtn).onClick = null;
        UIEventListener.Get(CBFBtn).onClick = null;
        UIEventListener.Get(CABtn).onClick = null;
        UIEventListener.Get(RenderBtn).onClick = null;
        UIEventListener.Get(HeadLookBtn).onClick = null;
        UIEventListener.Get(RotateOptionBtn).onClick = null;
        UIEventListener.Get(ChangeBodyBtn).onClick = null;
        UIEventListener.Get(MouthBtn).onClick = null;
        UIEventListener.Get(EyeBtn).onClick = null;
        UIEventListener.Get(BrowBtn).onClick = null;
        UIEventListener.Get(CameraBtn).onClick = null;
        UIEventListener.Get(SportBtn).onClick = null;
    }
    private void OnClickCBBtn(GameObject go) {
        PlayBtnClickSound();
        int clothes_skirt = PlayerPrefs.GetInt("skirt",4);
        // Flips between 4 and 7; any stored value other than 4 becomes 4.
        clothes_skirt = clothes_skirt == 4 ? 7 : 4;
        PlayerPrefs.SetInt("skirt", clothes_skirt);
    }
    private void OnClickCTBtn(GameObject go) {
        PlayBtnClickSound();
        int clothes = PlayerPrefs.GetInt("clothes",105);
        // Same toggle pattern with 105 and 9.
        clothes = clothes == 105 ? 9 : 105;
        PlayerPrefs.SetInt("clothes",clothes);
    }
    private void OnClickCFFBtn(GameObject go) {
        PlayBtnClickSound();
        int frontHair = PlayerPrefs.GetInt("frontHair",3);
        // Toggles 3 and 21, then rebuilds the hair on the character so the change shows
        // immediately.
        frontHair = frontHair == 3 ? 21 : 3;
        PlayerPrefs.SetInt("frontHair",frontHair);
        CharacterManager.instance.GetComponent<ChangeClothesGenerate>().GenerateHair(CharacterManager.instance.character);
    }
    private void OnClickCBFBtn(GameObject go) {
        PlayBtnClickSound();
        int backHair = PlayerPrefs.GetInt("backHair",1);
        // Cycles 1, 2, 24, 1; a stored value outside that cycle is written back unchanged.
        if (backHair == 1) {
            backHair = 2;
        }
        else if (backHair == 2) {
            backHair = 24;
        }
        else if (backHair == 24) {
            backHair = 1;
        }
        PlayerPrefs.SetInt("backHair", backHair);
        CharacterManager.instance.GetComponent<ChangeClothesGenerate>().GenerateHair(CharacterManager.instance.character);
    }
    private void OnClickCABtn(GameObject go) {
        PlayBtnClickSound();
        
        // The default of -1 makes the first press play pose 0, and after 29 it wraps to 0, giving
        // 30 poses. Numbers below 10 get a leading zero, e.g. 7 plays Stand_07_00 and 12 plays
        // Stand_12_00.
        int actionNumber = PlayerPrefs.GetInt("actionNumber",-1) + 1;

        if (actionNumber > 29) { 
            actionNumber = 0;
        }
        PlayerPrefs.SetInt("actionNumber", actionNumber);
        string actionName;
        if (actionNumber < 10) {
            actionName = "Stand_0" + actionNumber + "_00";
        }
        else {
            actionName = "Stand_" + actionNumber + "_00";
        }
        CharacterManager.instance.character.GetComponent<Animator>().Play(actionName);
    }
    private void OnClickSportBtn(GameObject go) {
        // Plays this state directly, without the click sound, and stores nothing.
        CharacterManager.instance.character.GetComponent<Animator>().Play("Take 001");
    }
    private void OnClickRenderBtn(GameObject go) {
        PlayBtnClickSound();
        string keyName = "render";
        // Default 1 means the first press turns glare off.
        int temp = PlayerPrefs.GetInt("render",1) == 0 ? 1 : 0;
        PlayerPrefs.SetInt(keyName, temp);
        Camera.main.GetComponent<SporeImageEffects.ImageEffectGlare>().enabled = (PlayerPrefs.GetInt("render", 1) == 1);
    }
    public void OnClickRotateOptionBtn(GameObject go) {
        PlayBtnClickSound();
        string keyName = "rotateOption";
        int temp = PlayerPrefs.GetInt("rotateOption", 0) == 0 ? 1 : 0;
        PlayerPrefs.SetInt(keyName, temp);
        // Besides flipping rotateOption, re-applies the glare setting and swaps which rotation
        // collider is active.
        Camera.main.GetComponent<SporeImageEffects.ImageEffectGlare>().enabled = (PlayerPrefs.GetInt("render", 1) == 1);
        RotatColliderCamera.SetActive(PlayerPrefs.GetInt("rotateOption", 0) == 0);
        RotatColliderCha.SetActive(PlayerPrefs.GetInt("rotateOption", 0) == 1);
    }
    private void OnClickHeadLookBtn(GameObject go) {
        PlayBtnClickSound();
        string keyName = "headlook";
        // Default 0, so the first press turns head look on.
        int temp = PlayerPrefs.GetInt("headlook", 0) == 0 ? 1 : 0;
        PlayerPrefs.SetInt(keyName, temp);
        CharacterManager.instance.character.GetComponent<HeadCortrol>().headLook = (PlayerPrefs.GetInt("headlook",0) == 1);
    }
    private void OnClickChangeBodyBtn(GameObject go) {
        PlayBtnClickSound();
        // Cycles 1, 2, 1 from a default of 1, so the first press gives 2.
        int body = PlayerPrefs.GetInt("body" , 1) + 1;
        if (body > 2) {
            body = 1;
        }
        PlayerPrefs.SetInt("body", body);
        // The stored body number becomes the character name before ReadJson is called; the default
        // 0 here is never used because the key was set on the line above.
        CharacterManager.instance.character.GetComponent<CharacterMessage>().characterName = PlayerPrefs.GetInt("body",0).ToString();
        CharacterManager.instance.character.GetComponent<CharacterMessage>().ReadJson();
    }
    private void OnClickMouthBtn(GameObject go) {
        PlayBtnClickSound();
        ExpressionChangeAndSave(
            CharacterManager.instance.character.GetComponentInChildren<ExpressionControlMouth>(),
            "mouthExpression"
            );
    }
    private void OnClickEyeBtn(GameObject go) {
        PlayBtnClickSound();
        ExpressionChangeAndSave(
            CharacterManager.instance.character.GetComponentInChildren<ExpressionControlEye>(),
            "eyeExpression"
            );
    }
    private void OnClickBrowBtn(GameObject go) {
        PlayBtnClickSound();
        ExpressionChangeAndSave(
            CharacterManager.instance.character.GetComponentInChildren<ExpressionControlEyebrow>(),
            "browExpression"
            );
    }
    private void OnClickCameraBtn(GameObject go) {
        PlayBtnClickSound();
        // Cycles 0, 1, 2 and back to 0.
        int cameraId = PlayerPrefs.GetInt("camera", 0) + 1;
        if (cameraId > 2) {
            cameraId = 0;
        }
        PlayerPrefs.SetInt("camera", cameraId);
        ReadCamera(cameraId);
    }
    private void ReadCamera(int cameraId) {
        // Any id outside 0 to 2 gets the same position as 0; ids 1 and 2 give smaller local z,
        // 1.25 and 1 instead of 2.4.
        switch (cameraId) {
            default:
                Camera.main.transform.localPosition = new Vector3(-0.13f,0.5f,2.4f);
                break;
            case 0:
                Camera.main.transform.localPosition = new Vector3(-0.13f, 0.5f, 2.4f);
                break;
            case 1:
                Camera.main.transform.localPosition = new Vector3(-0.07f, 0.5f, 1.25f);
                break;
            case 2:
                Camera.main.transform.localPosition = new Vector3(-0.05f, 0.5f, 1f);
                break;
        }
    }

    /// <summary>
    /// Treats the public fields of T, in the order GetFields returns them, as a list of
    /// expressions: zeroes the current one, advances the saved index with wraparound and sets the
    /// next to 100. With three fields and a saved index of 2, field 2 goes to 0, the index wraps to
    /// 0 and field 0 goes to 100.
    /// </summary>
    private void ExpressionChangeAndSave<T>(T t, string saveKey) where T : Component {
        
        FieldInfo[] expressionFields = typeof(T).GetFields();

        int expressionIndex = PlayerPrefs.GetInt(saveKey, 0);
        expressionFields[expressionIndex].SetValue(t,0);
        expressionIndex++;
        if (expressionIndex > expressionFields.Length - 1) {
            expressionIndex = 0;
        }
        PlayerPrefs.SetInt(saveKey,expressionIndex);

        expressionFields[expressionIndex].SetValue(t, 100);
    }
    /// <summary>
    /// Sets only the saved field to 100 and leaves the others as they are; Start calls it once per
    /// expression component.
    /// </summary>
    private void ExpressionLoad<T>(T t, string saveKey) where T : Component {

        FieldInfo[] expressionFields = typeof(T).GetFields();

        int expressionIndex = PlayerPrefs.GetInt(saveKey, 0);
        expressionFields[expressionIndex].SetValue(t, 100);
    }
    private void PlayShowBtnsAnimation() {
    }

    public void OnBreastSizeScrollBarChange() {
        // The scroll bar value, 0 to 1, is scaled and truncated to 0..100, e.g. 0.457 gives 45;
        // height below uses the same scaling.
        CharacterManager.instance.character.GetComponent<ModifyBody>().BreastSize = (int)(BreastSizeScrollBar.value * 100f);
    }
    public void OnHeightScrollBarChange() {
        CharacterManager.instance.character.GetComponent<ModifyBody>().Height = (int)(HeightScrollBar.value * 100f);
    }
}
