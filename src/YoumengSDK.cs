/*
 * On the first Start of each run, guarded by God.qidong, starts Umeng analytics, marks the
 * Zhujiemian level, refreshes online config and keeps the screen awake.
 */
using UnityEngine;

public class YoumengSDK : MonoBehaviour {
	
	void Start () {
		if(God.qidong==false){
			God.qidong=true;
			
			Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY","360");
			Umeng.GA.StartLevel("Zhujiemian");
			Umeng.Analytics.UpdateOnlineConfig();
			Screen.sleepTimeout=SleepTimeout.NeverSleep;	

		}


		
	}
	
	void Update () {
		
	}
}
