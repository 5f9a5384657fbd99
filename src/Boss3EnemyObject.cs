/*
 * Runs one boss enemy as a chain of coroutines, one for each BossEnemyState value. Each state
 * coroutine loops while _bossEnemyState still holds its own value, then starts the coroutine whose
 * name matches the new value through StartCoroutine(string). Several sources move the state along:
 * the warning sprite callback, the animation trigger callbacks, the boss-time timer, bullet
 * collisions and the AttackDone loop. The flags _isIdleEnd, _isFury, _isDoubleAttack and
 * _isAttack1ActionFireDone carry information between the coroutines and those callbacks.
 * ResetBossEnemy3Object must run before the chain starts, because it scales health and damage by
 * level, places the boss and starts Idle.
 */
using System;
using System.Collections;
using UnityEngine;
using SmoothMoves;

public class Boss3EnemyObject : BossEnemyObject 
{
	public Transform		  healthGauge;
	public Vector2			  healthGaugePosition;

	protected HealthGauge	  _healthGaugeComponent;

	/// <summary>
	/// The boss ignores bullet collisions while its screen x is more than 3% beyond Screen.width;
	/// for example, on a 1000-pixel-wide screen that means any x above 1030.
	/// </summary>
	protected float			  _collisionScope = 1.03f;
	protected float 		  _bossAttack1Damage;
	protected float 		  _bossAttack2Damage;
	protected float			  _bossAttack1DelayTime1;
	protected float			  _bossAttack1DelayTime2;
	protected float 		  _bossAttack2DelayTime;
	protected float 		  _bossBulletSpeed;
	protected float 	  	  _currentPatternSpeed;
	protected float 		  _bossEnemyHealth;
	protected float 		  _currentHealth;

	/// <summary>
	/// Set once health first drops below 30%. While set, FuryMode keeps flashing the bones, attack
	/// delays change and the attack types alternate.
	/// </summary>
	private bool			  _isFury;
	private Vector3			  initPosition;

	private BoneAnimation     _animation;
	public  GameObject        _animationPrefab;
	/// <summary>
	/// AttackReady sets this when its delay runs out. The next Idle_end tag of IdleAction then
	/// switches the state to Attack only while this is true, and every idle-type state clears it
	/// again.
	/// </summary>
	private bool	  		  _isIdleEnd;
	/// <summary>
	/// In fury this picks which attack comes next and which delay AttackReady uses. It is toggled
	/// on each Idle_end, and MeteorAttack can also set it.
	/// </summary>
	private bool 		  	  _isDoubleAttack;
	/// <summary>
	/// Becomes true only when a meteor volley has fired all its meteors. It stays true until the
	/// next volley starts, so AttackDone can also return to AttackReady after a trap attack.
	/// </summary>
	private bool	 	      _isAttack1ActionFireDone;

	protected override void Awake()
	{
		base.Awake ();

		//Heart Gauge
		Transform   _healthGauge = Instantiate(this.healthGauge) as Transform;
		_healthGauge.parent = _thisTransform;
		_healthGauge.localPosition = new Vector3(this.healthGaugePosition.x, this.healthGaugePosition.y, _thisTransform.localPosition.z);

		_healthGaugeComponent = _healthGauge.GetComponent<HealthGauge>();

		//BoneAnimation
		GameObject  _obj = (GameObject)Instantiate (_animationPrefab, Vector3.zero, Quaternion.identity);
		_obj.transform.parent = _thisTransform;
		_animation = _obj.GetComponent<BoneAnimation> ();
		_animation.RegisterUserTriggerDelegate (ObjectUserTrigger);
		_animation.RegisterColliderTriggerDelegate (ObjectColliderTrigger);
	}

	protected override void Start () 
	{
		base.Start ();
	}

