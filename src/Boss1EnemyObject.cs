/*
 * Runs a boss enemy as a chain of state coroutines. Each state coroutine loops while
 * _bossEnemyState still holds its own value, then starts the coroutine whose name matches the new
 * state. Bone-animation user triggers move the boss through its attack cycle: the end of the idle
 * clip picks an attack, and the end of the attack-done clip decides between another attack and
 * escaping. Collider triggers apply bullet damage, switch on fury below 30% health, and set Broken
 * at zero health. ResetBossEnemy1Object must run before play, and StartBossEnemyObject's warning
 * callback is what moves the boss on screen and starts the attack timer.
 */
using UnityEngine;
using System.Collections;

public class Boss1EnemyObject : BossEnemyObject {
	/// <summary>
	/// Prefab instantiated once in Awake and parented to the boss; healthGaugePosition is its local
	/// x,y offset.
	/// </summary>
	public Transform healthGauge;
	public Vector2 healthGaugePosition;
	
	// Internal variables
	protected HealthGauge _healthGaugeComponent;
	/// <summary>
	/// Set on each reset: base damage scaled by level, while speed and both times are copied
	/// unchanged.
	/// </summary>
	protected float _bossAttackDamage;
	protected float _bossAttackDelayTime;
	protected float _bossAttackTime;
	protected float _bossBulletSpeed;
	
	/// <summary>
	/// Maximum health after level scaling; _currentHealth counts down from it as bullets hit.
	/// </summary>
	protected float _bossEnemyHealth;
	protected float _currentHealth;
    /// <summary>
    /// Set once health falls below 30% and cleared only by a reset. It halves the attack delay,
    /// narrows attack 1 to types 1-7, and starts the FuryMode flashing.
    /// </summary>
    private bool _isFury;
	/// <summary>
	/// Hits are ignored while the boss's screen x is past Screen.width times this value. For
	/// example, on a 1000-pixel-wide screen, hits are ignored beyond 1030 pixels.
	/// </summary>
	protected float _collisionScope = 1.03f;
	
	// start position - BossEnemyLevel1 object
	private Vector3 initPosition;
	/// <summary>
	/// Forces attack type 1 for the first attack after each reset.
	/// </summary>
	private bool isFirstAttack = true;
	
	// BossEnemyLevel1 sprite object
	private BossEnemyFireBulletSpriteObject _bossEnemyFireBulletSpriteObject;
	
	// BossEnemyLevel1 - Bone2D animation
	private SmoothMoves.BoneAnimation _animation;
	/// <summary>
	/// Instantiated in Awake; its BoneAnimation delivers the user and collider triggers that drive
	/// this class.
	/// </summary>
	public GameObject _animationPrefab;

	// bone2d animation status value.
	private bool _isAttackChargingStartEnd;
	/// <summary>
	/// Each flag is set by an animation trigger or timer and polled by a state coroutine or trigger
	/// handler. _isIdleEnd is armed by AttackReady and consumed at the Idle_end trigger.
	/// </summary>
	private bool _isAttackStartEnd;
	private bool _isIdleEnd;

