// The trap editor, the value protection, NGUI's inventory example and the pattern sets rolling from the pool.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Three of the four tests build a scene through Build inside a Harness that the using block
/// disposes; the encoding test needs no scene and runs on its own.
/// </summary>
public class ToolTests
{
	// Registers a throwaway scene built by `build`, loads it and runs the frame that starts its scripts.
	static void Build(Harness h, Action build)
	{
		Engine.RegisterScene("ToolTest", build);
		h.Load("ToolTest");
		// The asserts run after this frame, so whatever the scene's scripts set up when they start
		// is already in place.
		Engine.Frame();
	}

	[Fact]
	public void TrapEditorBuildsPreSetOfMarkersWithPoolNames()
	{
		using (var h = new Harness(false))
		{
			Build(h, () =>
			{
				GameObject layout = new GameObject("Pattern_3");
				GameObject coin = new GameObject("coin");
				coin.transform.parent = layout.transform;
				coin.transform.position = new Vector3(2f, 1f, 5f);
				coin.AddComponent<CoinPatternObject>()._coinObjectType = CoinBasePatternObject.CoinObjectType.GoldCoin;
				GameObject trap = new GameObject("trap");
				trap.transform.parent = layout.transform;
				trap.transform.position = new Vector3(4f, -1f, 0f);
				trap.AddComponent<TrapExplosionPatternObject>()._trapObjectType = TrapBasePatternObject.TrapObjectType.Trap_2;
				// The layout is handed to the editor inside the build delegate, so the editor
				// already has it before its scripts start in the frame that Build runs.
				Scenes.Root("TrapEditor", typeof(TrapEditor)).GetComponent<TrapEditor>().basePatternObjectSet = new[] { layout };
			});
			// The editor's output is expected under the layout name with "Pre" in front, so
			// Pattern_3 becomes PrePattern_3, which is also its pool prefab name.
			GameObject set = GameObject.Find("PrePattern_3");
			Assert.NotNull(set);
			Assert.Equal("PrePattern_3", set.GetComponent<PoolObject>().PrefabName);
			List<PrePatternObject> markers = new List<PrePatternObject>();
			// Markers are collected in child order, so index 0 is the coin and index 1 is the
			// trap, the order in which they were parented.
			foreach (Transform t in set.transform) markers.Add(t.GetComponent<PrePatternObject>());
			Assert.Equal(2, markers.Count);
			Assert.Equal("Coin_gold", markers[0].prefebName);
			// The coin keeps its x and y of 2 and 1, but its z of 5 becomes -0.00001; the trap's z
			// of 0 becomes -0.00002, one step further in.
			Assert.Equal(new Vector3(2f, 1f, -0.00001f), markers[0].transform.position);
			Assert.Equal("Trap_2", markers[1].prefebName);
			Assert.Equal(-0.00002f, markers[1].transform.position.z);
		}
	}

	[Fact]
	public void EveryNextEFormRoundTripsAndBlankDecodesToDefault()
	{
		string k = Constants.DefalutAppName;
		// The same key k is passed to each encode and decode pair, and this round trip includes a
		// non-ASCII character.
		Assert.Equal("héllo", "héllo".NextE(k).NextD(k));
		// A null string is encoded with the fallback "dflt", so decoding gives "dflt" and not the
		// decoder's own default "x".
		Assert.Equal("dflt", ((string)null).NextE(k, "dflt").NextDstring(k, "x"));
		Assert.Equal(-42, (-42).NextE(k).NextDint(k));
		Assert.Equal(3.25f, 3.25f.NextE(k).NextDfloat(k));
		Assert.True(true.NextE(k).NextDbool(k));
		Assert.Equal(new[] { 2, 0, 7 }, new[] { 2, 0, 7 }.NextE(k).NextDintArray(k));
		Assert.Equal(new[] { 0.5f, 9f }, new[] { 0.5f, 9f }.NextE(k).NextDfloatArray(k));
		// An empty string given to the decoder returns the supplied default, and a null string
		// given to the int decoder returns 0.
		Assert.Equal("d", "".NextDstring(k, "d"));
		Assert.Equal(0, ((string)null).NextDint(k));
	}

