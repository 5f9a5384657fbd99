/*
 * Runs a pooled particle effect that checks every frame whether its particle system is still
 * alive. Once it is not, it tells its single subscriber (state 0) and despawns itself.
 */
using UnityEngine;

public class BossEnemyEffectObject : DHPoolGameObject
{

    [HideInInspector]
    public delegate void EffectObjectStateDelegate(BossEnemyEffectObject beeo, int state);
    protected EffectObjectStateDelegate _bossEffectObjectStateDelegate = null;

    /// <summary>
    /// The add accessor clears the field first, so the event holds at most one handler and each new
    /// subscription replaces the previous one.
    /// </summary>
    public event EffectObjectStateDelegate BossEffectObjectStateEvent
    {
        add
        {
            // remove all previously added callbacks to make sure that the same callback isn't added twice
            _bossEffectObjectStateDelegate = null;
            if (_bossEffectObjectStateDelegate == null)
            {
                _bossEffectObjectStateDelegate += value;
            }
        }
        remove { _bossEffectObjectStateDelegate -= value; }
    }

    protected ParticleSystem _particleSystem;

    protected override void Awake()
    {
        base.Awake();
        _particleSystem = _thisGameObject.particleSystem;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected bool CheckEffectIsAlive()
    {
        // The subscriber is notified before the despawn, while the object is still active.
        if (!_particleSystem.IsAlive())
        {
            if (_bossEffectObjectStateDelegate != null)
            {
                _bossEffectObjectStateDelegate(this, 0);
            }

            DestroyEffectObject(0);

            return false;
        }

        return true;
    }

    public virtual void ResetEffectObject(Vector3 createPosition)
    {
        _thisTransform.position = createPosition;
    }

    public virtual void DestroyEffectObject(int destroyType)
    {
        if (destroyType == 0)
        {
            // Detaches from any parent before going back to the pool. Any destroyType other than 0
            // does nothing.
            _thisTransform.parent = null;
            PoolManager.Despawn(_thisGameObject);
        }
    }

    protected virtual void Update()
    {
        if (!CheckEffectIsAlive())
        {
            return;
        }
    }
}
