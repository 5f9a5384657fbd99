// Plays the hosts of two scripts that no scene of the game holds: the trap editor's authoring scene (two layouts
// turned into Pre<layout> sets of markers) and the scene of NGUI's inventory example (EquipItems, EquipRandomItem).
using System;
using UnityEngine;

static class Program
{
	static void Main()
	{
		// Set inside the TrapEditor scene builder rather than here, so it is null until that scene
		// has been loaded; the loop after Engine.Run reads it.
		GameObject[] layouts = null;
		Engine.RegisterScene("TrapEditor", () =>
		{
			// The layouts stand for prefabs: inactive, so their own scripts don't run.
			GameObject a = Layout("Pattern_A"), b = Layout("Pattern_B");
			// Part places each child by world position, and a new layout sits at the origin, so
			// the given x and y are also the local position within the layout.
			Part(a, "trap", 4f, -1f, 1f).AddComponent<TrapExplosionPatternObject>()._trapObjectType = TrapBasePatternObject.TrapObjectType.Trap_2;
			Part(a, "coin", 2f, 1f, 1f).AddComponent<CoinPatternObject>()._coinObjectType = CoinBasePatternObject.CoinObjectType.GoldCoin;
			Part(b, "enemy", 6f, 0f, 1f).AddComponent<Enemy1Object>();
			Part(b, "point", 8f, 2f, 0f).AddComponent<CoinPatternObject>()._coinObjectType = CoinBasePatternObject.CoinObjectType.SilverCoin;
			// The same assignment hands the editor its layouts and keeps them in `layouts` for the
			// printout after the run.
			new GameObject("TrapEditor").AddComponent<TrapEditor>().basePatternObjectSet = layouts = new[] { a, b };
		});
		Application.LoadLevel("TrapEditor");
		Engine.Run(0.5f);
		foreach (GameObject layout in layouts)
		{
			// Each layout's set is looked up by its name with Pre in front, so Pattern_A is
			// expected as PrePattern_A.
			GameObject set = GameObject.Find("Pre" + layout.name);
			Console.WriteLine("set " + set.name + " (pool name " + set.GetComponent<PoolObject>().PrefabName + ")");
			foreach (Transform t in set.transform)
			{
				PrePatternObject m = t.GetComponent<PrePatternObject>();
				// Depth is printed to five decimals, so z differences well below 0.01 between
				// markers still show.
				Console.WriteLine("  marker " + m.name + ": pool name " + m.prefebName + ", depth " + t.position.z.ToString("0.00000") + ", kind " + m.patternObjectType);
			}
		}

		InvEquipment equipment = null;
		Engine.RegisterScene("Inventory", () =>
		{
			InvDatabase db = new GameObject("Database").AddComponent<InvDatabase>();
			db.items.Add(new InvBaseItem { id = 10, slot = 1, minItemLevel = 1, maxItemLevel = 5 });
			db.items.Add(new InvBaseItem { id = 11, slot = 2, minItemLevel = 3, maxItemLevel = 3 });
			db.items.Add(new InvBaseItem { id = 12, slot = 3, minItemLevel = 2, maxItemLevel = 4 });
			GameObject npc = new GameObject("Npc");
			equipment = npc.AddComponent<InvEquipment>();
			// Id 99 has no entry among the database ids 10, 11 and 12, so the first printout shows
			// how EquipItems handles an unknown id.
			npc.AddComponent<EquipItems>().itemIDs = new[] { 10, 99, 12 };
			npc.AddComponent<EquipRandomItem>().equipment = equipment;
		});
		Application.LoadLevel("Inventory");
		Engine.Run(0.5f);
		Equipped("after Start (ids 10, 99, 12)", equipment);
		Engine.Send("EquipRandomItem.OnClick");
		Equipped("after EquipRandomItem.OnClick", equipment);
	}

	static GameObject Layout(string name)
	{
		GameObject layout = new GameObject(name);
		layout.SetActive(false);
		return layout;
	}

	static GameObject Part(GameObject layout, string name, float x, float y, float scale)
	{
		GameObject part = new GameObject(name);
		part.transform.parent = layout.transform;
		part.transform.position = new Vector3(x, y, 0f);
		part.transform.localScale = new Vector3(scale, scale, scale);
		return part;
	}

	static void Equipped(string when, InvEquipment equipment)
	{
		Console.WriteLine("equipped " + when + ":");
		// Slots 1 to 3 are exactly the slots that the three database items use.
		for (int slot = 1; slot <= 3; slot++)
		{
			InvGameItem item = equipment.GetItem(slot);
			Console.WriteLine("  slot " + slot + ": " + (item == null ? "empty" : "item " + item.baseItem.id + ", level " + item.itemLevel + ", quality " + (int)item.quality));
		}
	}
}
