// The scene table's lobby: the Ranking_UI parts of the gifts, picks, invites, inbox, options and attendance.
using UnityEngine;

public static partial class Scenes
{
	static void RankingExtras(GameObject rankingUI)
	{
		RankingManager rm = rankingUI.GetComponent<RankingManager>();
		// The prize draw stays on; its intro and main panels open and close. Three boxes and three prizes; its
		// Animation plays the clips pickAnimation (the boxes mixed: the middle one shown open, closed, then the boxes
		// enabled) and pickAnimationTouch (the touched box opened), each with its events spread from its start to its end.
		PickUI pick = (PickUI)Child(rm, "pickUI", PopupDelegate.type.PickUI);
		Animation clips = pick.gameObject.AddComponent<Animation>();
		clips.AddClip(Clip(1.5f, "AnimationSetItem", "AnimationCloseBox", "AnimationMixEnd"), "pickAnimation");
		clips.AddClip(Clip(1f, "Animation_pickAnimationTouchStart", "Animation_pickAnimationTouchEnd"), "pickAnimationTouch");
		pick.itemSpriteList = Parts<UISprite>(pick, "itemSprite", 3);
		pick.itemLabelList = Parts<UILabel>(pick, "itemLabel", 3);
		pick.boxList = Parts<UIButton>(pick, "box", 3);
		pick.boxBgList = Parts<UISprite>(pick, "boxBg", 3);
		pick.gameObject.SetActive(true);
		// Invite, options and inbox are open in the scene; RankingManager closes them once it has hooked them up.
		Child(rm, "inviteManager", PopupDelegate.type.InviteUI).gameObject.SetActive(true);
		Child(rm, "optionUI", PopupDelegate.type.OptionUI).gameObject.SetActive(true);
		ReceiveManager inbox = (ReceiveManager)Child(rm, "receiveManager", PopupDelegate.type.ReceiveUI);
		Prefab(inbox, "receiveData", typeof(ReceiveListData));
		inbox.gameObject.SetActive(true);
	}

	// Scene Summon: the summoner popup, closed, with a label and a star for each of the five grades.
	static void SummonPopupParts(SummonManager summon)
	{
		SummonPopup popup = (SummonPopup)Child(summon, "summonPopup");
		popup.localization_GradeList = Parts<UILabel>(popup, "localization_Grade", 5);
		popup.ImgGrade = Parts<UISprite>(popup, "ImgGrade", 5);
	}

	// A clip of `length` seconds whose events come at even steps from its start to its end.
	static AnimationClip Clip(float length, params string[] events)
	{
		AnimationClip clip = new AnimationClip();
		clip.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, length, 0f));
		for (int i = 0; i < events.Length; i++) clip.AddEvent(new AnimationEvent { functionName = events[i], time = length * i / (events.Length - 1) });
		return clip;
	}

	// `n` children of `owner`, each carrying a T.
	static T[] Parts<T>(Component owner, string name, int n) where T : Component
	{
		T[] parts = new T[n];
		for (int i = 0; i < n; i++) parts[i] = Widget<T>(owner.gameObject, name + i);
		return parts;
	}
}
