/*
 * A trap that the player can shoot down or that explodes when the character touches it. Its
 * behaviour runs as a chain of coroutines, each named after a TrapState value. ResetPatternObject
 * sets health and damage from balance tables scaled by level, then starts the coroutine for the
 * current state. Idle and Ready poll until _trapState changes, then start the coroutine with the
 * new state's name. OnTriggerEnter mostly just rewrites _trapState and health. Attack and Dead
 * report a code through _patternObjectStateDelegate and move on to Gone, which destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrapExplosionPatternObject : TrapBasePatternObject
{
	public TrapExplosionPatternObject()
	{
	}

	//------------------------------------------------------------------------------------------------
	private void Start()
	{
	}

	protected virtual void OnTriggerEnter(Collider coll)
	{
		// Hits are ignored while the trap lies right of the _collisionScope fraction of the screen
		// width. For example, a scope of 0.9 on a 1000-pixel-wide screen ignores every hit while x
		// is above 900.
		Vector2 screenPosition = Camera.main.WorldToScreenPoint(_thisTransform.position);
		if (screenPosition.x > (float)Screen.width * _collisionScope)
			return;

		// Once the trap is Dead or Gone, later hits are dropped, so the destroy sequence starts
		// only once.
		if (_trapState == TrapState.Dead ||
		    _trapState == TrapState.Gone)
		{
			return;
		}

		if (coll.CompareTag("BULLET"))
		{
			if (_trapObjectType == TrapObjectType.Trap_None ||
			    _trapObjectType == TrapObjectType.Trap_6)
			{
				return;
			}

			BulletObject component = coll.GetComponent<BulletObject>();
			float damage = component.BulletDamage;
			// Damage applies only when BulletDamaged returns true for this object.
			bool damagedBullet = component.BulletDamaged(_thisGameObject);
			if (!damagedBullet)
				return;

			// The gauge gets the health from before this hit, along with the damage.
			_healthGaugeComponent.HealthDamage(_trapHealth, _currentHealth, damage);
			_currentHealth -= damage;
			// At zero or below, the trap dies: the blink is stopped and the colour reset so the
			// sprite is not left red.
			if (_currentHealth > 0)
			{
				if (Managers.Audio != null)
				{
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_ATTACK, false);
				}

				StartCoroutine("Damaged");
			}
			else
			{
				StopCoroutine("Damaged");
				_thisSprite.color = Color.white;
				_trapState = TrapState.Dead;
			}
		}
		else if (coll.CompareTag("CHARACTER"))
		{
			// Switching to Attack after the first contact means the character is hurt only once.
			// Idle then sees the change and runs Attack.
			if (_trapState != TrapState.Attack)
			{
				MainCharacterBody component = coll.GetComponent<MainCharacterBody>();
				// A giant character destroys the trap without harm. An unbeatable one neither
				// takes damage nor sets off the explosion.
				if (component.IsGiant)
				{
					StopCoroutine("Damaged");
					_thisSprite.color = Color.white;
					_trapState = TrapState.Dead;
				}
				else
				{
					if (!component.IsUnbeatable)
					{
						component.OnDamageUpdate(_trapAttackDamage);
						_trapState = TrapState.Attack;
					}
				}
			}
		}
		else if (coll.CompareTag("FEVER_CHARACTER"))
		{
			StopCoroutine("Damaged");
			_thisSprite.color = Color.white;
			_trapState = TrapState.Dead;
		}
		else if (coll.CompareTag("CHARACTER_BOOSTER"))
		{
			StopCoroutine("Damaged");
			_thisSprite.color = Color.white;
			_trapState = TrapState.Dead;
		}
	}

	protected virtual IEnumerator Damaged()
	{
		// Trap_None types skip the red-white blink.
		if (_trapObjectType == TrapObjectType.Trap_None)
			yield break;

		int count = 0;

		// 2번 깜박거린다
		while (count < 2)
		{
			_thisSprite.color = Color.red;
			yield return new WaitForSeconds(0.05f);
			_thisSprite.color = Color.white;
			yield return new WaitForSeconds(0.05f);

			++count;
		}

		yield return null;
	}

	//------------------------------------------------------------------------------------------------
	public override void ResetPatternObject(float settingValue)
	{
		base.ResetPatternObject(settingValue);

		_currentGameLevel = settingValue;									// 자신의 레벨을 설정한다

		// 게임 밸런스 변경 (뉴 밸런스 규격)
		float gameLevelForBalance = settingValue - 4f;
		// Levels below 4 give no scaling. For example, level 6 gives a factor of 2.
		if (gameLevelForBalance < 0)
			gameLevelForBalance = 0f;

		int stageArrayIndex = 0;

		// Levels 1 to 3 map to table rows 0 to 2, and every level from 4 up shares row 3. Level
		// 2.5 truncates to row 1.
		if(_currentGameLevel < 4f)
		{
			stageArrayIndex = (int)_currentGameLevel - 1;
		}
		else
		{
			stageArrayIndex = 3;
		}

		// For example, a base health of 100 with weight 10 at level 6 gives 100 × (100 + 20) / 100
		// = 120. Damage is computed the same way.
		_trapHealth = Managers.Balance.Balance.TrapEnemyDataValue.TrapHealth[stageArrayIndex, (int)_trapObjectType] * (100f + Managers.Balance.GameManagerInfo.WeightTrapHealth * gameLevelForBalance) / 100f;
		_trapAttackDamage = Managers.Balance.Balance.TrapEnemyDataValue.TrapDamage[stageArrayIndex, (int)_trapObjectType] * (100f + Managers.Balance.GameManagerInfo.WeightTrapDamage * gameLevelForBalance) / 100f;

		_currentHealth = _trapHealth;

		_healthGaugeComponent.HealthDamage(_trapHealth, _currentHealth, 0);

		// 모든 값을 초기화하고
		_thisSprite.color = Color.white;

		_trapState = TrapState.Idle;
		// This starts the coroutine by name, so every state value needs a matching method.
		StartCoroutine(_trapState.ToString());
	}

	//------------------------------------------------------------------------------------------------
	protected virtual IEnumerator Idle()
	{
		if (_trapObjectType == TrapObjectType.Trap_None)
			yield break;

		int trap_index = 1;

		// The animation suffix cycles from 1 to 6 with the level: level 7 gives 1, levels 6 and 12
		// give 6, and levels at or below 0 keep 1.
		if (_currentGameLevel > 0)
		{
			if ((int)_currentGameLevel % 6 == 0)
			{
				trap_index = 6;
			}
			else
			{
				trap_index = (int)_currentGameLevel % 6;
			}
		}

		string animationName = string.Format("{0}_{1}", _trapObjectType.ToString(), trap_index.ToString());
		_thisAnimatedSprite.Play(animationName);

		yield return null;

		// This polls each frame until OnTriggerEnter changes the state, then hands control to that
		// state's coroutine.
		while (_trapState == TrapState.Idle)
		{
			yield return null;
		}

		StartCoroutine(_trapState.ToString());
	}

	private IEnumerator Ready()
	{
		if (_trapObjectType == TrapObjectType.Trap_None)
			yield break;

		yield return null;

		while (_trapState == TrapState.Ready)
			yield return null;

		StartCoroutine(_trapState.ToString());
	}

	protected virtual IEnumerator Attack()
	{   
		if (_trapObjectType == TrapObjectType.Trap_None)
			yield break;

		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
		}

		// Each type from Trap_0 to Trap_6 maps to a code from 4101 to 4107, and any other type
		// keeps 4000. Dead uses 101 to 107 in the same order.
		int trapIndex = 4000;
		if(_trapObjectType == TrapObjectType.Trap_0)
		{
			trapIndex = 4101;
		}
		else if(_trapObjectType == TrapObjectType.Trap_1)
		{
			trapIndex = 4102;
		}
		else if(_trapObjectType == TrapObjectType.Trap_2)
		{
			trapIndex = 4103;
		}
		else if(_trapObjectType == TrapObjectType.Trap_3)
		{
			trapIndex = 4104;
		}
		else if(_trapObjectType == TrapObjectType.Trap_4)
		{
			trapIndex = 4105;
		}
		else if(_trapObjectType == TrapObjectType.Trap_5)
		{
			trapIndex = 4106;
		}
		else if(_trapObjectType == TrapObjectType.Trap_6)
		{
			trapIndex = 4107;
		}

		if (_patternObjectStateDelegate != null)
		{
			_patternObjectStateDelegate(this, trapIndex);
		}

		// Gone starts at once, with no wait after the report.
		_trapState = TrapState.Gone;
		StartCoroutine(_trapState.ToString());
	}

	protected virtual IEnumerator Dead()
	{
		if (_trapObjectType == TrapObjectType.Trap_None)
			yield break;

		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
		}

		// 파괴되었다
		int trapIndex = 0;

		if(_trapObjectType == TrapObjectType.Trap_0)
		{
			trapIndex = 101;
		}
		else if(_trapObjectType == TrapObjectType.Trap_1)
		{
			trapIndex = 102;
		}
		else if(_trapObjectType == TrapObjectType.Trap_2)
		{
			trapIndex = 103;
		}
		else if(_trapObjectType == TrapObjectType.Trap_3)
		{
			trapIndex = 104;
		}
		else if(_trapObjectType == TrapObjectType.Trap_4)
		{
			trapIndex = 105;
		}
		else if(_trapObjectType == TrapObjectType.Trap_5)
		{
			trapIndex = 106;
		}
		else if(_trapObjectType == TrapObjectType.Trap_6)
		{
			trapIndex = 107;
		}

		if (_patternObjectStateDelegate != null)
		{
			_patternObjectStateDelegate(this, trapIndex);
		}

		_trapState = TrapState.Gone;
		StartCoroutine(_trapState.ToString());
	}

	//------------------------------------------------------------------------------------------------
	protected virtual IEnumerator Gone()
	{
		// The destroy call runs only for real trap types, which removes this object.
		if (_trapObjectType == TrapObjectType.Trap_None)
			yield break;

		// TrapManager에 지워지기전 실체를 지움을 알린다
		DestroyPatternObject(0);

		yield return null;
	}
}
