using UnityEngine;

/// <summary>
/// This script is a simple demonstration of what it takes to get items equipped.
/// There are a few uses for this:
/// 
/// 1) If you have X number of possible combinations for an NPC's outfit, you can simply create a:
/// int[] items;
/// Then assign which ever combination you want after loading this script.
/// 
/// 2) You can use different outfit prefabs. For example, if you have 3 different enemies with 3 unique outfits,
/// then you can simply create 3 different prefabs, each with an EquipItems component that's pre-assigned with unique
/// item IDs, and then instantiate whichever variety you want.
/// 
/// 3) You can use it as a template. This script showcases simplified ways of equipping and removing items
/// as well as sending out notifications.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// IDs of items that will be equipped.
	/// </summary>

	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem item = InvDatabase.FindByID(id);

				if (item != null)
				{
					InvGameItem newItem = new InvGameItem(id, item);
					newItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					newItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
					eq.Equip(newItem);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}

		// We don't need this script anymore
		Destroy(this);
	}
}
