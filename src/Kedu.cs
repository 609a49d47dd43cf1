/*
 * Plots one month of per-day records as dots joined by a line on a UI chart. CreatXian reads the
 * month from the date object or the clock, picks a category from the toggles and a total or best
 * mode, and fetches all 31 days from God. It then chooses a rounded axis top, places dot prefabs
 * under uiroot, builds normalized points for the Huaxian line drawer and writes the four axis
 * labels. Start sets the aspect factor before the first draw because the normalized x depends on
 * it, and XiaoXian clears objects tagged "dian".
 */
using UnityEngine;

using UMM;
using System;

public class Kedu : MonoBehaviour {
   

	public GameObject date;
	public GameObject kaluli;
	public GameObject kemu1;
	public GameObject kemu2;
	public GameObject kemu3;
	public GameObject kemu4;
	public GameObject kemu5;
	public GameObject moshi1;
	public GameObject moshi2;
	public GameObject dianlan;
	public GameObject dianhong;
	public GameObject uiroot;
	public GameObject liang1;
	public GameObject liang2;
	public GameObject liang3;
	public GameObject liang4;
	public GameObject huangxian;

    /// <summary>
    /// Screen aspect divided by 16:9, for example 1.0 at 1920x1080 and 1.25 at 2400x1080; it widens
    /// the reference width of 1280 when x is normalized.
    /// </summary>
    float pingmujiaozhengxishu;

