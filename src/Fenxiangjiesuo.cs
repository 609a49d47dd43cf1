/*
 * Shows or hides its own GameObject from the stored flag "fenxiang"+fengxiangji. With
 * fenxiangjiesuoUI set, it shows when the flag is "1"; otherwise it shows when the flag is "0".
 * Any other value hides it.
 */
using UnityEngine;

public class Fenxiangjiesuo : MonoBehaviour {

	public bool fenxiangjiesuoUI;
	public int fengxiangji;
	
	void Start () {
		if(fenxiangjiesuoUI==true){
			if(God.FenxiangTiqu("fenxiang"+fengxiangji)=="1"){
			    	base.gameObject.SetActive(true);
		    	}else{			   	
				base.gameObject.SetActive(false);			
			}
		}else{
			if(God.FenxiangTiqu("fenxiang"+fengxiangji)=="0"){
				base.gameObject.SetActive(true);
			}else{			   	
				base.gameObject.SetActive(false);
				
			}
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
