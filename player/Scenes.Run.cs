// The scene table's run scenes (MainGame, HardGame, GameTutorial): see Scenes.cs.
using System;
using UnityEngine;

public static partial class Scenes
{
	// _GameManager: the run controller first (its Awake clears the pools that DHCreatePoolManager's Awake fills).
	static void Game(Type controller)
	{
		Root("PoolManager", typeof(PoolManager));
		Root("_GameManager", controller, typeof(GuiManager), typeof(DistanceManager), typeof(GamePatternManager),
			typeof(DHParallaxManager), typeof(DHCameraShake), typeof(DHCreatePoolManager));
	}
}
