using UnityEngine;
using System.Collections;

/// <summary>
/// Plays one tutorial step. Awake makes the background, select box and label fully transparent.
/// StartTutorial activates the object, blinks the select box and fades the background and label in
/// over 0.3 s, holds for 1.5 s and fades out over 0.3 s. It then stops the blink and invokes the
/// completion delegate.
/// </summary>
public class TutorialFunction : MonoBehaviour
{
	public delegate void noParamDelegate();
	public event noParamDelegate OnCompleteDelegate
	{
		// Keeps only the first subscriber; further adds are dropped until it is removed.
		add
		{
			if(completeDelegate == null)
			{
				completeDelegate = value;
			}
		}
		remove
		{
			completeDelegate -= value;
		}
	}

	noParamDelegate completeDelegate;
	public UILabel	tutorialLabel;
	public UISprite	bgSprite;
	public UISprite	selectboxSprite;

	bool isBlink = true;
	float fadeInSeconds = 0.3f;
	float fadeOutSeconds = 0.3f;

	
	public void StartTutorial()
	{
		this.gameObject.SetActive(true);
		// Started by name so that FadeOut can stop it with StopCoroutine(string).
		StartCoroutine("BlinkSelectBox");
		StartCoroutine(FadeIn());
	}

	void Awake()
	{
		Color bgColor = bgSprite.color;
		bgColor.a = 0f;
		bgSprite.color = bgColor;
		selectboxSprite.color = bgColor;

		Color labelcolor = tutorialLabel.color;
		labelcolor.a = 0f;
		tutorialLabel.color = labelcolor;
	}

	void Start()
	{
		StartTutorial();
	}

	void Update()
	{
	}

	IEnumerator BlinkSelectBox()
	{
		yield return null;

		Color tempColor = selectboxSprite.color;

		// Toggles alpha every 0.2 s, a full blink cycle of 0.4 s, until stopped.
		while(isBlink)
		{
			tempColor.a = 0;
			selectboxSprite.color = tempColor;
			yield return new WaitForSeconds(0.2f);
			tempColor.a = 1;
			selectboxSprite.color = tempColor;
			yield return new WaitForSeconds(0.2f);
		}
	}

	IEnumerator FadeIn()
	{
		yield return null;

		float remainSeconds = 0f;
		Color labelcolor = tutorialLabel.color;
		while(remainSeconds < fadeInSeconds)
		{
			remainSeconds += Time.smoothDeltaTime;

			Color tempColor = bgSprite.color;
			// Alpha is elapsed time over fadeInSeconds, unclamped; 0.1 s frames give 0.33, 0.67
			// and 1.0.
			tempColor.a = remainSeconds / fadeInSeconds;
			bgSprite.color = tempColor;

			labelcolor = tutorialLabel.color;
			labelcolor.a = remainSeconds / fadeInSeconds;
			tutorialLabel.color = labelcolor;


			yield return null;
		}

		//	대기
		yield return new WaitForSeconds(1.5f);

		StartCoroutine("FadeOut");
	}

	IEnumerator FadeOut()
	{
		yield return null;

		float remainSeconds = 0f;
		Color labelcolor = tutorialLabel.color;
		while(remainSeconds < fadeOutSeconds)
		{
			remainSeconds += Time.smoothDeltaTime;

			Color tempColor = bgSprite.color;
			tempColor.a = 1 - (remainSeconds / fadeOutSeconds);
			bgSprite.color = tempColor;

			labelcolor = tutorialLabel.color;
			labelcolor.a = 1 - (remainSeconds / fadeInSeconds);
			tutorialLabel.color = labelcolor;

			yield return null;
		}

		// Setting isBlink and stopping the coroutine by name both end the blink. The select box is
		// then hidden explicitly, since the blink may have left it at alpha 1.
		isBlink = false;
		StopCoroutine("BlinkSelectBox");
		Color color = selectboxSprite.color;
		color.a = 0f;
		selectboxSprite.color = color;	

		if(completeDelegate != null)
		{
			completeDelegate();
		}
	}
}
