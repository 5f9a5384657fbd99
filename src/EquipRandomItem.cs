using UnityEngine;

/// <summary>
/// This script is required by the Equip Random Item video tutorial.
/// You can easily combine this script with the Loot! script in order to get an item equipped
/// when the enemy is defeated.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	/// <summary>
	/// Equipment script this particular entity will modify.
	/// </summary>

	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Get the number of items in the database
		System.Collections.Generic.List<InvBaseItem> itemList = InvDatabase.list[0].items;
		if (itemList.Count == 0) return;

		// Random quality an item
		int maxQuality = 12;

		// Get a random item
		int index = Random.Range(0, itemList.Count);
		InvBaseItem item = itemList[index];

		// Create a new item
		InvGameItem newItem = new InvGameItem(index, item);

		// Set a random quality for the item, and increase its stats as well
		newItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		newItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);

		// Replaces the item (if any) and sends out an OnEquipmentChanged event that's caught by the UI
		equipment.Equip(newItem);
	}
}
