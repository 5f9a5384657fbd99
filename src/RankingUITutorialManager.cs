/*
 * Closing plays a button sound when audio exists, sets the RankingUITutorial flag to 1, then
 * destroys this object.
 */
using UnityEngine;

public class RankingUITutorialManager : MonoBehaviour
{
	void OnClickCloseTutorial()
	{
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);

		PlayerPrefs.SetInt("RankingUITutorial", 1);
		Destroy(gameObject);
	}
}
