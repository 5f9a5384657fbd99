// The scene table: for each scene that the code loads, the root GameObjects that the code finds there and the
// scripts on them, with the serialized values that the code reads and never sets. Scene files are not written.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Splash", () => Root("SplashManager", typeof(SplashManager)));
		Engine.RegisterScene("ManagerInitialize", () =>
		{
			Root("Managers", typeof(UserDataManager), typeof(ConnectDataManager), typeof(KakaoManager), typeof(AudioManager),
				typeof(LanguageManager), typeof(GameBalanceManager), typeof(PaymentManager), typeof(TstorePaymentManager));
			Root("UI_common_pop_up", typeof(PopupManager), typeof(UICamera));
			Root("ManagerInitializeManager", typeof(ManagerInitializeManager));
		});
		Engine.RegisterScene("GameIntro", () => Root("GameIntroManager", typeof(GameIntroManager)));
		Engine.RegisterScene("MainTitle", () => Root("MainTitleUIManager", typeof(MainTitleUIManager), typeof(WebViewForGameHub)));
		Engine.RegisterScene("Loading", () => Root("_LoadingGameMainManager", typeof(LoadingGameMain)));
		Engine.RegisterScene("MainGame", () => Game(typeof(GameManager)));
		Engine.RegisterScene("HardGame", () => Game(typeof(GameManager)));
		Engine.RegisterScene("GameTutorial", () => Game(typeof(GameTutorialManager)));
		Engine.RegisterScene("Ranking", () => Root("Ranking_UI", typeof(RankingManager)));
		Engine.RegisterScene("Shop", () => Root("Shop_UI", typeof(ShopMainManager)));
		Engine.RegisterScene("Character_ui", () => { Root("CharacterCardUI"); Root("CharacterChangeUI", typeof(CharacterChangeUiManager)); });
		Engine.RegisterScene("weapon_ui", () => Root("WeaponChangeUI", typeof(WeaponChangeUiManager)));
		Engine.RegisterScene("Summon", () => Root("SummonUI", typeof(SummonManager)));
		Engine.RegisterScene("Ranking_UI_Tutorial", () => Root("Ranking_UI_Tutorial", typeof(RankingUITutorialManager)));
	}

	// _GameManager: the run controller first (its Awake clears the pools that DHCreatePoolManager's Awake fills).
	static void Game(Type controller)
	{
		Root("PoolManager", typeof(PoolManager));
		Root("_GameManager", controller, typeof(GuiManager), typeof(DistanceManager), typeof(GamePatternManager),
			typeof(DHParallaxManager), typeof(DHCameraShake), typeof(DHCreatePoolManager));
	}

	public static GameObject Root(string name, params Type[] scripts)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in scripts) go.AddComponent(t);
		return go;
	}

	// The renderer's stand-in: the text of the active labels and the names of the active sprites.
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (UILabel l in Engine.FindAll<UILabel>())
			if (!string.IsNullOrEmpty(l.text)) sb.AppendLine("label " + l.name + ": " + l.text);
		foreach (UISprite s in Engine.FindAll<UISprite>())
			if (!string.IsNullOrEmpty(s.spriteName)) sb.AppendLine("sprite " + s.name + ": " + s.spriteName);
		return sb.ToString();
	}
}
