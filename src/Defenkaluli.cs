/*
 * Displays God.benciwancheng multiplied by 0.54 as plain text.
 */
using UnityEngine;

public class Defenkaluli : MonoBehaviour {
	void Start () {
		base.GetComponent<UILabel>().text=(God.benciwancheng*0.54f).ToString();
	}
	void Update () {
		
	}
	
}
