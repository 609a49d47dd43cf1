using UnityEngine;

/// <summary>
/// Example script showing how to have random items added onto various items on the player.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database list is used.
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int maxQuality = 12;
		// The upper bound is exclusive, so every index is valid.
		int id = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[id];
		InvGameItem item = new InvGameItem(id, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
