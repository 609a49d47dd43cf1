/*
 * A month label: date keeps year and month as a yyyyMM number string, and Next and Last step it by
 * one month and rewrite the label as yyyy-MM.
 */
using UnityEngine;
using System;
public class Date : MonoBehaviour {
	public	string date;
	void Start () {
		base.GetComponent<UILabel>().text=System.DateTime.Now.ToString("yyyy-MM");		
		date=System.DateTime.Now.ToString("yyyyMM");
		
	}
	
	void Update () {
		
	}
	
	public void Next(){
		if(int.Parse(date)%100!=12){
			this.date=(int.Parse(date) + 1).ToString();
		}else{
			// December wraps forward: minus 11 makes the month 01, and plus 100 adds one year.
			this.date=(int.Parse(date) - 11 + 100).ToString();
		}		
		// Months below 10 get a leading zero in the label.
		if (int.Parse (date) % 100 > 9) {				
				base.GetComponent<UILabel> ().text = (int.Parse (date) / 100).ToString () + "-" + (int.Parse (date) % 100).ToString ();
		} else {				
				base.GetComponent<UILabel> ().text = (int.Parse (date) / 100).ToString () + "-0" +(int.Parse (date) % 100).ToString ();
		}	
	}
	
	public void Last(){
		if(int.Parse(date)%100!=1){
			this.date=(int.Parse(date)-1).ToString();
		}else{
			// January wraps back: plus 11 makes the month 12, and minus 100 drops one year.
			this.date=(int.Parse(date) + 11- 100).ToString();
		}		
		if(int.Parse(date)%100>9){				
			base.GetComponent<UILabel>().text=(int.Parse(date)/100).ToString()+"-"+(int.Parse(date)%100).ToString();
		}else{				
			base.GetComponent<UILabel>().text=(int.Parse(date)/100).ToString()+"-0"+(int.Parse(date)%100).ToString();
		}	
				
	}	
}
