/*
 * Plays a pooled one-shot item effect animation and returns the object to the pool when the clip
 * finishes; ResetItemEffect must be called on each reuse to restart it.
 */
using UnityEngine;

public class FeverItemEffectObject : DHPoolGameObject
{
	protected tk2dAnimatedSprite _thisEffectAnimation = null;
	
	public FeverItemEffectObject()
	{}
	
	protected override void Awake()
	{
		base.Awake();
		_thisEffectAnimation = _thisGameObject.GetComponent<tk2dAnimatedSprite>();
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	private void DeadCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		PoolManager.Despawn(_thisGameObject);
	}
	
	public virtual void ResetItemEffect()
	{
		if (_thisEffectAnimation.IsPlaying("ItemEffect") == true)
		{
			_thisEffectAnimation.Stop();
		}
		_thisEffectAnimation.Play("ItemEffect");
		// Clearing the handler first means a reused effect has exactly one despawn callback, not
		// one more per reuse.
		_thisEffectAnimation.animationCompleteDelegate = null;
		_thisEffectAnimation.animationCompleteDelegate += DeadCompleteDelegate;
	}
	
	private void Update()
	{
	}
}
