/*
 * Outside Android and iOS, forces an 800 by 450 windowed resolution, then checks whether the day
 * has changed.
 */
using UnityEngine;

public class DangqianDengji : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer  ) {	
			
		}else{
			Screen.SetResolution(800,450,false );	
		}
	
		// Read as an integer, yyyyMMdd grows with each later day, so this block runs once on the
		// first start of a new day.
		if(int.Parse(System.DateTime.Now.ToString("yyyyMMdd"))>int.Parse(God.CuncuDateTiqu())){
			God.CuncuDateCunru(System.DateTime.Now.ToString("yyyyMMdd"));
			God.DangqiandengjiCunru(God.DengjiTiqu());
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
