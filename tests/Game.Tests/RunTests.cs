// A run in MainGame / HardGame, played through GameManager as the scene table builds it, and the
// tutorial run's end in GameTutorial. Collisions are sent as the physics engine would send them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using SmoothMoves;
using UnityEngine;
using Xunit;

public class RunTests
{
	const string Id = "9001";

	public RunTests()
	{
		Environment.SetEnvironmentVariable("FB_USER_ID", Id);
		Environment.SetEnvironmentVariable("FB_USER_NAME", "Run Tester");
	}

	static T Find<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	// From the start: Splash -> MainTitle (signed in, or as a guest) -> the run in `scene`, playing.
	static GameManager Run(Harness h, bool signedIn = false, string scene = "MainGame", Action beforeRun = null)
	{
		PlayerPrefs.SetInt("GameIntro", 1);
		PlayerPrefs.SetInt("UserInfomation", 1);
		if (signedIn) StartTests.SignIn(h); else StartTests.Title(h);
		if (beforeRun != null) beforeRun();
		if (signedIn || scene != "MainGame")
		{
			PlayerPrefs.SetInt("isLoginMode", signedIn ? 1 : 0);
			Application.LoadLevel(scene);
		}
		else h.Tap("OnClickGuestLogin");
		h.Scene(scene);
		GameManager gm = Find<GameManager>();
		h.Until(() => gm.gameState == GameManager.GameState.Playing);
		Engine.Run(0.2f);
		return gm;
	}

	static MainCharacterBody Body { get { return Find<MainCharacterBody>(); } }

	// A hit that takes all the health (or a fall), the death slide to the ground and the end of its clip.
	static void Die(Harness h, bool hit = true)
	{
		MainCharacter mc = Find<MainCharacter>();
		if (hit) Body.OnDamageUpdate(100000f);
		h.Until(() => mc.characterState == MainCharacter.CharacterState.DeadGround && mc.transform.position.x > 0.2f);
		h.Until(() => Managers.Popup.popupRevive.gameObject.activeSelf);
	}

	// Dies, lets the revive go and waits for the result screen.
	static void GameOver(Harness h, GameManager gm)
	{
		Die(h);
		h.Tap("OnClickClose");
		h.Until(() => gm.resultUI.gameObject.activeSelf && gm.gameState == GameManager.GameState.GameOver, 30);
	}

	static string Label(string name) { return Engine.FindAll<UILabel>().Find(l => l.name == name).text; }

	static bool OnScreen(Component c) { return c != null && Camera.main.WorldToScreenPoint(c.transform.position).x < Screen.width; }

	// A bullet from the pool, fired by the fire button, strong enough to break what it hits.
	static Collider Shoot(Harness h, GameManager gm)
	{
		gm.gameObject.SendMessage("FireButtonDown");
		Engine.Frame();
		BulletObject b = Engine.FindAll<BulletObject>()[0];
		b.BulletDamage = 100000f;
		return b.GetComponent<Collider>();
	}

	// The coin set that a kill drops, flying out where the kill fell: the character collects its coins; returns what they paid.
	static int Collect(Harness h, GameManager gm, Action kill)
	{
		int coin = gm.Coin;
		List<DropCoinObjectSet> before = Engine.FindAll<DropCoinObjectSet>();
		kill();
		DropCoinObjectSet drop = null;
		h.Until(() => (drop = Engine.FindAll<DropCoinObjectSet>().Find(d => !before.Contains(d))) != null, 5);
		Engine.Run(0.2f);
		foreach (CoinPatternObject c in drop.GetComponentsInChildren<CoinPatternObject>()) c.gameObject.SendMessage("OnTriggerEnter", Body.GetComponent<Collider>());
		return gm.Coin - coin;
	}

	static JsonElement Stored(Harness h)
	{
		using (JsonDocument d = JsonDocument.Parse(File.ReadAllText(Path.Combine(h.Dir, "store.json"))))
			return JsonDocument.Parse(d.RootElement.GetProperty("Players").GetProperty(Id).GetProperty("UserData").GetString()).RootElement.Clone();
	}

