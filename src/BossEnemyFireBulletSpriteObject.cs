/*
 * Runs a pooled fire attack that does not move itself and deals damage in timed pulses while its
 * animation plays. The owner sets the damage through ResetSpriteObject, starts the Attack
 * coroutine with EnemyBulletAction and ends it with EnemyBulletDeadAction. During the attack,
 * _isAttackDamage works as a one-shot token: either trigger callback spends it on a contact, and
 * Attack re-arms it 0.5 seconds later. A character standing in the fire is therefore hit at most
 * once per half second. After the attack the chain runs Dead, then Gone, then
 * DestroySpriteObject(0).
 */
using UnityEngine;
using System.Collections;

public class BossEnemyFireBulletSpriteObject : DHPoolSpriteObject
{

    #region Enum Children
    public enum BossEnemyFireBulletType
    {
        None = 0,

        /// <summary>
        /// BossEnemyboss Meteor.
        /// </summary>
        Boss1EnemyFireBullet = 1,
    }

    public enum EnemyBulletState
    {
        Idle = 0,
        Ready,
        Attack,

        AttackDone,

        Dead,
        Gone,
    }
    #endregion

    public BossEnemyFireBulletType _bossEnemyFireBulletType = BossEnemyFireBulletType.None;
    protected EnemyBulletState _enemyBulletState            = EnemyBulletState.Idle;

    protected tk2dAnimatedSprite _thisAnimatedSprite;

    protected float _enemyAttackDamage  = 0.0f;
    /// <summary>
    /// One-shot damage token. Trigger callbacks spend it and the Attack loop re-arms it.
    /// </summary>
    protected bool _isAttackDamage      = false;

    #region Main Gameobject
    protected override void Awake()
    {
        base.Awake();

        _thisAnimatedSprite = GetComponent<tk2dAnimatedSprite>();
    }
    #endregion

    #region Object Delegate Action
    public override void SetActiveSpriteObject(bool isActiveSpriteObject)
    {
        base.SetActiveSpriteObject(isActiveSpriteObject);
    }

    public override void ResetSpriteObject(float settingValue)
    {
        base.ResetSpriteObject(settingValue);

        _isAttackDamage = false;
        // The pool's setting value becomes the damage for each pulse.
        _enemyAttackDamage = settingValue;
    }

    public override void DestroySpriteObject(int destroyType)
    {
        base.DestroySpriteObject(destroyType);
    }
    #endregion

    protected override void Start()
    {
        base.Start();
    }

    // 캐릭터 총알에 충돌 체크
    protected virtual void OnTriggerEnter(Collider coll)
    {
        if (_enemyBulletState == EnemyBulletState.AttackDone ||
            _enemyBulletState == EnemyBulletState.Dead ||
            _enemyBulletState == EnemyBulletState.Gone)
        {
            return;
        }

        // Without a token, contacts are ignored until the Attack loop re-arms it.
        if (!_isAttackDamage)
        {
            return;
        }

        if (coll.CompareTag("CHARACTER"))
        {
            MainCharacterBody mainCharacterBody = coll.GetComponent<MainCharacterBody>();
            if (!mainCharacterBody.IsUnbeatable && !mainCharacterBody.IsGiant)
            {
                if (Managers.Audio != null)
                {
                    Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_DAMAGED, false);
                }

                mainCharacterBody.OnDamageUpdate(_enemyAttackDamage);
            }
        }