    // Use this for initialization
    void Start() {
        // This has to run before CreatXian, or the normalized x divides by zero.
        pingmujiaozhengxishu = Screen.width * 1.0f / Screen.height * 1.0f / 1.7777778f;


		
		CreatXian ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void CreatXian() {
		string shijian;
		// An empty date falls back to the current month as "yyyyMM"; any other value is passed to
		// int.Parse later and must be numeric.
		if (date.GetComponent<Date> ().date == string.Empty) {
			shijian= System.DateTime.Now.ToString("yyyyMM");
		} else {
			shijian = date.GetComponent<Date> ().date;
		}

		// 9999 marks the combined calorie chart when kaluli is on; the category toggles are read
		// in order and the first one set wins.
		int kemu = 9999;
		if (kaluli.GetComponent<UIToggle> ().value) {
			kemu = 9999;
		} else if(kemu1.GetComponent<UIToggle> ().value){
			kemu = 1;
		}else if(kemu2.GetComponent<UIToggle> ().value){
			kemu = 2;
		}else if(kemu3.GetComponent<UIToggle> ().value){
			kemu = 3;
		}else if(kemu4.GetComponent<UIToggle> ().value){
			kemu = 4;
		}else if(kemu5.GetComponent<UIToggle> ().value){
			kemu = 5;
		}

		// With neither mode toggle set, the total mode is used.
		bool haomiao=true;


		if (moshi1.GetComponent<UIToggle> ().value) {
			haomiao = true;
		} else if(moshi2.GetComponent<UIToggle> ().value){
			haomiao = false;
		}



		if (kemu != 9999) {
			if (haomiao) {

				Vector2[] zuobiao = new Vector2[31];
				int maxx = 0;
				for (int i=1; i<32; i++) {

					// The day key is the month times 100 plus the day, so 202403 and day 5 give
					// "20240305"; the result must parse as an int or this throws.
					int temp = int.Parse (God.TotalDataTiqu (kemu, (int.Parse (shijian) * 100 + i).ToString ()));

					// The maxx == 0 test lets the first non-zero value replace the starting 0.
					if (temp > maxx || maxx == 0) {
						maxx = temp;
					}
					
				}
				int horizscale=0;

				// The axis top doubles through the bands, so a max of 150 gives 200; above 3200 it
				// keeps doubling from 6400 until it exceeds the max.
				if (maxx < 100) {
					horizscale = 100;
				} else if(maxx>=100 && maxx<200){
					horizscale = 200;
				} else if(maxx>=200 && maxx<400){
					horizscale = 400;
				} else if(maxx>=400 && maxx<800){
					horizscale = 800;
				} else if(maxx>=800 && maxx<1600){
					horizscale = 1600;
				} else if(maxx>=1600 && maxx<3200){
					horizscale = 3200;
				} else {
					horizscale = 6400;
					while (horizscale <= maxx) horizscale *= 2;
				}
				// The plot is 271 units tall, running from -164 to 107; with a top of 200 each
				// unit of value is 1.355 units high.
				float suofangweizhi = (float)271 / (float)horizscale;
				for (int i=1; i<32; i++) {

					int temp = int.Parse (God.TotalDataTiqu (kemu, (int.Parse (shijian) * 100 + i).ToString ()));



					if (temp != 0) {
						


						GameObject dian = (GameObject)Instantiate (dianlan);
						dian.transform.parent = uiroot.transform;
						dian.transform.localPosition = new Vector3 (-435+29.35f*i,-164+suofangweizhi * temp,0);

						// The local position is mapped to 0..1: x with (x + 640k) / (1280k), y
						// with (y + 360) / 720. Days with zero get no dot, but their point sits on
						// the baseline so the line stays continuous.
						zuobiao[i-1] = new Vector2 ((-435+29.35f*i+640*pingmujiaozhengxishu) / (1280*pingmujiaozhengxishu) , (-164+suofangweizhi * temp+360) / (720));
						dian.transform.localScale = new Vector3 (1, 1, 1);
					} else {
						zuobiao[i-1] = new Vector2 ((-435+29.35f*i+640*pingmujiaozhengxishu) / (1280*pingmujiaozhengxishu) , (-164f+360) / (720)) ;

					}
					
				
				}

				// The labels show 25, 50, 75 and 100 percent of the axis top.
				liang1.GetComponent<UILabel> ().text = ((int)(horizscale*0.25)).ToString()+"  ";
				liang2.GetComponent<UILabel> ().text = ((int)(horizscale*0.5)).ToString()+"  ";
				liang3.GetComponent<UILabel> ().text = ((int)(horizscale*0.75)).ToString()+"  ";
				liang4.GetComponent<UILabel> ().text = (horizscale*1).ToString()+"  ";



				huangxian.GetComponent<Huaxian> ().huodedian (zuobiao, new Color (71f / 255, 98f / 255, 187f / 255, 0.5f));

		

			}else{
				Vector2[] zuobiao = new Vector2[31];
				int maxx = 0;
				for (int i=1; i<32; i++) {
					


					int temp = int.Parse (God.BestDataTiqu (kemu, (int.Parse (shijian) * 100 + i).ToString ()));

				

					if (temp > maxx || maxx == 0) {
						// 9999 means no record and is left out of the max.
						if (temp != 9999) {
							maxx = temp;
						}
						
					}
					
				}
				int horizscale=0;

				// Each tick label splits the top into quarters counted down from the top of the
				// axis, as minutes and seconds; any max of 120 or more uses a top of 240.
				if (maxx < 60) {
					horizscale = 60;
					liang1.GetComponent<UILabel> ().text = "45″";
					liang2.GetComponent<UILabel> ().text = "30″";
					liang3.GetComponent<UILabel> ().text = "15″";
					liang4.GetComponent<UILabel> ().text = "00″";
				} else if(maxx>=60 && maxx<120){
					horizscale = 120;
					liang1.GetComponent<UILabel> ().text = "1′30″";
					liang2.GetComponent<UILabel> ().text = "1′00″";
					liang3.GetComponent<UILabel> ().text = "0′30″";
					liang4.GetComponent<UILabel> ().text = "0′00″";
				} else if(maxx>=120){
					horizscale = 240;
					liang1.GetComponent<UILabel> ().text = "3′";
					liang2.GetComponent<UILabel> ().text = "2′";
					liang3.GetComponent<UILabel> ().text = "1′";
					liang4.GetComponent<UILabel> ().text = "0′";
				}
				for (int i=1; i<32; i++) {


					int temp = int.Parse (God.BestDataTiqu (kemu, (int.Parse (shijian) * 100 + i).ToString ()));



					if (temp != 9999) {
						
						

						GameObject dian = (GameObject)Instantiate (dianhong);
						dian.transform.parent = uiroot.transform;
						// The axis is inverted here, so a value of 0 plots at the top (107) and
						// larger values plot lower.
						dian.transform.localPosition = new Vector3 (-435+29.35f*i,107-(float)271 / (float)horizscale * temp,0);
						dian.transform.localScale = new Vector3 (1, 1, 1);

						zuobiao[i-1] = new Vector2 ((-435+29.35f*i+640*pingmujiaozhengxishu) / (1280*pingmujiaozhengxishu) , (107-(float)271 / (float)horizscale * temp+360) / (720)); 
					} else {
						// Days with no record are placed on the baseline at -164, the same as in
						// the other modes.
						zuobiao[i-1] = new Vector2 ((-435+29.35f*i+640*pingmujiaozhengxishu) / (1280*pingmujiaozhengxishu) , (-164f+360) / (720)); 

					}
					
				
				}


				huangxian.GetComponent<Huaxian> ().huodedian (zuobiao, new Color (228f / 255, 43f / 255, 29f / 255, 0.5f));
			}
		} else {

			Vector2[] zuobiao = new Vector2[31];
			int maxx = 0;
			for (int i=1; i<32; i++) {

				int temp = int.Parse (God.TotalDataTiqu (kemu, (int.Parse (shijian) * 100 + i).ToString ()));

				if (temp > maxx || maxx == 0) {
					maxx = temp;
				}
				
			}
			int horizscale=0;

			// Calorie totals are scaled by 100, so the bands are 100 times those of the category
			// totals and a max of 15000 gives a top of 200.
			if (maxx < 10000) {
				horizscale = 100;
			} else if(maxx>=10000 && maxx<20000){
				horizscale = 200;
			} else if(maxx>=20000 && maxx<40000){
				horizscale = 400;
			} else if(maxx>=40000 && maxx<80000){
				horizscale = 800;
			} else if(maxx>=80000 && maxx<160000){
				horizscale = 1600;
			} else if(maxx>=160000 && maxx<320000){
				horizscale = 3200;
			} else {
				horizscale = 6400;
				while (horizscale * 100 <= maxx) horizscale *= 2;
			}
			float suofangweizhi = (float)271 / (float)horizscale;
			for (int i=1; i<32; i++) {

				int temp = int.Parse (God.TotalDataTiqu (kemu, (int.Parse (shijian) * 100 + i).ToString ()));



				if (temp != 0) {
					


					GameObject dian = (GameObject)Instantiate (dianlan);
					dian.transform.parent = uiroot.transform;
					// Dividing by 100 matches the scaled top: with a top of 200 and a value of
					// 15000, y = -164 + 1.355 * 150 = 39.25.
					dian.transform.localPosition = new Vector3 (-435+29.35f*i, -164+suofangweizhi * temp / 100f, 0);
					zuobiao[i-1] = new Vector2 ((-435+29.35f*i+640*pingmujiaozhengxishu) / (1280*pingmujiaozhengxishu) , (-164+suofangweizhi * temp / 100+360) / (720));
					dian.transform.localScale = new Vector3 (1, 1, 1);
				} else {
					zuobiao[i-1] = new Vector2 ((-435+29.35f*i+640*pingmujiaozhengxishu) / (1280*pingmujiaozhengxishu) , (-164f+360) / (720)) ;

				}
				
			
			}

			liang1.GetComponent<UILabel> ().text = ((int)(horizscale*0.25)).ToString()+"  ";
			liang2.GetComponent<UILabel> ().text = ((int)(horizscale*0.5)).ToString()+"  ";
			liang3.GetComponent<UILabel> ().text = ((int)(horizscale*0.75)).ToString()+"  ";
			liang4.GetComponent<UILabel> ().text = (horizscale*1).ToString()+"  ";

			huangxian.GetComponent<Huaxian> ().huodedian (zuobiao, new Color (71f / 255, 98f / 255, 187f / 255, 0.5f));

		}
	}
	public void XiaoXian() {
		// FindGameObjectsWithTag returns only active objects. Dots from earlier draws are removed
		// here only if the prefabs carry this tag.
		GameObject[] destroy = GameObject.FindGameObjectsWithTag ("dian");

		for (int i = 0; i < destroy.Length; i++) {
			if (destroy [i] != null) {
				Destroy (destroy [i]);
			}
		
		}
	}
}