	public override void ResetBossEnemy3Object(float bossLevel, float bossTime, float bossHealth, float bossAttack1DelayTime1, float bossAttack1DelayTime2, float bossAttack2DelayTime, float bossAttack1Damage, float bossAttack2Damage, float bossAttack1BulletSpeed, float currentSpeed)
	{
		base.ResetBossEnemy3Object (bossLevel, bossTime, bossHealth, bossAttack1DelayTime1, bossAttack1DelayTime2, bossAttack2DelayTime, bossAttack1Damage, bossAttack2Damage, bossAttack1BulletSpeed, currentSpeed);

		_isFury = false;
		_isIdleEnd = false;
		_isDoubleAttack = false;
		_isAttack1ActionFireDone = false;

		// Places the boss 1 unit past half the screen width; with _screenSizeWidth = 10 that is x
		// = 6. Escape later returns to this stored point.
		initBossEnemyPosition = new Vector3(this._screenSizeWidth * 0.5f + 1f, this.moveInPosition.y, 0);
		_thisTransform.position = initBossEnemyPosition;

		_isBossAttackDone = false;

		_currentBossLevel        = bossLevel;
		_bossTime                = bossTime;
		// Scales each stat by a level weight from the balance data. For example, health 1000 with
		// WeightBossHealth 10 at level 2 gives 1000 * (100 + 20) / 100 = 1200; the damage lines
		// use WeightBossDamage the same way.
		_bossEnemyHealth		 = bossHealth 		* (100f + Managers.Balance.GameManagerInfo.WeightBossHealth * bossLevel) / 100f;
		_bossAttack1Damage       = bossAttack1Damage	* (100f + Managers.Balance.GameManagerInfo.WeightBossDamage * bossLevel) / 100f;
		_bossAttack2Damage       = bossAttack2Damage	* (100f + Managers.Balance.GameManagerInfo.WeightBossDamage * bossLevel) / 100f;
		_currentHealth		 	 = _bossEnemyHealth;

		_bossAttack1DelayTime1   = bossAttack1DelayTime1;
		_bossAttack1DelayTime2   = bossAttack1DelayTime2;
		_bossAttack2DelayTime    = bossAttack2DelayTime;
		_bossBulletSpeed 		 = bossAttack1BulletSpeed;
		_currentPatternSpeed 	 = currentSpeed;

		// Passing zero damage with full current health sets the gauge to full before any hit
		// arrives.
		_healthGaugeComponent.HealthDamage (_bossEnemyHealth, _currentHealth, 0f);

		SetBonColor(1);

		//Shadow
		GameObject _shadow = PoolManager.Spawn ("BossEnemyShadowObject");
		ShadowObject  shadowObject     = _shadow.GetComponent<ShadowObject> ();
		shadowObject.StartAction (_thisGameObject, -0.6f, 0.2f, -0.6f);

		this._bossEnemyState = BossEnemyObject.BossEnemyState.Idle;
		// Starts the state chain by the enum's name, so every state value needs a coroutine of
		// exactly that name in this class.
		StartCoroutine(this._bossEnemyState.ToString());
	}

	public override void DestroyGameObject (int destroyType)
	{
		base.DestroyGameObject (destroyType);
	}

	public override void StartBossEnemyObject ()
	{
		base.StartBossEnemyObject ();

		GameObject  gameObject = PoolManager.Spawn("BossWarningSpriteObject");
		BossWarningSpriteObject _warningSpriteObject = gameObject.GetComponent<BossWarningSpriteObject>();
		// When the warning sprite reports through this delegate, the boss leaves Idle and the
		// boss-time countdown begins.
		_warningSpriteObject.SpriteObjectStateDelegate += this.BossWarningSpriteObjectStateDelegate;
		_warningSpriteObject.BossWarningAction(2, 0.2f, 0.3f, 0.5f, 0.3f);
	}

	public override void StopBossEnemyObject ()
	{
		base.StopBossEnemyObject ();
	}

	public override void PauseBossEnemyObject ()
	{
		base.PauseBossEnemyObject ();
	}

	public override void ResumeBossEnemyObject ()
	{
		base.ResumeBossEnemyObject ();
	}

	public override void EscapeEnemyObject ()
	{
		base.EscapeEnemyObject ();

		// Whichever state coroutine is running sees this change on its next frame and starts
		// EscapeReady.
		this._bossEnemyState = BossEnemyObject.BossEnemyState.EscapeReady;
	}

