using UnityEngine;

public class DefenDengji : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Shows the level as stored, prefixed with LV.
		base.GetComponent<UILabel>().text="LV"+God.DengjiTiqu();
	}	
	// Update is called once per frame
	void Update () {	
	}
}
