/*
 * Runs a pooled explosion animation. ResetEffectObject places it, adds a random rotation and plays
 * "TrapEnemyExplosion"; the clip's completion callback then returns it to the pool.
 */
using UnityEngine;

public class BossEnemyExplosionEffectObject : DHPoolGameObject
{
    protected tk2dAnimatedSprite _thisEffectAnimation;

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

    public virtual void ResetEffectObject(Vector3 createPosition)
    {
        _thisTransform.position = createPosition;
        if (_thisEffectAnimation.IsPlaying("TrapEnemyExplosion"))
        {
            _thisEffectAnimation.Stop();
        }

        // The int overload of Random.Range excludes its maximum, so this yields 1 to 359 degrees.
        // Rotate adds to the current rotation, so the angle accumulates across reuses.
        int rotateAngle = Random.Range(1, 360);
        _thisTransform.Rotate(Vector3.forward * (float)rotateAngle);
        _thisEffectAnimation.Play("TrapEnemyExplosion");
        // Clearing before adding leaves exactly one completion callback, even after several resets
        // of a reused object.
        _thisEffectAnimation.animationCompleteDelegate = null;
        _thisEffectAnimation.animationCompleteDelegate += DeadCompleteDelegate;
    }

    private void Update()
    {
        
    }
}
