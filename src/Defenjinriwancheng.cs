/*
 * Shows today's stored total for the current exercise, followed by the unit 个.
 */
using UnityEngine;
using System;
public class Defenjinriwancheng : MonoBehaviour {
	void Start () {
		base.GetComponent<UILabel> ().text =God.TotalDataTiqu(God.kemu,System.DateTime.Now.ToString("yyyyMMdd"))+"个";
	}	
	void Update () {
		
	}	
}
