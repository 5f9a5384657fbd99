/*
 * Plays a pooled explosion clip once at a random turn and despawns itself when the clip ends.
 * ResetDamageEffect restarts it on each reuse.
 */
using UnityEngine;

public class MeteorDamageEffectObject : DHPoolGameObject
{
	protected tk2dAnimatedSprite _thisEffectAnimation = null;

	public MeteorDamageEffectObject()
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
		
		if (_thisEffectAnimation.IsPlaying("TrapEnemyExplosion") == true)
		{
			_thisEffectAnimation.Stop();
		}
		// Integer Random.Range excludes 360, so the turn is 1 to 359 degrees. It is added to the
		// rotation left from earlier uses, not set.
		int angle = Random.Range(1, 360);
		_thisTransform.Rotate(Vector3.forward * angle, Space.Self);
		_thisEffectAnimation.Play("TrapEnemyExplosion");
		_thisEffectAnimation.animationCompleteDelegate = null;
		_thisEffectAnimation.animationCompleteDelegate += DeadCompleteDelegate;
	}
	
	private void Update()
	{
	}
}
