/*
 * Click handler that asks the Android activity to run its order method for the chosen type,
 * collecting status text and any exception message in lblMessage.
 */
using System;
using UnityEngine;

public class JavaAndroid : MonoBehaviour
{
	public int fenxiangleixing;
	private string lblMessage;

	void OnClick ()
	{
		// This is stored first so ZhifuHuidiao, which reads God.fengxiang, knows which type a
		// later result belongs to.
		God.fengxiang = fenxiangleixing;
		try {
			AndroidJavaClass jc = new AndroidJavaClass ("com.iapppay.ipaysdk.MainActivity");
			if (jc != null) {
				lblMessage = "AndroidJavaClass is OK!\n";
			} else {
				lblMessage = "AndroidJavaClass is error!\n";
				return;
			}
			AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject> ("currentActivity");
			if (jo == null) {
				lblMessage += "AndroidJavaObject is error!\n";
				return;
			} else {
				lblMessage += "AndroidJavaObject is ok!\n";
			}
			jo.Call ("order",fenxiangleixing.ToString(),"2");
			lblMessage += "order 1 1\n";
		} catch (UnityException e) {
			lblMessage += e.Message;
		} catch (Exception e) {
			lblMessage += e.Message;
		}
	}
}
