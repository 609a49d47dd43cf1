using UnityEngine;
using System;

public class Defenjinrizuijia : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The stored best time is shown in minutes and seconds.
		base.GetComponent<UILabel> ().text =Zuihaochengji.Tofenmiao( God.BestDataTiqu(God.kemu,System.DateTime.Now.ToString("yyyyMMdd")).ToString());

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
