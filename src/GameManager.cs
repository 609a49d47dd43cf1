/*
 * On Awake, sets the frame rate, measures the UI camera's view in world units and adapts the UI
 * root to narrow aspect ratios; on Start, loads configs and shows the first view. ISPJ compares
 * values kept in PlayerPrefs against each other and against config data. When any rule fails, FH
 * wipes all PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SporeImageEffects;

public class GameManager : MonoBehaviour
{
	public static GameManager instance {
		get {
			// Null until this component's Awake runs.
			return m_instance; 
		}
	}

	private static GameManager m_instance = null;

	public string gameVersion = "1.0.0";

	public bool needServerConfig = true;
	public string configUrl = "http://203.0.113.10:8888/";
	public bool connectLocalHost;

	[HideInInspector]
	public GameObject uiRoot;

	public Camera uiCamera;

	public float timeScale = 1f;

	public bool setTimeScale;


	private string m_uid = string.Empty;
	private Vector2 m_ScreenWorldSize;

	public GameObject Gyro;
	public Vector2 screenWorldSize {
		get { 
			return m_ScreenWorldSize; 
		}
	}

	public string uid  {
		get {
			return m_uid;
		}
	}

	public float  zoom = 1;
	void Awake()
	{
		Application.targetFrameRate = GlobalDefine.kNormalFrameRate;
		m_instance = this;
		DontDestroyOnLoad( this );

		// World-space width and height seen by uiCamera, taken from its bottom-left and top-right
		// screen corners.
		Vector3 pos1 = uiCamera.ScreenToWorldPoint( Vector3.zero);
		Vector3 pos2 = uiCamera.ScreenToWorldPoint( new Vector3(Screen.width, Screen.height, 0f));
		m_ScreenWorldSize = pos2 - pos1;
		// Below a width-to-height ratio of 1.7777778, the UI root fits by width and zoom grows.
		// For example, 1440x1080 gives 1.3333, so zoom = 1.7777778/1.3333 ≈ 1.333.
		if (((float)Screen.width / (float)Screen.height)<1.7777778f)
		{
			uiRoot.GetComponent<UIRoot> ().fitWidth = true;
			zoom = 1.7777778f/((float)Screen.width / (float)Screen.height);
		} 
		BindNotificationListeners ();
	}

	void Start(){
		// Configs load before the first view is shown. The glare effect on the main camera is on
		// only when the Graphics pref is 1.
		ConfigManager.instance.Init ();
		uiRoot.SetActive (true);
		ViewManager.instance.ShowView (ViewType.FirstView,null);
		Camera.main.GetComponent<ImageEffectGlare> ().enabled = PlayerPrefs.GetInt ("Graphics", 0) == 1 ? true : false ;
	}
	void BindNotificationListeners(){
	}
	public void EnterGameWorld(){
		StartCoroutine( AsynLoadDisplayMap() );
	}
	IEnumerator AsynLoadDisplayMap()
	{
		yield return new WaitForSeconds( 1);
	}
	/// <summary>
	/// Returns true at the first failed rule, after FH has wiped all PlayerPrefs, and returns false
	/// when every rule passes. Lock flags default to the config's locked value.
	/// </summary>
	public bool  ISPJ(){
		foreach (KeyValuePair<int,ConfigDataCoach> dic in ConfigDataCoach.id_Dic) {
			if (PlayerPrefs.GetInt (GlobalDefine.kKeyCoachIsLocked (dic.Key), dic.Value.locked) == 1 && PlayerPrefs.GetInt (GlobalDefine.kKeyCourseFinishNumber (dic.Key), 0) != 0) {
				FH ();
                return true;
			}
		}
		foreach (KeyValuePair<int,ConfigDataClothes> dic in ConfigDataClothes.id_Dic) {
			if (PlayerPrefs.GetInt (GlobalDefine.kKeyClothesIsLocked (dic.Key), dic.Value.locked) == 1 && PlayerPrefs.GetInt (GlobalDefine.kKeyCoachUsingClothesId (int.Parse(dic.Value.coachId)), 0) == dic.Key) {
				FH ();
				print ("11111111111111111111111");
                return true;
            }
		}
        // Triggers when the first stored value is at least the second and less than 10 above it.
        if (PlayerPrefs.GetInt ("ggjlffsj", -1) - PlayerPrefs.GetInt ("ggkssj", 0) < 10 && PlayerPrefs.GetInt ("ggjlffsj", -1) >= PlayerPrefs.GetInt ("ggkssj", 0)) {
			print (PlayerPrefs.GetInt ("ggjlffsj", -1));
			print (PlayerPrefs.GetInt ("ggkssj", 0));
			FH ();
			print ("222222222222222222222222222222");
            return true;
		}
		if (PlayerPrefs.GetInt (GlobalDefine.kKeyWatchAdNumber( ViewCommonElement.currentData), 0)>3) {
			FH ();
			print ("333333333333333333333333333333");
            return true;
		}
		if (PlayerPrefs.GetInt (GlobalDefine.kKeyWatchTaskAdNumber( ViewCommonElement.currentData), 0)>11) {
			FH ();
			print ("444444444444444444444444");
            return true;
		}
		if (PlayerPrefs.GetInt ("Diamond", 0) + PlayerPrefs.GetInt ("CastDiamond", 0) > PlayerPrefs.GetInt ("AddDiamond ", 0)) {
			FH ();
			print ("55555555555555555555555555");
            return true;
		}
		// The allowed diamond total starts at 100 if GotReward is set, adds 5000 if GotHighReward
		// is set, then adds 240 per day from FirstDay, inclusive. For example, only GotReward and
		// a two-day gap give 100 + 3*240 = 820.
		int i = 0;
		if (PlayerPrefs.GetInt ("GotReward", 0) == 1) {
			i = 100;
		}
		if (PlayerPrefs.GetInt ("GotHighReward", 0) == 1) {
			i = i + 5000;
		}if (PlayerPrefs.GetInt ("Diamond", 0) + PlayerPrefs.GetInt ("CastDiamond", 0) > i + (DateDiff (PlayerPrefs.GetString ("FirstDay", ""), ViewCommonElement.currentData) + 1) * 240) {
			FH ();
			print ("6666666666666666666666666666666");
            return true;
		}
        return false;
	}
	public void FH(){
		print ("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
        PlayerPrefs.DeleteAll ();
	}
	/// <summary>
	/// Whole days between two yyyyMMdd strings, computed via the slash form built below.
	/// </summary>
	int DateDiff(string dateStart, string dateEnd)//返回相差天数       
    {
		System.DateTime StartTime =System.Convert.ToDateTime (ToShortDateString (dateStart));
		return System.Convert.ToDateTime (ToShortDateString (dateEnd)).Subtract (StartTime).Days;
	}
	string ToShortDateString( string dataString){
		 // Takes four year digits, then the month and day at positions 4 and 6; int.Parse drops
		 // their leading zeros. A string shorter than eight characters makes Substring throw.
		 return dataString.Substring (0, 4) + "/" + int.Parse (dataString.Substring (4, 2)) + "/" + int.Parse (dataString.Substring (6, 2));
	}
}
