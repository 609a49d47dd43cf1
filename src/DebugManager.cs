/*
 * Holds the NotificationWarning flag that Notification reads before logging its warnings.
 */
using UnityEngine;

public class DebugManager : MonoSingleton<DebugManager> {
	/*	警告打开
	 * */
	public bool NotificationWarning;
}