        // The token is spent on any contact that got this far, including other tags or a protected
        // character. The next chance comes only after the 0.5 s re-arm.
        _isAttackDamage = false;
    }

    /// <summary>
    /// OnTriggerStay is called every physics step while a collider overlaps. It is what repeats the
    /// damage on a character that stays inside the fire.
    /// </summary>
    protected virtual void OnTriggerStay(Collider coll)
    {
        if (_enemyBulletState == EnemyBulletState.AttackDone ||
            _enemyBulletState == EnemyBulletState.Dead ||
            _enemyBulletState == EnemyBulletState.Gone)
        {
            return;
        }

        if (!_isAttackDamage)
        {
            return;
        }

        if (coll.CompareTag("CHARACTER"))
        {
            MainCharacterBody mainCharacterBody = coll.GetComponent<MainCharacterBody>();
            if (!mainCharacterBody.IsUnbeatable && !mainCharacterBody.IsGiant)
            {
                if (Managers.Audio != null)
                {
                    Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_DAMAGED, false);
                }
                mainCharacterBody.OnDamageUpdate(_enemyAttackDamage);
            }
        }

        _isAttackDamage = false;
    }

    public void EnemyBulletAction()
    {
        _enemyBulletState = EnemyBulletState.Attack;
        // Starts the damage-pulse loop.
        StartCoroutine(_enemyBulletState.ToString());
    }

    public void EnemyBulletDeadAction()
    {
        // Only sets the state. The Attack loop notices on its next frame and hands over to Dead.
        _enemyBulletState = EnemyBulletState.Dead;
    }

    protected virtual IEnumerator Idle()
    {
        if (_bossEnemyFireBulletType == BossEnemyFireBulletType.None )
        {
            yield break;
        }

        yield return null;

        while (_enemyBulletState == EnemyBulletState.Idle)
        {
            yield return null;
        }

        StartCoroutine(_enemyBulletState.ToString());
    }

    private IEnumerator Ready()
    {
        if (_bossEnemyFireBulletType == BossEnemyFireBulletType.None)
        {
            yield break;
        }

        yield return null;

        while (_enemyBulletState == EnemyBulletState.Ready)
        {
            yield return null;
        }

        StartCoroutine(_enemyBulletState.ToString());
    }

    protected virtual IEnumerator Attack()
    {
        if (_bossEnemyFireBulletType == BossEnemyFireBulletType.None)
        {
            yield break;
        }

        // Plays the clip only if it is not already running, and clears leftover callbacks from an
        // earlier use of the pooled sprite.
        if (!_thisAnimatedSprite.IsPlaying("BossEnemyFireBullet"))
        {
            _thisAnimatedSprite.Play("BossEnemyFireBullet");
            _thisAnimatedSprite.animationCompleteDelegate   = null;
            _thisAnimatedSprite.animationEventDelegate      = null;
        }

        // Armed right away, so the first contact deals damage.
        _isAttackDamage = true;

        float attackDelayTime = 0.0f;

        yield return null;

        while (_enemyBulletState == EnemyBulletState.Attack)
        {
            if (!_isAttackDamage)
            {
                attackDelayTime += Time.deltaTime;
                // Re-arms after half a second. At 60 fps, with a deltaTime of about 0.0167, that
                // is about 30 frames after the token was spent.
                if (attackDelayTime >= 0.5f)
                {
                    attackDelayTime = 0.0f;
                    _isAttackDamage = true;
                }
            }

            yield return null;
        }

        StartCoroutine(_enemyBulletState.ToString());
    }

    protected virtual IEnumerator AttackDone()
    {
        if (_bossEnemyFireBulletType == BossEnemyFireBulletType.None)
        {
            yield break;
        }

        if (!_thisAnimatedSprite.IsPlaying("BossEnemyFireBullet"))
        {
            _thisAnimatedSprite.Stop();
        }

        // Notifies the subscriber with state 0 before moving on to Dead.
        if (_spriteObjectStateDelegate != null)
        {
            _spriteObjectStateDelegate(this, 0);
        }

        _enemyBulletState = EnemyBulletState.Dead;
        StartCoroutine(_enemyBulletState.ToString());
    }

    protected virtual IEnumerator Dead()
    {
        if (_bossEnemyFireBulletType == BossEnemyFireBulletType.None)
        {
            yield break;
        }

        // Moves straight on to Gone in the same frame.
        _enemyBulletState = EnemyBulletState.Gone;
        StartCoroutine(_enemyBulletState.ToString());
    }

    protected virtual IEnumerator Gone()
    {
        if (_bossEnemyFireBulletType == BossEnemyFireBulletType.None)
        {
            yield break;
        }

        // Returns the object to the pool through the base class.
        DestroySpriteObject(0);

        yield return null;
    }

}
