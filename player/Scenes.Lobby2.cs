// The scene table's lobby: the Ranking_UI parts of the gifts, picks, invites, inbox, options and attendance.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void RankingExtras(GameObject rankingUI)
	{
	}
}