	[Fact]
	public void GuestRunGoesTheDistanceDrainsHpAndEndsInTheResult()
	{
		using (var h = new Harness())
		{
			GameManager gm = Run(h);
			int distance = gm.Distance;
			float hp = gm.CharacterCurrentHealth;
			Engine.Run(2);
			Assert.True(gm.Distance >= distance + 10);
			Assert.True(gm.CharacterCurrentHealth < hp);
			GameOver(h, gm);
			h.Until(() => Label("resultTotalScoreLabel") == (gm.Distance * 50).ToString("#,#"), 10);
			Assert.Equal(gm.Distance.ToString("#,#") + "m", Label("resultDistanceLabel"));
		}
	}

	[Fact]
	public void HardGameScoresTheDistanceTwiceAsHigh()
	{
		using (var h = new Harness())
		{
			GameManager gm = Run(h, scene: "HardGame");
			GameOver(h, gm);
			h.Until(() => Label("resultTotalScoreLabel") == (gm.Distance * 100).ToString("#,#"), 10);
		}
	}

	[Fact]
	public void JumpAndFireWaitTheWeaponDelay()
	{
		using (var h = new Harness())
		{
			GameManager gm = Run(h, beforeRun: () => { Managers.Balance.GameManagerInfo.WeaponDelay = 1f; Managers.Balance.GameManagerInfo.BulletSpeed = 0.1f; });
			Shoot(h, gm);
			Assert.Single(Engine.FindAll<BulletObject>());
			Engine.Run(0.6f);
			gm.gameObject.SendMessage("FireButtonDown");
			Engine.Frame();
			Assert.Single(Engine.FindAll<BulletObject>());
			Engine.Run(0.5f);
			gm.gameObject.SendMessage("FireButtonDown");
			Engine.Frame();
			Assert.Equal(2, Engine.FindAll<BulletObject>().Count);

			MainCharacter mc = Find<MainCharacter>();
			gm.gameObject.SendMessage("JumpButtonDown");
			Engine.Frame();
			Assert.Equal(MainCharacter.CharacterState.Jump1, mc.characterState);
			gm.gameObject.SendMessage("JumpButtonDown");
			Assert.Equal(MainCharacter.CharacterState.Jump2, mc.characterState);
			// No ground under the stand-in's physics: the jump ends in a fall, and the fall in the revive offer.
			Die(h, false);
			Assert.Equal(GameManager.GameState.ReviveReady, gm.gameState);
		}
	}

	[Fact]
	public void CoinsOfEachKindPayAndItemsOfEachKindAct()
	{
		using (var h = new Harness())
		{
			GameManager gm = Run(h);
			h.Until(() => Engine.FindAll<CoinPatternObject>().Count >= 4, 20);
			Collider body = Body.GetComponent<Collider>();
			MainCharacter mc = Find<MainCharacter>();
			// The magnet item's field (the character's skill object 3, tagged FX_MAGNET) draws the gold coin: its magnet
			// coin flies to the character and pays when it touches it.
			Collider field = mc.skillList[2].AddComponent<Collider>();
			field.tag = "FX_MAGNET";
			Engine.FindAll<CoinPatternObject>()[0].gameObject.SendMessage("OnTriggerEnter", field);
			CoinMagnetSpriteObject drawn = Find<CoinMagnetSpriteObject>();
			Engine.Run(0.5f);
			Assert.True(drawn.transform.position == mc.transform.position);
			drawn.gameObject.SendMessage("OnTriggerEnter", body);
			Assert.Equal(3, gm.Coin);
			foreach (CoinPatternObject coin in Engine.FindAll<CoinPatternObject>())
				if (coin._coinObjectType != CoinBasePatternObject.CoinObjectType.UpgradeStone) coin.gameObject.SendMessage("OnTriggerEnter", body);
			Assert.Equal(3 + 2 + 1 + 10, gm.Coin);

			// The item box, touched: its item acts, its icon flies off and the box is gone.
			h.Until(() => Find<ItemPatternObejct>() != null, 20);
			ItemPatternObejct box = Find<ItemPatternObejct>();
			box.gameObject.SendMessage("OnTriggerEnter", body);
			Assert.Contains(true, mc.skillValue);
			Engine.Run(0.2f);
			Assert.False(box.gameObject.activeSelf);
			Assert.NotNull(Find<ItemIconSpriteObject>());

			for (int item = 1; item <= 3; item++) Body.OnItemUpdate(item);
			Assert.True(mc.skillValue[1] && mc.skillValue[2] && mc.skillValue[3]);
			Body.OnItemUpdate(4);
			Assert.Equal(MainCharacter.CharacterState.Booster, mc.characterState);
			gm.CharacterCurrentHealth = 10f;
			Body.OnItemUpdate(5);
			Assert.Equal(10f + Managers.Balance.GameManagerInfo.RecoveryHP_bossReward, gm.CharacterCurrentHealth);
		}
	}