	[Fact]
	public void EquipItemsEquipsListedItemsAndRandomItemOnClick()
	{
		using (var h = new Harness(false))
		{
			InvEquipment eq = null, other = null;
			Build(h, () =>
			{
				InvDatabase db = Scenes.Root("Database", typeof(InvDatabase)).GetComponent<InvDatabase>();
				// Item 10 may get any level from 1 to 5, which InRange checks below; item 11 has a
				// fixed level of 3.
				db.items.Add(new InvBaseItem { id = 10, slot = 1, minItemLevel = 1, maxItemLevel = 5 });
				db.items.Add(new InvBaseItem { id = 11, slot = 2, minItemLevel = 3, maxItemLevel = 3 });
				GameObject npc = Scenes.Root("Npc", typeof(EquipItems));
				npc.GetComponent<EquipItems>().itemIDs = new[] { 10, 11 };
				eq = npc.AddComponent<InvEquipment>();
				other = Scenes.Root("Player", typeof(InvEquipment), typeof(EquipRandomItem)).GetComponent<InvEquipment>();
				other.GetComponent<EquipRandomItem>().equipment = other;
			});
			Assert.Equal(10, eq.GetItem(1).id);
			Assert.InRange(eq.GetItem(1).itemLevel, 1, 5);
			Assert.Equal(11, eq.GetItem(2).id);
			// EquipItems is gone from the npc once it has equipped the items, so its work happens
			// only once.
			Assert.Null(eq.GetComponent<EquipItems>());

			// The ?? checks both slots in one assert: the player starts with nothing, and after
			// the tap at least one slot must hold an item.
			Assert.Null(other.GetItem(1) ?? other.GetItem(2));
			h.Tap("OnClick");
			Assert.NotNull(other.GetItem(1) ?? other.GetItem(2));
		}
	}

	[Fact]
	public void PatternSetFromPoolRollsLeftAndNextFollows()
	{
		using (var h = new Harness(false))
		{
			GamePatternManager gpm = null;
			Build(h, () =>
			{
				Scenes.Root("PoolManager", typeof(PoolManager)).GetComponent<PoolManager>().InitPrefabPools();
				GameObject prefab = new GameObject("Pattern_A");
				prefab.SetActive(false);
				prefab.AddComponent<PoolObject>().PrefabName = "Pattern_A";
				prefab.AddComponent<PatternObjectSet>();
				GameObject obj = new GameObject("obj");
				obj.transform.parent = prefab.transform;
				obj.transform.localPosition = new Vector3(1f, 0f, 0f);
				obj.AddComponent<PatternObject>();
				GameObject rollingGo = new GameObject("Rolling");
				PatternSetRollingMain rolling = rollingGo.AddComponent<PatternSetRollingMain>();
				// Every public string[] field of the rolling component is set to empty so that
				// none is null; the fields this test uses are then set below.
				foreach (System.Reflection.FieldInfo f in typeof(PatternSetRollingMain).GetFields())
					if (f.FieldType == typeof(string[])) f.SetValue(rolling, new string[0]);
				rolling._levelPatternSets = new[] { prefab };
				rolling._coinPatternSets = rolling._meteorPatternSets = new GameObject[0];
				rolling.levelPatternGroup0 = new[] { "Pattern_A" };
				// Two entries give the stage a queue of two sets, the count the test waits for
				// further on.
				rolling.stage1Pattern = new[] { "P0", "P0" };
				gpm = Scenes.Root("_GameManager").AddComponent<GamePatternManager>();
				gpm.mainPatternSetRolling = rolling;
				gpm.feverPatternSetRollings = new PatternSetRelationRolling[0];
			});
			int stage = 0;
			// The handler is attached before rolling starts so that no stage state reported by the
			// manager is missed.
			gpm.PatternManagerStageState += s => stage = s;
			gpm.InitSettingMainPatternSetRolling(10f, 1);
			gpm.StartCurrentPatternSetRolling(0f);
			Engine.Frame();
			List<PatternObjectSet> sets = Engine.FindAll<PatternObjectSet>();
			Assert.Single(sets);
			PatternObjectSet first = sets[0];
			// x is read after the first frame and compared after the next one, so the set must
			// move left within a single frame.
			float x = first.transform.position.x;
			Engine.Frame();
			Assert.True(first.transform.position.x < x);
			// Until polls for up to 5 seconds for a second set, and the stage still being 0 at
			// that point shows the stage has not yet ended.
			h.Until(() => Engine.FindAll<PatternObjectSet>().Count == 2, 5f);
			Assert.Equal(0, stage);
			// The stage's queue is used up: the last set's screen out ends the stage (101, a boss).
			h.Until(() => stage == 101, 5f);
		}
	}
}
