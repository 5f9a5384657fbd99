// The scene table's run scenes (MainGame, HardGame, GameTutorial): see Scenes.cs. The prefabs that the run
// spawns are built once as Resources.Load gives them (outside the scene, supplying what is asked for), each
// with the scripts, pool name and tags that the code reads from it.
using System;
using System.Linq;
using UnityEngine;
using SmoothMoves;

public static partial class Scenes
{
	// _GameManager: the run controller first (its Awake clears the pools that DHCreatePoolManager's Awake fills).
	static void Game(Type controller)
	{
		// This flag chooses both the rolling that is built below and whether RunUI adds the
		// tutorial panel.
		bool tutorial = controller == typeof(GameTutorialManager);
		Camera cam = Root("Main Camera", typeof(Camera)).GetComponent<Camera>();
		// Unity's Camera.main returns the first enabled camera tagged MainCamera, so this tag is
		// what makes the camera findable that way.
		cam.tag = "MainCamera";
		cam.orthographicSize = 1f;
		Root("PoolManager", typeof(PoolManager));
		GameObject gm = Root("_GameManager", controller, typeof(GuiManager), typeof(DistanceManager), typeof(GamePatternManager),
			typeof(DHParallaxManager), typeof(DHCameraShake), typeof(DHCreatePoolManager));
		// The UI is built before the prefabs, and both are built before the rollings, all within
		// the same scene build.
		RunUI(gm, tutorial);
		RunPrefabs(gm.GetComponent<DHCreatePoolManager>());
		gm.GetComponent<GuiManager>().feverTimeAniPrefab = Prefab("Prefabs/UI/FeverTimeAni", typeof(FeverTimeAni));

		// The rollings: the main one (after _GameManager), and one fever rolling per fever mode.
		GamePatternManager patterns = gm.GetComponent<GamePatternManager>();
		if (tutorial)
		{
			PatternSetRollingTutorialMain t = Root("PatternSetRollingTutorialMain", typeof(PatternSetRollingTutorialMain)).GetComponent<PatternSetRollingTutorialMain>();
			t._levelPatternSets = new[] { PatternSet("TutorialSet0", typeof(PatternObjectSet), typeof(TutorialCheckpointPatternObject)) };
			t.levelPatternGroup0 = new[] { "TutorialSet0" };
			// The chained assignment gives the three stages one shared array, so changing an
			// element through any one stage changes it for all three.
			t.stage1Pattern = t.stage2Pattern = t.stage3Pattern = new[] { "P0", "P0", "P0", "P0" };
			patterns.mainPatternSetRolling = t;
		}
		else
		{
			PatternSetRollingMain m = Root("PatternSetRollingMain", typeof(PatternSetRollingMain)).GetComponent<PatternSetRollingMain>();
			// The trap set: two traps, the enemies 1 and 2 and a hole; enemy 3 comes in as the set leaves the screen.
			GameObject traps = PatternSet("TrapSet0", typeof(TrapPatternSet), typeof(TrapExplosionPatternObject), typeof(TrapExplosionPatternObject),
				typeof(Enemy1Object), typeof(Enemy2Object), typeof(HolePatternObject));
			// This names the prefab that RunPrefabs loads at the path Enemy3SpriteObject.
			traps.GetComponent<TrapPatternSet>().enemyObjectPrefabName = "Enemy3SpriteObject";
			m._levelPatternSets = new[] { traps,
				PatternSet("ItemSet0", typeof(PatternObjectSet), typeof(ItemPatternObejct), typeof(ItemFeverPatternObejct), typeof(ItemFeverPatternObejct), typeof(ItemFeverPatternObejct)) };
			m._coinPatternSets = new[] { PatternSet("CoinSet0", typeof(PatternObjectSet), typeof(CoinPatternObject), typeof(CoinPatternObject), typeof(CoinPatternObject), typeof(CoinPatternObject), typeof(CoinPatternObject)) };
			m._meteorPatternSets = new[] { PatternSet("MeteorSet0", typeof(PatternObjectSet), typeof(MeteorPatternObject)) };
			m.levelPatternGroup0 = new[] { "TrapSet0" };
			m.levelPatternGroup1 = new[] { "ItemSet0" };
			// Groups 2 to 15 share one empty array.
			m.levelPatternGroup2 = m.levelPatternGroup3 = m.levelPatternGroup4 = m.levelPatternGroup5 = m.levelPatternGroup6 = m.levelPatternGroup7 =
				m.levelPatternGroup8 = m.levelPatternGroup9 = m.levelPatternGroup10 = m.levelPatternGroup11 = m.levelPatternGroup12 = m.levelPatternGroup13 =
				m.levelPatternGroup14 = m.levelPatternGroup15 = new string[0];
			m.coinPatternGroup1 = m.coinPatternGroup2 = m.coinPatternGroup3 = new[] { "CoinSet0" };
			m.meteorPatternGroup1 = new[] { "MeteorSet0" };
			m.meteorPatternGroup2 = m.meteorPatternGroup3 = m.meteorPatternGroup4 = m.meteorPatternGroup5 = new string[0];
			// The four stages share a single array, just as the tutorial's three stages do.
			m.stage1Pattern = m.stage2Pattern = m.stage3Pattern = m.stage4Pattern = new[] { "P0", "M1", "C1", "P1" };
			patterns.mainPatternSetRolling = m;
		}
		// The three fever rollings each get their own coin set, named with f + 1, so f = 0 builds
		// PatternSetRollingFever1 holding FeverCoinSet1.
		patterns.feverPatternSetRollings = new PatternSetRelationRolling[3];
		for (int f = 0; f < 3; f++)
		{
			PatternSetRollingFever r = Root("PatternSetRollingFever" + (f + 1), typeof(PatternSetRollingFever)).GetComponent<PatternSetRollingFever>();
			r._coinPatternSets = new[] { PatternSet("FeverCoinSet" + (f + 1), typeof(PatternObjectSet), typeof(CoinPatternObject)) };
			// Within each fever rolling, coin groups 1 to 3 share one array that names only that
			// rolling's set.
			r.coinPatternGroup1 = r.coinPatternGroup2 = r.coinPatternGroup3 = new[] { "FeverCoinSet" + (f + 1) };
			r.stage1Pattern = new[] { "C1" };
			patterns.feverPatternSetRollings[f] = r;
		}
	}

