using UnityEngine;

public class Ganyinquyu : MonoBehaviour {
	public GameObject benciwancheng;
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnPress(){
		// Reacts only on the frame the press starts, not on release.
		if (Input.GetMouseButtonDown(0))
		{
		benciwancheng.GetComponent<fuwocheng>().Jifuwocheng()	;
			
		}
		
		
	}
}
