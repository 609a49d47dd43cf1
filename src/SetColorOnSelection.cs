using UnityEngine;

/// <summary>
/// Very simple script that lets you change a control's default color based on the current popup list selection.
/// You can think of it as a simple prefab, eliminating the need to write a script for this functionality.
/// If you don't care about changing colors but would like to change sprites instead, take a look at
/// SetSpriteOnSelection instead.
/// </summary>

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/Examples/Set Color on Selection")]
public class SetColorOnSelection : MonoBehaviour
{
	/// <summary>
	/// Cached on first use, so the widget is fetched only once.
	/// </summary>
	UIWidget mWidget;

	/// <summary>
	/// Popup list's current selection is referenced here.
	/// </summary>

	public void SetSpriteBySelection ()
	{
		// Only acts while a popup list is raising its change event, since UIPopupList.current is
		// set only then.
		if (UIPopupList.current == null) return;
		if (mWidget == null) mWidget = GetComponent<UIWidget>();

		// Any value not listed here leaves the colour unchanged.
		switch (UIPopupList.current.value)
		{
			case "White": mWidget.color = Color.white; break;
			case "Red": mWidget.color = Color.red; break;
			case "Green": mWidget.color = Color.green; break;
			case "Blue": mWidget.color = Color.blue; break;
			case "Yellow": mWidget.color = Color.yellow; break;
			case "Cyan": mWidget.color = Color.cyan; break;
			case "Magenta": mWidget.color = Color.magenta; break;
		}
	}
}