	// The run's screens under _GameManager: the play UI, the pause and result panels (closed), the provocation.
	static void RunUI(GameObject gm, bool tutorial)
	{
		GameObject play = Widget<UIPanel>(gm, "gameUI").gameObject;
		foreach (string button in new[] { "JumpButton", "FireButton" })
		{
			GameObject b = Widget<UIButton>(play, button).gameObject;
			// The button name selects the message pair; the release name is derived from the press
			// name, so FireButtonDown becomes FireButtonUp.
			string down = button == "JumpButton" ? "JumpButtonDown" : "FireButtonDown";
			UIButtonMessage press = b.AddComponent<UIButtonMessage>(), release = b.AddComponent<UIButtonMessage>();
			// Both messages go to _GameManager, the object that carries the run controller.
			press.target = release.target = gm;
			press.functionName = down;
			press.trigger = UIButtonMessage.Trigger.OnPress;
			release.functionName = down.Replace("Down", "Up");
			release.trigger = UIButtonMessage.Trigger.OnRelease;
		}
		foreach (string label in new[] { "coinLabel", "distanceLabel" }) Widget<UILabel>(play, label);
		Widget<UIPanel>(gm, "pauseUI").gameObject.SetActive(false);
		GameObject result = Widget<UIPanel>(gm, "resultUI").gameObject;
		foreach (string label in new[] { "resultDistanceLabel", "resultCoinLabel", "resultKillBonusLabel", "resultTotalScoreLabel" }) Widget<UILabel>(result, label);
		foreach (string sprite in new[] { "resultNewRecord", "resultLuckyBoxSprite" }) Widget<UISprite>(result, sprite);
		foreach (string button in new[] { "resultOKButton", "rankingChanageCloseButton" }) Widget<UIButton>(result, button);
		Widget<BestScoreManager>(result, "bestScoreManager").gameObject.SetActive(false);
		Widget<BoastChangeManager>(result, "boastChangeManager").gameObject.SetActive(false);
		// The result panel is closed only after its children have been added. Its two managers are
		// also closed one by one, so they stay closed even after the panel itself opens.
		result.SetActive(false);
		Widget<ProvocationUI>(gm, "provocationUI").gameObject.SetActive(false);
		if (tutorial)
		{
			GameUITutorial t = Widget<GameUITutorial>(gm, "tutorialUI");
			t.TutorialList = new TutorialFunction[7];
			// Each step is stored in TutorialList and then closed in the same statement.
			// Afterwards the list holds all seven steps, indexed 0 to 6.
			for (int i = 0; i < 7; i++) (t.TutorialList[i] = Widget<TutorialFunction>(t.gameObject, "Tutorial" + i)).gameObject.SetActive(false);
			Widget<UIButton>(t.gameObject, "startButton").gameObject.SetActive(false);
			t.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Creates a new child under `parent` and returns the component added to it; callers use
	/// .gameObject when they need the object itself.
	/// </summary>
	static T Widget<T>(GameObject parent, string name) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		return g.AddComponent<T>();
	}

	// The pools that DHCreatePoolManager asks for, and the character, fever character and bullet prefabs.
	static void RunPrefabs(DHCreatePoolManager pools)
	{
		// The six characters are loaded from Char_1_1 to Char_1_6.
		for (int n = 1; n <= 6; n++)
		{
			GameObject c = Prefab("Prefabs/Character/Char_1_" + n, typeof(MainCharacter));
			MainCharacter mc = c.GetComponent<MainCharacter>();
			// Prefab hands back an object that was already set up, and Game runs on every load of
			// a run scene. On a second load this check therefore skips a character that already
			// has a body, rather than giving it a second one.
			if (mc.bodyScript != null) continue;
			GameObject body = new GameObject("body");
			body.transform.parent = c.transform;
			// Setting a component's tag sets the tag of its GameObject, so the body object is the
			// one tagged CHARACTER.
			body.AddComponent<Collider>().tag = "CHARACTER";
			body.AddComponent<BoneAnimation>();
			mc.CharacterBody = body;
			mc.bodyScript = body.AddComponent<MainCharacterBody>();
			mc.bodyScript.mainCharacter = mc;
		}
		Prefab("Prefabs/Character/FeverCharacter", typeof(FeverCharacter), typeof(Collider)).transform.tag = "FEVER_CHARACTER";
		int weapon = Managers.UserData.CurrentWeapon;
		// The path comes from the current weapon and that weapon's level. For example, weapon 0 at
		// level 2 loads Prefabs/Bullet/Bullet_1_2.
		Prefab("Prefabs/Bullet/Bullet_" + (weapon + 1) + "_" + Managers.UserData.WeaponLevelList[weapon], typeof(BulletObject), typeof(Collider)).transform.tag = "BULLET";

		pools.characterShadowObject = Prefab("CharacterShadowObject", typeof(ShadowObject));
		pools.bossEnemyShadowObject = Prefab("BossEnemyShadowObject", typeof(ShadowObject));
		pools.characterJump2SpriteObject = Prefab("char_effect_jump2", typeof(CharacterJump2ApriteObject));
		pools.ScoreTextMeshObject = Prefab("ScoreTextMesh", typeof(SYScoreTextMesh));
		pools.bossWarningSpriteObject = Prefab("BossWarningSpriteObject", typeof(BossWarningSpriteObject));
		pools.characterShadowObjectCreateNumber = pools.bossEnemyShadowObjectCreateNumber = pools.characterJump2SpriteObjectCreateNumber =
			pools.ScoreTextMeshObjectCreateNumber = pools.bossWarningSpriteObjectCreateNumber = 2;
		pools.EffectObjects = new[] { Prefab("FX_Char_GiantMode_Run_Smoke", typeof(DHPoolGameObject)), Prefab("CoinEffect", typeof(CoinEffectObject)),
			Prefab("FeverItemEffect", typeof(FeverItemEffectObject)), Prefab("TrapDamageEffectObject", typeof(TrapDamageEffectObject)),
			Prefab("TrapEnemyExplosion4EffectRollingObject", typeof(RollingEffectObject)), Prefab("MeteorDamageEffectObject", typeof(MeteorDamageEffectObject)) };
		pools.EffectObjectsCreateNumber = 2;
		pools.itemIconObject = Array.ConvertAll(new[] { "Item_Magnet", "Item_Shield", "Item_Attack", "Item_Recovery", "Item_Booster" }, n => Prefab(n, typeof(ItemIconSpriteObject)));
		pools.itemIconObjectCreateNumber = 1;
		pools.coinMagnetSpriteObject = Array.ConvertAll(new[] { "CoinMagnetGold", "CoinMagnetSilver", "CoinMagnetBronze", "CoinMagnetKing", "Magnet_UpgradeStone" }, n => Prefab(n, typeof(CoinMagnetSpriteObject)));
		// Each magnet sprite gets type c + 1 in the order of the names: CoinMagnetGold gets 1 and
		// Magnet_UpgradeStone gets 5.
		for (int c = 0; c < 5; c++) pools.coinMagnetSpriteObject[c].GetComponent<CoinMagnetSpriteObject>()._coinObjectType = (CoinMagnetSpriteObject.CoinObjectType)(c + 1);
		pools.coinMagnetSpriteObjectCreateNumber = 1;
		// Enemy 3 and the enemies' bullets, the meteor and its warning mark, boss 3's trap bullet, the kills' coin sets.
		pools.enemy3SpriteObject = Prefab("Enemy3SpriteObject", typeof(Enemy3SpriteObject));
		pools.enemy3SpriteObject.GetComponent<Enemy3SpriteObject>()._enemyCharacterType = EnemyBaseSpriteObject.EnemyCharacterType.EnemyCharacter_3;
		pools.enemyBulletSpriteObject = Array.ConvertAll(new[] { "EnemyBulletType1", "EnemyBulletType2" }, n => Prefab(n, typeof(EnemyBulletSpriteObject)));
		for (int e = 0; e < 2; e++)
		{
			EnemyBulletSpriteObject bullet = pools.enemyBulletSpriteObject[e].GetComponent<EnemyBulletSpriteObject>();
			// The two enemy bullets get types 1 and 2, following the order of their names.
			bullet._enemyBulletCharacterType = (EnemyBulletSpriteObject.EnemyBulletCharacterType)(e + 1);
			bullet.moveSpeed = 2f;          // on top of the run's speed
			bullet.initAttackDamage = 10f;  // an enemy's contact damage (EnemyDamageTable)
		}
		pools.meteorBulletObject = new[] { Prefab("MeteorBulletObject", typeof(MeteorBulletObject)), Prefab("MeteorWaningObject", typeof(MeteorWaningObject)) };
		pools.trapBulletObject = new[] { Prefab("TrapBulletObject", typeof(TrapBulletObject)) };
		// An enemy's (1-3) or a boss's (100-202) set: a gold, a silver and a bronze coin; its x2 form, for the double-coin booster, twice that.
		pools.dropCoinObjectSet = Array.ConvertAll(new[] { "1", "2", "3", "100", "101", "200", "201", "202" }.SelectMany(n => new[] { n, n + "x2" }).ToArray(),
			n => PatternSet("DropCoinObjectSet" + n, typeof(DropCoinObjectSet), Enumerable.Repeat(typeof(CoinPatternObject), n.EndsWith("x2") ? 6 : 3).ToArray()));
		pools.enemy3SpriteObjectCreateNumber = pools.enemyBulletSpriteObjectCreateNumber = pools.meteorBulletObjectCreateNumber = pools.trapBulletObjectCreateNumber =
			pools.dropCoinObjectSetCreateNumber = 1;
		pools.bossEnemyObject = new[] { Prefab("Boss1EnemyObject", typeof(Boss1EnemyObject)), Prefab("Boss2EnemyObject", typeof(Boss2EnemyObject)),
			Prefab("Boss3EnemyObject", typeof(Boss3EnemyObject)), Prefab("Boss4EnemyObject", typeof(Boss4EnemyObject)) };
		// Each boss prefab gets type b + 1 in list order, so Boss1EnemyObject gets 1 and
		// Boss4EnemyObject gets 4.
		for (int b = 0; b < 4; b++) pools.bossEnemyObject[b].GetComponent<BossEnemyObject>()._bossEnemyObjectType = (BossEnemyObject.BossEnemyObjectType)(b + 1);
		pools.bossEnemyObjectCreateNumber = 1;
		pools.bossEnemyEffectObjects = Array.ConvertAll(new[] { "BossEnemyLuncherEffectType1", "BossEnemyLuncherEffectType2", "BossEnemyLuncherEffectType3" }, n => Prefab(n, typeof(BossEnemyEffectObject)));
		pools.bossEnemyEffectObjectsCreateNumber = 1;
		pools.fxObject = new[] { Prefab("BossEnemyBigExplosion", typeof(BossEnemyExplosionEffectObject)) };
		pools.fxObjectCreateNumber = 1;
		pools.BossEnemyFireBulletSpriteObject = Prefab("BossEnemyFireBulletSpriteObject", typeof(BossEnemyFireBulletSpriteObject));
		// The field BossEnemyFireBulletSpriteObject2 takes the prefab loaded at the path ending in
		// 1, which carries the script BossEnemyFireBulletSpriteObject1.
		pools.BossEnemyFireBulletSpriteObject2 = Prefab("BossEnemyFireBulletSpriteObject1", typeof(BossEnemyFireBulletSpriteObject1));
		pools.BossEnemyBulletSpriteObject = Prefab("BossEnemyBulletSpriteType1Object", typeof(BossEnemyBulletSpriteObject));
		pools.BossEnemyBulletSpriteObject2 = Prefab("BossEnemyBulletSpriteType2Object", typeof(BossEnemyBulletSpriteObject));
		pools.BossEnemyBulletSpriteObject3 = Prefab("BossEnemyBulletSpriteType3Object", typeof(BossEnemyBulletSpriteObject));
		pools.BossEnemyFireBulletSpriteObjectCreateNumber = pools.BossEnemyFireBulletSpriteObject2CreateNumber = pools.BossEnemyBulletSpriteObjectCreateNumber =
			pools.BossEnemyBulletSpriteObject2CreateNumber = pools.BossEnemyBulletSpriteObject3CreateNumber = 2;
	}

	// A pattern set prefab: the set's script and one child per pattern object (coins of each kind, a drop set's in turns of
	// gold, silver and bronze; random item boxes, fever items, traps of kind 0 on, enemies 1 and 2, holes, meteors).
	static GameObject PatternSet(string name, Type set, params Type[] objects)
	{
		GameObject g = Prefab(name, set);
		// Any PatternObject found under the prefab means an earlier call has already filled it, so
		// the set is returned as it is and no second row of children is added.
		if (g.transform.GetComponentsInChildren<PatternObject>().Length > 0) return g;
		for (int i = 0; i < objects.Length; i++)
		{
			// Each child is a prefab of its own, at a path made from the set name, the type name
			// and the index. For example, the third object of CoinSet0 is
			// CoinSet0/CoinPatternObject2.
			GameObject o = Prefab(name + "/" + objects[i].Name + i, objects[i], typeof(Collider));
			o.transform.parent = g.transform;
			// Children sit 0.5 apart along x, so in CoinSet0 the fifth coin (i = 4) is at x = 2.
			o.transform.localPosition = new Vector3(i * 0.5f, 0f, 0f);
			o.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
			PatternObject po = o.GetComponent<PatternObject>();
			// In an ordinary set the coin type is i + 1, so CoinSet0's five coins get types 1 to
			// 5. In a drop set it is i % 3 + 1, so a six-coin x2 set gets 1, 2, 3, 1, 2, 3.
			if (po is CoinBasePatternObject) ((CoinBasePatternObject)po)._coinObjectType = (CoinBasePatternObject.CoinObjectType)((set == typeof(DropCoinObjectSet) ? i % 3 : i) + 1);
			if (po is ItemPatternObejct) { po.patternObjectType = PatternObject.PatternObjectType.ITEM; ((ItemBasePatternObejct)po)._itemObjectType = ItemBasePatternObejct.ItemObjectType.RandomItemBox; }
			if (po is ItemFeverPatternObejct) { po.patternObjectType = PatternObject.PatternObjectType.F_ITEM; ((ItemBasePatternObejct)po)._itemObjectType = ItemBasePatternObejct.ItemObjectType.FeverItem1; }
			// The trap type is the child's index, so TrapSet0's two traps at indexes 0 and 1 get
			// types 0 and 1.
			if (po is TrapBasePatternObject) ((TrapBasePatternObject)po)._trapObjectType = (TrapBasePatternObject.TrapObjectType)i;
			if (po is EnemyBaseObject)
			{
				// Any EnemyBaseObject that is not an Enemy1Object is given the type of enemy 2.
				po.patternObjectType = PatternObject.PatternObjectType.ENEMY;
				((EnemyBaseObject)po)._enemyCharacterType = po is Enemy1Object ? EnemyBaseObject.EnemyCharacterType.EnemyCharacter_1 : EnemyBaseObject.EnemyCharacterType.EnemyCharacter_2;
			}
		}
		return g;
	}

	// A prefab as Resources.Load gives it, set up once: its pool name and scripts.
	static GameObject Prefab(string path, params Type[] scripts)
	{
		// The PoolObject on the loaded object marks it as already set up. Later loads of the same
		// path return it unchanged, and no scripts are added twice.
		GameObject g = (GameObject)Resources.Load(path);
		if (g.GetComponents<PoolObject>().Length > 0) return g;
		// The pool name is taken from the loaded object's own name, not from the path that was
		// passed in.
		g.AddComponent<PoolObject>().PrefabName = g.name;
		foreach (Type t in scripts) g.AddComponent(t);
		return g;
	}
}