	public override void RemoveAttackBulletObjects ()
	{
		base.RemoveAttackBulletObjects ();
	}

	public override void DamageBossEnemyObject (bool isDead)
	{
		base.DamageBossEnemyObject (isDead);

		// On death the hit flash is stopped and full white is restored, so the boss does not stay
		// tinted red.
		if(isDead == true)
		{
			StopCoroutine("Damaged");
			SetBonColor(1);
		}
		else
		{
			// Starting by name is what lets StopCoroutine("Damaged") above end this flash.
			StartCoroutine("Damaged");
		}
	}

	/// <summary>
	/// Flashes red and white twice, 0.05 s per half, about 0.2 s in all.
	/// </summary>
	protected virtual IEnumerator Damaged()
	{
		int i = 0;

		while(i < 2)
		{
			SetBonColor(2);
			yield return new WaitForSeconds (0.05f);
			
			SetBonColor(1);
			yield return new WaitForSeconds (0.05f);

			i++;
		}

		yield return null;
	}
	
	/// <summary>
	/// A value of 1 sets every listed bone to white with 1 as the third argument; any other value
	/// sets them to red with 0.5.
	/// </summary>
	private void SetBonColor(int _intdex)
	{
		if(_intdex == 1)
		{
			_animation.SetBoneColor("body", Color.white, 1f);
			_animation.SetBoneColor("body_armor1", Color.white, 1f);
			_animation.SetBoneColor("body_armor2", Color.white, 1f);
			_animation.SetBoneColor("head1", Color.white, 1f);
			_animation.SetBoneColor("head2", Color.white, 1f);
			_animation.SetBoneColor("head3", Color.white, 1f);
			_animation.SetBoneColor("hand_R", Color.white, 1f);
			_animation.SetBoneColor("hand_L", Color.white, 1f);
			_animation.SetBoneColor("leg_R", Color.white, 1f);
			_animation.SetBoneColor("leg_R_armor", Color.white, 1f);
			_animation.SetBoneColor("leg_R_cannon", Color.white, 1f);
			_animation.SetBoneColor("leg_L", Color.white, 1f);
			_animation.SetBoneColor("leg_L_armor", Color.white, 1f);
			_animation.SetBoneColor("leg_L_cannon", Color.white, 1f);
			_animation.SetBoneColor("wing_R", Color.white, 1f);
			_animation.SetBoneColor("wing_L", Color.white, 1f);
			_animation.SetBoneColor("dark_knight", Color.white, 1f);
			_animation.SetBoneColor("hand", Color.white, 1f);
			_animation.SetBoneColor("weapon", Color.white, 1f);
		}
		else
		{
			_animation.SetBoneColor("body", Color.red, 0.5f);
			_animation.SetBoneColor("body_armor1", Color.red, 0.5f);
			_animation.SetBoneColor("body_armor2", Color.red, 0.5f);
			_animation.SetBoneColor("head1", Color.red, 0.5f);
			_animation.SetBoneColor("head2", Color.red, 0.5f);
			_animation.SetBoneColor("head3", Color.red, 0.5f);
			_animation.SetBoneColor("hand_R", Color.red, 0.5f);
			_animation.SetBoneColor("hand_L", Color.red, 0.5f);
			_animation.SetBoneColor("leg_R", Color.red, 0.5f);
			_animation.SetBoneColor("leg_R_armor", Color.red, 0.5f);
			_animation.SetBoneColor("leg_R_cannon", Color.red, 0.5f);
			_animation.SetBoneColor("leg_L", Color.red, 0.5f);
			_animation.SetBoneColor("leg_L_armor", Color.red, 0.5f);
			_animation.SetBoneColor("leg_L_cannon", Color.red, 0.5f);
			_animation.SetBoneColor("wing_R", Color.red, 0.5f);
			_animation.SetBoneColor("wing_L", Color.red, 0.5f);
			_animation.SetBoneColor("dark_knight", Color.red, 0.5f);
			_animation.SetBoneColor("hand", Color.red, 0.5f);
			_animation.SetBoneColor("weapon", Color.red, 0.5f);
		}
	}

