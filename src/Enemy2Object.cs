/*
 * Runs one enemy's life as a coroutine state machine. A reset scales health and damage from the
 * balance tables, spawns a shadow and starts Idle. Idle switches to Attack once the enemy has
 * moved left of x 0.85, and Attack fires one pooled bullet and returns to Idle. Dead plays a
 * sound, notifies the pattern delegate and passes to Gone, which destroys the object. Trigger hits
 * from bullets, the character or its booster lower health or kill the enemy by writing the shared
 * state field, which the running state coroutine notices on its next frame.
 */
using UnityEngine;
using System.Collections;

public class Enemy2Object : EnemyBaseObject
{
	/// <summary>
	/// Set by Attack and cleared only by ResetPatternObject, so the enemy fires at most one bullet
	/// per reset.
	/// </summary>
	private bool isAttack = false;	
	
	// Use this for initialization
	void Start() 
	{

	}
	
	protected virtual void OnTriggerEnter(Collider coll)
	{	
		// Ignores hits while the enemy is off to the right: with _collisionScope 1.03 and an 800
		// pixel wide screen, any screen x above 824 returns early.
		Vector2 RealPoint = Camera.main.WorldToScreenPoint(_thisTransform.position);
		if(RealPoint.x > (Screen.width*_collisionScope))
		{
			return;
		}
		
		if(_enemyState == EnemyState.Dead || _enemyState == EnemyState.Gone)
		{
			return;
		}
		
		if (coll.CompareTag("BULLET"))
		{
			BulletObject bulletScript = coll.GetComponent<BulletObject>();
			float bulletDamage = bulletScript.BulletDamage;
			// The bullet decides whether it hits. When BulletDamaged returns false, the enemy
			// takes no damage and no sound plays.
			bool bulletDamagedSuccess = bulletScript.BulletDamaged(_thisGameObject);
			
			if(bulletDamagedSuccess == false)
			{
				return;
			}
			
			// The gauge gets the health before subtraction together with the damage amount.
			_healthGaugeComponent.HealthDamage(_enemyHealth, _currentHealth, bulletDamage);
			_currentHealth = _currentHealth - bulletDamage;
			
			// While still alive the sprite flashes red. At zero or below, the flash is stopped and
			// the colour is reset to white so the dying sprite is not left tinted.
			if(_currentHealth > 0.0f)
			{
				if(Managers.Audio != null)
				{
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_ATTACK, false);
				}
				StartCoroutine("Damaged");
			}
			else
			{
				StopCoroutine("Damaged");
				_thisSprite.color = Color.white;
				_enemyState = EnemyState.Dead;
			}
		}
		else if (coll.CompareTag("CHARACTER"))
		{
			if( (_enemyState != EnemyState.Dead) || (_enemyState != EnemyState.Gone) )
			{
				MainCharacterBody mainCharacterBodyScript = coll.GetComponent<MainCharacterBody>();
				// A giant character kills the enemy on contact. Otherwise the character is hurt
				// unless it is unbeatable.
				if(mainCharacterBodyScript.IsGiant)
				{
					StopCoroutine("Damaged");
					_thisSprite.color = Color.white;
					_enemyState = EnemyState.Dead;
				}
				else if(!mainCharacterBodyScript.IsUnbeatable)
				{
					if(Managers.Audio != null)
					{
						Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_DAMAGED, false);
					}
					mainCharacterBodyScript.OnDamageUpdate(_enemyAttackDamage);
				}
			}
		}
		else if (coll.CompareTag("CHARACTER_BOOSTER"))
		{
			// Booster contact kills the enemy outright, whatever its health.
			StopCoroutine("Damaged");
			_thisSprite.color = Color.white;
			_enemyState = EnemyState.Dead;
		}
	}
	
	/// <summary>
	/// Flashes the sprite red twice, 0.05 s red and then 0.05 s white each time, about 0.2 s in
	/// all, and ends white.
	/// </summary>
	protected virtual IEnumerator Damaged()
	{
		if(_enemyCharacterType == EnemyCharacterType.Enemy_None)
		{
			yield break;
		}
		
		for(int i = 0; i < 2; i++)
		{
			_thisSprite.color = Color.red;
			yield return new WaitForSeconds(0.05f);
			_thisSprite.color = Color.white;
			yield return new WaitForSeconds(0.05f);
		}
		yield return null;		
	}
	
	public override void ResetPatternObject(float gameSpeed, float settingValue)
	{
		base.ResetPatternObject(gameSpeed, settingValue);
		
		_enemyGameSpeed = gameSpeed;
		_enemyGameLevel = settingValue;	
		
		// Levels above 4 add weight to health and damage. At level 6, resultLevel is 2 and index
		// is 3, so health is the table entry times (100 + 2 × WeightEnemyHealth)/100, which is
		// ×1.2 for a weight of 10. At level 2.5 the index is 1 and no weight is added.
		float resultLevel = _enemyGameLevel - 4.0f;
		if(resultLevel < 0.0f)
		{
			resultLevel = 0.0f;
		}
		
		int index = 0;
		if(_enemyGameLevel < 4.0f)
		{
			index = ((int)_enemyGameLevel) - 1;
		}
		else
		{
			index = 3;
		}
		
		// Table columns follow the character type minus one, so EnemyCharacter_1 reads column 0.
		_enemyHealth = Managers.Balance.Balance.TrapEnemyDataValue.EnemyHealth[index, ((int)_enemyCharacterType - 1)] * (100.0f + Managers.Balance.GameManagerInfo.WeightEnemyHealth * resultLevel)/100.0f;
		_enemyAttackDamage = Managers.Balance.Balance.TrapEnemyDataValue.EnemyDamage[index, ((int)_enemyCharacterType - 1)] * (100.0f + Managers.Balance.GameManagerInfo.WeightEnemyDamage * resultLevel)/100.0f;
		
		_currentHealth = _enemyHealth;
		_healthGaugeComponent.HealthDamage(_enemyHealth, _currentHealth, 0.0f);
		_thisSprite.color = Color.white;
		
		GameObject characterShadow = PoolManager.Spawn("CharacterShadowObject");
		ShadowObject characterShadowObject = characterShadow.GetComponent<ShadowObject>();
		characterShadowObject.StartAction(_thisGameObject, -0.6f, 0.0f, -0.6f);
		
		isAttack = false;
		//State machine Start
		_enemyState = EnemyState.Idle;
		// Starts the coroutine whose method name equals the state name, so every EnemyState value
		// needs an IEnumerator with the same name.
		StartCoroutine(_enemyState.ToString());
	}
	
	public override void DestroyPatternObject(int destroyType)
	{
		base.DestroyPatternObject(destroyType);
		
		// Types 1 and 2 both move the running state to Dead so the death sequence plays. Other
		// types leave the state unchanged.
		if(destroyType == 1)
		{
			_enemyState = EnemyState.Dead;
		}
		else if(destroyType == 2)
		{
			_enemyState = EnemyState.Dead;
		}
	}
	
	//State
	protected virtual IEnumerator Idle()
	{
		if(_enemyCharacterType == EnemyCharacterType.Enemy_None)
		{
			yield break;
		}
		
		string animationName = _enemyCharacterType.ToString() + "_idle";
		_thisAnimatedSprite.Play(animationName);
		_thisAnimatedSprite.animationCompleteDelegate = null;
		_thisAnimatedSprite.animationEventDelegate = null;
		yield return null;
		
		// Loops each frame until other code changes the state, then hands over by starting the
		// coroutine named after the new state.
		while(_enemyState == EnemyState.Idle)
		{
			if(isAttack == false)
			{
				if(_thisTransform.position.x < 0.85f)
				{
					_enemyState = EnemyState.Attack;
				}
			}
			yield return null;
		}
		//exit
		
		StartCoroutine(_enemyState.ToString());
	}
	
	
	//State
	IEnumerator Ready()
	{
		if(_enemyCharacterType == EnemyCharacterType.Enemy_None)
		{
			yield break;
		}
		yield return null;
		
		while(_enemyState == EnemyState.Ready)
		{
			yield return null;
		}
		//exit
		
		StartCoroutine(_enemyState.ToString());
	}
	
	//State
	protected virtual IEnumerator Attack()
	{
		if(_enemyCharacterType == EnemyCharacterType.Enemy_None)
		{
			yield break;
		}	
		
		//Spawn_Bullet 
		isAttack = true;
		GameObject _go = PoolManager.Spawn ("EnemyBulletType1");
		EnemyBulletSpriteObject _enemyBulletSpriteObject = _go.GetComponent<EnemyBulletSpriteObject>();
		// Places the bullet one sprite width left of the enemy, slightly higher and just behind it
		// on z.
		_enemyBulletSpriteObject.ThisTransform.localPosition = new Vector3(_thisTransform.position.x - SpriteSize.x, _thisTransform.position.y + 0.034f, _thisTransform.position.z + 0.001f);
		_enemyBulletSpriteObject.EnemyBulletAction(_enemyGameSpeed, Quaternion.identity);
		
		//noraml idle
		_enemyState = EnemyState.Idle;
		
		// The state is already Idle before this yield, so the wait loop below is skipped and Idle
		// resumes on the next frame.
		yield return null;
		
		while(_enemyState == EnemyState.Attack)
		{
			
			yield return null;
		}
		
		StartCoroutine(_enemyState.ToString());
	}
	
	//State
	protected virtual IEnumerator Dead()
	{
		if(_enemyCharacterType == EnemyCharacterType.Enemy_None)
		{
			yield break;
		}
		
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
		}
			
		if(_patternObjectStateDelegate != null)
		{
			_patternObjectStateDelegate(this, 152);
		}
		
		// Switching to Gone before yielding skips the wait loop, so Gone runs on the next frame
		// and calls DestroyPatternObject(0).
		_enemyState = EnemyState.Gone;
		yield return null;
		
		//State 이동 pause
		while(_enemyState == EnemyState.Dead)
		{
			yield return null;
		}
		StartCoroutine(_enemyState.ToString());
	}
	
	//State
	protected virtual IEnumerator Gone()
	{
		if(_enemyCharacterType == EnemyCharacterType.Enemy_None)
		{
			yield break;
		}	
		
		DestroyPatternObject(0);
		yield return null;
	}
}
