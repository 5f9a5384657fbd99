/*
 * Runs a trap enemy that slides in from the right, looks for the player on one of several
 * horizontal lines, fires one bullet and slides back out. Each EnemyState value names a coroutine
 * that is started by name, loops while _enemyState keeps its value, then starts the coroutine for
 * the new state: Idle, Move_In, Attack_Ready, Attack1 or Attack2, Move_Out, Gone. OnTriggerEnter
 * can cut in by setting Dead, after which Dead and Gone return the object through
 * DestroySpriteObject. ResetSpriteObject must run first, as it scales durations, health and damage
 * to the game speed and level and starts the chain.
 */
using UnityEngine;
using System.Collections;

public class Enemy3SpriteObject : EnemyBaseSpriteObject {
	/// <summary>
	/// Move_In and Move_Out divide deltaTime by the values derived from these, so they act as slide
	/// durations in seconds, not speeds.
	/// </summary>
	public float moveInSpeed = 3f;
	public float moveOutSpeed = 3f;
	
	protected float _moveInSpeed;
	protected float _moveOutSpeed;
	
	private void Start() {

    }
	
	protected virtual void OnTriggerEnter(Collider coll) {
		Vector2 _screenPoint = Camera.main.WorldToScreenPoint(_thisTransform.position);
		// Hits are ignored while the enemy's screen x is beyond _collisionScope screen widths,
		// that is while it is still entering from past the right edge.
		if (_screenPoint.x > Screen.width * _collisionScope) {
			return;
		}
		
		if (_enemyState == EnemyState.Dead || _enemyState == EnemyState.Gone) {
			return;
		}

		if (coll.CompareTag("BULLET")) {
			BulletObject _bullet = coll.GetComponent<BulletObject>();
			float _bulletDamage = _bullet.BulletDamage;
			// BulletDamaged decides whether this bullet may still hurt this enemy; when it returns
			// false nothing changes.
			bool _isCanAttack = _bullet.BulletDamaged(_thisGameObject);
			if (!_isCanAttack) {
				return;
			}
			
			// Called before the subtraction, so the gauge receives the health as it was before
			// this hit together with the damage.
			_healthGaugeComponent.HealthDamage(_enemyHealth, _currentHealth, _bulletDamage);
			_currentHealth -= _bulletDamage;
			if (_currentHealth > 0) {
				if (Managers.Audio != null) {
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_ATTACK, false);
				}

				StartCoroutine("Damaged");
			} else {
				// Any running flash is stopped and the colour reset, otherwise the enemy could die
				// left tinted red.
				StopCoroutine("Damaged");
				_thisSprite.color = Color.white;
				_enemyState = EnemyState.Dead;
			}
		} else if (coll.CompareTag("CHARACTER")) {
			if (_enemyState != EnemyState.Dead && _enemyState != EnemyState.Gone) {
				MainCharacterBody _thisScript = coll.GetComponent<MainCharacterBody>();
				// A giant character kills the enemy on contact; otherwise the character takes
				// _enemyAttackDamage unless it is unbeatable, and the enemy lives on.
				if (_thisScript.IsGiant) {
					StopCoroutine("Damaged");
					_thisSprite.color = Color.white;
					_enemyState = EnemyState.Dead;
				} else {
					if (_thisScript.IsUnbeatable == false) {
						if (Managers.Audio != null) {
							Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_DAMAGED, false);
						}

						_thisScript.OnDamageUpdate(_enemyAttackDamage);
					}
				}
			}
        } else if (coll.CompareTag("CHARACTER_BOOSTER")) {
			StopCoroutine("Damaged");
            _thisSprite.color = Color.white;
			_enemyState = EnemyState.Dead;
		}
	}
	
	protected virtual IEnumerator Damaged() {
		if (_enemyCharacterType == EnemyCharacterType.Enemy_None) {
			yield break;
		}
		
		int _damagedRepeatNum = 0;
		// Two red and white cycles of 0.05 s each, so the flash lasts about 0.2 s.
		while (_damagedRepeatNum < 2) {
			_thisSprite.color = Color.red;
			yield return new WaitForSeconds(0.05f);
			_thisSprite.color = Color.white;
			yield return new WaitForSeconds(0.05f);
			
			_damagedRepeatNum++;
		}
		
		yield return null;
	}
	
	public override void ResetSpriteObject(float gameSpeed, float settingValue) {
        base.ResetSpriteObject(gameSpeed, settingValue);

		// 게임 레벨에 따른 수치 후처리.
		_moveInSpeed = moveInSpeed - (gameSpeed - 1f) * 0.1f;
		_moveOutSpeed = moveOutSpeed - (gameSpeed - 1f) * 0.1f;
		
		// Worked example: moveInSpeed 3 at gameSpeed 3 gives 3 - 0.2 = 2.8 s; the floor keeps the
		// duration at 0.1 s or more, which any game speed above 30 would otherwise push below.
		if (_moveInSpeed < 0.1f) {
			_moveInSpeed = 0.1f;
		}
		
		if (_moveOutSpeed < 0.1f) {
			_moveOutSpeed = 0.1f;
		}
		
		_enemyGameSpeed = gameSpeed;
		_enemyGameLevel = settingValue;
		
		// Levels above 4 raise the table values: the weight is the level minus 4, never below 0.
		float _weight = settingValue - 4f;
		if (_weight < 0) {
			_weight = 0;
		}
		
		// Levels 1 to 3 pick rows 0 to 2 and any level of 4 or more reuses row 3; e.g. level 6
		// uses row 3 with weight 2.
		int _settingValueIndex = 0;
		if (_enemyGameLevel < 4) {
			_settingValueIndex = (int)_enemyGameLevel - 1;
		} else {
			_settingValueIndex = 3;
		}

        // The column is the enemy type's ordinal minus one, so EnemyCharacter_1 reads column 0;
        // the value is raised by the balance weight percent per point of weight, e.g. weight 2
        // with WeightEnemyHealth 10 gives 120 % of the table value.
        _enemyHealth = Managers.Balance.Balance.TrapEnemyDataValue.EnemyHealth[_settingValueIndex, (int)_enemyCharacterType - 1]
            * (100f + Managers.Balance.GameManagerInfo.WeightEnemyHealth * _weight) / 100f;
        _enemyAttackDamage = Managers.Balance.Balance.TrapEnemyDataValue.EnemyDamage[_settingValueIndex, (int)_enemyCharacterType - 1]
            * (100f + Managers.Balance.GameManagerInfo.WeightEnemyDamage * _weight) / 100f;
		
		_currentHealth = _enemyHealth;

        // Starts from the off-screen point computed in the base Awake, so every Move_In begins
        // there.
        _thisTransform.position = _initEnemyPosition;
		
		_healthGaugeComponent.HealthDamage(_enemyHealth, _currentHealth, 0);
		
		_thisSprite.color = Color.white;

        GameObject _go = PoolManager.Spawn("CharacterShadowObject");
        ShadowObject _reo = _go.GetComponent<ShadowObject>();
        _reo.StartAction(_thisGameObject, -0.6f, 0f, -0.6f);

        _enemyState = EnemyState.Idle;
		StartCoroutine(_enemyState.ToString());
	}
	
	public override void DestroySpriteObject(int destroyType) {
		base.DestroySpriteObject(destroyType);

        // Types 1 and 2 mark the enemy Dead; type 0, passed by Gone, changes no state here.
        if (destroyType == 1)
        {
            _enemyState = EnemyState.Dead;
        }
        else if (destroyType == 2)
        {
            _enemyState = EnemyState.Dead;
        }
	}
	
	protected virtual IEnumerator Idle() {
		if (_enemyCharacterType == EnemyCharacterType.Enemy_None) {
			yield break;
		}
		
		string _animationName = _enemyCharacterType.ToString() + "_idle";
		if (_thisAnimatedSprite.IsPlaying(_animationName) == false) {
	        _thisAnimatedSprite.Play(_animationName);
			// Both delegates are cleared so no callback left from another animation stays attached
			// to this one.
			_thisAnimatedSprite.animationCompleteDelegate = null;
	    	_thisAnimatedSprite.animationEventDelegate = null;
		}
		
		// The state is set to Move_In before the yield, so the loop below never runs and Move_In
		// starts on the next frame.
		_enemyState = EnemyState.Move_In;
		
		yield return null;
		
		while (_enemyState == EnemyState.Idle) {
			yield return null;
		}
		
		StartCoroutine(_enemyState.ToString());
	}
	
	/// <summary>
	/// Nothing here moves the enemy; it waits until something changes the state through
	/// EnemyStateSetting, then starts that state's coroutine.
	/// </summary>
	protected IEnumerator Ready() {
		if (_enemyCharacterType == EnemyCharacterType.Enemy_None) {
			yield break;
		}
		
		yield return null;
		
		while (_enemyState == EnemyState.Ready) {
			yield return null;
		}
		
		StartCoroutine(_enemyState.ToString());
	}
	
	protected IEnumerator Move_In() {
		if (_enemyCharacterType == EnemyCharacterType.Enemy_None) {
			yield break;
		}
		
		string _animationName = _enemyCharacterType.ToString() + "_idle";
		if (_thisAnimatedSprite.IsPlaying(_animationName) == false) {
	        _thisAnimatedSprite.Play(_animationName);
			_thisAnimatedSprite.animationCompleteDelegate = null;
	    	_thisAnimatedSprite.animationEventDelegate = null;
		}
		
		Vector3 _startPosition = _thisTransform.position;
		// Only x changes, to 0.85, so the enemy keeps its height and depth while sliding in.
		Vector3 _endPosition = new Vector3(0.85f, _thisTransform.position.y, _thisTransform.position.z);
		float _moveTimer = 0f;
		
		yield return null;
		
		while (_enemyState == EnemyState.Move_In) {
			// _moveTimer reaches 1 after _moveInSpeed seconds; with 2.8 it gains about 0.006 per
			// frame at 60 fps.
			_moveTimer += Time.deltaTime / _moveInSpeed;
			if (_moveTimer < 1f) {
				_thisTransform.position = Vector3.Lerp(_startPosition, _endPosition, _moveTimer);
			} else {
				_thisTransform.position = _endPosition;
				
				_enemyState = EnemyState.Attack_Ready;
			}
			
			yield return null;
		}
		
		StartCoroutine(_enemyState.ToString());
	}
	
	protected IEnumerator Move_Out() {
		if (_enemyCharacterType == EnemyCharacterType.Enemy_None) {
			yield break;
		}
		
		string _animationName = _enemyCharacterType.ToString() + "_idle";
		if (_thisAnimatedSprite.IsPlaying(_animationName) == false) {
	        _thisAnimatedSprite.Play(_animationName);
			_thisAnimatedSprite.animationCompleteDelegate = null;
	    	_thisAnimatedSprite.animationEventDelegate = null;
		}
		
		Vector3 _startPosition = _thisTransform.position;
		Vector3 _endPosition = _initEnemyPosition;
		float _moveTimer = 0f;
		
		yield return null;
		
		while (_enemyState == EnemyState.Move_Out) {
			_moveTimer += Time.deltaTime / _moveOutSpeed;
			if (_moveTimer < 1f) {
				_thisTransform.position = Vector3.Lerp(_startPosition, _endPosition, _moveTimer);
			} else {
				_thisTransform.position = _endPosition;
				
				_enemyState = EnemyState.Gone;
			}
			
			yield return null;
		}
		
		StartCoroutine(_enemyState.ToString());
	}
	
	protected IEnumerator Attack_Ready() {
		if (_enemyCharacterType == EnemyCharacterType.Enemy_None) {
			yield break;
		}
		
		string _animationName = _enemyCharacterType.ToString() + "_idle";
		if (_thisAnimatedSprite.IsPlaying(_animationName) == false) {
	        _thisAnimatedSprite.Play(_animationName);
			_thisAnimatedSprite.animationCompleteDelegate = null;
	    	_thisAnimatedSprite.animationEventDelegate = null;
		}
		
		yield return null;
		
		float _timer = 0f;
		
		// 공격 준비 딜레이 3 ~ 10 = 0.3 ~ 1.0
		float _timeDelay = Random.Range(3, 11) * 0.1f;
		// The wait also ends early if the state changes, for example to Dead after a hit.
		while (_timer < _timeDelay && _enemyState == EnemyState.Attack_Ready) {
			_timer += Time.deltaTime;
			yield return null;
		}
		
		_timer = 0f;
		
		// 캐릭터의 상대적 라인을 알아낸다
		int _detectMainCharacterLineNume = 0;
		while (_enemyState == EnemyState.Attack_Ready) {
			// Rays are cast leftward across one screen width from fixed world heights 0.75, 0.5,
			// -0.05, -0.35 and then 0.2; the first height whose hits include a CHARACTER collider
			// sets the line number and skips the later casts. If none hits, the search repeats
			// next frame.
			if (_detectMainCharacterLineNume == 0) {
				RaycastHit[] hits = Physics.RaycastAll(new Vector3(_thisTransform.position.x, 0.75f, _thisTransform.position.z), -Vector3.right, _screenSizeWidth);
				
				foreach (RaycastHit hit in hits) {
					Transform _hitTransform = hit.transform;
					if (_hitTransform.CompareTag("CHARACTER")) {
						_detectMainCharacterLineNume = 1;
						break;
					}
				}
			}
							
			if (_detectMainCharacterLineNume == 0) {
				RaycastHit[] hits = Physics.RaycastAll(new Vector3(_thisTransform.position.x, 0.5f, _thisTransform.position.z), -Vector3.right, _screenSizeWidth);
				
				foreach (RaycastHit hit in hits) {
					Transform _hitTransform = hit.transform;
					if (_hitTransform.CompareTag("CHARACTER")) {
						_detectMainCharacterLineNume = 2;
						break;
					}
				}
			}
							
			if (_detectMainCharacterLineNume == 0) {
				RaycastHit[] hits = Physics.RaycastAll(new Vector3(_thisTransform.position.x, -0.05f, _thisTransform.position.z), -Vector3.right, _screenSizeWidth);
				
				foreach (RaycastHit hit in hits) {
					Transform _hitTransform = hit.transform;
					if (_hitTransform.CompareTag("CHARACTER")) {
						_detectMainCharacterLineNume = 3;
						break;
					}
				}
			}
							
			if (_detectMainCharacterLineNume == 0) {
				RaycastHit[] hits = Physics.RaycastAll(new Vector3(_thisTransform.position.x, -0.35f, _thisTransform.position.z), -Vector3.right, _screenSizeWidth);
				
				foreach (RaycastHit hit in hits) {
					Transform _hitTransform = hit.transform;
					if (_hitTransform.CompareTag("CHARACTER")) {
						_detectMainCharacterLineNume = 4;
						break;
					}
				}
			}
			
			if (_detectMainCharacterLineNume == 0) {
				RaycastHit[] hits = Physics.RaycastAll(new Vector3(_thisTransform.position.x, 0.2f, _thisTransform.position.z), -Vector3.right, _screenSizeWidth);
				
				foreach (RaycastHit hit in hits) {
					Transform _hitTransform = hit.transform;
					if (_hitTransform.CompareTag("CHARACTER")) {
						_detectMainCharacterLineNume = 2;
						break;
					}
				}
			}
			
			if (_detectMainCharacterLineNume != 0) {
				while (_timer < 0.1f && _enemyState == EnemyState.Attack_Ready) {
					_timer += Time.deltaTime;
					yield return null;
				}
				
				if (_enemyState == EnemyState.Attack_Ready) {
					if (_detectMainCharacterLineNume == 1 || _detectMainCharacterLineNume == 2) {
						_enemyState = EnemyState.Attack1;
					} else {
						_enemyState = EnemyState.Attack2;
					}
				}
			}

			yield return null;
		}
		
		StartCoroutine(_enemyState.ToString());
	}
	
	protected virtual IEnumerator Attack1() {
		if (_enemyCharacterType == EnemyCharacterType.Enemy_None) {
			yield break;
		}
		
		string _animationName = _enemyCharacterType.ToString() + "_idle";
		if (_thisAnimatedSprite.IsPlaying(_animationName) == false) {
	        _thisAnimatedSprite.Play(_animationName);
			_thisAnimatedSprite.animationCompleteDelegate = null;
	    	_thisAnimatedSprite.animationEventDelegate = null;
		}
		
		GameObject _go = PoolManager.Spawn("EnemyBulletType2");
		EnemyBulletSpriteObject _enemyBulletSpriteObject = _go.GetComponent<EnemyBulletSpriteObject>();
        // The bullet starts 0.8 sprite widths left of the enemy and 0.05 higher, with z 0.001
        // below the enemy's.
        _enemyBulletSpriteObject.ThisTransform.localPosition
            = new Vector3(_thisTransform.position.x - SpriteSize.x * 0.8f, _thisTransform.position.y + 0.05f,
                          _thisTransform.position.z - 0.001f);
		// With identity rotation the bullet's local leftward motion runs straight along world -x.
		_enemyBulletSpriteObject.EnemyBulletAction(_enemyGameSpeed, Quaternion.identity);
		
		yield return null;
		
		float _timer = 0f;
		
		// 공격시간
		while (_enemyState == EnemyState.Attack1) {
			_timer += Time.deltaTime;
			// The enemy holds its place for just over 1 s after firing, then withdraws through
			// Move_Out.
			if (_timer > 1f) {
				_enemyState = EnemyState.Move_Out;
			}
			
			yield return null;
		}
		
		StartCoroutine(_enemyState.ToString());
	}
	
	protected virtual IEnumerator Attack2() {
		if (_enemyCharacterType == EnemyCharacterType.Enemy_None) {
			yield break;
		}
		
		string _animationName = _enemyCharacterType.ToString() + "_idle";
		if (_thisAnimatedSprite.IsPlaying(_animationName) == false) {
	        _thisAnimatedSprite.Play(_animationName);
			_thisAnimatedSprite.animationCompleteDelegate = null;
	    	_thisAnimatedSprite.animationEventDelegate = null;
		}
		
		GameObject _go = PoolManager.Spawn("EnemyBulletType2");
		EnemyBulletSpriteObject _enemyBulletSpriteObject = _go.GetComponent<EnemyBulletSpriteObject>();
        _enemyBulletSpriteObject.ThisTransform.localPosition
            = new Vector3(_thisTransform.position.x - SpriteSize.x * 0.7f, _thisTransform.position.y - 0.1f,
                          _thisTransform.position.z - 0.001f);
		// A 28 degree turn about z tilts the bullet's local -x to about (-0.88, -0.47), so it
		// flies left and down toward the lower lines.
		_enemyBulletSpriteObject.EnemyBulletAction(_enemyGameSpeed, Quaternion.Euler(0, 0, 28));
		
		yield return null;
		
		float _timer = 0f;
		
		// 공격시간
		while (_enemyState == EnemyState.Attack2) {
			_timer += Time.deltaTime;
			if (_timer > 1f) {
				_enemyState = EnemyState.Move_Out;
			}
			
			yield return null;
		}
		
		StartCoroutine(_enemyState.ToString());
	}
	
	protected virtual IEnumerator Dead() {
		if (_enemyCharacterType == EnemyCharacterType.Enemy_None) {
			yield break;
		}
		
		if (Managers.Audio != null) {
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
		}
		
		if (_spriteObjectStateDelegate != null) {
			// A listener registered on the base delegate is told of the death with this object and
			// the value 153.
			_spriteObjectStateDelegate(this, 153);
		}
		
		// Set before yielding, so the loop below is skipped and Gone runs on the next frame.
		_enemyState = EnemyState.Gone;
		
		yield return null;
		
		while (_enemyState == EnemyState.Dead) {
			yield return null;
		}
		
		StartCoroutine(_enemyState.ToString());
	}
	
	protected virtual IEnumerator Gone() {
		if (_enemyCharacterType == EnemyCharacterType.Enemy_None) {
			yield break;
		}
		
		DestroySpriteObject (0);
		yield return null;
	}
}