	/// <summary>
	/// The state argument is not checked, so any report from the warning sprite sends the boss to
	/// MoveOut and starts the timer.
	/// </summary>
	private void BossWarningSpriteObjectStateDelegate(DHPoolSpriteObject poolSpriteObject, int state)
	{
		this._bossEnemyState = BossEnemyObject.BossEnemyState.MoveOut;
		StartCoroutine(AttackTimeCount());
	}

	/// <summary>
	/// After _bossTime seconds this marks the boss's attack time as over, unless it is already
	/// dying or leaving. Only AttackDone reads the flag, so the escape begins after the current
	/// attack finishes.
	/// </summary>
	protected virtual IEnumerator AttackTimeCount()
	{
		yield return new WaitForSeconds (_bossTime);

		if(this._bossEnemyState != BossEnemyState.Broken &&
		   this._bossEnemyState != BossEnemyState.EscapeReady &&
		   this._bossEnemyState != BossEnemyState.Escape &&
		   this._bossEnemyState != BossEnemyState.Gone)
		{
			_isBossAttackDone = true;
		}
	}

	/// <summary>
	/// Started once, when fury begins. Each pass flashes red and white twice at 0.5 s per half, and
	/// it repeats for as long as _isFury stays true.
	/// </summary>
	protected virtual IEnumerator FuryMode()
	{
		while (true) 
		{
			if(_isFury == true)
			{
				int i = 0;
				
				while(i < 2)
				{
					SetBonColor(2);
					yield return new WaitForSeconds (0.5f);
					
					SetBonColor(1);
					yield return new WaitForSeconds (0.5f);
					
					i++;
				}
			}
			else
			{
				yield return null;
			}
		}
	}