	[Fact]
	public void GiantItemPickedDuringTheSixthCharactersCountdownTakesTheAbilitysTurn()
	{
		using (var h = new Harness())
		{
			// The sixth character's ability makes it a giant when its countdown runs out; a giant item picked while
			// the countdown runs stops it, the giant lasts the item's time alone and the countdown starts again after it.
			GameManager gm = Run(h, beforeRun: () => Managers.UserData.CharacterList = new[] { 1, 0, 0, 0, 0, 2, 0 });
			MainCharacter mc = Find<MainCharacter>();
			Engine.Run(1f);
			Body.OnItemUpdate(2);
			Assert.True(mc.skillValue[2]);
			Engine.Run(Managers.Balance.GameManagerInfo.ItemUseTime2PowerUp * (100 + Managers.UserData.CheckItemBuff(5)) / 100);
			Assert.False(mc.skillValue[2]);
			Engine.Run(0.2f);
			Assert.InRange(gm.characterSpecialAbilityUI.gaugeSprite.fillAmount, 0.001f, 0.1f);
		}
	}

	[Fact]
	public void HealthLuckyBoxTakesItsPercentOffTheHealthThatTheSummonerRaised()
	{
		using (var h = new Harness())
		{
			GameManager gm = Run(h, signedIn: true, beforeRun: () => { Managers.UserData.UserInfor.Summoner.HpPercent = 20; while (Managers.UserData.SetLuckyBox() != 4) { } });
			float health = Managers.UserData.CheckHealth(Managers.UserData.CurrentCharacter) * 1.2f * (100 - Managers.Balance.Balance.LuckBoxDataList[4].AbilityPercent) / 100;
			Assert.Equal(health, gm.CharacterMaxHealth, 3);
		}
	}

	[Fact]
	public void ThreeFeverItemsStartFeverAndEvent500EndsIt()
	{
		using (var h = new Harness())
		{
			GameManager gm = Run(h);
			for (int i = 0; i < 3; i++) Body.OnFeverUpdate(2);
			Assert.True(gm.IsFerverMode);
			Assert.Equal(1, gm.Fever2);
			h.Until(() => Find<FeverCharacter>() != null, 5);
			h.Until(() => !gm.IsFerverMode, 30);
			Assert.Null(Find<FeverCharacter>());
			Assert.True(Find<MainCharacter>().gameObject.activeSelf);
		}
	}

