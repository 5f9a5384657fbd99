// The lobby's prize draw, summons, invites, gift inbox, options, attendance, rewards, notices.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class LobbyRewardTests
{
	const string Id = "7001";

	public LobbyRewardTests()
	{
		Environment.SetEnvironmentVariable("FB_USER_ID", Id);
		Environment.SetEnvironmentVariable("FB_USER_NAME", "Lobby Tester");
		Environment.SetEnvironmentVariable("FB_FRIENDS", null);
	}

	// From the start as a signed-in player: Splash -> MainTitle -> Facebook sign-in -> play -> the lobby, loaded.
	static RankingManager Lobby(Harness h)
	{
		PlayerPrefs.SetInt("GameIntro", 1);
		PlayerPrefs.SetInt("UserInfomation", 1);
		StartTests.SignIn(h);
		h.Tap("OnClickGoRanking");
		h.Scene("Ranking");
		RankingManager rm = Engine.FindAll<RankingManager>()[0];
		h.Until(() => !rm.receiveManager.gameObject.activeSelf);
		Engine.Run(1);
		return rm;
	}

	// What the server stand-in stored for the player: the saved user data (empty before the first save).
	static JsonElement Stored(Harness h)
	{
		string path = Path.Combine(h.Dir, "store.json");
		using (JsonDocument d = JsonDocument.Parse(File.Exists(path) ? File.ReadAllText(path) : "{\"Players\":{}}"))
		{
			JsonElement p, u;
			bool saved = d.RootElement.GetProperty("Players").TryGetProperty(Id, out p) && p.TryGetProperty("UserData", out u) && u.ValueKind == JsonValueKind.String;
			return JsonDocument.Parse(saved ? p.GetProperty("UserData").GetString() : "{}").RootElement.Clone();
		}
	}

	static int Num(JsonElement u, string key) { JsonElement v; return u.TryGetProperty(key, out v) ? v.GetInt32() : -1; }

	static readonly string[] Kept = { "Coin", "Jewel", "UpgradeStone" };
	static readonly string[] Items = { "DoubleGold", "DoubleScore", "IncreaseHealth", "Shield", "StartBooster", "LastBooster" };

	// How much of a prize (type, index as the balance tables name it) the saved user data holds.
	internal static int Held(JsonElement u, int type, int index)
	{
		if (type == 0) return u.GetProperty(Kept[index]).GetInt32();
		if (type == 3) return u.GetProperty("ShopItem").GetProperty(Items[index]).GetInt32();
		return u.GetProperty("Ticket").GetInt32();
	}

	// A draw (or a "more" draw) paid with `price` of `paid`: while the clip pickAnimation mixes the boxes the buttons are
	// hidden, then the boxes open to a touch; box `box` is opened as the player would, the clip pickAnimationTouch opens
	// it: the prize that its sprite and label show is what the server stand-in keeps.
	static void Draw(Harness h, PickUI pick, string tap, string paid, int price, int box)
	{
		int had = paid == "Ticket" ? Managers.UserData.Ticket : Managers.UserData.Jewel;
		h.Tap(tap);
		h.Until(() => pick.mainPanel.activeSelf && !pick.buttonSet.activeSelf);
		Assert.Equal(had - price, Stored(h).GetProperty(paid).GetInt32());
		h.Until(() => !pick.animation.isPlaying);
		Assert.True(pick.boxList.All(b => b.isEnabled) && pick.localization_touchBoxLabel.gameObject.activeSelf);
		JsonElement before = Stored(h);
		h.Tap("OnClickBoxButton" + (box + 1));
		string[] sprite = pick.itemSpriteList[box].spriteName.Split('_');
		int type = int.Parse(sprite[1]), index = int.Parse(sprite[2]);
		int count = int.Parse(pick.itemLabelList[box].text.Split("x ")[1].Replace(",", ""));
		h.Until(() => Held(Stored(h), type, index) == Held(before, type, index) + count && !Managers.Popup.popupLoading.activeSelf);   // the answer is in
		Assert.True(pick.buttonSet.activeSelf);
	}

	[Fact]
	public void PickWithTicketsOrJewelsSavesTheOpenedPrize()
	{
		using (var h = new Harness())
		{
			RankingManager rm = Lobby(h);
			h.Tap("OnClickPick");
			PickUI pick = rm.pickUI;
			Assert.True(pick.introPanel.activeSelf);
			h.Tap("OnClickNormalPick");   // no ticket yet
			Assert.True(Managers.Popup.popupCommonOk.gameObject.activeSelf);
			Assert.False(pick.mainPanel.activeSelf);
			Managers.Popup.popupCommonOk.gameObject.SetActive(false);

			Managers.UserData.Ticket = 1;
			Draw(h, pick, "OnClickNormalPick", "Ticket", 1, 1);
			h.Tap("OnClickPickMainClose");
			Draw(h, pick, "OnClickPremiumPick", "Jewel", 10, 0);
			Managers.UserData.Jewel += 5;
			Draw(h, pick, "OnClickMorePick", "Jewel", 5, 2);
		}
	}

	static int At(JsonElement u, string list, int i) { return u.GetProperty(list)[i].GetInt32(); }

	// The player picks `n` friends in the request dialog; the invite is counted and tier `tier` rewarded, saved.
	static JsonElement Invite(Harness h, int from, int n, int tier)
	{
		Environment.SetEnvironmentVariable("FB_INVITE_TO", string.Join(",", Enumerable.Range(from, n)));
		h.Tap("OnClickInviteFriends");
		h.Until(() => Num(Stored(h), "InviteNumber") == from + n);
		h.Until(() => At(Stored(h), "RewardPresentList", tier) == 1 && !Managers.Popup.popupLoading.activeSelf);
		return Stored(h);
	}

	[Fact]
	public void InvitesAddTicketsAndEachTiersReward()
	{
		using (var h = new Harness())
		{
			Lobby(h);
			Managers.UserData.SetOpenWeapon(3);   // tier 2's weapon is owned: its jewels instead
			h.Tap("OnClickInvite");
			Managers.UserData.SetRewardItem(0, 2, 1);   // a stone won since the invite screen woke
			int coin = Managers.UserData.Coin, jewel = Managers.UserData.Jewel, stone = Managers.UserData.UpgradeStone;
			JsonElement u = Invite(h, 0, 5, 0);
			Assert.Equal(new[] { coin + 5000, stone + 2, 5 }, new[] { u.GetProperty("Coin").GetInt32(), u.GetProperty("UpgradeStone").GetInt32(), u.GetProperty("Ticket").GetInt32() });
			u = Invite(h, 5, 5, 1);
			Assert.Equal(jewel + 30, u.GetProperty("Jewel").GetInt32());
			Assert.Equal(0, At(u, "CharacterList", 4));
			u = Invite(h, 10, 10, 2);
			Assert.Equal(1, At(u, "CharacterList", 4));
			Assert.Equal(new[] { jewel + 30, 20 }, new[] { u.GetProperty("Jewel").GetInt32(), u.GetProperty("Ticket").GetInt32() });
		}
	}

	// Gifts waiting in the server stand-in's store for the player, put there before the server starts.
	static void Gifts(Harness h, params int[][] items)
	{
		h.Server.Dispose();
		var store = new GameServer.Store();
		GameServer.Player p = store.Get(Id, true);
		double now = (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds;
		foreach (int[] i in items)
			p.Messages.Add(new GameServer.Message { msg_seq = p.NextSeq++, userkey = 99, expire = now + 86400, is_new = true,
				item_type = i[0], item_index = i[1], item_count = i[2], msg_img = "1", msg_title = "Gift", msg_body = "For you" });
		store.Save(Path.Combine(h.Dir, "store.json"));
		h.StartServer();
	}

	static int Waiting(Harness h)
	{
		using (JsonDocument d = JsonDocument.Parse(File.ReadAllText(Path.Combine(h.Dir, "store.json"))))
			return d.RootElement.GetProperty("Players").GetProperty(Id).GetProperty("Messages").GetArrayLength();
	}

	[Fact]
	public void InboxListsGiftsAndAcceptsOneThenAll()
	{
		using (var h = new Harness())
		{
			Gifts(h, new[] { 0, 0, 100 }, new[] { 0, 1, 5 }, new[] { 5, 0, 2 });
			RankingManager rm = Lobby(h);
			int coin = Managers.UserData.Coin, jewel = Managers.UserData.Jewel;
			h.Tap("OnClickReceive");
			h.Until(() => Engine.FindAll<ReceiveListData>().Count == 3);
			ReceiveListData first = Engine.FindAll<ReceiveListData>().First(r => r.Item_count == 100);
			Assert.Equal("For you", first.txtMessageBody.text);
			LobbyTests.Press(first, "OnClickReceiveMessage");
			h.Until(() => Num(Stored(h), "Coin") == coin + 100);
			Assert.Equal(2, Waiting(h));
			h.Until(() => Engine.FindAll<ReceiveListData>().Count == 2);
			h.Tap("OnClickReceiveAllMessages");
			h.Until(() => Num(Stored(h), "Ticket") == 2);
			Assert.Equal(new[] { coin + 100, jewel + 5, 0 }, new[] { Num(Stored(h), "Coin"), Num(Stored(h), "Jewel"), Waiting(h) });
			h.Until(() => !rm.receiveManager.allReceiveButton.isEnabled);
			Assert.Empty(Engine.FindAll<ReceiveListData>());
		}
	}

	[Fact]
	public void OptionsKeepSoundAndVibrationSwitchesInPlayerPrefs()
	{
		using (var h = new Harness())
		{
			RankingManager rm = Lobby(h);
			OptionManager o = rm.optionUI;
			h.Tap("OnClickOption");
			Assert.True(o.bgmCheckbox.isChecked && o.fxCheckbox.isChecked && o.vibrationCheckbox.isChecked);
			foreach (string tap in new[] { "OnClickBGMChecked", "OnClickFxChecked", "OnClickVibrationChecked" }) h.Tap(tap);
			Assert.False(o.bgmCheckbox.isChecked || o.fxCheckbox.isChecked || o.vibrationCheckbox.isChecked);
			Assert.DoesNotContain(Managers.Audio.gameObject.GetComponents<AudioSource>(), s => s.isPlaying);
			PlayerPrefs.Reload();
			Assert.Equal(new[] { 0, 0, 0 }, new[] { PlayerPrefs.GetInt("GameBGM", 1), PlayerPrefs.GetInt("GameFX", 1), PlayerPrefs.GetInt("Vibration", 1) });

			LobbyTests.Press(o, "OnClickClose");
			h.Tap("OnClickOption");
			Assert.False(o.bgmCheckbox.isChecked || o.fxCheckbox.isChecked || o.vibrationCheckbox.isChecked);
			h.Tap("OnClickBGMChecked");
			Assert.True(o.bgmCheckbox.isChecked);
			Assert.Equal(1, PlayerPrefs.GetInt("GameBGM", 0));
			Assert.Contains(Managers.Audio.gameObject.GetComponents<AudioSource>(), s => s.isPlaying && s.loop);
		}
	}

	// The app started again.
	static RankingManager Restart(Harness h) { Engine.Reset(); return Lobby(h); }

	// A returning player: the first visit closes the lobby tutorial (the game tutorial played), the next one saves
	// the 1000-coin tutorial reward, the player's first save.
	static int Returning(Harness h)
	{
		PlayerPrefs.SetInt("GameUITutorial", 1);
		Lobby(h);
		Assert.Equal(1, h.Tap("OnClickCloseTutorial"));
		Assert.Equal(-1, Num(Stored(h), "Coin"));
		int coin = Managers.UserData.Coin;
		Restart(h);
		h.Until(() => Num(Stored(h), "Coin") == coin + 1000);
		Assert.True(Stored(h).GetProperty("TutorialRewarded_flag").GetBoolean());
		return coin + 1000;
	}

	[Fact]
	public void AttendanceRewardsTheDayOnce()
	{
		using (var h = new Harness())
		{
			int coin = Returning(h);
			Restart(h);
			h.Until(() => Num(Stored(h), "Coin") == coin + 1000);   // day 1: 1000 coins
			Restart(h);
			Engine.Run(2);
			Assert.Equal(coin + 1000, Managers.UserData.Coin);
			Assert.Equal(coin + 1000, Num(Stored(h), "Coin"));
		}
	}

	// The server stand-in changes the player's saved data (as the server grants daily and special rewards).
	static void Grant(Harness h, Action<JsonObject> change)
	{
		h.Server.Dispose();
		string path = Path.Combine(h.Dir, "store.json");
		JsonNode store = JsonNode.Parse(File.ReadAllText(path));
		JsonNode p = store["Players"][Id];
		JsonObject u = JsonNode.Parse((string)p["UserData"]).AsObject();
		change(u);
		p["UserData"] = u.ToJsonString();
		File.WriteAllText(path, store.ToJsonString());
		h.StartServer();
	}

	// The reward popup open with `text`; the player taps OK.
	static void Ok(Harness h, string text)
	{
		PopupReward reward = Managers.Popup.popupReward;
		h.Until(() => reward.gameObject.activeSelf && reward.contentsLabel.text == text);
		LobbyTests.Press(reward, "OnClickOK");
	}

	[Fact]
	public void TutorialRewardIsSavedOnceAndDailyThenSpecialRewardsShowInTurn()
	{
		using (var h = new Harness())
		{
			int coin = Returning(h);
			Ok(h, Managers.Language.GetTextValue("Ranking.tutorialReward"));
			Assert.False(Managers.Popup.popupReward.gameObject.activeSelf);

			Grant(h, u => { u["DailyReward_flag"] = true; u["DailyRewardMessage"] = "Daily 500 coins"; u["SpecialReward_flag"] = true;
				u["SpecialRewardMessageList"] = new JsonArray("Special 1", "Special 2"); });
			Engine.Reset();
			PlayerPrefs.SetInt("GameIntro", 1);
			h.Load("Splash");
			h.Scene("MainTitle");   // signed in before: the title signs in by itself
			foreach (string text in new[] { "Daily 500 coins", "Special 1", "Special 2" }) Ok(h, text);
			Assert.False(Managers.Popup.popupReward.gameObject.activeSelf);
			h.Until(() => !Managers.Popup.popupLoading.activeSelf);   // the attendance save is through
			h.Tap("OnClickGoRanking");
			h.Scene("Ranking");
			Engine.Run(3);
			Assert.False(Managers.Popup.popupReward.gameObject.activeSelf);
			Assert.Equal(coin + 1000, Num(Stored(h), "Coin"));   // the day's attendance, no second tutorial reward
		}
	}

	[Fact]
	public void RewardWhoseSaveFailsLeavesTheNextSaveToStartTheRun()
	{
		using (var h = new Harness())
		{
			Returning(h);
			h.Server.Dispose();   // the save after the reward popup's OK fails
			Ok(h, Managers.Language.GetTextValue("Ranking.tutorialReward"));
			h.Until(() => !Managers.Popup.popupLoading.activeSelf);
			h.StartServer();
			h.Tap("OnClickGameReady");
			Engine.Run(1);
			LobbyTests.Press(Engine.FindAll<RankingManager>()[0].rankingItemShopManager, "OnClickGameStart");
			h.Until(() => Managers.Popup.popupBoxOpen.gameObject.activeSelf, 10);
		}
	}

	// Signs in; of the full-image notices that the server serves, the player closes the plain one (shown first) and taps
	// the event notice's link (event 2: 1,000 coins, data/events.json); returns the coins held before the tap.
	static int TapEventLink(Harness h)
	{
		Engine.Reset();
		PlayerPrefs.SetInt("GameIntro", 1);
		PlayerPrefs.SetInt("UserInfomation", 1);
		StartTests.SignIn(h);
		PopupNoticeFullImage notice = Managers.Popup.popupFullNotice;
		h.Until(() => notice.gameObject.activeSelf && !Managers.Popup.popupLoading.activeSelf);
		if (notice.noticeType == PopupNoticeFullImage.NoticeType.Notice) LobbyTests.Press(notice, "OnClickClose");   // unless the guest's title showed it
		h.Until(() => notice.noticeType == PopupNoticeFullImage.NoticeType.EventNotice && !Managers.Popup.popupLoading.activeSelf);
		int coin = Managers.UserData.Coin;
		LobbyTests.Press(notice, "OnClickBanner");
		h.Until(() => notice.noticeType == PopupNoticeFullImage.NoticeType.Cross && !Managers.Popup.popupLoading.activeSelf);
		return coin;
	}

	[Fact]
	public void NoticeEventLinkIsRewardedOnce()
	{
		using (var h = new Harness())
		{
			int coin = TapEventLink(h);
			Assert.Equal(coin + 1000, Managers.UserData.Coin);
			Assert.Equal(coin + 1000, Num(Stored(h), "Coin"));
			Assert.True(Managers.Popup.popupReward.gameObject.activeSelf);
			Assert.Equal("Event reward: 1,000 coins", Managers.Popup.popupReward.contentsLabel.text);
			// Its OK, then the cross notice closed: the full notice closes and the title shows the image notice.
			Ok(h, "Event reward: 1,000 coins");
			LobbyTests.Press(Managers.Popup.popupFullNotice, "OnClickClose");
			Assert.False(Managers.Popup.popupFullNotice.gameObject.activeSelf);
			Assert.True(Managers.Popup.popupNotice.gameObject.activeSelf);

			coin = TapEventLink(h);   // ALREADY_REWARDED: the link opens, nothing more
			Assert.Equal(coin, Num(Stored(h), "Coin"));
			Assert.Equal(coin, Managers.UserData.Coin);
		}
	}

	// A summon as the player taps it; the new or repeated summoner's popup opens once the save is through.
	static int Summon(Harness h, SummonManager s, string tap)
	{
		s.summonPopup.gameObject.SetActive(false);
		h.Tap(tap);
		h.Until(() => s.summonPopup.gameObject.activeSelf);
		int i = Array.IndexOf(Managers.Language.GetTextValue("Summoner.Name").Split('|'), s.summonPopup.lblSummonName.text);
		Assert.True(At(Stored(h), "SummonList", i) > 0);
		return i;
	}

	[Fact]
	public void NormalAndPremiumSummonsAreSavedAndOneIsEquipped()
	{
		using (var h = new Harness())
		{
			Lobby(h);
			Managers.UserData.Coin = 5000;   // a normal summon's price; a premium one costs the 10 jewels a new player has
			h.Tap("OnClickSummonerChange");
			SummonManager s = Engine.FindAll<SummonManager>()[0];
			int first = Summon(h, s, "OnClickNormalSummon");
			Assert.Equal(0, Num(Stored(h), "Coin"));
			LobbyTests.Press(s.summonPopup, "OnClickOk");   // equip it
			h.Until(() => At(Stored(h), "SummonList", first) == 2 && !Managers.Popup.popupLoading.activeSelf);
			Assert.Equal(first, Stored(h).GetProperty("Summoner").GetProperty("Index").GetInt32());
			int second = Summon(h, s, "OnClickPremiumSummon");
			Assert.Equal(second == first ? 5 : 0, Num(Stored(h), "Jewel"));

			Grant(h, u => u["SummonList"][25] = 1);   // the prime summoner, owned
			Restart(h);
			Assert.Equal(1, Managers.UserData.UserInfor.SummonList[25]);
		}
	}
}
