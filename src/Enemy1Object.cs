/*
 * Drives a pooled enemy through Idle, Attack, Dead and Gone, each run by a coroutine named after
 * the state that waits for the state to change and then starts the next one by name.
 * OnTriggerEnter changes the state: bullets lower health and flash the sprite until health reaches
 * zero, contact with the player hurts the player once, and a giant or boosting player kills it
 * outright. ResetPatternObject scales health and attack damage from balance tables by game level
 * before entering Idle. Dead reports the kill and moves on to Gone, which releases the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy1Object : EnemyBaseObject
{
    // Use this for initialization
    void Start()
    {

    }

    protected virtual void OnTriggerEnter(Collider coll)
    {
		// Contacts are ignored while the enemy's screen x lies beyond Screen.width times
		// _collisionScope; with 0.8 on a 1000-pixel screen it takes and deals hits only from x 800
		// leftward.
		Vector2 pos = Camera.main.WorldToScreenPoint(_thisTransform.position);
		if(pos.x > Screen.width * _collisionScope)
		{
			return;
		}
        if (_enemyState == EnemyState.Dead || _enemyState == EnemyState.Gone)
        {
            return;
        }
        if (coll.CompareTag("BULLET") == true)
        {
            BulletObject _bo = coll.GetComponent<BulletObject>();
            float _damage = _bo.BulletDamage;
			// The bullet decides whether this hit counts; when it returns false no damage, sound
			// or flash happens.
			bool isDamaged = _bo.BulletDamaged(_thisGameObject);

			if (isDamaged == false) return;

			// The gauge receives the health before subtraction together with the damage.
			_healthGaugeComponent.HealthDamage(_enemyHealth, _currentHealth, _damage);
			_currentHealth -= _damage;
			// Example: health 10 taking 4 drops to 6 and flashes; at 6 taking 6 it reaches 0 and
			// dies, since only values above zero survive.
			if (_currentHealth > 0f)
			{
                if (Managers.Audio != null)
                {
                    Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_ATTACK, false);
                }
				StartCoroutine("Damaged");
			}
			else
			{
				// Stopping the flash by name and forcing white keeps a dying enemy from staying
				// red; stopping by name works because Damaged is started by string.
				StopCoroutine("Damaged");
				_thisSprite.color = Color.white;
				_enemyState = EnemyState.Dead;
			}
        }
        else if (coll.CompareTag("CHARACTER") == true)
        {
            // Attack is entered on the first hit against the player and held until the enemy dies
            // or is reset, so one enemy hurts the player at most once; an unbeatable player who is
            // not giant passes through with no effect either way.
            MainCharacterBody _mcb = coll.GetComponent<MainCharacterBody>();
            if (_mcb.IsGiant == true || _enemyState != EnemyState.Attack)
            {
                if (_mcb.IsGiant == true)
                {
                    StopCoroutine("Damaged");
                    _thisSprite.color = Color.white;
                    _enemyState = EnemyState.Dead;
                }
                else if (_mcb.IsUnbeatable == false)
                {
                    if (Managers.Audio != null)
                    {
                        Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_DAMAGED, false);
                    }
                    _mcb.OnDamageUpdate(_enemyAttackDamage);
                    _enemyState = EnemyState.Attack;
                }
            }
        }
        else if (coll.CompareTag("CHARACTER_BOOSTER") == true)
        {
            // Booster contact kills regardless of health or state.
            StopCoroutine("Damaged");
            _thisSprite.color = Color.white;
            _enemyState = EnemyState.Dead;
        }
    }

	#region IEnumerator

	protected virtual IEnumerator Damaged()
	{
		if(_enemyCharacterType == EnemyCharacterType.Enemy_None) yield break;

        // Two red-white cycles of 0.05 s each, 0.2 s in all; a hit during the flash starts a
        // further copy alongside it.
        for (int i = 0; i < 2; i++)
		{
			_thisSprite.color = Color.red;
			yield return new WaitForSeconds(0.05f);
			
			_thisSprite.color = Color.white;
			yield return new WaitForSeconds(0.05f);
		}
		yield return null;
	}

	#endregion

    public override void ResetPatternObject(float gameSpeed, float settingValue)
    {
        base.ResetPatternObject(gameSpeed, settingValue);
        _enemyGameSpeed = gameSpeed;
        _enemyGameLevel = settingValue;
        // Levels above 4 add weight: level 6 gives 2, and any level up to 4 gives 0.
        float _weight = settingValue - 4f;
        if (_weight < 0f)
        {
            _weight = 0f;
        }
        int _weightLevel = 0;
        // Table row: level 1 gives 0, 2 gives 1, 3 or 3.5 gives 2, 4 and above gives 3; a level
        // below 1 gives a negative row.
        if (_enemyGameLevel < 4f)
        {
            _weightLevel = (int)_enemyGameLevel - 1;
        }
        else
        {
            _weightLevel = 3;
        }
        // The column is the character type's integer value minus one. Health is the table value
        // raised by WeightEnemyHealth percent per weight step, e.g. 50 at level 6 with
        // WeightEnemyHealth 10 gives 50 × 120 / 100 = 60; damage scales the same way with
        // WeightEnemyDamage.
        _enemyHealth = Managers.Balance.Balance.TrapEnemyDataValue.EnemyHealth[_weightLevel, (int)_enemyCharacterType - 1]
            * (100f + Managers.Balance.GameManagerInfo.WeightEnemyHealth * _weight) / 100f;

        _enemyAttackDamage = Managers.Balance.Balance.TrapEnemyDataValue.EnemyDamage[_weightLevel, (int)_enemyCharacterType - 1]
                                * (100f + Managers.Balance.GameManagerInfo.WeightEnemyDamage * _weight) / 100f;
        _currentHealth = _enemyHealth;
        // Zero damage redraws the gauge at full health.
        _healthGaugeComponent.HealthDamage(_enemyHealth, _currentHealth, 0f);
        _thisSprite.color = Color.white;
        GameObject _go = PoolManager.Spawn("CharacterShadowObject");
        ShadowObject _so = _go.GetComponent<ShadowObject>();
        // A pooled shadow is attached with fixed offsets on every reset.
        _so.StartAction(_thisGameObject, -0.6f, 0f, -0.6f);
        _enemyState = EnemyState.Idle;
        StartCoroutine(_enemyState.ToString());
    }

    public override void DestroyPatternObject(int destroyType)
    {
        base.DestroyPatternObject(destroyType);
        // Types 1 and 2 only mark the enemy Dead; the running state coroutine picks that up on its
        // next frame, plays the explosion, reports the kill and then releases it.
        if (destroyType == 1)
        {
            _enemyState = EnemyState.Dead;
        }
        else if (destroyType == 2)
        {
			_enemyState = EnemyState.Dead;
        }
    }

    #region IEnumerator

    protected virtual IEnumerator Idle()
    {
        if (_enemyCharacterType == EnemyCharacterType.Enemy_None)
        {
            yield break;
        }
        string _animationName = _enemyCharacterType.ToString() + "_idle";

        _thisAnimatedSprite.Play(_animationName);
        // Clearing the delegates drops the completion callback left by an earlier Attack.
        _thisAnimatedSprite.animationCompleteDelegate = null;
        _thisAnimatedSprite.animationEventDelegate = null;
        yield return null;
        while (_enemyState == EnemyState.Idle)
        {
            yield return null;
        }
        StartCoroutine(_enemyState.ToString());
    }

    private IEnumerator Ready()
    {
        if (_enemyCharacterType == EnemyCharacterType.Enemy_None)
        {
            yield break;
        }
        yield return null;
        while (_enemyState == EnemyState.Ready)
        {
            yield return null;
        }
        StartCoroutine(_enemyState.ToString());
    }
    
    private void EnemyAttackCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
    {
        // Switches back to the idle clip by a fixed name while the state stays Attack, so the
        // enemy looks idle but still cannot hurt the player again.
        string _animationName = "EnemyCharacter_1_idle";

        _thisAnimatedSprite.Play(_animationName);
        _thisAnimatedSprite.animationCompleteDelegate = null;
        _thisAnimatedSprite.animationEventDelegate = null;
    }

    protected virtual IEnumerator Attack()
    {
        if (_enemyCharacterType == EnemyCharacterType.Enemy_None)
        {
            yield break;
        }
        string _animationName = _enemyCharacterType.ToString() + "_attack";

        _thisAnimatedSprite.Play(_animationName);
        _thisAnimatedSprite.animationCompleteDelegate = EnemyAttackCompleteDelegate;
        _thisAnimatedSprite.animationEventDelegate = null;
        yield return null;
        while (_enemyState == EnemyState.Attack)
        {
            yield return null;
        }
        StartCoroutine(_enemyState.ToString());
    }

    protected virtual IEnumerator Dead()
    {
        if (_enemyCharacterType == EnemyCharacterType.Enemy_None)
        {
            yield break;
        }
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
        }
        // Reports the kill with code 151 to whatever registered the state delegate.
        if (_patternObjectStateDelegate != null)
        {
            _patternObjectStateDelegate(this, 151);
        }
        // Set before yielding, so the wait loop is skipped and Gone runs on the next frame,
        // releasing the object.
        _enemyState = EnemyState.Gone;
        yield return null;
        while (_enemyState == EnemyState.Dead)
        {
            yield return null;
        }
        StartCoroutine(_enemyState.ToString());
    }

    protected virtual IEnumerator Gone()
    {
		if(_enemyCharacterType == EnemyCharacterType.Enemy_None) yield break;

        DestroyPatternObject(0);
        yield return null;
    }

    #endregion
}