	[Fact]
	public void ShotTrapsAndEnemiesScoreWithComboAndTrapEffectsAreAllCleared()
	{
		using (var h = new Harness())
		{
			GameManager gm = Run(h);
			h.Until(() => Engine.FindAll<TrapExplosionPatternObject>().Count == 2 && Camera.main.WorldToScreenPoint(Engine.FindAll<TrapExplosionPatternObject>()[1].transform.position).x < Screen.width, 20);
			foreach (TrapExplosionPatternObject trap in Engine.FindAll<TrapExplosionPatternObject>())
			{
				trap.gameObject.SendMessage("OnTriggerEnter", Shoot(h, gm));
				Engine.Run(0.5f);
			}
			float[] trapScore = Managers.Balance.Score.TrapScore;
			Assert.Equal(trapScore[0] + trapScore[1] * (1 + Managers.Balance.GameManagerInfo.WeightTrapScore / 100f), gm.Score);
			Assert.Equal(2, gm.Combo);
			Assert.Equal(2, Engine.FindAll<SYScoreTextMesh>().Count);
			Find<GamePatternManager>().DestroyCurrentPatternObjects(0);
			Assert.Empty(Engine.FindAll<SYScoreTextMesh>());
			Assert.Empty(Engine.FindAll<RollingEffectObject>());

			// The set's enemies 1 and 2, then enemy 3, who comes in as the set leaves the screen; each kill drops a gold, a
			// silver and a bronze coin.
			float score = gm.Score, weight = Managers.Balance.GameManagerInfo.WeightEnemyScore / 100f;
			foreach (Func<Component> enemy in new Func<Component>[] { Find<Enemy1Object>, Find<Enemy2Object>, Find<Enemy3SpriteObject> })
			{
				h.Until(() => OnScreen(enemy()), 20);
				Assert.Equal(3 + 2 + 1, Collect(h, gm, () => enemy().gameObject.SendMessage("OnTriggerEnter", Shoot(h, gm))));
				Engine.Run(0.3f);
			}
			Assert.Null(Find<EnemyBaseObject>());
			Assert.Null(Find<Enemy3SpriteObject>());
			float[] enemyScore = Managers.Balance.Score.EnemyScore;
			Assert.Equal(score + enemyScore[0] * (1 + 2 * weight) + enemyScore[1] * (1 + 3 * weight) + enemyScore[2] * (1 + 4 * weight), gm.Score);
			Assert.Equal(5, gm.Combo);
		}
	}

	[Fact]
	public void EnemiesAndMeteorsHurtAndAHoleDropsTheCharacter()
	{
		using (var h = new Harness())
		{
			GameManager gm = Run(h);
			Collider body = Body.GetComponent<Collider>();
			h.Until(() => OnScreen(Find<Enemy1Object>()), 20);
			float hp = gm.CharacterCurrentHealth;
			Find<Enemy1Object>().gameObject.SendMessage("OnTriggerEnter", body);
			Assert.Equal(hp - Managers.Balance.Balance.TrapEnemyDataValue.EnemyDamage[0, 0], gm.CharacterCurrentHealth);

			// Enemy 2 fires as it comes near; its bullet, faster than the run, reaches the character and hurts.
			EnemyBulletSpriteObject bullet = null;
			h.Until(() => (bullet = Find<EnemyBulletSpriteObject>()) != null, 20);
			Transform enemy2 = Find<Enemy2Object>().transform;
			float gap = enemy2.position.x - bullet.transform.position.x;
			h.Until(() => bullet.transform.position.x <= body.transform.position.x, 10);
			Assert.True(enemy2.position.x - bullet.transform.position.x > gap);
			hp = gm.CharacterCurrentHealth;
			bullet.gameObject.SendMessage("OnTriggerEnter", body);
			Assert.True(bullet.initAttackDamage > 0);
			Assert.Equal(hp - bullet.initAttackDamage, gm.CharacterCurrentHealth);

			// The meteor set's meteor is launched as it comes onto the screen.
			h.Until(() => Find<MeteorBulletObject>() != null, 20);
			hp = gm.CharacterCurrentHealth;
			Find<MeteorBulletObject>().gameObject.SendMessage("OnTriggerEnter", body);
			Assert.Equal(hp - gm.CharacterMaxHealth * Managers.Balance.GameManagerInfo.MeteorDamagePercent / 100f, gm.CharacterCurrentHealth);

			MainCharacter mc = Find<MainCharacter>();
			Assert.Equal(MainCharacter.CharacterState.Run, mc.characterState);
			Find<HolePatternObject>().gameObject.SendMessage("OnTriggerStay", body);
			Assert.Equal(MainCharacter.CharacterState.Drop, mc.characterState);
			h.Until(() => Managers.Popup.popupRevive.gameObject.activeSelf, 10);
			Assert.Equal(GameManager.GameState.ReviveReady, gm.gameState);
		}
	}

