/*
 * Deactivates the helping object on click, undoing what Help shows.
 */
using UnityEngine;

public class HelpingClose : MonoBehaviour {
	public GameObject helping;

	void Start () {
		
		
	}
	
	void Update () {
	}
	
	void OnClick (){
		helping.SetActive(false);

		
	}
}
