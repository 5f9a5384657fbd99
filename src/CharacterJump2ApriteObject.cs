/*
 * Plays the second-jump effect clip on a pooled sprite and returns the object to the pool when the
 * clip ends.
 */
using UnityEngine;

public class CharacterJump2ApriteObject : DHPoolGameObject
{

	tk2dAnimatedSprite _tk2dAnimatedSprite;

	protected override void Awake()
	{
		base.Awake();
		_tk2dAnimatedSprite = _thisGameObject.GetComponent<tk2dAnimatedSprite>();
	}
	
	protected override void Start()
	{
		base.Start();
	}

	public void StartAction()
	{
		if(!_tk2dAnimatedSprite.IsPlaying("char_effect_jump2"))
		{			
			_tk2dAnimatedSprite.Play("char_effect_jump2");
			// Removing before adding keeps a single completion handler when the object is reused
			// from the pool.
			_tk2dAnimatedSprite.animationCompleteDelegate -= DestoryThisObject;
			_tk2dAnimatedSprite.animationCompleteDelegate += DestoryThisObject;
		}	
	}

	//이벤트가 종료 된 후 처리
	void DestoryThisObject(tk2dAnimatedSprite sprite, int clipId)
	{
		PoolManager.Despawn(_thisGameObject);	
	}



}
