using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class Huangdizi : MonoBehaviour {

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
