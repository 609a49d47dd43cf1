/*
 * Activates the helping object when this object receives an NGUI click.
 */
using UnityEngine;

public class Help : MonoBehaviour {

	public GameObject helping;

	void Start () {
		
		
	}
	
	void Update () {
	}
	
	void OnClick (){

		helping.SetActive(true);
		
	}
}
