/*
 * Runs a pooled boss bullet that flies in a straight line, damages the player on contact and then
 * returns itself to the pool. Its lifecycle is a chain of coroutines named after EnemyBulletState
 * values. BossEnemyBulletAction sets rotation, speed and damage and starts Idle. When a state's
 * coroutine ends, it starts the coroutine whose name matches the current state: Idle leads to
 * Clash or Dead, and both lead to Gone, which calls DestroySpriteObject(0). OnTriggerEnter only
 * writes the state field, and the running Idle loop picks up the change on its next frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossEnemyBulletSpriteObject : DHPoolSpriteObject
{
    public enum BossEnemyBulletCharacterType
    {
        BossEnemyBullet_None = 0,
        BossEnemyBullet_1 = 1,
        BossEnemyBullet_2 = 2,
        BossEnemyBullet_3 = 3,
    }

    public enum EnemyBulletState
    {
        Idle = 0,
        Ready,
        Clash,

        Dead,
        Gone,
    }

    /// <summary>
    /// With BossEnemyBullet_None, every state coroutine exits at once, so the bullet neither moves
    /// nor despawns.
    /// </summary>
    public BossEnemyBulletCharacterType _bossEnemyBulletCharacterType = BossEnemyBulletCharacterType.BossEnemyBullet_None;
    /// <summary>
    /// The value's ToString() name is passed to StartCoroutine, so each enum member name must match
    /// a coroutine method name exactly.
    /// </summary>
    protected EnemyBulletState _enemyBulletState = EnemyBulletState.Idle;

    protected float _enemyAttackDamage      = 0.0f;
    protected float _bulletCurrentMoveSpeed = 0.0f;

    protected override void Awake()
    {
        base.Awake();
    }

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

    protected override void Start()
    {
    }

    // 캐릭터 총알에 충돌 체크
    protected virtual void OnTriggerEnter(Collider coll)
    {
        // A bullet already in Dead or Gone ignores further contacts, so it cannot damage the
        // player a second time on its way out.
        if (_enemyBulletState == EnemyBulletState.Dead ||
             _enemyBulletState == EnemyBulletState.Gone)
        {
            return;
        }

        if (coll.CompareTag("CHARACTER"))
        {
            // A giant character absorbs the bullet with an explosion sound and takes no damage.
            // Any other character takes damage only when not unbeatable; an unbeatable character
            // leaves the state unchanged, so the bullet keeps flying.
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
            // A booster contact destroys the bullet with an explosion sound and applies no damage.
            if (Managers.Audio != null)
            {
                Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
            }

            _enemyBulletState = EnemyBulletState.Clash;
        }
    }

    public virtual void BossEnemyBulletAction(float bulletDamage, float bulletSpeed, Quaternion bulletRotation)
    {
        // Idle translates in local space, so this rotation sets the direction the bullet travels.
        _thisTransform.localRotation = bulletRotation;

        _bulletCurrentMoveSpeed = bulletSpeed;
        _enemyAttackDamage = bulletDamage;
        _enemyBulletState = EnemyBulletState.Idle;

        // The state was just set to Idle, so this starts the Idle movement loop.
        StartCoroutine(_enemyBulletState.ToString());
    }



    /// <summary>
    /// 장애물을 화면에 등장시키는 
    /// </summary>
    /// <returns></returns>
    protected virtual IEnumerator Idle()
    {
        if (_bossEnemyBulletCharacterType == BossEnemyBulletCharacterType.BossEnemyBullet_None)
        {
            yield break;
        }

        // Waits one frame before the first move.
        yield return null;


        while (_enemyBulletState == EnemyBulletState.Idle)
        {
            // 현재 맵의 이동속도에 따라 좌측으로 이동.
            float amtMove = _bulletCurrentMoveSpeed * Time.deltaTime;
            // Translate defaults to Space.Self, so this moves along the bullet's own left axis as
            // rotated above. For example, speed 5 with a deltaTime of 0.02 moves it 0.1 units this
            // frame.
            _thisTransform.Translate(-Vector3.right * amtMove);

            // Treats the world origin as the screen centre. With a height of 10 and a width of 16,
            // the bullet dies outside x = ±8, below y = -4.52 or above y = 5; the 0.48 raises the
            // bottom edge.
            if (_thisTransform.position.x < -(_screenSizeWidth * 0.5f) ||
                _thisTransform.position.x > (_screenSizeWidth * 0.5f) ||
                _thisTransform.position.y < -(_screenSizeHeight * 0.5f) + 0.48f ||
                _thisTransform.position.y > (_screenSizeHeight * 0.5f))
            {
                _enemyBulletState = EnemyBulletState.Dead;
            }

            yield return null;
        }

        // Continues into Clash when a hit ended the loop, or Dead when the bullet left the screen.
        StartCoroutine(_enemyBulletState.ToString());
    }

    /// <summary>
    /// 처음 등장시는 Ready 상태가 필요해서 설정.
    /// </summary>
    /// <returns></returns>
    private IEnumerator Ready()
    {
        // Idles until something other than this coroutine moves the state off Ready, then follows
        // the chain.
        if (_bossEnemyBulletCharacterType == BossEnemyBulletCharacterType.BossEnemyBullet_None)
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
        if (_bossEnemyBulletCharacterType == BossEnemyBulletCharacterType.BossEnemyBullet_None)
        {
            yield break;
        }

		// Spawns the hit effect at the bullet's x and y, with z at -1.
		GameObject go = PoolManager.Spawn("MeteorDamageEffectObject");
		DHPoolGameObject coinEffect = go.GetComponent<DHPoolGameObject>();
		coinEffect.ThisTransform.localPosition = new Vector3(_thisTransform.position.x, _thisTransform.position.y, -1);
		
		MeteorDamageEffectObject cre = go.GetComponent<MeteorDamageEffectObject>();
		cre.ResetDamageEffect();

        // Moves straight on to Gone in the same frame, without yielding.
        _enemyBulletState = EnemyBulletState.Gone;
        StartCoroutine(_enemyBulletState.ToString());
    }

    protected virtual IEnumerator Dead()
    {
        if (_bossEnemyBulletCharacterType == BossEnemyBulletCharacterType.BossEnemyBullet_None)
        {
            yield break;
        }

        _enemyBulletState = EnemyBulletState.Gone;
        StartCoroutine(_enemyBulletState.ToString());
    }

    protected virtual IEnumerator Gone()
    {
        if (_bossEnemyBulletCharacterType == BossEnemyBulletCharacterType.BossEnemyBullet_None)
        {
            yield break;
        }

        // Returns the bullet to the pool through the base class.
        DestroySpriteObject(0);

        yield return null;
    }

}
