// The scene table's lobby scenes (Ranking and the additive Shop, Character_ui, weapon_ui, Summon, Ranking_UI_Tutorial).
using System;
using UnityEngine;

public static partial class Scenes
{
	static void Ranking()
	{
		GameObject ui = Root("Ranking_UI", typeof(RankingManager));
		RankingExtras(ui);
	}
}
