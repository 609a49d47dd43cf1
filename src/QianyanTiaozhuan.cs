/*
 * Waits one second after Start, then loads the scene named Zhujiemian asynchronously.
 */
using UnityEngine;
using System.Collections;

public class QianyanTiaozhuan : MonoBehaviour {
	void Start () {
		StartCoroutine(Tiaozhuan());
	}

	IEnumerator Tiaozhuan(){		
		yield return new WaitForSeconds(1.0f); //延迟，等代码跑一会
		Application.LoadLevelAsync("Zhujiemian");   //异步载入	
	}
}
