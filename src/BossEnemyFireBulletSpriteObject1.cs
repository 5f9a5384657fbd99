/*
 * Runs a pooled boss projectile that moves left while zig-zagging up and down between two height
 * limits, damaging the player on contact. BossEnemyBulletAction sets damage, horizontal speed and
 * the starting vertical direction, then starts Idle. A hit sets Clash and leaving the screen sets
 * Dead; both end in Gone, which calls DestroySpriteObject(0). As in the other bullets, each
 * coroutine ends by starting the one named after the current state.
 */
using UnityEngine;
using System.Collections;

public class BossEnemyFireBulletSpriteObject1 : DHPoolSpriteObject
{
    #region Enum Children
    public enum BossEnemyFireBulletType
    {
        None = 0,

        /// <summary>
        /// BossEnemyboss Meteor.
        /// </summary>
        Boss4EnemyFireBullet = 1,
    }

    public enum EnemyBulletState
    {
        Idle = 0,
        Ready,
        Clash,

        Dead,
        Gone,
    }
    #endregion

    public BossEnemyFireBulletType _bossEnemyFireBulletType = BossEnemyFireBulletType.None;
    protected EnemyBulletState _enemyBulletState            = EnemyBulletState.Idle;

    protected float _enemyAttackDamage      = 0.0f;

    /// <summary>
    /// Velocity for the current frame, rebuilt on every pass of the Idle loop.
    /// </summary>
    protected Vector2 bulletDirectionMove = Vector2.zero;
    protected float _bulletCurrentMoveSpeedX= 0.0f;
    protected float _bulletCurrentMoveSpeedY = 0.0f;
    /// <summary>
    /// 0 moves the projectile up; any other value moves it down.
    /// </summary>
    protected int _bulletDirection = 0;
    /// <summary>
    /// Vertical speeds; one is picked at random on every frame.
    /// </summary>
    protected float[] _arrSpeedY = new float[] { 0.8f, 1.0f, 1.2f };

    #region Main Gameobject
    protected override void Awake()
    {
        base.Awake();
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
    }

    public override void DestroySpriteObject(int destroyType)
    {
        base.DestroySpriteObject(destroyType);
    }
    #endregion

    protected override void Start()
    {
    }