	[Fact]
	public void BossShotDownPays400AndDropsCoinsTwiceWithTheDoubleCoinBooster()
	{
		using (var h = new Harness())
		{
			foreach (int booster in new[] { 0, 1 })
			{
				GameManager gm = Run(h, beforeRun: () => Managers.UserData.CurrentShopItem = new[] { booster, 0, 0, 0, 0, 0 });
				h.Until(() => gm.gameState == GameManager.GameState.BossTime, 60);
				Boss1EnemyObject boss = Find<Boss1EnemyObject>();
				BoneAnimation bones = boss.GetComponentInChildren<BoneAnimation>();
				h.Until(() => bones.IsPlaying("IdleAction") && Camera.main.WorldToScreenPoint(boss.transform.position).x < Screen.width, 20);
				Engine.Run(3);
				// Its coin set (a gold, a silver and a bronze coin; twice that with the booster) flies out where it fell.
				int paid = Collect(h, gm, () => bones.RaiseColliderTrigger(new ColliderTriggerEvent { triggerType = ColliderTriggerEvent.TRIGGER_TYPE.Enter, otherCollider = Shoot(h, gm) }));
				Assert.Equal(1, gm.KillBoss1);
				Assert.Equal(GameManager.GameState.Playing, gm.gameState);
				Assert.Equal(Managers.Balance.Score.BossScore[0], gm.Score);
				Assert.Equal((3 + 2 + 1) * (1 + booster), paid);
				Engine.Reset();
			}
		}
	}

	[Fact]
	public void RevivePaidWithJewelsAndAFailedSaveKeepsTheUserData()
	{
		using (var h = new Harness())
		{
			GameManager gm = Run(h, signedIn: true);
			Managers.UserData.Jewel = 30;
			int[] price = Managers.Balance.GameManagerInfo.RevivePriceJewelList;
			Die(h);
			h.Tap("OnClickOK");
			h.Until(() => gm.gameState == GameManager.GameState.Playing, 30);
			Assert.True(Find<DistanceManager>().Speed < gm.gameSpeed);
			Assert.Equal(30 - price[0], Managers.UserData.Jewel);
			Assert.Equal(30 - price[0], Stored(h).GetProperty("Jewel").GetInt32());

			Engine.Run(3);
			h.Server.Dispose();
			Die(h);
			h.Tap("OnClickOK");
			h.Until(() => Managers.Popup.popupCommonOkCancel.gameObject.activeSelf, 30);
			Assert.Equal(30 - price[0] - price[1], Managers.UserData.Jewel);
			h.Tap("PopupCommonOkCancel.OnClickClose");   // the revive not saved: cancelled, the jewels given back
			Assert.False(Managers.Popup.popupCommonOkCancel.gameObject.activeSelf);
			Assert.Equal(30 - price[0], Managers.UserData.Jewel);
			h.Until(() => gm.resultUI.gameObject.activeSelf, 30);
		}
	}

	[Fact]
	public void ShieldBoosterGoneAfterAReviveLetsAShieldItemPutUpAShield()
	{
		using (var h = new Harness())
		{
			// The shield booster is up from the start; the health runs out with no hit, and the revive ends with no shield.
			GameManager gm = Run(h, signedIn: true, beforeRun: () => Managers.UserData.CurrentShopItem = new[] { 0, 0, 0, 1, 0, 0 });
			MainCharacter mc = Find<MainCharacter>();
			Assert.True(mc.skillValue[1]);
			Managers.UserData.Jewel = 30;
			gm.CharacterCurrentHealth = 0.1f;
			Die(h, hit: false);
			h.Tap("OnClickOK");
			h.Until(() => gm.gameState == GameManager.GameState.Playing, 30);
			Assert.False(mc.skillValue[1]);
			Body.OnItemUpdate(1);
			Assert.True(mc.skillValue[1]);
		}
	}