	// Awake method
	protected override void Awake() {
		base.Awake();
			
		// health gauge instance load
		Transform goHealthGauge = GameObject.Instantiate(healthGauge) as Transform;
		// The gauge's local z copies the boss's own local z, so it sits at the boss's depth.
		goHealthGauge.parent = _thisTransform;
		goHealthGauge.localPosition = new Vector3(healthGaugePosition.x, healthGaugePosition.y, _thisTransform.localPosition.z);
		_healthGaugeComponent = goHealthGauge.GetComponent<HealthGauge>();
					
		// load animation work
		GameObject _goAnimationObject = GameObject.Instantiate(this._animationPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// The animation instance is created at the origin, then parented so it moves with the
		// boss.
		_goAnimationObject.transform.parent = _thisTransform;
		_animation = _goAnimationObject.GetComponent<SmoothMoves.BoneAnimation>();
		// These two registrations are the only link from animation events to this class: without
		// them, no attack is chosen and no damage is taken.
		_animation.RegisterUserTriggerDelegate(ObjectUserTrigger);
		_animation.RegisterColliderTriggerDelegate(ObjectColliderTrigger);
	}
	
	// Use this for initialization
	protected override void Start() {
		base.Start();
	}
		
	// ResetBossEnemyLevel1Object method
	public override void ResetBossEnemy1Object(float bossLevel, float bossTime, float bossHealth, float bossAttackDelayTime, float bossAttackTime, float bossAttackDamage, float bossBulletSpeed) {		
		// Reset is meant for pooled reuse, so every flag below is cleared to keep a reused boss
		// from inheriting state from its last life.
		base.ResetBossEnemy1Object(bossLevel, bossTime, bossHealth, bossAttackDelayTime, bossAttackTime, bossAttackDamage, bossBulletSpeed);
		
		_isFury = false;
		_isAttackChargingStartEnd = false;
		_isAttackStartEnd = false;
		_isIdleEnd = false;
		
		isFirstAttack = true;		
		
		// Starts half the screen width plus one unit from the origin, which is the same point
		// Escape later lerps back to.
		initBossEnemyPosition = new Vector3(_screenSizeWidth * 0.5f + 1, moveInPosition.y, 0.0f);
		_thisTransform.position = initBossEnemyPosition;

		_isBossAttackDone = false;
		_currentBossLevel = bossLevel;
		
		_bossTime = bossTime;
		
		_bossBulletSpeed = bossBulletSpeed;
		// The level weights are percentages per level. For example, bossHealth 1000, weight 10 and
		// level 3 give 1000*(100+30)/100 = 1300. Damage on the next line scales the same way.
		_bossEnemyHealth = bossHealth * (100+Managers.Balance.GameManagerInfo.WeightBossHealth*bossLevel)/100.0f;
		_bossAttackDamage = bossAttackDamage * (100+Managers.Balance.GameManagerInfo.WeightBossDamage*bossLevel)/100.0f;
		
		_currentHealth = _bossEnemyHealth;
		
		_bossAttackDelayTime = bossAttackDelayTime;
		_bossAttackTime = bossAttackTime;
				
		// Zero damage just draws the gauge at full health.
		_healthGaugeComponent.HealthDamage(_bossEnemyHealth, _currentHealth, 0.0f);
		
		// Clears any red tint left over from a previous fury or damage flash.
		SetBonColor(1);
		
		GameObject goShadow = PoolManager.Spawn("BossEnemyShadowObject");
		ShadowObject shadowObject = goShadow.GetComponent<ShadowObject>();
		shadowObject.StartAction(_thisGameObject, -0.6f, -0.1f, -0.6f);
		
		// StartCoroutine base state logic
		_bossEnemyState = BossEnemyObject.BossEnemyState.Idle;
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// set Bon-Color method
	private void SetBonColor(int _intdex)
	{
		// Index 1 sets the nine named bones to white with 1; any other value sets them to red with
		// 0.5.
		if(_intdex == 1)
		{
			_animation.SetBoneColor("body", Color.white, 1);
			_animation.SetBoneColor("head", Color.white, 1);
			_animation.SetBoneColor("head2", Color.white, 1);
			_animation.SetBoneColor("hand_R", Color.white, 1);
			_animation.SetBoneColor("hand_L", Color.white, 1);
			_animation.SetBoneColor("leg_R", Color.white, 1);
			_animation.SetBoneColor("leg_L", Color.white, 1);
			_animation.SetBoneColor("wing_R", Color.white, 1);
			_animation.SetBoneColor("wing_L", Color.white, 1);
		}
		else
		{
			_animation.SetBoneColor("body", Color.red, 0.5f);
			_animation.SetBoneColor("head", Color.red, 0.5f);
			_animation.SetBoneColor("head2", Color.red, 0.5f);
			_animation.SetBoneColor("hand_R", Color.red, 0.5f);
			_animation.SetBoneColor("hand_L", Color.red, 0.5f);
			_animation.SetBoneColor("leg_R", Color.red, 0.5f);
			_animation.SetBoneColor("leg_L", Color.red, 0.5f);
			_animation.SetBoneColor("wing_R", Color.red, 0.5f);
			_animation.SetBoneColor("wing_L", Color.red, 0.5f);
		}
	}

	// DestroyGameObject method
	public override void DestroyGameObject(int destroyType) {
		base.DestroyGameObject(destroyType);
	}
	
	// StartBossEnemyObject method
	public override void StartBossEnemyObject() {
		base.StartBossEnemyObject();
		
		// The warning's callback, not this method, is what moves the boss on screen.
		GameObject goBossWarning = PoolManager.Spawn("BossWarningSpriteObject");
		BossWarningSpriteObject bossWarningSpriteObject = goBossWarning.GetComponent<BossWarningSpriteObject>();
		bossWarningSpriteObject.SpriteObjectStateDelegate += BossWarningSpriteObjectStateDelegate;

		bossWarningSpriteObject.BossWarningAction(2, 0.2f, 0.3f, 0.5f, 0.3f);
	}

	// StopOrBrokenBossEnemyObject method
	public override void StopBossEnemyObject() {
		base.StopBossEnemyObject();
	}
	
	// PauseBossEnemyObject method
	public override void PauseBossEnemyObject() {
		base.PauseBossEnemyObject();
	}

	// ResumeEnemyObject method
	public override void ResumeBossEnemyObject() {
		base.ResumeBossEnemyObject();	
	}

	// EscapeEnemyObject method
	public override void EscapeEnemyObject() {				
		base.EscapeEnemyObject();
		// Any running state coroutine sees the changed state on its next frame and starts
		// EscapeReady.
		_bossEnemyState = BossEnemyState.EscapeReady;
	}
	
	// RemoveAttackBulletObjects method
	public override void RemoveAttackBulletObjects() {
		base.RemoveAttackBulletObjects();
		// The fire bullet persists during an attack, so it is killed and dropped here along with
		// the base bullets.
		if(_bossEnemyFireBulletSpriteObject != null) {
			_bossEnemyFireBulletSpriteObject.EnemyBulletDeadAction();
			_bossEnemyFireBulletSpriteObject = null;
		}
	}
	
	// DamageEnemyObject method
	public override void DamageBossEnemyObject(bool isDead) {
		base.DamageBossEnemyObject(isDead);
		
		// A killing hit stops the flash and restores white. The flash is started by name so that
		// it can be stopped by name.
		if(isDead) {
			StopCoroutine("Damaged");
			SetBonColor(1);
		} else {
			StartCoroutine("Damaged");
		}
	}
	
	virtual protected IEnumerator Damaged() {
		// Two red/white cycles of 0.05 s each, about 0.2 s in total.
		for(int i=0; i<2; i++) {
			SetBonColor(2);
			yield return new WaitForSeconds(0.05f);
			SetBonColor(1);
			yield return new WaitForSeconds(0.05f);
		}
		
		yield return null;
	}
	
	// BossWarningSpriteObject state delegate method
	private void BossWarningSpriteObjectStateDelegate(DHPoolSpriteObject poolSpriteObject, int state) {
		
		// The state argument is ignored: any report from the warning sends the boss to MoveOut and
		// starts the escape timer.
		_bossEnemyState = BossEnemyState.MoveOut;
		StartCoroutine(AttackTimeCount());
	}
	
	// AttackTimeCount method
	virtual protected IEnumerator AttackTimeCount() {
		
		// After _bossTime seconds the boss is flagged to leave, unless it is already broken or
		// escaping. The flag is read at the next AttackDone_end trigger.
		yield return new WaitForSeconds(_bossTime);
		
		if(_bossEnemyState != BossEnemyState.Broken &&
			_bossEnemyState != BossEnemyState.EscapeReady &&
			_bossEnemyState != BossEnemyState.Escape &&
			_bossEnemyState != BossEnemyState.Gone) {
			
			_isBossAttackDone = true;
		}
	}
	
	// FuryMode method
	virtual protected IEnumerator FuryMode() {
		// Loops for as long as the object runs. Once _isFury is set it repeats two 0.5 s red/white
		// cycles, about 2 s per pass; otherwise it idles a frame at a time.
		while(true) {
			if(_isFury) {
				
				for(int i=0; i<2; i++) {
					SetBonColor(2);
					yield return new WaitForSeconds(0.5f);
					SetBonColor(1);
					yield return new WaitForSeconds(0.5f);
				}
			} else {
				yield return null;
				
			}
		}
	}
	
	
	// ObkectColliderTrigger method
	virtual protected void ObjectColliderTrigger(SmoothMoves.ColliderTriggerEvent ctEvent) {
		
		// Ignores hits while the boss is still past the right edge of the screen, for example
		// while it slides in.
		if(Camera.main.WorldToScreenPoint(_thisTransform.position).x > Screen.width*_collisionScope) return;
		
		// _isDamageEnable is switched by the state coroutines: off while idling or moving, on from
		// AttackReady through AttackDone.
		if(!_isDamageEnable) return;
		
		if(_bossEnemyState == BossEnemyState.Broken ||
			_bossEnemyState == BossEnemyState.EscapeReady ||
			_bossEnemyState == BossEnemyState.Escape ||
			_bossEnemyState == BossEnemyState.Gone) return;
			
		// Only colliders tagged BULLET count, and only on Enter, so a bullet that stays overlapped
		// damages once.
		if(ctEvent.otherCollider.tag.Equals("BULLET") && ctEvent.triggerType == SmoothMoves.ColliderTriggerEvent.TRIGGER_TYPE.Enter) {
			BulletObject bulletObject = ctEvent.otherCollider.GetComponent<BulletObject>();
			// The damage is read before BulletDamaged is called. If that call returns false, the
			// hit changes nothing.
			float tmpBulletDamage = bulletObject.BulletDamage;
			
			bool isCollisionBullet = bulletObject.BulletDamaged(_thisGameObject);
			if(!isCollisionBullet) return;
			
			// The gauge gets the health before subtraction plus the damage.
			_healthGaugeComponent.HealthDamage(_bossEnemyHealth, _currentHealth, tmpBulletDamage);

			_currentHealth -= tmpBulletDamage;
			
			// Example: with 1300 maximum health and 380 left, 380/1300 ≈ 0.29 < 0.3, so fury
			// starts. The !_isFury check keeps FuryMode from starting twice.
			if(_currentHealth/_bossEnemyHealth < 0.3f && !_isFury)
			{
				_isFury = true;
				StartCoroutine(FuryMode());
			}
			
			// Exactly zero counts as dead. Setting Broken makes the running state coroutine hand
			// over to Broken on its next frame.
			if(_currentHealth > 0) {
                if ((AudioManager)Managers.Audio != null) {
                    Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_ATTACK, false);
                }
			
				DamageBossEnemyObject(false);
			} else {
				DamageBossEnemyObject(true);
				_bossEnemyState = BossEnemyState.Broken;
			}		
		}
	}

	// ObjectUserTrigger method
	virtual protected void ObjectUserTrigger(SmoothMoves.UserTriggerEvent copyEvent) {
		
		if(copyEvent.animationName.Equals("IdleAction")) {
			
			// Idle_end fires at the end of each idle loop, but it only acts once AttackReady has
			// armed _isIdleEnd after the attack delay.
			if(copyEvent.tag.Equals("Idle_end") && _isIdleEnd) {
				// Random.Range with ints excludes the maximum, so this is 1 to 10.
				int probability = Random.Range(1, 11);


				if(isFirstAttack)
				{
					_bossAttackType = 1;
					isFirstAttack = false;
				}
				else
				{
					_bossAttackType = probability;
				}

				// This ends the AttackReady loop, which then starts AttackCharging.
				_bossEnemyState = BossEnemyState.AttackCharging;
			}
		} else if(copyEvent.animationName.Equals("AttackChargingStart")) {
			
			if(copyEvent.tag.Equals("AttackChargingStart_end")) {
				
				//if play is AttackChargingStart end, set bool value to ture and animation AttackStart.
				_isAttackChargingStartEnd = true;
				// Switches to the looping charge clip and starts shaking; AttackCharging counts 1
				// s from this point.
				if(!_animation.IsPlaying("AttackCharging")) _animation.Play("AttackCharging");
				
				StartCoroutine("EnemyShake");
			}
		} else if(copyEvent.animationName.Equals("AttackStart")) {
			
			if(copyEvent.tag.Equals("AttackStart_end")) {
							
				//if play is AttackStart end, set bool value to ture and animation AttackDone.
				
				_isAttackStartEnd = true;
				
				// In fury, types 1-7 (70%) use attack 1 and types 8-10 use attack 2. Outside fury,
				// types 1-9 (90%) use attack 1.
				if(_isFury) {
					if(_bossAttackType >= 1 && _bossAttackType <=7) {
						// attack type 1					
						if(!_animation.IsPlaying("Attack1Action")) _animation.Play("Attack1Action");
						
						//Set position a effect Object
						GameObject _goEffector = PoolManager.Spawn("BossEnemyLuncherEffectType1");					
						BossEnemyEffectObject _bossEnemyEffector = _goEffector.GetComponent<BossEnemyEffectObject>();
						Vector3 createPosition = new Vector3(_thisTransform.position.x-0.5f, _thisTransform.position.y-0.1f, _bossEnemyEffector.ThisTransform.position.z);
						_bossEnemyEffector.ResetEffectObject(createPosition);
						
						GameObject _goBulletSprite = PoolManager.Spawn("BossEnemyFireBulletSpriteObject");

		                // The fire bullet component is fetched only when none is held; it stays
		                // referenced until Attack ends or RemoveAttackBulletObjects runs.
		                if (_bossEnemyFireBulletSpriteObject == null) {
            				_bossEnemyFireBulletSpriteObject = _goBulletSprite.GetComponent<BossEnemyFireBulletSpriteObject>();
        				}
        				
        				if (_bossEnemyFireBulletSpriteObject != null) {
            				// Receives the level-scaled damage, then is placed just left of the
            				// boss and launched.
            				_bossEnemyFireBulletSpriteObject.ResetSpriteObject(_bossAttackDamage);
					
							Vector3 createFirePosition = new Vector3(_thisTransform.position.x-0.55f, _thisTransform.position.y-0.1f, _bossEnemyFireBulletSpriteObject.ThisTransform.position.z);
							_bossEnemyFireBulletSpriteObject.ThisTransform.position = createFirePosition;
							_bossEnemyFireBulletSpriteObject.EnemyBulletAction();
        				}
        				StartCoroutine("EnemyShake");
						
					} else {						
						// attack type 2

						if(!_animation.IsPlaying("Attack2Action")) _animation.Play("Attack2Action");
						
						GameObject _goEffector = PoolManager.Spawn("BossEnemyLuncherEffectType1");				
						BossEnemyEffectObject _bossEnemyEffector = _goEffector.GetComponent<BossEnemyEffectObject>();
						Vector3 createPosition = new Vector3(_thisTransform.position.x-1.0f, _thisTransform.position.y, _bossEnemyEffector.ThisTransform.position.z);
						_bossEnemyEffector.ResetEffectObject(createPosition);
				                        	
					    if ((AudioManager)Managers.Audio != null) {
        		            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BOSS2_ATTACK, false);
                		}
						
						// Attack 2 in fury fires a straight bullet at _bossBulletSpeed with zero
						// rotation.
						GameObject _goBulletSprite = PoolManager.Spawn("BossEnemyBulletSpriteType1Object");
						BossEnemyBulletSpriteObject _bossEnemyBulletSprite = _goBulletSprite.GetComponent<BossEnemyBulletSpriteObject>();
						_bossEnemyBulletSprite.ThisTransform.localPosition = new Vector3(_thisTransform.position.x-0.6f, _thisTransform.position.y - 0.17f, _thisTransform.position.z - 0.001f);
						_bossEnemyBulletSprite.BossEnemyBulletAction(_bossAttackDamage, _bossBulletSpeed, Quaternion.Euler(0, 0, 0));
					}
				} else {					
					
					if(_bossAttackType >= 1 && _bossAttackType <=9) {
						// attack type 1					
						if(!_animation.IsPlaying("Attack1Action")) _animation.Play("Attack1Action");
						
						//Set position a effect Object
						GameObject _goEffector = PoolManager.Spawn("BossEnemyLuncherEffectType1");					
						BossEnemyEffectObject _bossEnemyEffector = _goEffector.GetComponent<BossEnemyEffectObject>();
						Vector3 createPosition = new Vector3(_thisTransform.position.x-0.5f, _thisTransform.position.y-0.1f, _bossEnemyEffector.ThisTransform.position.z);
						_bossEnemyEffector.ResetEffectObject(createPosition);
						
						GameObject _goBulletSprite = PoolManager.Spawn("BossEnemyFireBulletSpriteObject");

		                if (_bossEnemyFireBulletSpriteObject == null) {
            				_bossEnemyFireBulletSpriteObject = _goBulletSprite.GetComponent<BossEnemyFireBulletSpriteObject>();
        				}
        				
        				if (_bossEnemyFireBulletSpriteObject != null) {
            				_bossEnemyFireBulletSpriteObject.ResetSpriteObject(_bossAttackDamage);
					
							Vector3 createFirePosition = new Vector3(_thisTransform.position.x-0.55f, _thisTransform.position.y-0.1f, _bossEnemyFireBulletSpriteObject.ThisTransform.position.z);
							_bossEnemyFireBulletSpriteObject.ThisTransform.position = createFirePosition;
							_bossEnemyFireBulletSpriteObject.EnemyBulletAction();
        				}
        				StartCoroutine("EnemyShake");
					} else {
						// attack type 2

						if(!_animation.IsPlaying("Attack2Action")) _animation.Play("Attack2Action");
						
						// Outside fury, attack 2 spawns only the launcher effect, with no bullet.
						GameObject _goEffector = PoolManager.Spawn("BossEnemyLuncherEffectType1");				
						BossEnemyEffectObject _bossEnemyEffector = _goEffector.GetComponent<BossEnemyEffectObject>();
						Vector3 createPosition = new Vector3(_thisTransform.position.x-1.0f, _thisTransform.position.y, _bossEnemyEffector.ThisTransform.position.z);
						_bossEnemyEffector.ResetEffectObject(createPosition); 
					}
				}		
			}
		} else if(copyEvent.animationName.Equals("AttackDone")) {
			
			if(copyEvent.tag.Equals("AttackDone_end")) {
				//if play is AttackDone end, set bool value to ture and Delay Time.
				if(_isBossAttackDone) {
					EscapeOrBrokenState = 300;
					_bossEnemyState = BossEnemyState.Escape;
				} else {
					_bossEnemyState = BossEnemyState.AttackReady;
				}
			}
		}
	}
	
