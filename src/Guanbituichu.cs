/*
 * Hides querentuichu when this object receives an NGUI click.
 */
using UnityEngine;

public class Guanbituichu : MonoBehaviour {
	public GameObject querentuichu;

	void Start () {
		
		
	}
	
	void Update () {
		
	}
	
	void OnClick (){
		querentuichu.SetActive(false);
	}
}