    // 캐릭터 총알에 충돌 체크
    protected virtual void OnTriggerEnter(Collider coll)
    {
        // A projectile already in Dead or Gone ignores further contacts.
        if (_enemyBulletState == EnemyBulletState.Dead ||
                    _enemyBulletState == EnemyBulletState.Gone)
        {
            return;
        }

        if (coll.CompareTag("CHARACTER"))
        {
            // A giant character absorbs the projectile without damage. Otherwise damage applies
            // only when the character is not unbeatable, and an unbeatable character leaves the
            // projectile flying.
            MainCharacterBody mainCharacterBody = coll.GetComponent<MainCharacterBody>();

            // 캐릭터가 skull booster 상태라면 catapult effect
            if (mainCharacterBody.IsGiant)
            {
                if (Managers.Audio != null)
                {
                    Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
                }
                
                _enemyBulletState = EnemyBulletState.Clash;
            }
            else
            {
                if (!mainCharacterBody.IsUnbeatable)
                {
                    if (Managers.Audio != null)
                    {
                        Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_DAMAGED, false);
                    }

                    mainCharacterBody.OnDamageUpdate(_enemyAttackDamage);
                    _enemyBulletState = EnemyBulletState.Clash;
                }
            }
        }
        else if (coll.CompareTag("CHARACTER_BOOSTER"))
        {
            // A booster contact destroys the projectile without damage.
            if (Managers.Audio != null)
            {
                Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
            }
            _enemyBulletState = EnemyBulletState.Clash;
        }
    }

    public virtual void BossEnemyBulletAction(float bulletDamage, float bulletSpeed, int bulletDirection)
    {
        // Sets the initial vertical direction; Idle flips it at the height limits.
        _bulletDirection = bulletDirection;
        _bulletCurrentMoveSpeedX = bulletSpeed;
        _enemyAttackDamage = bulletDamage;
        _enemyBulletState = EnemyBulletState.Idle;

        StartCoroutine(_enemyBulletState.ToString());
    }

    /// <summary>
    /// 장애물을 화면에 등장시키는 
    /// </summary>
    /// <returns></returns>
    protected virtual IEnumerator Idle()
    {
        if (_bossEnemyFireBulletType == BossEnemyFireBulletType.None)
        {
            yield break;
        }

        yield return null;

        while (_enemyBulletState == EnemyBulletState.Idle)
        {
            // A new speed is drawn on every frame, so the vertical speed jitters between 0.8 and
            // 1.2 around an average of 1.0.
            int speedYIndex = Random.Range(0, _arrSpeedY.Length);
            _bulletCurrentMoveSpeedY = _arrSpeedY[speedYIndex];

            if (_bulletDirection == 0)
            {
                // Horizontal movement is always leftwards at the given speed.
                bulletDirectionMove.x = -_bulletCurrentMoveSpeedX;
                bulletDirectionMove.y = _bulletCurrentMoveSpeedY;
            }
            else
            {
                bulletDirectionMove.x = -_bulletCurrentMoveSpeedX;
                bulletDirectionMove.y = -_bulletCurrentMoveSpeedY;
            }

            // The Vector2 converts to a Vector3 with z = 0 and moves in local space. The frame
            // time used is smoothDeltaTime.
            _thisTransform.Translate(bulletDirectionMove * Time.smoothDeltaTime);
           

            // With a screen height of 10, the projectile turns upward at or below y = -1.5 and
            // downward at or above y = 3.5, keeping its direction in between. The new direction
            // applies from the next frame.
            if (_thisTransform.position.y <= _screenSizeHeight * -0.15f)
            {
                _bulletDirection = 0;
            }
            else if (_thisTransform.position.y >= _screenSizeHeight * 0.35f)
            {
                _bulletDirection = 1;
            }

            // This uses the same off-screen test as the straight bullet, with the bottom edge
            // raised by 0.48.
            if (_thisTransform.position.x < -(_screenSizeWidth * 0.5f) ||
                _thisTransform.position.x > (_screenSizeWidth * 0.5f) ||
                _thisTransform.position.y < -(_screenSizeHeight * 0.5f) + 0.48f ||
                _thisTransform.position.y>(_screenSizeHeight * 0.5f))
            {
                _enemyBulletState = EnemyBulletState.Dead;
            }

            yield return null;
        }

        // Continues into Clash after a hit, or Dead after leaving the screen.
        StartCoroutine(_enemyBulletState.ToString());
    }

    /// <summary>
    /// 처음 등장시는 Ready 상태가 필요해서 설정.
    /// </summary>
    /// <returns></returns>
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

    protected virtual IEnumerator Clash()
    {
        if (_bossEnemyFireBulletType == BossEnemyFireBulletType.None)
        {
            yield break;
        }

		// Spawns the hit effect at the projectile's x and y, with z at -1.
		GameObject go = PoolManager.Spawn("MeteorDamageEffectObject");

		DHPoolGameObject coinEffect = go.GetComponent<DHPoolGameObject>();
		coinEffect.ThisTransform.localPosition = new Vector3(_thisTransform.position.x, _thisTransform.position.y, -1);		
		MeteorDamageEffectObject cre = go.GetComponent<MeteorDamageEffectObject>();
		cre.ResetDamageEffect();

        // Moves straight on to Gone in the same frame.
        _enemyBulletState = EnemyBulletState.Gone;
        StartCoroutine(_enemyBulletState.ToString());
    }

    protected virtual IEnumerator Dead()
    {
        if (_bossEnemyFireBulletType == BossEnemyFireBulletType.None)
        {
            yield break;
        }

        _enemyBulletState = EnemyBulletState.Gone;
        StartCoroutine(_enemyBulletState.ToString());
    }

    protected virtual IEnumerator Gone()
    {
        if (_bossEnemyFireBulletType == BossEnemyFireBulletType.None)
        {
            yield break;
        }

        // Returns the projectile to the pool.
        DestroySpriteObject(0);

        yield return null;
    }

}
