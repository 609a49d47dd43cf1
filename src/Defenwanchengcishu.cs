using UnityEngine;

public class Defenwanchengcishu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// All reps done this session.
		base.GetComponent<UILabel> ().text = God.benciwancheng.ToString()+"个";
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
