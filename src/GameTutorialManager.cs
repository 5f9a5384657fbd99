/*
 * Passes every coin except the tutorial checkpoint to the base game manager. The first checkpoint
 * shows and runs the tutorial UI. When the tutorial finishes, the GameUITutorial preference is set
 * to 1 and StartLoad("Ranking") begins.
 */
using UnityEngine;

public class GameTutorialManager : GameManager
{
	bool isTutorialStarted = false;

	// The tutorial checkpoint passes -9999: it starts the tutorial UI (tutorialUI holds GameUITutorial).
	protected override void OnCoinComplete(int _coinIndex)
	{
		if(_coinIndex != -9999)
		{
			base.OnCoinComplete(_coinIndex);
		}
		else if(isTutorialStarted == false)
		{
			isTutorialStarted = true;
			tutorialUI.SetActive(true);
			GameUITutorial gameUITutorial = tutorialUI.GetComponent<GameUITutorial>();
			gameUITutorial.OnCompleteDelegate += OnTutorialComplete;
			StartCoroutine(gameUITutorial.StartTutorial());
		}
	}

	void OnTutorialComplete()
	{
		PlayerPrefs.SetInt("GameUITutorial", 1);
		StartCoroutine(StartLoad("Ranking"));
	}
}
