/*
 * Labels the current exercise from God.kemu: codes 1 to 5 show sit-ups, push-ups, squats, pull-ups
 * or walking, and any other code leaves the text unchanged.
 */
using UnityEngine;

public class Defenkemu : MonoBehaviour {
	// Use this for initialization
	void Start () {
		switch(God.kemu){
		case 1:
			base.GetComponent<UILabel> ().text = "科目  仰卧起坐";
			break;
		case 2:
			base.GetComponent<UILabel> ().text = "科目  俯卧撑";
			break;
		case 3:
			base.GetComponent<UILabel> ().text = "科目  深蹲";
			break;
		case 4:
			base.GetComponent<UILabel> ().text = "科目  引体向上";
			break;
		case 5:
			base.GetComponent<UILabel> ().text = "科目  步行";
			break;
		}	
		
	}	
	// Update is called once per frame
	void Update () {
		
	}	
}
