using UnityEngine;
using System.Collections;

// The warning that blinks in the middle of the screen before a boss comes in; when it is over it
// reports once to its listener (the boss) and goes back to its pool.
public class BossWarningSpriteObject : DHPoolSpriteObject
{
	const int WARNING_END = 1;

	// blinks count times: fades in, stays, fades out, stays hidden (seconds)
	public void BossWarningAction(int count, float fadeInTime, float showTime, float fadeOutTime, float hideTime)
	{
		Vector3 center = Camera.main.transform.position;
		_thisTransform.position = new Vector3(center.x, center.y, _thisTransform.position.z);
		StartCoroutine(Warning(count, fadeInTime, showTime, fadeOutTime, hideTime));
	}

	IEnumerator Warning(int count, float fadeInTime, float showTime, float fadeOutTime, float hideTime)
	{
		SetAlpha(0f);
		for(int i = 0; i < count; i++)
		{
			for(float t = 0f; t < fadeInTime; t += Time.deltaTime)
			{
				SetAlpha(t / fadeInTime);
				yield return null;
			}
			SetAlpha(1f);
			yield return new WaitForSeconds(showTime);
			for(float t = 0f; t < fadeOutTime; t += Time.deltaTime)
			{
				SetAlpha(1f - t / fadeOutTime);
				yield return null;
			}
			SetAlpha(0f);
			yield return new WaitForSeconds(hideTime);
		}
		if(_spriteObjectStateDelegate != null)
		{
			_spriteObjectStateDelegate(this, WARNING_END);
		}
		DestroySpriteObject(DESTROY_POOL_OBJECT);
	}

	void SetAlpha(float alpha)
	{
		if(_thisSprite != null)
		{
			_thisSprite.color = new Color(1f, 1f, 1f, alpha);
		}
	}
}
