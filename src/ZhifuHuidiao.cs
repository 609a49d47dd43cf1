/*
 * Handles an order result string: on "0" it writes a "1" marker file for the type in God.fengxiang
 * and swaps that type's share object for its unlocked object.
 */
using UnityEngine;
using System.IO;

public class ZhifuHuidiao : MonoBehaviour
{
	StreamWriter writer;
	StreamReader sReader;
	public GameObject kemu2;
	public GameObject kemu3;
	public GameObject kemu2fenxiang;
	public GameObject kemu3fenxiang;
	public void orderBack(string msg){
		Debug.LogError (msg);
		if (msg == "0") {
			jiesuotixing();
		}
	}


	void jiesuotixing(){
		// Only types 1 and 2 are handled; any other value changes nothing.
		if (God.fengxiang == 1) {
			writer = System.IO.File.CreateText(God.GetDataPath () + "/fenxiang1" );
			writer.Write("1");
			writer.Close();
			kemu2fenxiang.SetActive(false);
			kemu2.SetActive(true);
		} else if (God.fengxiang == 2) {
			writer = System.IO.File.CreateText(God.GetDataPath () + "/fenxiang2" );
			writer.Write("1");
			writer.Close();
			kemu3fenxiang.SetActive(false);
			kemu3.SetActive(true);
		}
	}
}
