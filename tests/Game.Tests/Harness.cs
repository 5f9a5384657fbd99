// Test harness: a fresh engine, PlayerPrefs file and server stand-in (on a free loopback port) for each test.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Harness : IDisposable
{
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
	public GameServer.Server Server;

	public Harness(bool server = true)
	{
		Directory.CreateDirectory(Dir);
		Engine.Reset();
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Dir, "prefs.json"));
		PlayerPrefs.Reload();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		if (server) StartServer();
		Scenes.Register();
	}

	public void StartServer()
	{
		Server = new GameServer.Server(GameServer.Server.FreePort(), Path.Combine(Root, "data"), Path.Combine(Dir, "store.json"));
		Server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + Server.Port);
	}

	public static string Root
	{
		get
		{
			string d = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(d, "Game.csproj"))) d = Path.GetDirectoryName(d);
			return d;
		}
	}

	public void Load(string scene) { Application.LoadLevel(scene); Engine.Frame(); }

	public void Until(Func<bool> done, float seconds = 60f) { Assert.True(Engine.RunUntil(done, seconds), "timed out"); }

	public void Scene(string name) { Until(() => Application.loadedLevelName == name); }

	public int Tap(string handler) { int n = Engine.Send(handler); Engine.Frame(); return n; }

	public void Dispose()
	{
		Engine.Reset();
		if (Server != null) Server.Dispose();
		foreach (string setting in new[] { "FB_USER_ID", "FB_USER_NAME", "FB_FRIENDS", "FB_INVITE_TO", "HUB_USER_ID", "HUB_USER_PW" }) Environment.SetEnvironmentVariable(setting, null);
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}