	/******************************************************************
	 * Call Back Region
	 * ****************************************************************/
	protected virtual void ObjectColliderTrigger(ColliderTriggerEvent ctEvent)
	{
		// WorldToScreenPoint returns pixel coordinates, so this can be compared with Screen.width.
		Vector2   viewPos = Camera.main.WorldToScreenPoint (_thisTransform.position);
		if(viewPos.x > Screen.width * _collisionScope)
		{
			return;
		}

		if(_isDamageEnable == false)
		{
			return;
		}
		
		if(this._bossEnemyState == BossEnemyObject.BossEnemyState.Broken || 
		   this._bossEnemyState == BossEnemyObject.BossEnemyState.EscapeReady ||
		   this._bossEnemyState == BossEnemyObject.BossEnemyState.Escape ||
		   this._bossEnemyState == BossEnemyObject.BossEnemyState.Gone)
		{
			return;
		}
		
		//Check for Bullet collisions
		if(ctEvent.otherCollider.tag.Equals("BULLET") && ctEvent.triggerType == ColliderTriggerEvent.TRIGGER_TYPE.Enter)
		{   
			BulletObject  _bulletObject = (BulletObject)(ctEvent.otherCollider.GetComponent<BulletObject>());
			float damage = _bulletObject.BulletDamage;
			// Damage counts only when BulletDamaged returns true. The gauge is updated with the
			// health from before the hit, then the health is reduced.
			bool isDead = _bulletObject.BulletDamaged(_thisGameObject);
			
			if(isDead == false)
			{
				return;
			}

			//Damage Count
			_healthGaugeComponent.HealthDamage (_bossEnemyHealth, _currentHealth, damage);
			_currentHealth -= damage;

			// For example, with 1000 max health, falling to 290 gives 0.29 and turns fury on. The
			// _isFury check keeps a second FuryMode coroutine from starting.
			if(_currentHealth / _bossEnemyHealth < 0.3f && _isFury == false)
			{
				_isFury = true;
				StartCoroutine(FuryMode());
			}
			
			if(_currentHealth > 0)
			{			
				//Sound add
				if(Managers.Audio != null)
				{
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_ATTACK);
				}

				DamageBossEnemyObject(false);
			}
			else
			{
				DamageBossEnemyObject(true);
				
				// Setting Broken makes the state coroutine that is running start Broken on its
				// next frame.
				this._bossEnemyState = BossEnemyObject.BossEnemyState.Broken;
			}
		}
	}

	protected virtual void ObjectUserTrigger(UserTriggerEvent copyEvent)
	{
		if(copyEvent.animationName.Equals("IdleAction"))
		{
			// Idle_end fires on each IdleAction cycle, but it only starts an attack once
			// AttackReady has set _isIdleEnd. In fury the attack types go 1, 2, 1, 2; outside fury
			// the boss always uses type 1 and clears the flag.
			if(copyEvent.tag.Equals("Idle_end") && _isIdleEnd == true)
			{
				if(_isFury == true)
				{
					if(_isDoubleAttack == true)
					{
						_bossAttackType = 2;
						_isDoubleAttack = false;
					}
					else
					{
						_bossAttackType = 1;
						_isDoubleAttack = true;
					}
				}
				else
				{
					_bossAttackType = 1;
					_isDoubleAttack = false;
				}

				this._bossEnemyState = BossEnemyObject.BossEnemyState.Attack;
			}
		}
		else if(copyEvent.animationName.Equals("Attack1Action") || copyEvent.animationName.Equals("Attack2Action"))
		{
			// This end tag is handled for both attack animations, so either attack leads to
			// AttackDone.
			if(copyEvent.tag.Equals("AttackAction_end"))
			{
				this._bossEnemyState = BossEnemyObject.BossEnemyState.AttackDone;
			}
			else if(copyEvent.tag.Equals("Attack1Action_fire"))
			{
				// Stopping by name first means a new fire tag replaces any volley still running,
				// so two volleys never overlap.
				StopCoroutine("MeteorAttack");
				StartCoroutine("MeteorAttack");
			}
			else if(copyEvent.tag.Equals("Attack2Action_fire"))
			{
				//Effect Call
				GameObject  gameObject = PoolManager.Spawn("BossEnemyLuncherEffectType3");
				BossEnemyEffectObject      _bossEnemyEffectObject = gameObject.GetComponent<BossEnemyEffectObject>();

				// The launcher effect and the trap bullet both start 0.35 units to the right of
				// the boss, at its height.
				Vector3   copyPosition = new Vector3(_thisTransform.position.x + 0.35f, _thisTransform.position.y, _bossEnemyEffectObject.ThisTransform.position.z);
				_bossEnemyEffectObject.ResetEffectObject(copyPosition);

				//Boss Effect
				if(Managers.Audio != null)
				{
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BOSS2_ATTACK);
				}

				//TrapBullet Launch
				GameObject  _BulletObject = PoolManager.Spawn ("TrapBulletObject");
				TrapBulletObject _TrapBulletObject = _BulletObject.GetComponent<TrapBulletObject>();
				Vector3 shotPos = new Vector3(_thisTransform.position.x + 0.35f, _thisTransform.position.y, _thisTransform.position.z - 0.001f);
				// The trap bullet uses the current pattern speed and the level-scaled damage of
				// attack 2.
				_TrapBulletObject.TrapBulletAction(shotPos, _currentPatternSpeed, _bossAttack2Damage);
			}
		}
	}

	/******************************************************************
	 * Animation Region
	 * ****************************************************************/
	protected IEnumerator MeteorAttack()
	{
		_isAttack1ActionFireDone = false;

		// The integer overload of Random.Range excludes its maximum, so a volley has 10 to 14
		// meteors.
		int attackCount = UnityEngine.Random.Range(10, 15);

		for (int i = 0; i < attackCount; ++ i) 
		{
			float attackDelay   = UnityEngine.Random.Range(0.2f, 0.7f);
			// Gives 1 to 4, one value for each lane below, with y offsets of -0.3, 0, 0.3 or 0.6.
			int lunchPosition = UnityEngine.Random.Range (1, 5);
			float lunchPositionY = 0f;

			if(lunchPosition == 1)
			{
				lunchPositionY = -0.3f;
			}
			else if(lunchPosition == 2)
			{
				lunchPositionY = 0.0f;
			}
			else if(lunchPosition == 3)
			{
				lunchPositionY = 0.3f;
			}
			else if(lunchPosition == 4)
			{
				lunchPositionY = 0.6f;
			}
			
			//Sound add
			if(Managers.Audio != null)
			{
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BOSS3_ATTACK);
			}
			
			//BulletObject Launch
			GameObject   _go     = PoolManager.Spawn ("MeteorBulletObject");
			MeteorBulletObject _meteorBulletObject    = _go.GetComponent<MeteorBulletObject>();
			_meteorBulletObject.MeteorBulletObjectEvent += null;
			_meteorBulletObject.MeteorBulletAction(lunchPositionY, _bossBulletSpeed, _bossAttack1Damage, false);
			
			// Gives 1 to 10, and values 8 to 10 pass the test. So in fury each meteor has a 30%
			// chance to queue the trap attack next.
			int doubleAttackValue = UnityEngine.Random.Range (1, 11);
			
			if(_isFury == true && doubleAttackValue > 7)
			{
				_isDoubleAttack = true;
			}
			
			// The float overload includes both ends, so the meteors are 0.2 to 0.7 s apart.
			yield return new WaitForSeconds(attackDelay);
		}
		
		_isAttack1ActionFireDone = true;
	}

	protected virtual IEnumerator Idle()
	{
		// A boss of type Type_None ends here, which stops the whole state chain.
		if(_bossEnemyObjectType == BossEnemyObjectType.Type_None)	yield break;
		
		_isIdleEnd = false;

		if(_animation.IsPlaying("IdleAction") == false)
			_animation.Play("IdleAction");

		_isDamageEnable = false;

		yield return null;
		
		// Idle waits, with damage off, until the warning callback moves the state on.
		while(this._bossEnemyState == BossEnemyObject.BossEnemyState.Idle)
		{
			yield return null;
		}
		
		StartCoroutine(this._bossEnemyState.ToString());
	}

	protected virtual IEnumerator Ready()
	{
		if(this._bossEnemyObjectType == BossEnemyObjectType.Type_None)	yield break;
		
		yield return null;
		
		while(this._bossEnemyState == BossEnemyObject.BossEnemyState.Ready)
		{
			yield return null;
		}
		
		StartCoroutine(this._bossEnemyState.ToString());
	}

	protected virtual IEnumerator MoveIn()
	{
		if(this._bossEnemyObjectType == BossEnemyObjectType.Type_None)	yield break;
		
		_isIdleEnd = false;

		if(_animation.IsPlaying("IdleAction") == false)
			_animation.Play("IdleAction");

		_isDamageEnable = false;

		Vector3 startPosition = this._thisTransform.position;
		Vector3 endPosition   = new Vector3(this.moveInPosition.x, this.moveInPosition.y, this._thisTransform.position.z);
		float	t             = 0f;
		bool    isDone		  = false;
		
		yield return null;
		
		while(this._bossEnemyState == BossEnemyObject.BossEnemyState.MoveIn)
		{
			if(isDone == false)
			{
				// Vector3.Lerp clamps t to 0 through 1, so once t reaches 1 the position equals
				// endPosition exactly and the equality test ends the move. A larger moveInSpeed
				// reaches that point sooner.
				t += Time.deltaTime * this.moveInSpeed;
				this._thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);
				
				if(this._thisTransform.localPosition == endPosition)
				{
					this._bossEnemyState = BossEnemyObject.BossEnemyState.MoveOut;
					isDone = true;
				}
			}
			
			yield return null;
		}
		
		StartCoroutine(this._bossEnemyState.ToString());
	}
	
	protected virtual IEnumerator MoveOut()
	{
		if(this._bossEnemyObjectType == BossEnemyObjectType.Type_None)	yield break;
		
		_isIdleEnd = false;

		if(_animation.IsPlaying("IdleAction") == false)
			_animation.Play("IdleAction");

		_isDamageEnable = false;
		
		Vector3 startPosition = this._thisTransform.position;
		// Moves the boss horizontally to 0.6 units inside half the screen width; with
		// _screenSizeWidth = 10 it goes from x = 6 to x = 4.4 and keeps its y.
		Vector3 endPosition   = new Vector3(this._screenSizeWidth *0.5f - 0.6f, this._thisTransform.position.y, this._thisTransform.position.z);
		float	t             = 0f;
		bool	isDone        = false;
		
		yield return null;
		
		while(this._bossEnemyState == BossEnemyObject.BossEnemyState.MoveOut)
		{
			if(isDone == false)
			{
				t += Time.deltaTime * this.moveOutSpeed;
				this._thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);
				
				if(this._thisTransform.localPosition == endPosition)
				{
					this._bossEnemyState = BossEnemyObject.BossEnemyState.AttackReady;
					isDone = true;
				}
			}
			
			yield return null;
		}
		
		StartCoroutine(this._bossEnemyState.ToString());
	}
	
	protected virtual IEnumerator AttackReady()
	{
		if(this._bossEnemyObjectType == BossEnemyObjectType.Type_None)	yield break;
		
		_isIdleEnd = false;

		if(_animation.IsPlaying("IdleAction") == false)
			_animation.Play("IdleAction");

		_isDamageEnable = true;

		//기존값과 다른 Fury 모드
		float  attackDelaySec = 0;

		// For example, with _bossAttack1DelayTime1 = 2 the wait is 2 s outside fury and 1 s in
		// fury. A pending fury trap attack waits _bossAttack2DelayTime instead.
		if(_isFury == true)
		{
			if(_isDoubleAttack == true)
			{
				attackDelaySec = _bossAttack2DelayTime;
			}
			else
			{
				attackDelaySec = (_bossAttack1DelayTime1 * 0.5f);
			}
		}
		else
		{
			attackDelaySec = _bossAttack1DelayTime1;
		}

		float  attackTime = 0f;

		yield return null;
		
		while(this._bossEnemyState == BossEnemyObject.BossEnemyState.AttackReady)
		{
			attackTime += Time.deltaTime;
			
			// This only arms _isIdleEnd; the state does not change until the next Idle_end tag of
			// the idle animation. The timer resets after each arming, so the flag is set again on
			// each interval while the state stays the same.
			if(attackTime >= attackDelaySec)
			{
				attackTime = 0f;
				
				_isIdleEnd = true;
			}
			
			yield return null;
		}
		
		StartCoroutine(this._bossEnemyState.ToString());
	}

	protected virtual IEnumerator Attack()
	{
		if(this._bossEnemyObjectType == BossEnemyObjectType.Type_None)	yield break;

		//Attack damage active
		_isDamageEnable = true;

		// The attack type was chosen by the Idle_end handler just before the state became Attack.
		// This coroutine then waits for the animation's end tag to move to AttackDone.
		if(_bossAttackType == 1)
		{
			if(_animation.IsPlaying("Attack1Action") == false)
				_animation.Play("Attack1Action");
		}
		else if(_bossAttackType == 2)
		{
			if(_animation.IsPlaying("Attack2Action") == false)
				_animation.Play("Attack2Action");
		}
		
		yield return null;
		
		while(this._bossEnemyState == BossEnemyObject.BossEnemyState.Attack)
		{
			yield return null;
		}

		StartCoroutine(this._bossEnemyState.ToString());
	}

	protected virtual IEnumerator AttackDone()
	{
		if(this._bossEnemyObjectType == BossEnemyObjectType.Type_None)	yield break;
		
		_isIdleEnd = false;

		if(_animation.IsPlaying("IdleAction") == false)
			_animation.Play("IdleAction");

		_isDamageEnable = true;

		yield return null;
		
		while(this._bossEnemyState == BossEnemyObject.BossEnemyState.AttackDone)
		{
			//AttackAction_end tag가 처리되었거나. _isAttack1ActionFireDone이 true가 되고 이 값이 true면 공격한 시간.
			//1 - 2 - 1 - 2 타입 공격을 번갈아 가며
			if(_isAttack1ActionFireDone == true || _isDoubleAttack == true)
			{
				this._bossEnemyState = BossEnemyObject.BossEnemyState.AttackReady;
			}

			// This check runs after the return to AttackReady, so once boss time is over the
			// escape takes priority within the same frame, using code 300.
			if(_isBossAttackDone == true)
			{
				EscapeOrBrokenState = 300;
				this._bossEnemyState = BossEnemyObject.BossEnemyState.Escape;
			}
			
			yield return null;
		}
		
		StartCoroutine(this._bossEnemyState.ToString());
	}
	
	protected virtual IEnumerator Broken()
	{
		if(this._bossEnemyObjectType == BossEnemyObjectType.Type_None)	yield break;
		
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION);
		}

		_isDamageEnable = false;

		//Effect Ready
		GameObject   _goEffect			= PoolManager.Spawn("BossEnemyBigExplosion");
		if(_goEffect != null)
		{
			BossEnemyExplosionEffectObject	_bossEnemyBigExplosion	= _goEffect.GetComponent<BossEnemyExplosionEffectObject>();
			
			Vector2 createPosition	= new Vector2(this._thisTransform.position.x, this._thisTransform.position.y);
			_bossEnemyBigExplosion.ResetEffectObject(new Vector3(createPosition.x, createPosition.y, _bossEnemyBigExplosion.ThisTransform.position.z));
		}
		
		EscapeOrBrokenState = 400;
		if(this._bossEnemyObjectDelegate != null)
		{
			this._bossEnemyObjectDelegate(this, this.EscapeOrBrokenState);
		}
		
		this._bossEnemyState = BossEnemyObject.BossEnemyState.Gone;
		StartCoroutine(this._bossEnemyState.ToString());
	}
	
	protected virtual IEnumerator EscapeReady()
	{
		if(this._bossEnemyObjectType == BossEnemyObjectType.Type_None)	yield break;
		
		_isIdleEnd = false;

		if(_animation.IsPlaying("IdleAction") == false)
			_animation.Play("IdleAction");

		_isDamageEnable = false;

		// Code 200 marks an escape that came from EscapeEnemyObject, while 300 marks one that came
		// from the boss time running out. Escape passes whichever code was set to the delegate
		// when it arrives.
		EscapeOrBrokenState = 200;
		this._bossEnemyState = BossEnemyObject.BossEnemyState.Escape;
		
		StartCoroutine(this._bossEnemyState.ToString());
	}
	
	protected virtual IEnumerator Escape()
	{
		if(this._bossEnemyObjectType == BossEnemyObjectType.Type_None)	yield break;

		// The volley was started by name, so stopping it by name here ends any meteors still
		// queued.
		StopCoroutine("MeteorAttack");
		
		_isIdleEnd = false;

		if(_animation.IsPlaying("IdleAction") == false)
			_animation.Play("IdleAction");

		_isDamageEnable = false;
		
		Vector3 startPosition = this._thisTransform.position;
		Vector3 endPosition   = this.initBossEnemyPosition;
		float	t             = 0f;
		bool	isDone		  = false;
		
		yield return null;
		
		while(this._bossEnemyState == BossEnemyObject.BossEnemyState.Escape)
		{
			if(isDone == false)
			{
				// Escape returns the boss to the start point from the reset, at moveOutSpeed. The
				// owner is told only when it gets there.
				t += Time.deltaTime * this.moveOutSpeed;
				this._thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);
				
				if(this._thisTransform.localPosition == endPosition)
				{
					if(this._bossEnemyObjectDelegate != null)
					{
						this._bossEnemyObjectDelegate(this, this.EscapeOrBrokenState);
					}
					
					this._bossEnemyState = BossEnemyObject.BossEnemyState.Gone;
					isDone = true;
				}
			}
			
			yield return null;
		}
		
		StartCoroutine(this._bossEnemyState.ToString());
	}
	
	protected virtual IEnumerator Gone()
	{
		if(this._bossEnemyObjectType == BossEnemyObjectType.Type_None)	yield break;
		
		_isDamageEnable = false;

		// Gone is the last state: damage stays off, and the boss is destroyed with type 0 without
		// starting another coroutine.
		this.DestroyGameObject(0);
		
		yield return null;
	}
}
