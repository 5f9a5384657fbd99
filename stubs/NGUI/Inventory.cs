// Stand-in for NGUI's inventory example (InvBaseItem, InvDatabase, InvGameItem, InvEquipment): find an item by id, equip it in its slot.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public int id;
	public int slot;
	public int minItemLevel;
	public int maxItemLevel;
}

public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> databases = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list { get { return databases.ToArray(); } }

	void OnEnable() { databases.Add(this); }
	void OnDisable() { databases.Remove(this); }

	public static InvBaseItem FindByID(int id32)
	{
		foreach (InvDatabase db in databases)
			foreach (InvBaseItem item in db.items)
				if (item.id == id32) return item;
		return null;
	}
}

public class InvGameItem
{
	// Qualities are numbered; the callers pick one of 0..11.
	public enum Quality { }

	public int id;
	public InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel;

	public InvGameItem(int id, InvBaseItem bi)
	{
		this.id = id;
		baseItem = bi;
	}
}

public class InvEquipment : MonoBehaviour
{
	[System.NonSerialized] readonly Dictionary<int, InvGameItem> slots = new Dictionary<int, InvGameItem>();

	// Puts the item in its base item's slot and returns the item it replaced (or null).
	public InvGameItem Equip(InvGameItem item)
	{
		int slot = item.baseItem.slot;
		InvGameItem prev;
		slots.TryGetValue(slot, out prev);
		slots[slot] = item;
		return prev;
	}

	public InvGameItem GetItem(int slot)
	{
		InvGameItem item;
		slots.TryGetValue(slot, out item);
		return item;
	}
}
