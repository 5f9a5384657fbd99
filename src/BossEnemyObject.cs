/*
 * Serves as the base for pooled boss enemies. It holds the type, state, screen-size and timing
 * fields shared with subclasses, and computes the screen size from the main camera in Awake. It
 * declares virtual entry points for each boss's reset, for start, stop, pause and resume, and for
 * escape, bullet cleanup and damage. All of these are empty here, so any a subclass does not
 * override does nothing. Only DestroyGameObject returns the object to the pool.
 */
using UnityEngine;

public class BossEnemyObject : DHPoolGameObject
{
    public enum BossEnemyObjectType
    {
        Type_None   = 0,

        /// <summary>
        /// BossEnemyboss Meteor.
        /// </summary>
        Boss1Enemy  = 1,

        /// <summary>
        /// Ghost kanohi mask
        /// </summary>
        Boss2Enemy  = 2,

        /// <summary>
        /// 세개의 가짜 Ban Enemy object.
        /// </summary>
        Boss3Enemy  = 3,

        /// <summary>
        /// Lightning Boss
        /// </summary>
        Boss4Enemy  = 4,
    }

    public enum BossEnemyState
    {
        Idle            = 0,
        Ready           ,

        // 등장 이동상태
        MoveIn          ,
        MoveOut         ,

        // 공격 상태
        AttackReady     ,
        AttackCharging  ,
        Attack          ,

        Attack1         ,
        Attack2         ,
        Attack3         ,

        AttackDone      ,
        Broken          ,

        EscapeReady     ,
        Escape          ,

        Gone            ,
    }

    [HideInInspector]
    public delegate void BossEnemyObjectDelegate(BossEnemyObject bossEnemyObject, int state);

    protected BossEnemyObjectDelegate _bossEnemyObjectDelegate = null;

    /// <summary>
    /// The add accessor clears the field first, so the event holds at most one handler and each new
    /// subscription replaces the last.
    /// </summary>
    public event BossEnemyObjectDelegate BossEnemyObjectEvent
    {
        add
        {
            // remove all previously added callbacks to make sure that the same callback isn't added twice
            _bossEnemyObjectDelegate = null;
            if (_bossEnemyObjectDelegate == null)
            {
                _bossEnemyObjectDelegate += value;
            }
        }
        remove { _bossEnemyObjectDelegate -= value; }
    }

    public Vector2 moveInPosition;

    public BossEnemyObjectType _bossEnemyObjectType = BossEnemyObjectType.Type_None;
    protected BossEnemyState _bossEnemyState        = BossEnemyState.Idle;

    protected float _screenSizeHeight   = 0.0f;
    protected float _screenSizeWidth    = 0.0f;

    protected Vector3 initBossEnemyPosition = Vector3.zero;
    protected float _bossTime               = 0.0f;
    protected float _currentBossLevel       = 1.0f;

    protected bool _isBossAttackDone = false;
    protected int EscapeOrBrokenState = 0;

    /// <summary>
    /// Boss 1 object effect.
    /// </summary>
    protected int _bossAttackType = 1;

    protected bool _isDamageEnable = true;

    public float moveInSpeed    = 0.7f;
    public float moveOutSpeed   = 0.7f;

    protected override void Awake()
    {
        base.Awake();

        // orthographicSize is half the visible height. A size of 5 with a 16:9 aspect gives a
        // height of 10 and a width of about 17.78. Camera.main must exist when Awake runs.
        _screenSizeHeight   = 2f * Camera.main.orthographicSize;
        _screenSizeWidth    = _screenSizeHeight * Camera.main.aspect;
    }

    protected override void Start()
    {
        base.Start();
    }

    public virtual void ResetBossEnemyObject(float bossLevel)
    {
    }

    public virtual void ResetBossEnemyObject(float bossLevel, float currentSpeed)
    {
    }

    /// <summary>
    /// Each boss type has its own reset overload carrying that boss's timing, damage and
    /// bullet-speed values.
    /// </summary>
    public virtual void ResetBossEnemy1Object(float bossLevel, float bossTime, float bossHealth,
                                              float bossAttackDelayTime, float bossAttackTime,
                                              float bossAttackDamage, float bossBulletSpeed)
    {
    }

    public virtual void ResetBossEnemy2Object(float bossLevel, float bossTime, float bossHealth,
                                              float bossAttackDelayTime1, float bossAttackDelayTime2,
                                              float bossAttackDamage, float bossBulletSpeed)
    {
    }

    public virtual void ResetBossEnemy3Object(float bossLevel, float bossTime, float bossHealth, 
                                              float bossAttack1DelayTime1, float bossAttack1DelayTime2, float bossAttack2DelayTime,
                                              float bossAttack1Damage, float bossAttack2Damage, 
                                              float bossAttack1BulletSpeed, float currentSpeed)
    {

    }

    public virtual void ResetBossEnemy4Object(float bossLevel, float bossTime, float bossHealth,
                                              float bossAttackDelayTime1, float bossAttackDelayTime2,
                                              float bossAttackDamage, float bossBulletSpeed)
    {

    }

    /// <summary>
    /// Only destroyType 0 despawns; any other value leaves the object as it is.
    /// </summary>
    public virtual void DestroyGameObject(int destroyType)
    {
        if (destroyType == 0)
        {
            PoolManager.Despawn(_thisGameObject);
        }
    }

    public virtual void StartBossEnemyObject()
    {
    }

    public virtual void StopBossEnemyObject()
    {
    }

    public virtual void PauseBossEnemyObject()
    {
    }

    public virtual void ResumeBossEnemyObject()
    {
    }

    public virtual void EscapeEnemyObject()
    {
    }

    public virtual void RemoveAttackBulletObjects()
    {
    }

    public virtual void DamageBossEnemyObject()
    {
    }

    /// <summary>
    /// An overload that lets the caller say whether the hit is fatal; empty here.
    /// </summary>
    public virtual void DamageBossEnemyObject(bool isDead)
    {
    }
}