	// Idle IEnumerator
	virtual protected IEnumerator Idle() {
		// Every state coroutine ends at once for Boss2Enemy objects, without starting a next
		// state.
		if(_bossEnemyObjectType == BossEnemyObjectType.Boss2Enemy) yield break;
		
		_isIdleEnd = false;
		if(!_animation.IsPlaying("IdleAction")) _animation.Play("IdleAction");		
		_isDamageEnable = false;							
		
		// Yielding once before polling lets the state coroutine that started this one finish its
		// frame.
		yield return null;
				
		while(_bossEnemyState == BossEnemyState.Idle){			
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// Ready IEnumerator
	virtual protected IEnumerator Ready() {
		if(_bossEnemyObjectType == BossEnemyObjectType.Boss2Enemy) yield break;
		
		yield return null;
				
		while(_bossEnemyState == BossEnemyState.Ready){			
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	
	// MoveIn IEnumerator
	virtual protected IEnumerator MoveIn() {
		if(_bossEnemyObjectType == BossEnemyObjectType.Boss2Enemy) yield break;
		
		
		_isIdleEnd = false;
		if(!_animation.IsPlaying("IdleAction")) _animation.Play("IdleAction");		
		_isDamageEnable = false;
		
		
		
		Vector3 startPosition = _thisTransform.position;
		Vector3 endPosition = new Vector3(moveInPosition.x, moveInPosition.y, _thisTransform.position.z);
		
		float t = 0.0f;
		bool isDone = false;
		
		yield return null;
		
		// Vector3.Lerp clamps t to 1, so the exact equality check passes once t reaches 1. For
		// example, with moveInSpeed 0.5 this takes about 2 s.
		while(_bossEnemyState == BossEnemyState.MoveIn) {
			if(!isDone) {
				t += Time.deltaTime * moveInSpeed;
				
				_thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);
				if(_thisTransform.localPosition  == endPosition) {						
					// The boss then continues with MoveOut toward its attack position.
					_bossEnemyState = BossEnemyState.MoveOut;					
					isDone = true;
				}	
			}
		
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// MoveOut IEnumerator
	virtual protected IEnumerator MoveOut() {
		if(_bossEnemyObjectType == BossEnemyObjectType.Boss2Enemy) yield break;
		
		_isIdleEnd = false;
		if(!_animation.IsPlaying("IdleAction")) _animation.Play("IdleAction");		
		_isDamageEnable = false;
		
		
		
		Vector3 startPosition = _thisTransform.position;
		// The attack position is 0.4 units inside half the screen width, at the current height.
		Vector3 endPosition = new Vector3(_screenSizeWidth*0.5f - 0.4f, _thisTransform.position.y, _thisTransform.position.z);
		
		float t = 0.0f;
		bool isDone = false;		
		
		yield return null;
		
		while(_bossEnemyState == BossEnemyState.MoveOut) {
			if(!isDone) {
				t += Time.deltaTime * moveOutSpeed;
				_thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);
				if(_thisTransform.localPosition  == endPosition) {						
					_bossEnemyState = BossEnemyState.AttackReady;					
					isDone = true;
				}	
			}
		
			yield return null;
		}
				
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// AttackReady IEnumerator
	virtual protected IEnumerator AttackReady() {
		if(_bossEnemyObjectType == BossEnemyObjectType.Boss2Enemy) yield break;
		
		_isIdleEnd = false;
		if(!_animation.IsPlaying("IdleAction")) _animation.Play("IdleAction");		
		_isDamageEnable = true;
		
		// Example: a 4 s delay becomes 2 s in fury. Fury started during this state only applies
		// from the next AttackReady.
		float attackDelaySec = _bossAttackDelayTime;
		if(_isFury) 
		{
			attackDelaySec = _bossAttackDelayTime * 0.5f;
		}
		else
		{
		    attackDelaySec = _bossAttackDelayTime;
		}
		
		float attackTime = 0.0f;
		
		yield return null;
		
		while(_bossEnemyState == BossEnemyState.AttackReady){
			attackTime += Time.deltaTime;
			// The timer rearms after each delay, so _isIdleEnd stays set until the next Idle_end
			// trigger turns it into an attack.
			if(attackTime >= attackDelaySec) {
				attackTime = 0.0f;					
				_isIdleEnd = true;
			}
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// AttackCharging IEnumerator
	virtual protected IEnumerator AttackCharging() {
		if(_bossEnemyObjectType == BossEnemyObjectType.Boss2Enemy) yield break;
		
		_isDamageEnable = true;
		_isAttackChargingStartEnd = false;
		if(!_animation.IsPlaying("AttackChargingStart")) _animation.Play("AttackChargingStart");
			
		float t = 0.0f;
		
		yield return null;		

		// Counting starts only after the AttackChargingStart_end trigger, then lasts 1 s before
		// Attack.
		while(_bossEnemyState == BossEnemyState.AttackCharging){
		
			if(_isAttackChargingStartEnd) {
				t += Time.deltaTime;
				if(t >= 1f) {
					_bossEnemyState = BossEnemyState.Attack;
				}
			}
			
			yield return null;
		}
		
		// Stops the shake started at AttackChargingStart_end; Attack may start it again at
		// AttackStart_end.
		StopCoroutine("EnemyShake");
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// Attack IEnumerator
	virtual protected IEnumerator Attack() {
		if(_bossEnemyObjectType == BossEnemyObjectType.Boss2Enemy) yield break;
		
		_isDamageEnable = true;
		_isAttackStartEnd = false;
		if(!_animation.IsPlaying("AttackStart")) _animation.Play("AttackStart");

		float attackTime = 0.0f;
		// The duration uses the 1-7 range in and out of fury: those types hold for
		// _bossAttackTime, and others hold for 1 s after AttackStart_end.
		if(_bossAttackType >= 1 && _bossAttackType <=7) {
			
		    if (Managers.Audio != null) {
                Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BOSS1_ATTACK, false);
            }
			
			attackTime = _bossAttackTime;
		} else {	
			attackTime = 1f;
		}
		
		float t = 0.0f;		
		
		yield return null;
		
		while(_bossEnemyState == BossEnemyState.Attack){
			
			if(_isAttackStartEnd) {
				t += Time.deltaTime;
				if(t >= attackTime) {
					_bossEnemyState = BossEnemyState.AttackDone;
				}
			}
			
			yield return null;
		}
		
		StopCoroutine("EnemyShake");
		
		// The fire bullet lives only for the length of the attack.
		if(_bossEnemyFireBulletSpriteObject != null) {
			_bossEnemyFireBulletSpriteObject.EnemyBulletDeadAction();
			_bossEnemyFireBulletSpriteObject = null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// AttackDone IEnumerator
	virtual protected IEnumerator AttackDone() {
		if(_bossEnemyObjectType == BossEnemyObjectType.Boss2Enemy) yield break;
		
		if(!_animation.IsPlaying("AttackDone")) _animation.Play("AttackDone");		
		_isDamageEnable = true;
		
		yield return null;
		
		// Waits for the AttackDone_end trigger to choose Escape or AttackReady.
		while(_bossEnemyState == BossEnemyState.AttackDone){
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}

	// Broken IEnumerator
	virtual protected IEnumerator Broken() {
		if(_bossEnemyObjectType == BossEnemyObjectType.Boss2Enemy) yield break;

        if (Managers.Audio != null) {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
        }

		_isDamageEnable = false;
		GameObject _goEffect = PoolManager.Spawn("BossEnemyBigExplosion");
		if(_goEffect != null) {
			BossEnemyExplosionEffectObject _bossEnemyBigExplosion = _goEffect.GetComponent<BossEnemyExplosionEffectObject>();
			Vector2 createPosition = new Vector2(_thisTransform.position.x, _thisTransform.position.y);
			_bossEnemyBigExplosion.ResetEffectObject(new Vector3(createPosition.x, createPosition.y, _bossEnemyBigExplosion.ThisTransform.position.z));
		}
		
		// Code 400 reports a kill, beside 200 for a requested escape and 300 for a timed-out boss.
		EscapeOrBrokenState = 400;
		
		if (_bossEnemyObjectDelegate != null) {
			_bossEnemyObjectDelegate(this, EscapeOrBrokenState);
		}
				
		// Broken skips Escape: after reporting, the boss goes straight to Gone.
		_bossEnemyState = BossEnemyState.Gone;
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// EscapeReady IEnumerator
	virtual protected IEnumerator EscapeReady() {
		if(_bossEnemyObjectType == BossEnemyObjectType.Boss2Enemy) yield break;
		
		_isIdleEnd = false;
		if(!_animation.IsPlaying("IdleAction")) _animation.Play("IdleAction");		
		_isDamageEnable = false;
		
		// don't END while you are LIFE.
		EscapeOrBrokenState = 200;
			
		_bossEnemyState = BossEnemyState.Escape;

		StartCoroutine(_bossEnemyState.ToString());
	}
	
	
	// Escape IEnumerator
	virtual protected IEnumerator Escape() {
		if(_bossEnemyObjectType == BossEnemyObjectType.Boss2Enemy) yield break;
		
		_isIdleEnd = false;
		if(!_animation.IsPlaying("IdleAction")) _animation.Play("IdleAction");		
		_isDamageEnable = false;
		
		Vector3 startPosition = _thisTransform.position;
		// Lerps back to the reset position at moveOutSpeed; the delegate fires once on arrival,
		// then the boss is Gone.
		Vector3 endPosition = initBossEnemyPosition;
		
		float t = 0.0f;
		bool isDone = false;
		
		yield return null;
		
		while(_bossEnemyState == BossEnemyState.Escape) {
			if(!isDone) {
				t += Time.deltaTime * moveOutSpeed;
				_thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);
				if(_thisTransform.localPosition  == endPosition) {
					if (_bossEnemyObjectDelegate != null) {
						_bossEnemyObjectDelegate(this, EscapeOrBrokenState);
					}
					
					_bossEnemyState = BossEnemyState.Gone;
					isDone = true;
				}
				
			}
			
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}

	// Gone IEnumerator
	virtual protected IEnumerator Gone() {
		if(_bossEnemyObjectType == BossEnemyObjectType.Boss2Enemy) yield break;
		
		_isDamageEnable = false;
		// Gone is the end of the chain: it starts no further state coroutine.
		DestroyGameObject(0);
		
		yield return null;
	}
	
	
	/* -------------------------------------------------------------------------
                    bone2d animation method
    ------------------------------------------------------------------------- */
	protected IEnumerator EnemyShake() {
		// The origin is captured at start, so each frame jitters around where the shake began
		// rather than drifting.
		Vector3 originPosition = _thisTransform.position;
		float shake_intensity = 0.0125f;
		
		yield return null;


		// This loop never ends by itself. It is always started by name so that
		// StopCoroutine("EnemyShake") in AttackCharging and Attack can end it.
		while(true) {
			// insideUnitSphere also offsets z, by at most 0.0125 along any axis.
			_thisTransform.position = originPosition + Random.insideUnitSphere * shake_intensity;
			yield return null;
		}

	}
}
