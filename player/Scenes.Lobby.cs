// The scene table's lobby scenes (Ranking and the additive Shop, Character_ui, weapon_ui, Summon, Ranking_UI_Tutorial):
// the parts the code reaches by field, with the lengths it indexes by data and the values it reads and never sets.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void LobbyScenes()
	{
		Engine.RegisterScene("Ranking", Ranking);
		Engine.RegisterScene("Shop", Shop);
		Engine.RegisterScene("Character_ui", CharacterUI);
		Engine.RegisterScene("weapon_ui", WeaponUI);
		Engine.RegisterScene("Summon", SummonUI);
		Engine.RegisterScene("Ranking_UI_Tutorial", () => Root("Ranking_UI_Tutorial", typeof(RankingUITutorialManager)));
	}

	static void Ranking()
	{
		GameObject ui = Root("Ranking_UI", typeof(RankingManager));
		RankingManager rm = ui.GetComponent<RankingManager>();
		Arr(rm, "charAniList", Constants.MAX_CHARACTER_NUMBER, typeof(SmoothMoves.BoneAnimation), typeof(Animation));
		Component list = Part(rm, "rankingListManager", true);
		list.gameObject.AddComponent<WebViewForGameHub>(); // the lobby's hub sign-in page
		Prefab(list, "android_rankData", typeof(RankingListData)); // the rows that the lists clone
		Prefab(list, "android_rankWorldData", typeof(RankingListDataWorld));
		RankingItemShopManager shop = (RankingItemShopManager)Part(rm, "rankingItemShopManager", false, PopupDelegate.type.RankingShopItemUI);
		foreach (string f in new[] { "itemNameLabelList", "itemSelectBgList", "badgeList", "badgeLabelList" }) Arr(shop, f, 6);
		Part(rm, "shopMainManager", false); // lies in scene Shop: found there by name once it is loaded; never woken here
		// The item shop opens and closes by two tweens each (group 0 opens, 1 closes), each handing on to the next step.
		Tween(Part(rm, "RankingPanel", true), ui, "OpenItempShop2", "CloseItempShop3");
		Tween(Part(rm, "ItemShopPanel", true), ui, "OpenItempShop3", "CloseItempShop2");
		RankingExtras(ui);
	}

	static void Shop()
	{
		ShopMainManager shop = Root("Shop_UI", typeof(ShopMainManager), typeof(TnkManager)).GetComponent<ShopMainManager>();
		shop.popupType = PopupDelegate.type.ShopUI;
		Arr(shop, "tap3TopButtonSelectedList", 4);
		Arr(shop, "tap3TopButtonList", 4);
		GameObject[] roots = (GameObject[])Arr(shop, "shopRootList", 4);
		roots[0].AddComponent<ShopJewelManager>();
		roots[1].AddComponent<ShopCoinManager>();
		roots[2].AddComponent<ShopBoxManager>();
		Arr(shop, "localization_onoffTabLabelList", 12);
		foreach (string f in new[] { "localization_JewelBonusLabelList", "localization_CoinBonusLabelList", "localization_coinLabelList", "localization_JewelLabelList",
			"jewelBaseLabelList", "jewelBonusLabelList", "jewelPriceLabelList", "coinBaseLabelList", "coinBonusLabelList", "coinPriceLabelList" })
			Arr(shop, f, 6);
	}

	static void CharacterUI()
	{
		Root("CharacterCardUI");
		CharacterChangeUiManager ch = Root("CharacterChangeUI", typeof(CharacterChangeUiManager)).GetComponent<CharacterChangeUiManager>();
		ch.popupType = PopupDelegate.type.CharacterUI;
		int n = Constants.MAX_CHARACTER_NUMBER;
		Arr(ch, "characterBoneAniList", n, typeof(SmoothMoves.BoneAnimation), typeof(Animation));
		foreach (string f in new[] { "cardList", "card_bgList", "selected_bgList", "characterLevelLabelList", "lockList", "levelUpButtonList",
			"characterHealthLabelList", "characterItemBuffLabelList", "localization_characterNameList", "localization_levelupLabelList", "localization_specialAbilityLabelList" })
			Arr(ch, f, n);
		Buttons(ch, 4); // by Constants.CHARACTER_BUTTON
	}

	static void WeaponUI()
	{
		WeaponChangeUiManager w = Root("WeaponChangeUI", typeof(WeaponChangeUiManager)).GetComponent<WeaponChangeUiManager>();
		w.popupType = PopupDelegate.type.WeaponUI;
		foreach (string f in new[] { "cardList", "card_bgList", "selected_bgList", "lockList", "weaponLevelLabelList", "weaponDamageLabelList", "upgradeButtonList",
			"weaponSpriteList", "localization_weaponNameList", "localization_upgradeLabelList", "localization_weaponInfoList", "localization_specialAbilityLabelList" })
			Arr(w, f, Constants.MAX_WEAPON_NUMBER);
		Buttons(w, 4); // selected-not, selected, coin price, jewel price
	}

	static void SummonUI()
	{
		SummonManager s = Root("SummonUI", typeof(SummonManager)).GetComponent<SummonManager>();
		s.popupType = PopupDelegate.type.SommonUI;
		Arr(s, "summonerContentsList", Constants.MAX_SUMMON_NUMBER, typeof(SummonController));
		Arr(s, "summonerPageForContents", 3);
		Arr(s, "priceLabelList", 2);
		SummonPopupParts(s);
	}

	// A child of `owner` set into its field `field`, carrying the field's type (a popup with its popupType).
	static Component Part(Component owner, string field, bool active, PopupDelegate.type popupType = PopupDelegate.type.None)
	{
		Component c = Child(owner, field, popupType);
		c.gameObject.SetActive(active);
		return c;
	}

	// `n` children of `owner` set into its array field `field` (the arrays the code indexes by data), each carrying
	// the element type and `with`.
	static Array Arr(Component owner, string field, int n, params Type[] with)
	{
		System.Reflection.FieldInfo f = owner.GetType().GetField(field);
		Type et = f.FieldType.GetElementType();
		Array a = Array.CreateInstance(et, n);
		for (int i = 0; i < n; i++)
		{
			GameObject go = new GameObject(field + i);
			go.transform.parent = owner.transform;
			foreach (Type t in with) go.AddComponent(t);
			a.SetValue(et == typeof(GameObject) ? (object)go : go.GetComponent(et) ?? go.AddComponent(et), i);
		}
		f.SetValue(owner, a);
		return a;
	}

	// The card buttons that the screen clones (prefabs): a price label, and the message that the screen aims at itself.
	static void Buttons(Component owner, int n)
	{
		GameObject prefabs = Prefabs(owner);
		foreach (GameObject b in (GameObject[])Arr(owner, "ButtonList", n, typeof(SYButton), typeof(UIButtonMessage))) b.transform.parent = prefabs.transform;
	}

	// A prefab that `owner` clones, set into its GameObject field `field`.
	static void Prefab(Component owner, string field, Type script)
	{
		GameObject go = new GameObject(field);
		go.transform.parent = Prefabs(owner).transform;
		go.AddComponent(script);
		owner.GetType().GetField(field).SetValue(owner, go);
	}

	// A closed holder under `owner`: what lies in it stays asleep while its clones start awake.
	static GameObject Prefabs(Component owner)
	{
		GameObject prefabs = new GameObject("prefabs");
		prefabs.transform.parent = owner.transform;
		prefabs.SetActive(false);
		return prefabs;
	}

	// The panel's closed tweens: group 0 finishing calls `open` on `receiver`, group 1 `close`.
	static void Tween(Component panel, GameObject receiver, string open, string close)
	{
		string[] calls = { open, close };
		for (int g = 0; g < 2; g++)
		{
			GameObject go = new GameObject("tween" + g);
			go.transform.parent = panel.transform;
			TweenScale t = go.AddComponent<TweenScale>();
			t.tweenGroup = g;
			t.eventReceiver = receiver;
			t.callWhenFinished = calls[g];
			t.enabled = false;
		}
	}
}
