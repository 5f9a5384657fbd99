// The scene table: for each scene that the code loads, the root GameObjects that the code finds there and the
// scripts on them, with the serialized values that the code reads and never sets. Scene files are not written.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Splash", () => Root("SplashManager", typeof(SplashManager)));
		Engine.RegisterScene("ManagerInitialize", () =>
		{
			Root("Managers", typeof(UserDataManager), typeof(ConnectDataManager), typeof(KakaoManager), typeof(AudioManager),
				typeof(LanguageManager), typeof(GameBalanceManager), typeof(PaymentManager), typeof(TstorePaymentManager));
			PopupManager pm = Root("UI_common_pop_up", typeof(PopupManager), typeof(UICamera), typeof(UIRoot)).GetComponent<PopupManager>();
			foreach (var p in Popups) Child(pm, p.Key, p.Value);
			pm.popupCharacterUpgrade.gameObject.AddComponent<UIPlayTween>(); // replays the upgrade's level-up tweens
			Root("ManagerInitializeManager", typeof(ManagerInitializeManager));
		});
		Engine.RegisterScene("GameIntro", () => Root("GameIntroManager", typeof(GameIntroManager)));
		Engine.RegisterScene("MainTitle", () =>
		{
			// The loading text lies on the loading panel: hiding the panel hides it.
			MainTitleUIManager title = Root("MainTitleUIManager", typeof(MainTitleUIManager), typeof(WebViewForGameHub)).GetComponent<MainTitleUIManager>();
			title.loadingPanel = new GameObject("loadingPanel");
			title.loadingPanel.transform.parent = title.transform;
			GameObject text = new GameObject("loadingText");
			text.transform.parent = title.loadingPanel.transform;
			title.loadingText = text.AddComponent<UILabel>();
			// The attendance board: closed, a day item with its labels for each of the week's days (with them the
			// loading text is not the scene's only label, which the placeholders would hand every label field).
			AttendanceUI attendance = (AttendanceUI)Child(title, "attendanceUI");
			attendance.attendanceDayItemList = Parts<AttendanceDayItem>(attendance, "attendanceDayItem", 7);
			foreach (AttendanceDayItem day in attendance.attendanceDayItemList)
			{
				day.dayLabel = Parts<UILabel>(day, "dayLabel", 1)[0];
				day.countLabel = Parts<UILabel>(day, "countLabel", 1)[0];
			}
		});
		Engine.RegisterScene("Loading", () => Root("_LoadingGameMainManager", typeof(LoadingGameMain)));
		Engine.RegisterScene("MainGame", () => Game(typeof(GameManager)));
		Engine.RegisterScene("HardGame", () => Game(typeof(GameManager)));
		Engine.RegisterScene("GameTutorial", () => Game(typeof(GameTutorialManager)));
		LobbyScenes();
	}

	// Each popup under UI_common_pop_up, closed, with the popupType that its screens test.
	static readonly Dictionary<string, PopupDelegate.type> Popups = new Dictionary<string, PopupDelegate.type>
	{
		{ "popupBuyCharacter", PopupDelegate.type.BuyCharacter }, { "popupBuyWeapon", PopupDelegate.type.BuyWeapon },
		{ "popupCharacterUpgrade", PopupDelegate.type.UpgradeCharacter }, { "popupWeaponUpgrade", PopupDelegate.type.UpgradeWeapon },
		{ "popupWeaponMaxUpgrade", PopupDelegate.type.MaxWeaponUI }, { "popupBoxOpen", PopupDelegate.type.BoxOpen },
		{ "popupNotEnough", PopupDelegate.type.NotEnough }, { "popupBuyInfo", PopupDelegate.type.BuyInfo },
		{ "popupKakaoErrorMessage", PopupDelegate.type.KakaoErrorMessage }, { "popupNotice", PopupDelegate.type.Notice },
		{ "popupFullNotice", PopupDelegate.type.NoticeFull }, { "popupReward", PopupDelegate.type.PopupReward },
		{ "popupBanner", PopupDelegate.type.Notice }, { "popupGift", PopupDelegate.type.Gift },
		{ "popupCommonOk", PopupDelegate.type.CommonOK }, { "popupCommonOkCancel", PopupDelegate.type.CommonOkCanel },
		{ "popupCommonOkCancel_Quit", PopupDelegate.type.CommonOkCanel }, { "popupRevive", PopupDelegate.type.ReceiveUI },
		{ "popupReceiveMessage", PopupDelegate.type.ReceiveMessage },
	};

	// A closed child panel of `owner` set into its serialized field `field`, with its popupType when it is a popup.
	public static Component Child(Component owner, string field, PopupDelegate.type popupType = PopupDelegate.type.None)
	{
		System.Reflection.FieldInfo f = owner.GetType().GetField(field);
		GameObject go = new GameObject(field);
		go.transform.parent = owner.transform;
		go.SetActive(false);
		Component c = go.AddComponent(f.FieldType);
		if (c is PopupDelegate) ((PopupDelegate)c).popupType = popupType;
		f.SetValue(owner, c);
		return c;
	}

	public static GameObject Root(string name, params Type[] scripts)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in scripts) go.AddComponent(t);
		return go;
	}

	// The renderer's stand-in: the text of the active labels, the names of the active sprites and the active textures that show an image.
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (UILabel l in Engine.FindAll<UILabel>())
			if (!string.IsNullOrEmpty(l.text)) sb.AppendLine("label " + l.name + ": " + l.text);
		foreach (UISprite s in Engine.FindAll<UISprite>())
			if (!string.IsNullOrEmpty(s.spriteName)) sb.AppendLine("sprite " + s.name + ": " + s.spriteName);
		foreach (UITexture t in Engine.FindAll<UITexture>())
			if (t.mainTexture != null) sb.AppendLine("texture " + t.name + " of " + t.transform.parent.name);
		return sb.ToString();
	}
}
