using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a two-phase banner animation on a UISprite. StartTween activates the object and slides it
/// from x -1000 to 0 at y 130, while alpha fades from 0.2 to 1 over 0.7 s. When that alpha tween
/// finishes it calls StartTween_end, which swaps the sprite and, after 0.5 s, moves it up to y 180
/// while alpha fades from 1 to 0 over 0.5 s. When that second alpha tween finishes it calls
/// EndTween_end, which stops every coroutine and deactivates the object a frame later. Position and
/// alpha run as separate coroutines that share the cached transform and sprite.
/// </summary>
public class SYSpeedUp : MonoBehaviour {
	
	public TweenPosition startTweenPosition;
	public TweenAlpha startTweenAlpha;
	
	public TweenPosition endTweenPosition;
	public TweenAlpha endTweenAlpha;
	
	public UIPlayTween uIButtonTween;
	UISprite thisUISprite;
	Transform thisTransform;
	
	Vector3 startFrom = new Vector3(-1000f, 130f, 0f);
	Vector3 startTo = new Vector3(0f, 130f, 0f);
	float startPositionDelay;
	float startPositionDuration = 0.7f;
	
	float startAlphaFrom = 0.2f;
	float startAlphaTo = 1.0f;
	float startAlphaDelay;
	float startAlphaDuration = 0.7f;
	
	
	Vector3 endFrom = new Vector3(0f, 130f, 0f);
	Vector3 endTo = new Vector3(0f, 180f, 0f);
	float endPositionDelay = 0.5f;
	float endPositionDuration = 0.5f;
	
	float endAlphaFrom = 1.0f;
	float endAlphaTo;
	float endAlphaDelay = 0.5f;
	float endAlphaDuration = 0.5f;

	public Color color = Color.white;
		
	void Awake()
	{
		thisTransform = transform;
		thisUISprite = GetComponent<UISprite>();
		if(thisUISprite != null)
		{
			color = thisUISprite.color;
		}
	}

	void Start()
	{
	}

	void Update()
	{
		DoUpdate();
	}

	void DoUpdate()
	{
		// Each frame, puts the color field back on the sprite whenever the sprite's colour differs
		// from it.
		if(thisUISprite != null && thisUISprite.color != color)
		{
			thisUISprite.color = color;
		}
	}

	public void StartTween()
	{
		gameObject.SetActive(true);

		// Needs Awake to have found a UISprite; with a null sprite this line throws.
		thisUISprite.spriteName = "gamemain_speedup_1_img";
		
		StartCoroutine( tweenPosition(startFrom, startTo, startPositionDelay, startPositionDuration) );
		StartCoroutine( tweenAlpha(startAlphaFrom, startAlphaTo, startAlphaDelay, startAlphaDuration, 0) );
	}

	void StartTween_end()
	{
		thisUISprite.spriteName = "gamemain_speedup_2_img";

		StartCoroutine( tweenPosition(endFrom, endTo, endPositionDelay, endPositionDuration) );
		StartCoroutine( tweenAlpha(endAlphaFrom, endAlphaTo, endAlphaDelay, endAlphaDuration, 1) );
	}

	IEnumerator EndTween_start()
	{
		yield return null;
		yield return null;
		yield return null;
		
		// Runs position and alpha in one coroutine; index 1 sends its completion to EndTween_end.
		StartCoroutine( TweenSet(endFrom, startTo, endAlphaFrom, endAlphaTo, endAlphaDelay, endAlphaDuration, 1) );
	}
	
	void EndTween_end()
	{
		// This also stops the calling alpha coroutine and any position tween still running.
		StopAllCoroutines();
		StartCoroutine( End() );
		
	}
	
	
	IEnumerator End()
	{
		yield return null;
		gameObject.SetActive(false);
	}
	
	
	IEnumerator tweenPosition(Vector3 fromPosition, Vector3 toPosition, float delay, float duration)
	{
		Vector3 startPosition = fromPosition;
		Vector3 endPosition = toPosition;
		thisTransform.localPosition = fromPosition;
		yield return new WaitForSeconds(delay);
		
		float sumTime = 0f;
		float changeTime = 0f;
		// Lerp clamps t to [0,1], so an overshooting last step lands exactly on the end. For
		// example, a 0.7 s duration at 0.016 s frames ends after about 44 frames.
		while(sumTime < duration)
		{
			sumTime += Time.smoothDeltaTime;
			changeTime = sumTime / duration;
			thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, changeTime);
			if(thisTransform.localPosition == endPosition)
			{
				break;
			}
			yield return null;
		}
	}
	
	IEnumerator tweenAlpha(float fromAlpha, float toAlpha, float delay, float duration, int index)
	{
		Color startColor = new Color(1f, 1f, 1f, fromAlpha);
		Color endColor = new Color(1f, 1f, 1f, toAlpha);
		thisUISprite.color = new Color(1f, 1f, 1f, fromAlpha);
		yield return new WaitForSeconds(delay);
		
		float sumTime = 0f;
		float changeTime = 0f;
		float weight = 2f;
		while(sumTime < duration)
		{
			sumTime += Time.smoothDeltaTime;
			changeTime = sumTime / duration;
			thisUISprite.color = Color.Lerp(startColor, endColor, changeTime);
			if(thisUISprite.color.a == toAlpha)
			{
				break;
			}
			yield return null;
		}

		// index chooses what follows: 0 chains into the end phase, 1 finishes, and any other value
		// does nothing.
		if(index == 0)
		{
			StartTween_end();	
		}
		else if(index == 1)
		{
			EndTween_end();
		}
	}
	
	IEnumerator TweenSet(Vector3 fromPosition, Vector3 toPosition, float fromAlpha, float toAlpha, float delay, float duration, int index)
	{
		Vector3 startPosition = fromPosition;
		Vector3 endPosition = toPosition;
		
		Color startColor = new Color(1f, 1f, 1f, fromAlpha);
		Color endColor = new Color(1f, 1f, 1f, toAlpha);
		
		thisTransform.localPosition = fromPosition;
		thisUISprite.color = new Color(1f, 1f, 1f, fromAlpha);
		yield return new WaitForSeconds(delay);
			
		float sumTime = 0f;
		float changeTime = 0f;
		float weight = 2f;
		while(sumTime < duration)
		{
			sumTime += Time.smoothDeltaTime;
			changeTime = sumTime / duration;
			thisUISprite.color = Color.Lerp(startColor, endColor, changeTime);
			thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, changeTime);				
			// Stops at whichever of alpha or position reaches its target first.
			if(thisUISprite.color.a == toAlpha)
			{
				break;
			}
			if(thisTransform.localPosition == toPosition)
			{
				break;
			}
			yield return null;
		}
		
		if(index == 0)
		{
			StartTween_end();	
		}
		else if(index == 1)
		{
			EndTween_end();
		}
	}
}
