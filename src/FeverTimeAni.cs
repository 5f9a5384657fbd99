/*
 * Shows the fever time banner with the character's sprite for playSeconds, then hides it; calling
 * it again restarts the timer.
 */
using UnityEngine;
using System.Collections;

public class FeverTimeAni : MonoBehaviour
{
	public UISprite	characterSprite;
	public float	playSeconds = 2f;

	public void PlayWithCharacter(int charNum)
	{
		gameObject.SetActive(true);
		characterSprite.spriteName = "gamemain_fevertime_char" + charNum;
		StopAllCoroutines();
		StartCoroutine(Hide());
	}

	IEnumerator Hide()
	{
		yield return new WaitForSeconds(playSeconds);
		gameObject.SetActive(false);
	}
}
