/*
 * Shows the stage's boss sprite for showSeconds, then raises OnComplete.
 */
using UnityEngine;
using System.Collections;

public class ProvocationUI : MonoBehaviour
{
	public event System.Action OnComplete;

	public UISprite	bossSprite;
	public float	showSeconds = 2f;

	public void StartProvocation(int stageLevel)
	{
		gameObject.SetActive(true);
		// The four sprites repeat: stage 5 gives (4 % 4) + 1, so provocation_boss1.
		bossSprite.spriteName = "provocation_boss" + ((stageLevel - 1) % 4 + 1);
		StartCoroutine(Provocation());
	}

	IEnumerator Provocation()
	{
		yield return new WaitForSeconds(showSeconds);

		if(OnComplete != null)
		{
			OnComplete();
		}
	}
}