	// A signed-in run to its end: the result saved (mode SaveUserDataGameResult), then the rankings updated.
	static GameManager SignedInGameOver(Harness h)
	{
		GameManager gm = Run(h, signedIn: true);
		Engine.Run(1);
		GameOver(h, gm);
		h.Until(() => Managers.UserData.BestRecord > 0 && !Managers.Popup.popupLoading.gameObject.activeSelf, 30);
		return gm;
	}

	[Fact]
	public void SignedInGameOverSavesTheResultAndUpdatesTheRanking()
	{
		using (var h = new Harness())
		{
			GameManager gm = SignedInGameOver(h);
			float total = gm.Distance * 50 + gm.Coin * 20 + gm.Score;
			Assert.Equal(total, Managers.UserData.BestRecord);
			Assert.Equal(total, Stored(h).GetProperty("BestRecord").GetSingle());
			using (JsonDocument d = JsonDocument.Parse(File.ReadAllText(Path.Combine(h.Dir, "store.json"))))
				Assert.Equal(total, d.RootElement.GetProperty("Scores").GetProperty(Id).GetProperty("best_score").GetSingle());
		}
	}

	[Fact]
	public void NewRecordGiftIsPickedAndSaved()
	{
		using (var h = new Harness())
		{
			SignedInGameOver(h);
			h.Until(() => Find<BestScoreManager>() != null, 10);
			BestScoreManager best = Find<BestScoreManager>();
			JsonElement before = Stored(h);
			h.Tap("OnClickGiftBox");
			h.Until(() => best.giftText.text.StartsWith("X "), 10);   // shown once the save is through
			string[] item = best.giftImage.spriteName.Split('_');      // item_{type}_{index}
			int type = int.Parse(item[1]), index = int.Parse(item[2]);
			int amount = int.Parse(best.giftText.text.Substring(2), System.Globalization.NumberStyles.AllowThousands);
			Assert.Equal(LobbyRewardTests.Held(before, type, index) + amount, LobbyRewardTests.Held(Stored(h), type, index));
		}
	}

	[Fact]
	public void BragToTheOvertakenFriendIsSent()
	{
		using (var h = new Harness(false))
		{
			// The friend (9002) is first of the two before the run; the new record overtakes them.
			LobbyTests.Store(h, new System.Text.Json.Nodes.JsonObject(), (Id, "Run Tester", 1), ("9002", "Ann", 2));
			Environment.SetEnvironmentVariable("FB_FRIENDS", "9002");
			SignedInGameOver(h);
			Engine.Run(2);   // the friends' ranking read again
			h.Tap("OnClickResultBoastButton");
			BoastChangeManager boast = Find<BoastChangeManager>();
			Assert.Equal(new[] { "Run Tester", Managers.UserData.BestRecord.ToString("#,#"), "2st" },
				new[] { boast.lblMyName.text, boast.lblMyScore.text, boast.imgMyRankBg.spriteName });   // my rank before the run
			Assert.Equal(new[] { "Ann", "2", "1st" }, new[] { boast.lblFriendName.text, boast.lblFriendScore.text, boast.imgFriendRankBg.spriteName });
			h.Tap("OnClickSendBoast");
			h.Tap("OnClickOK");
			h.Until(() => !boast.gameObject.activeSelf && !Managers.Popup.popupLoading.gameObject.activeSelf, 10);
			Assert.Equal("9002", KakaoManager.sendMessageUserId);
		}
	}

	[Fact]
	public void TutorialRunEndsInTheLobbyWithTheTutorialDone()
	{
		using (var h = new Harness())
		{
			GameManager gm = Run(h, scene: "GameTutorial");
			h.Until(() => Engine.FindAll<TutorialCheckpointPatternObject>().Count > 0, 20);
			Engine.FindAll<TutorialCheckpointPatternObject>()[0].gameObject.SendMessage("OnTriggerEnter", Body.GetComponent<Collider>());
			Assert.True(gm.tutorialUI.activeSelf);
			Engine.Run(4);
			Assert.NotNull(Find<TutorialFunction>());
			h.Tap("OnClickTutorialComplete");
			Assert.Equal(1, PlayerPrefs.GetInt("GameUITutorial", 0));
			h.Scene("Ranking");
		}
	}
}
