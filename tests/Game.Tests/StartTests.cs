// Boot, intro, title bootstrap, sign-in, guest play, loading.
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchPlaysIntroThenTitleAndKeepsManagers()
	{
		using (var h = new Harness())
		{
			h.Load("Splash");
			h.Scene("GameIntro");
			Assert.NotNull(Managers.UserData);
			Assert.NotNull(Managers.Balance);
			Assert.NotNull(Managers.Popup);
			UserDataManager userData = Managers.UserData;
			h.Scene("MainTitle");
			Assert.Equal(1, PlayerPrefs.GetInt("GameIntro", 0));
			Assert.Same(userData, Managers.UserData);
			Assert.True(Managers.UserData.IsGameLoad);

			Engine.Reset();
			h.Load("Splash");
			h.Until(() => Application.loadedLevelName == "MainTitle" || Application.loadedLevelName == "GameIntro");
			Assert.Equal("MainTitle", Application.loadedLevelName);
		}
	}

	// The title of a player who is not signed in, up to its play button (guest) and connect button.
	internal static MainTitleUIManager Title(Harness h)
	{
		h.Load("Splash");
		h.Scene("MainTitle");
		MainTitleUIManager title = (MainTitleUIManager)Object.FindObjectOfType(typeof(MainTitleUIManager));
		h.Until(() => title.playButton.activeSelf && title.connectButton.activeSelf);
		return title;
	}

	// From the start to a signed-in title, as a player: the connect button is tapped once the title has settled as a
	// guest's (a tap before races the title's own start-up requests), and the sign-in and what it saves (attendance)
	// are through before the next tap. A player signed in at an earlier launch is signed in by the title itself.
	internal static MainTitleUIManager SignIn(Harness h)
	{
		bool before = FB.IsLoggedIn;
		MainTitleUIManager title = before ? null : Title(h);
		if (before)
		{
			h.Load("Splash");
			h.Scene("MainTitle");
			title = (MainTitleUIManager)Object.FindObjectOfType(typeof(MainTitleUIManager));
		}
		else h.Tap("OnClickFacebookLogin");
		h.Until(() => title.playButton.activeSelf && !title.loadingPanel.activeSelf && !Managers.Popup.popupLoading.activeSelf);
		return title;
	}

	// A new player signs in from the title (connect data, balance tables, FB me and
	// friends, user data, rankings); a save, then a relaunch signed in, gives back what was saved.
	[Fact]
	public void FacebookSignInReachesThePlayButtonAndARelaunchGetsTheSavedCoinsBack()
	{
		using (var h = new Harness())
		{
			MainTitleUIManager title = Title(h);
			Assert.True(Managers.ConnectData.InitConnect.IsInitailize);
			Assert.Contains("Tap jump twice to jump higher.", Managers.Balance.GameManagerInfo.LoadingTipList);

			h.Tap("OnClickFacebookLogin");
			Assert.True(title.loadingPanel.activeSelf);
			h.Until(() => !title.loadingPanel.activeSelf);
			Assert.True(title.playButton.activeSelf);
			Assert.Empty(Scenes.Screen().Split('\n').Where(l => l.StartsWith("label loadingText")));
			Assert.Equal("100001", KakaoMyInfo.Instance.myInfo.facebook_id);
			Assert.Equal("100001", KakaoLeaderBoard.Instance.gameMe.user_id);
			Assert.Equal(1, PlayerPrefs.GetInt("initGamePlay", 0));
			Assert.Equal(1, KakaoLeaderBoard.Instance.status);   // the friends and world rankings were read
			Assert.Equal(2500, Managers.UserData.UserInfor.Coin);   // new player: the defaults (USER_NOT_FOUND)
			h.Until(() => File.Exists(Store(h)) && File.ReadAllText(Store(h)).Contains("facebook"));
			Assert.Contains(GCM.GetRegistrationId(), File.ReadAllText(Store(h)));   // the push token reached the server

			UserDataManager.UserInfo info = Managers.UserData.UserInfor;
			info.Coin = 4321;
			Managers.UserData.UserInfor = info;
			Managers.ConnectData.setUserData();
			h.Until(() => File.ReadAllText(Store(h)).Contains("4321"));

			Engine.Reset();
			h.Load("Splash");
			h.Scene("MainTitle");
			title = (MainTitleUIManager)Object.FindObjectOfType(typeof(MainTitleUIManager));
			h.Until(() => title.playButton.activeSelf && KakaoMyInfo.Instance.myInfo.facebook_id == "100001");
			Assert.False(title.connectButton.activeSelf);
			Assert.True(title.attendanceUI.gameObject.activeSelf);
			Assert.Equal(4321 + 1000, Managers.UserData.UserInfor.Coin);   // and day 1's attendance coins (data/user_extend.json)

			h.Tap("OnClickGoRanking");
			h.Scene("Ranking");
			Assert.Equal(1, PlayerPrefs.GetInt("isLoginMode", 0));
		}
	}

	// The hub sign-in from the title: the page signs in the account from the settings, the server checks it (a
	// wrong password clears it, the client's own error path) and the hub player's user data, kept under the hub id, is read.
	[Fact]
	public void HubSignInChecksTheAccountAndReadsTheUserData()
	{
		using (var h = new Harness(false))
		{
			File.WriteAllText(Store(h), "{\"Players\":{\"hubuser\":{\"Key\":1,\"UserData\":" + JsonSerializer.Serialize(LobbyTests.UserData.Replace("\"Coin\":2500", "\"Coin\":777")) + "}}}");
			h.StartServer();
			h.Server.HubAccount("hubuser", "secret", "Hubby");
			System.Environment.SetEnvironmentVariable("HUB_USER_ID", "hubuser");
			System.Environment.SetEnvironmentVariable("HUB_USER_PW", "wrong");
			MainTitleUIManager title = Title(h);
			title.playButton.SetActive(false);
			h.Tap("OnClickHubLogin");
			h.Until(() => title.playButton.activeSelf && !Managers.Popup.popupLoading.activeSelf);
			Assert.Equal("", PlayerPrefs.GetString("hubUserId", "x"));
			Assert.NotEqual(777 + 1000, Managers.UserData.Coin);

			Engine.Reset();
			System.Environment.SetEnvironmentVariable("HUB_USER_PW", "secret");
			title = Title(h);
			title.playButton.SetActive(false);
			h.Tap("OnClickHubLogin");
			h.Until(() => title.playButton.activeSelf && !Managers.Popup.popupLoading.activeSelf);
			Assert.Equal("hubuser", PlayerPrefs.GetString("hubUserId", ""));
			Assert.Equal("Hubby", PlayerPrefs.GetString("hubNickName", ""));
			Assert.Equal(777 + 1000, Managers.UserData.Coin);   // and the day's attendance coins

			// A guest who takes the title's event banner first, then signs in to the hub: the hub account's data is read.
			Engine.Reset();
			PlayerPrefs.SetString("hubUserId", "");
			title = Title(h);
			title.playButton.SetActive(false);
			h.Tap("PopupBanner.OnClickBanner");
			h.Until(() => !Managers.Popup.popupLoading.activeSelf);
			h.Tap("OnClickHubLogin");
			h.Until(() => title.playButton.activeSelf && !Managers.Popup.popupLoading.activeSelf);
			Assert.Equal(777 + 1000, Managers.UserData.Coin);
		}
	}

	// Both terms ticked: UserInfomation=1, the balance tables are read again and the sign-in chain runs.
	[Fact]
	public void TermsBothTickedReadTheBalanceAndSignIn()
	{
		using (var h = new Harness())
		{
			MainTitleUIManager title = Title(h);
			h.Tap("OnClickCheck1");
			Assert.Equal(0, PlayerPrefs.GetInt("UserInfomation", 0));
			h.Tap("OnClickCheck2");
			Assert.Equal(1, PlayerPrefs.GetInt("UserInfomation", 0));
			h.Until(() => title.loadingPanel.activeSelf);
			Assert.False(title.userInfomation.activeSelf);
			Assert.Equal("Connecting to the server...", title.loadingText.text);
			h.Until(() => !title.loadingPanel.activeSelf && title.playButton.activeSelf);
		}
	}

	// Guest play goes through Loading (a tip from the balance tables) to MainGame; Loading picks the
	// tutorial for a signed-in player who has not played it, HardGame for GameMode 1.
	[Fact]
	public void GuestPlayGoesThroughLoadingToMainGameAndLoadingPicksTheRun()
	{
		using (var h = new Harness())
		{
			Title(h);
			h.Tap("OnClickGuestLogin");
			Assert.Equal("Loading", Application.loadedLevelName);
			LoadingGameMain loading = (LoadingGameMain)Object.FindObjectOfType(typeof(LoadingGameMain));
			Engine.Frame();
			Assert.Contains(loading.lblTooltip.text, Managers.Balance.GameManagerInfo.LoadingTipList);
			h.Scene("MainGame");
			Assert.Equal(0, PlayerPrefs.GetInt("isLoginMode", 1));

			PlayerPrefs.SetInt("isLoginMode", 1);
			h.Load("Loading");
			h.Scene("GameTutorial");
			PlayerPrefs.SetInt("GameUITutorial", 1);
			PlayerPrefs.SetInt("GameMode", 1);
			h.Load("Loading");
			h.Scene("HardGame");
		}
	}

	// The title with the server unreachable: the network-error popup, no sign-in and nothing saved.
	[Fact]
	public void TitleWithTheServerUnreachableShowsTheNetworkErrorAndSavesNothing()
	{
		using (var h = new Harness(false))
		{
			System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + GameServer.Server.FreePort());
			h.Load("Splash");
			h.Scene("MainTitle");
			MainTitleUIManager title = (MainTitleUIManager)Object.FindObjectOfType(typeof(MainTitleUIManager));
			h.Until(() => Managers.Popup.popupCommonOk.gameObject.activeSelf);
			Assert.Equal("A network error occurred.", Managers.Popup.popupCommonOk.contentsLabel.text);
			h.Until(() => false == Managers.Popup.popupLoading.activeSelf);
			Engine.Run(5f);
			Assert.False(title.playButton.activeSelf);
			Assert.Equal(-1, PlayerPrefs.GetInt("initGamePlay", -1));
			Assert.False(File.Exists(Store(h)));
		}
	}

	// The version check: a server asking for a newer version than the build's gets the update popup and the
	// bootstrap stops before the balance tables.
	[Fact]
	public void NewerServerVersionShowsTheUpdatePopupAndStops()
	{
		using (var h = new Harness(false))
		{
			string data = Path.Combine(h.Dir, "data");
			Directory.CreateDirectory(data);
			foreach (string f in Directory.GetFiles(Path.Combine(Harness.Root, "data"))) File.Copy(f, Path.Combine(data, Path.GetFileName(f)));
			File.WriteAllText(Path.Combine(data, "connect.json"), File.ReadAllText(Path.Combine(data, "connect.json")).Replace("\"1.0.0\"", "\"1.0.1\""));
			h.Server = new GameServer.Server(GameServer.Server.FreePort(), data, Store(h));
			h.Server.Start();
			System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + h.Server.Port);
			h.Load("Splash");
			h.Until(() => Managers.Popup != null && Managers.Popup.popupCommonOk.gameObject.activeSelf);
			Assert.Equal(PopupCommonOk.CommonType.Update, Managers.Popup.popupCommonOk.commonType);
			Engine.Run(5f);
			Assert.Empty(Managers.Balance.GameManagerInfo.LoadingTipList);
		}
	}

	// Every button, popup title and common message the screens show has its text in the language table.
	[Fact]
	public void EveryButtonTitleAndCommonMessageHasItsText()
	{
		using (var h = new Harness())
		{
			h.Load("Splash");
			h.Scene("MainTitle");
			GameObject go = new GameObject("button");
			Button_Localization button = go.AddComponent<Button_Localization>();
			button.label = go.AddComponent<UILabel>();
			foreach (Button_Localization.Type t in System.Enum.GetValues(typeof(Button_Localization.Type)))
			{
				button.SetButtonText(t);
				Assert.True(t == Button_Localization.Type.None || button.label.text != "", "Button." + t);
			}
			foreach (Title_Localization.Type t in System.Enum.GetValues(typeof(Title_Localization.Type)))
			{
				GameObject g = new GameObject("title");
				g.SetActive(false);
				Title_Localization title = g.AddComponent<Title_Localization>();
				title.titleType = t;
				title.label = g.AddComponent<UILabel>();
				g.SetActive(true);
				Assert.True(t == Title_Localization.Type.None || title.label.text != "", "PopUpTitle." + t);
			}
			foreach (PopupCommonOk.CommonType t in System.Enum.GetValues(typeof(PopupCommonOk.CommonType)))
			{
				if (t == PopupCommonOk.CommonType.None || t == PopupCommonOk.CommonType.TnkReward) continue;
				Managers.Popup.ShowPopupCommonOk(t);
				Assert.False(string.IsNullOrEmpty(Managers.Popup.popupCommonOk.contentsLabel.text), "PopupCommonOk." + t);
				Assert.NotEqual("Error -1000", Managers.Popup.popupCommonOk.contentsLabel.text);
			}
		}
	}

	static string Store(Harness h) { return Path.Combine(h.Dir, "store.json"); }
}
