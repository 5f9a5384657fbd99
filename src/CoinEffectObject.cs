/*
 * Runs a pooled coin animation. ResetCoinEffect restarts it with a random rotation, and it returns
 * itself to the pool when the "CoinEffect" clip completes.
 */
using UnityEngine;
using System.Collections;

public class CoinEffectObject : RollingEffectObject
{
    protected override void Awake()
    {
        base.Awake();

        // Stores the animated sprite in the inherited field used by ResetCoinEffect.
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

    public virtual void ResetCoinEffect()
    {
        if (_thisEffectAnimation.IsPlaying("CoinEffect"))
        {
            _thisEffectAnimation.Stop();
        }

        // The int overload of Random.Range excludes its maximum, so this gives 1 to 359 degrees,
        // added to the current rotation.
        int rotateAngle = Random.Range(1, 360);
        _thisTransform.Rotate(Vector3.forward * (float)rotateAngle);
        _thisEffectAnimation.Play("CoinEffect");
        _thisEffectAnimation.animationCompleteDelegate = null;
        // Clearing before adding keeps a single despawn callback on a reused object.
        _thisEffectAnimation.animationCompleteDelegate += DeadCompleteDelegate;
    }

    /// <summary>
    /// Spins about z at a speed fixed for each run, drawn from 100 to 301 degrees per second and
    /// applied as a negative angle. The loop never ends by itself; it stops only when the coroutine
    /// is stopped or the object is disabled.
    /// </summary>
    private IEnumerator RotateObject()
    {
        float rotateSpeed = Random.Range(100f, 301f);

        while (true)
        {
            _thisTransform.Rotate(Vector3.forward * -(rotateSpeed) * Time.smoothDeltaTime);
            yield return null;
        }
    }

    private void Update()
    {
    }
}
