using UnityEngine;
public class Defentiaozhan30yongshi : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// This session's challenge time, shown in minutes and seconds.
		base.GetComponent<UILabel> ().text = Zuihaochengji.Tofenmiao( God.bencizuijiachengji.ToString());
	}	
	// Update is called once per frame
	void Update () {	
	}	
}
