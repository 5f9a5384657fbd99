/*
 * Plays the pooled "WeaponEffect" clip once, turned by a random angle, and despawns itself when
 * the clip ends. ResetDamageEffect restarts it on each reuse.
 */
using UnityEngine;

public class TrapDamageEffectObject : DHPoolGameObject
{
	protected tk2dAnimatedSprite _thisEffectAnimation = null;

	public TrapDamageEffectObject()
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

	public virtual void ResetDamageEffect()
	{

		if (_thisEffectAnimation.IsPlaying("WeaponEffect") == true)
		{
			_thisEffectAnimation.Stop();
		}
		int angle = Random.Range(1, 360);
		_thisTransform.Rotate(Vector3.forward * angle, Space.Self);
		_thisEffectAnimation.Play("WeaponEffect");
		// Replacing rather than adding keeps one despawn callback per reuse. Rotation still
		// accumulates across reuses because Rotate is relative.
		_thisEffectAnimation.animationCompleteDelegate = null;
		_thisEffectAnimation.animationCompleteDelegate += DeadCompleteDelegate;
	}
	
	private void Update()
	{
	}
}
