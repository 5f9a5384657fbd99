// Jobs A.1-8: boot, intro, title bootstrap, sign-in, guest play, loading.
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
}
