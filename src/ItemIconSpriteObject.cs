/*
 * Shows a pooled item icon that floats briefly and then removes itself. In Awake, for any system
 * language other than "ko", it swaps the sprite to one named "<current sprite name>_<LanguageCode
 * text>" and resizes it pixel-perfect. MoveItemIcon then runs the float coroutine.
 */
using UnityEngine;
using System.Collections;

public class ItemIconSpriteObject : DHPoolSpriteObject
{
	public ItemIconSpriteObject()
	{}

	protected override void Awake()
	{
		if (!Managers.Language.GetSystemLanguage().Equals("ko"))
		{		
			tk2dSprite sp_DescILL = gameObject.GetComponent<tk2dSprite>();
			
			string spriteName = string.Format("{0}_{1}", sp_DescILL.CurrentSprite.name, Managers.Language.GetTextValue("LanguageCode"));
			
			sp_DescILL.SetSprite(spriteName);
			sp_DescILL.MakePixelPerfect();
		}
		
		base.Awake();
	}

	public override void SetActiveSpriteObject(bool isActiveSpriteObject)
	{
		base.SetActiveSpriteObject(isActiveSpriteObject);
	}
	
	public override void ResetSpriteObject(float settingValue)
	{
		base.ResetSpriteObject(settingValue);
	}
	
	public override void DestroySpriteObject(int destroyType)
	{
		base.DestroySpriteObject(destroyType);
	}
	
	protected override void Start()
	{
	}
	
	// Function ///////////////////////////////////////////////////////////////////
	public void MoveItemIcon(Vector3 startPosition, float _moveSpeed)
	{
		StartCoroutine(TranslateItemIcon(startPosition, _moveSpeed));
	}
	
	private IEnumerator TranslateItemIcon(Vector3 _startPosition, float _moveSpeed)
	{
		// Offset and target, e.g. start (1, 0) becomes (1.2, 0.2); since 0.2 is not above 0.5 the
		// end is (1.7, 0.4), while a higher icon only drifts right by 0.5.
		Vector3 startPosition = new Vector3(_startPosition.x + 0.2f, _startPosition.y + 0.2f, -1.0f);
		Vector3 endPosition;
		if (startPosition.y > 0.5f)
		{
			endPosition = new Vector3(startPosition.x + 0.5f, startPosition.y, -1.0f);		
		}
		else
		{		
			endPosition = new Vector3(startPosition.x + 0.5f, startPosition.y + 0.2f, -1.0f);
		}
		_thisTransform.position = startPosition;
			
		yield return null;

		float duration = 0.3f;
		float sumTime = 0;
		float changeTime = 0;
		while(sumTime < duration)
		{
			sumTime += Time.deltaTime;
			// Vector3.Lerp clamps its factor at 1, so overshooting 0.3 s on the last frame still
			// lands exactly on endPosition.
			changeTime = sumTime/duration;
			
			_thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, changeTime);
			
			
			yield return null;
		}
		
		// Holds the icon in place for 2 s after the 0.3 s move before destroying it.
		yield return new WaitForSeconds(2);
		
		DestroySpriteObject(0);
	}
	
	private void Update()
	{
	}
}
