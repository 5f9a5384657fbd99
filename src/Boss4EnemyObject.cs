/*
 * Runs one boss as a state machine in which each BossEnemyState value names a coroutine of the
 * same name; each state coroutine waits while the state is unchanged, then starts the coroutine
 * named by the new state through StartCoroutine(string). The state is changed by the warning
 * sprite callback, by BoneAnimation user-trigger events (idle loop end, fire, attack end), by
 * bullet hits in the collider callback, and by timer coroutines. ResetBossEnemy4Object scales
 * health and damage by level and enters Idle, and StartBossEnemyObject shows a warning whose
 * callback starts the move-out, the boss timer and the vertical patrol. Below 30% health the boss
 * enters fury: delays are halved, patrol speed is multiplied by 1.5, the bones flash red, and
 * attack type 3 alternates with the random attacks.
 */
using UnityEngine;
using System.Collections;
using SmoothMoves;

public class Boss4EnemyObject : BossEnemyObject
{
	/// <summary>
	/// Prefab cloned in Awake and parented to the boss; healthGaugePosition gives its local x and
	/// y.
	/// </summary>
	public Transform healthGauge;
	public Vector2 healthGaugePosition;
	protected HealthGauge _healthGaugeComponent;
	/// <summary>
	/// Multiplier on Screen.width: hits are ignored while the boss's screen x is past 1.03 times
	/// the screen width.
	/// </summary>
	protected float _collisionScope = 1.03f;

	/// <summary>
	/// Attack damage already scaled by level in ResetBossEnemy4Object; the two delay times and the
	/// bullet speed are copied there unchanged.
	/// </summary>
	protected float _bossAttackDamage;
	protected float _bossAttackDelayTime1;
	protected float _bossAttackDelayTime2;
	protected float _bossBulletSpeed;
	
	/// <summary>
	/// Scaled maximum health and remaining health; their ratio decides fury and the gauge display.
	/// </summary>
	protected float _bossEnemyHealth;
	protected float _currentHealth;
	
	private Vector3 initPosition;

	/// <summary>
	/// Set once health falls below 30% and cleared only by ResetBossEnemy4Object.
	/// </summary>
	private bool _isFury;
	/// <summary>
	/// Flips on each fury attack choice so that in fury attack type 3 alternates with a random type
	/// 1 or 2.
	/// </summary>
	private bool _isFuryAttack;
	/// <summary>
	/// Gates BossMovingAction; the attack routines clear it while firing and set it again between
	/// shots.
	/// </summary>
	private bool _isMoving;
	/// <summary>
	/// 0 moves up (positive y), 1 moves down.
	/// </summary>
	private int _isMovingDirection;
	private Vector2 bossDirectionMove;
	/// <summary>
	/// Patrol speed in units per second; multiplied by 1.5 in fury.
	/// </summary>
	private float _moveSpeed = 0.5f;

	#region Animaiton Variables
	private BoneAnimation _animation;
	public GameObject _animationPrefab;
	/// <summary>
	/// Raised by AttackReady once its delay has passed; the next Idle_end animation event reads it
	/// to start an attack.
	/// </summary>
	private bool _isIdleEnd;
	#endregion
	
	/// <summary>
	/// Creates the health gauge and the animated body as children of the boss. Both must exist
	/// before ResetBossEnemy4Object, which updates the gauge and recolours bones.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		Transform _healthGauge = Instantiate(healthGauge) as Transform;
		_healthGauge.parent = _thisTransform;
		// The gauge keeps the boss's own local z so that only the configured x/y offset applies.
		_healthGauge.localPosition = new Vector3(healthGaugePosition.x, healthGaugePosition.y, _thisTransform.localPosition.z);
		_healthGaugeComponent = _healthGauge.GetComponent<HealthGauge>();
		
		GameObject _goBossEnemy = (GameObject)Instantiate(_animationPrefab, Vector3.zero, Quaternion.identity);
		_goBossEnemy.transform.parent = _thisTransform;
		_animation = _goBossEnemy.GetComponent<BoneAnimation>();
		// These callbacks are what move the state machine forward on animation events and
		// collisions.
		_animation.RegisterUserTriggerDelegate(ObjectUserTrigger);
		_animation.RegisterColliderTriggerDelegate(ObjectColliderTrigger);
	}

	protected override void Start()
	{
		base.Start();
	}
	#region Start - Destroy
	/// <summary>
	/// Example of the scaling: bossHealth 1000, WeightBossHealth 10 and bossLevel 3 give 1000 ×
	/// (100 + 30) / 100 = 1300 health; damage follows the same formula with WeightBossDamage.
	/// </summary>
	public override void ResetBossEnemy4Object(float bossLevel, float bossTime, float bossHealth, float bossAttackDelayTime1, float bossAttackDelayTime2, float bossAttackDamage, float bossBulletSpeed)
	{
		base.ResetBossEnemy4Object(bossLevel, bossTime, bossHealth, bossAttackDelayTime1, bossAttackDelayTime2, bossAttackDamage, bossBulletSpeed);
		
		_isFury = false;
		_isIdleEnd = false;

		// Start point is half the screen width plus one unit in x at the move-in height; Escape
		// later lerps back to this same point.
		initBossEnemyPosition = new Vector3(_screenSizeWidth * 0.5f + 1f, moveInPosition.y, 0);
		_thisTransform.position = initBossEnemyPosition;
		_isBossAttackDone = false;

		_currentBossLevel = bossLevel;
		_bossTime = bossTime;
		_bossEnemyHealth = bossHealth * (100f + Managers.Balance.GameManagerInfo.WeightBossHealth * bossLevel) / 100;
		_bossAttackDamage = bossAttackDamage * (100f + Managers.Balance.GameManagerInfo.WeightBossDamage * bossLevel) / 100;
		_currentHealth = _bossEnemyHealth;


		_bossAttackDelayTime1 = bossAttackDelayTime1;
		_bossAttackDelayTime2 = bossAttackDelayTime2;
		_bossBulletSpeed = bossBulletSpeed;
		// Zero damage makes the gauge show full health.
		_healthGaugeComponent.HealthDamage(_bossEnemyHealth, _currentHealth, 0);

		SetBonColor(1);
		
		
		GameObject _goShadow = PoolManager.Spawn("BossEnemyShadowObject");
		ShadowObject _shadowObject = _goShadow.GetComponent<ShadowObject>();
		// A pooled shadow is attached to follow this object.
		_shadowObject.StartAction(_thisGameObject, -0.6f, 0.2f, -0.6f);
		
		_bossEnemyState = BossEnemyState.Idle;
		// The enum names must match coroutine method names exactly, since every transition starts
		// the next state by its string name.
		StartCoroutine(_bossEnemyState.ToString());
	}

	/// <summary>
	/// An index of 1 sets every listed bone to white with 1f; any other value sets them red with
	/// 0.5f. Damaged and FuryMode toggle between the two to flash.
	/// </summary>
	private void SetBonColor(int _intdex)
	{
		if (_intdex == 1)
		{
			_animation.SetBoneColor("body", Color.white, 1f);
			_animation.SetBoneColor("hand_R", Color.white, 1f);
			_animation.SetBoneColor("hand_L", Color.white, 1f);
			_animation.SetBoneColor("leg_R", Color.white, 1f);
			_animation.SetBoneColor("leg_L", Color.white, 1f);
			_animation.SetBoneColor("wing_R", Color.white, 1f);
			_animation.SetBoneColor("wing_L", Color.white, 1f);
			_animation.SetBoneColor("neck", Color.white, 1f);
			_animation.SetBoneColor("head_1", Color.white, 1f);
			_animation.SetBoneColor("head_2", Color.white, 1f);
			_animation.SetBoneColor("head_3", Color.white, 1f);
			_animation.SetBoneColor("head_4", Color.white, 1f);
			_animation.SetBoneColor("engine", Color.white, 1f);
			_animation.SetBoneColor("connon_1", Color.white, 1f);
			_animation.SetBoneColor("head_7", Color.white, 1f);
			_animation.SetBoneColor("fang_L", Color.white, 1f);
			_animation.SetBoneColor("fang_R", Color.white, 1f);
			_animation.SetBoneColor("connon_2", Color.white, 1f);
		}
		else
		{
			_animation.SetBoneColor("body", Color.red, 0.5f);
			_animation.SetBoneColor("hand_R", Color.red, 0.5f);
			_animation.SetBoneColor("hand_L", Color.red, 0.5f);
			_animation.SetBoneColor("leg_R", Color.red, 0.5f);
			_animation.SetBoneColor("leg_L", Color.red, 0.5f);
			_animation.SetBoneColor("wing_R", Color.red, 0.5f);
			_animation.SetBoneColor("wing_L", Color.red, 0.5f);
			_animation.SetBoneColor("neck", Color.red, 0.5f);
			_animation.SetBoneColor("head_1", Color.red, 0.5f);
			_animation.SetBoneColor("head_2", Color.red, 0.5f);
			_animation.SetBoneColor("head_3", Color.red, 0.5f);
			_animation.SetBoneColor("head_4", Color.red, 0.5f);
			_animation.SetBoneColor("engine", Color.red, 0.5f);
			_animation.SetBoneColor("connon_1", Color.red, 0.5f);
			_animation.SetBoneColor("head_7", Color.red, 0.5f);
			_animation.SetBoneColor("fang_L", Color.red, 0.5f);
			_animation.SetBoneColor("fang_R", Color.red, 0.5f);
			_animation.SetBoneColor("connon_2", Color.red, 0.5f);
		}
	}
	#endregion

	#region Public Method
	public override void DestroyGameObject(int destroyType)
	{
		base.DestroyGameObject(destroyType);
	}

	/// <summary>
	/// Shows the pooled warning; its callback, not this method, moves the boss out of Idle.
	/// </summary>
	public override void StartBossEnemyObject ()
	{
		base.StartBossEnemyObject ();

		GameObject _goWarning = PoolManager.Spawn("BossWarningSpriteObject");
		BossWarningSpriteObject _bossWarningSpriteObject = _goWarning.GetComponent<BossWarningSpriteObject>();
		_bossWarningSpriteObject.SpriteObjectStateDelegate += BossWarningSpriteObjectStateDelegate;
		// The callback ignores which state the warning reports, so the first report ends the
		// warning phase.
		_bossWarningSpriteObject.BossWarningAction(2, .2f, 0.3f, 0.5f, 0.3f);
	}

	public override void StopBossEnemyObject ()
	{
		base.StopBossEnemyObject();
	}

	public override void PauseBossEnemyObject ()
	{
		base.PauseBossEnemyObject();
	}

	public override void ResumeBossEnemyObject ()
	{
		base.ResumeBossEnemyObject();
	}

	/// <summary>
	/// The running state coroutine sees the new state after its wait and starts EscapeReady.
	/// </summary>
	public override void EscapeEnemyObject()
	{
		base.EscapeEnemyObject();

		_bossEnemyState = BossEnemyState.EscapeReady;
	}

	public override void RemoveAttackBulletObjects()
	{
		base.RemoveAttackBulletObjects();
	}

	/// <summary>
	/// A killing hit stops any flash and restores white so the explosion starts from normal
	/// colours; any other hit starts a short flash.
	/// </summary>
	public override void DamageBossEnemyObject(bool isDead)
	{
		base.DamageBossEnemyObject(isDead);

		if (isDead)
		{
			StopCoroutine("Damaged");
			SetBonColor(1);
		}
		else
		{
			StartCoroutine("Damaged");
		}
	}

	/// <summary>
	/// Two red/white cycles of 0.05 s each, about 0.2 s in all.
	/// </summary>
	protected virtual IEnumerator Damaged()
	{
		for (int i = 0; i < 2; i++)
		{
			SetBonColor(2);
			yield return new WaitForSeconds(0.05f);  

			SetBonColor(1);
			yield return new WaitForSeconds(0.05f);  
		}

		yield return null;
	}
	#endregion

	#region Pool Manager Delegate Method
	/// <summary>
	/// Leaving Idle here makes the Idle coroutine start MoveOut; the boss timer and the patrol loop
	/// also begin at this moment and run alongside the state coroutines.
	/// </summary>
	private void BossWarningSpriteObjectStateDelegate (DHPoolSpriteObject poolSpriteObject, int state)
	{
		_bossEnemyState = BossEnemyState.MoveOut;
		StartCoroutine(AttackTimeCount());
		StartCoroutine(BossMovingAction());
	}

	/// <summary>
	/// After _bossTime seconds, marks the attack time as over unless the boss is already breaking,
	/// escaping or gone; AttackDone then sends it to Escape.
	/// </summary>
	protected virtual IEnumerator AttackTimeCount()
	{
		yield return new WaitForSeconds(_bossTime);
		if (_bossEnemyState != BossEnemyState.Broken && _bossEnemyState != BossEnemyState.EscapeReady && _bossEnemyState != BossEnemyState.Escape && _bossEnemyState != BossEnemyState.Gone)
		{
			_isBossAttackDone = true;
		}
	}

	/// <summary>
	/// Started once, when fury first triggers, and loops for the life of the coroutine: 0.5 s red,
	/// 0.5 s white, twice per pass, while _isFury stays true.
	/// </summary>
	protected virtual IEnumerator FuryMode()
	{
		while (true)
		{
			if (_isFury)
			{
				for (int i = 0; i < 2; i++)
				{
					SetBonColor(2);
					yield return new WaitForSeconds(0.5f);  

					SetBonColor(1);
					yield return new WaitForSeconds(0.5f);  
				}
			}
			else
			{
				yield return null;
			}
		}
	}

	protected virtual IEnumerator BossMovingAction()
	{
		// Range(1, 11) yields 1 to 10, so values 1 to 5 start upward and 6 to 10 downward, an even
		// split.
		int firstDirection = Random.Range(1, 11);
		if (firstDirection < 6)
		{
			_isMovingDirection = 0;
		}
		else
		{
			_isMovingDirection = 1;
		}
		while (true)
		{
			if (_isMoving)
			{
				if (_isMovingDirection == 0)
				{
					bossDirectionMove.x = 0;

					if (_isFury)
					{
						bossDirectionMove.y = _moveSpeed * 1.5f;
					}
					else
					{
						bossDirectionMove.y = _moveSpeed;
					}


				}
				else
				{
					bossDirectionMove.x = 0;

					if (_isFury)
					{
						bossDirectionMove.y = -_moveSpeed * 1.5f;
					}
					else
					{
						bossDirectionMove.y = -_moveSpeed;
					}
				}

				// Velocity times smoothDeltaTime keeps the speed per second steady across frame
				// rates.
				_thisTransform.Translate(bossDirectionMove * Time.smoothDeltaTime);
				// Bounces between -0.1 and 0.35 of the screen height; with a height of 10 the boss
				// turns up at -1 and down at 3.5.
				if (_thisTransform.position.y <= _screenSizeHeight * (-0.1f))
				{
					_isMovingDirection = 0;
				}
				else if (_thisTransform.position.y >= _screenSizeHeight * (0.35f))
				{
					_isMovingDirection = 1;
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Rejects hits in this order: while off screen to the right, while damage is disabled by the
	/// current state, and while the boss is breaking, escaping or gone.
	/// </summary>
	protected virtual void ObjectColliderTrigger (ColliderTriggerEvent ctEvent)
	{
		Vector2 _poiner = Camera.main.WorldToScreenPoint(_thisTransform.position);
		if(_poiner.x > Screen.width * _collisionScope){
			return;
		}
		
		
		if (!_isDamageEnable) return;

		if (_bossEnemyState == BossEnemyState.Broken || _bossEnemyState == BossEnemyState.EscapeReady || _bossEnemyState == BossEnemyState.Escape || _bossEnemyState == BossEnemyState.Gone) return;

		// Only bullets that stay inside a collider do damage; enter and exit events are ignored.
		if (ctEvent.otherCollider.tag.Equals("BULLET") && ctEvent.triggerType == ColliderTriggerEvent.TRIGGER_TYPE.Stay)
		{
			BulletObject _bulletObject = ctEvent.otherCollider.GetComponent<BulletObject>();

			// The damage is read before BulletDamaged, and the hit counts only if that call
			// returns true.
			float _bulletDamage = (float)_bulletObject.BulletDamage;
			bool _isDamaged = _bulletObject.BulletDamaged(_thisGameObject);
			if (!_isDamaged)
			{
				return;
			}
			
			// The gauge receives health before the subtraction together with the damage amount.
			_healthGaugeComponent.HealthDamage(_bossEnemyHealth, _currentHealth, _bulletDamage);
			
			_currentHealth -= _bulletDamage;
			// Example: with 1300 maximum health, dropping to 389 gives 0.299 and fury starts;
			// !_isFury keeps FuryMode from being started twice.
			if (_currentHealth / _bossEnemyHealth < 0.3f && !_isFury)
			{
				_isFury = true;
				StartCoroutine(FuryMode());
			}


			if (_currentHealth>0)
			{
				if(Managers.Audio!= null)
				{
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_ATTACK, false, 0.0f);
				}
				DamageBossEnemyObject(false);
			}
			else
			{
				// At zero or below the state becomes Broken, and the running state coroutine hands
				// over to Broken after its wait.
				DamageBossEnemyObject(true);
				_bossEnemyState = BossEnemyState.Broken;
			}
		}
	}
	#endregion

	#region Animation Use Method
	/// <summary>
	/// Turns animation events into state changes, and so drives the whole attack cycle.
	/// </summary>
	protected virtual void ObjectUserTrigger (UserTriggerEvent copyEvent)
	{
		if (copyEvent.animationName.Equals("IdleAction"))
		{
			if (copyEvent.tag.Equals("Idle_end"))
			{
				// Idle_end arrives at each end of the idle animation, and an attack starts only
				// after AttackReady's delay has raised _isIdleEnd, so attacks begin on an idle
				// loop boundary.
				if (_isIdleEnd)
				{
					if (_isFury && !_isFuryAttack)
					{
						_bossAttackType = 3;
						_isFuryAttack = true;
					}
					else
					{
						// Range(1, 3) returns 1 or 2 only; type 3 is reached only through the fury
						// branch.
						int attackIndex = Random.Range(1, 3);
						_bossAttackType = attackIndex;
						_isFuryAttack = false;
					}
					_bossEnemyState = BossEnemyState.Attack;
				}
			}
			
		}
		else if (copyEvent.animationName.Equals("Attack_1_start") || copyEvent.animationName.Equals("Attack_2_start") || copyEvent.animationName.Equals("Attack_3_start"))
		{
			// The fire tag inside a start animation switches to the matching looping attack state.
			if (copyEvent.tag.Equals("Attack1_fire"))
			{
				_bossEnemyState = BossEnemyState.Attack1;
			}
			else if (copyEvent.tag.Equals("Attack2_fire"))
			{
				_bossEnemyState = BossEnemyState.Attack2;
			}
			else if (copyEvent.tag.Equals("Attack3_fire"))
			{
				_bossEnemyState = BossEnemyState.Attack3;
			}
		}
		else if (copyEvent.animationName.Equals("Attack_1_end") || copyEvent.animationName.Equals("Attack_2_end") || copyEvent.animationName.Equals("Attack_3_end"))
		{
			// Any attack end tag returns the boss to AttackDone, which chooses between escaping
			// and another attack.
			if (copyEvent.tag.Equals("Attack1_end") || copyEvent.tag.Equals("Attack2_end") || copyEvent.tag.Equals("Attack3_end"))
			{
				_bossEnemyState = BossEnemyState.AttackDone;
			}
		}
	}
	#endregion

	#region BossEnemy Animation Coroutine Method
	/// <summary>
	/// Shows the idle animation with damage off and waits for the warning callback to change the
	/// state.
	/// </summary>
	protected virtual IEnumerator Idle()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		_isIdleEnd = false;
		
		if (!_animation.IsPlaying("IdleAction"))
		{
			_animation.Play("IdleAction");
		}

		_isDamageEnable = false;
		yield return null;
		while (_bossEnemyState == BossEnemyState.Idle)
		{

			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	protected virtual IEnumerator Ready()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;

		yield return null;
		while (_bossEnemyState == BossEnemyState.Ready)
		{
			yield return null;
		}

		StartCoroutine(_bossEnemyState.ToString());
	}
	
	/// <summary>
	/// Lerps from the current position to moveInPosition at moveInSpeed per second; Lerp clamps t
	/// at 1, so the end is reached after about 1 / moveInSpeed seconds and the state moves to
	/// MoveOut.
	/// </summary>
	protected virtual IEnumerator MoveIn()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;

		_isIdleEnd = false;

		if (!_animation.IsPlaying("IdleAction"))
		{
			_animation.Play("IdleAction");
		}

		_isDamageEnable = false;

		Vector3 startPosition = _thisTransform.position;
		Vector3 endPosition = new Vector3(moveInPosition.x, moveInPosition.y, _thisTransform.position.z);
		float t = 0.0f;
		bool isDone = false;

		yield return null;
		while (_bossEnemyState == BossEnemyState.MoveIn)
		{
			if (!isDone)
			{
				t += Time.deltaTime * moveInSpeed;
				_thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);
				if (_thisTransform.localPosition == endPosition)
				{
					_bossEnemyState = BossEnemyState.MoveOut;
					isDone = true;
				}
			}
			yield return null;
		}
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	/// <summary>
	/// Keeps y and z and slides x to 0.34 of the screen width at moveOutSpeed, then enters
	/// AttackReady.
	/// </summary>
	protected virtual IEnumerator MoveOut()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isIdleEnd = false;
		
		if (!_animation.IsPlaying("IdleAction"))
		{
			_animation.Play("IdleAction");
		}
		_isDamageEnable = false;
		
		Vector3 startPosition = _thisTransform.position;
		Vector3 endPosition = new Vector3(_screenSizeWidth * 0.34f, _thisTransform.position.y, _thisTransform.position.z);
		float t = 0.0f;
		bool isDone = false;
		
		yield return null;
		while (_bossEnemyState == BossEnemyState.MoveOut)
		{
			if (!isDone)
			{
				t += Time.deltaTime * moveOutSpeed;
				_thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);
				if (_thisTransform.localPosition == endPosition)
				{
					_bossEnemyState = BossEnemyState.AttackReady;
					isDone = true;
				}
				
				
			}
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	/// <summary>
	/// Starts the patrol and allows damage, then raises _isIdleEnd every attackDelaySec seconds
	/// until an Idle_end event starts an attack. Example: _bossAttackDelayTime1 = 2 gives a 2 s
	/// wait, or 1 s in fury.
	/// </summary>
	protected virtual IEnumerator AttackReady()
	{
		_isMoving = true;
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isIdleEnd = false;
		
		if (!_animation.IsPlaying("IdleAction"))
		{
			_animation.Play("IdleAction");
		}
		

		_isDamageEnable = true;

		float attackDelayIndex = _currentHealth / _bossEnemyHealth;

		float attackDelaySec = 0;
		if (_isFury)
		{
			attackDelaySec = _bossAttackDelayTime1 * 0.5f;
		}
		else
		{
			attackDelaySec = _bossAttackDelayTime1;
		}
		float attackTime = 0;
	
		yield return null;
		while (_bossEnemyState == BossEnemyState.AttackReady)
		{
			attackTime += Time.deltaTime;
			if (attackTime >= attackDelaySec)
			{
				attackTime = 0;
				_isIdleEnd = true;
			}
			yield return null;
		}
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	/// <summary>
	/// Plays the start animation for the chosen type; its fire event moves the state to Attack1,
	/// Attack2 or Attack3.
	/// </summary>
	protected virtual IEnumerator Attack()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isDamageEnable = true;
		if (_bossAttackType == 1)
		{
			if (!_animation.IsPlaying("Attack_1_start"))
			{
				_animation.Play("Attack_1_start");
			}
		}
		else if (_bossAttackType == 2)
		{
			if (!_animation.IsPlaying("Attack_2_start"))
			{
				_animation.Play("Attack_2_start");
			}
		}
		else if (_bossAttackType == 3)
		{
			if (!_animation.IsPlaying("Attack_3_start"))
			{
				_animation.Play("Attack_3_start");
			}
		}


		yield return null;
		while (_bossEnemyState == BossEnemyState.Attack)
		{
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	/// <summary>
	/// Plays the looping attack and starts the firing routine; the state holds until the
	/// Attack_1_end animation sends its end tag.
	/// </summary>
	protected virtual IEnumerator Attack1()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		if (!_animation.IsPlaying("Attack_1"))
		{
			_animation.Play("Attack_1");
		}
		
		_isDamageEnable = true;
		StartCoroutine(Attack1Action());

		while (_bossEnemyState == BossEnemyState.Attack1)
		{
			yield return null;
		}
		StartCoroutine(_bossEnemyState.ToString());
	}

	protected virtual IEnumerator Attack2()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		if (!_animation.IsPlaying("Attack_2"))
		{
			_animation.Play("Attack_2");
		}
		
		_isDamageEnable = true;
		StartCoroutine(Attack2Action());

		while (_bossEnemyState == BossEnemyState.Attack2)
		{
			yield return null;
		}
		StartCoroutine(_bossEnemyState.ToString());
	}

	protected virtual IEnumerator Attack3()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		if (!_animation.IsPlaying("Attack_3"))
		{
			_animation.Play("Attack_3");
		}
		
		_isDamageEnable = true;
		StartCoroutine(Attack3Action());

		while (_bossEnemyState == BossEnemyState.Attack3)
		{
			yield return null;
		}
		StartCoroutine(_bossEnemyState.ToString());
	}

	/// <summary>
	/// Fires 4 to 6 volleys (Range(4, 7)), each two bullets 0.2 units apart. The boss halts 0.5 s
	/// before and after each volley, then patrols for _bossAttackDelayTime2, or half that in fury.
	/// </summary>
	protected virtual IEnumerator Attack1Action()
	{
		int attackTimes = Random.Range(4, 7);

		for (int i = 0; i < attackTimes; i++)
		{
			if (_bossEnemyState != BossEnemyState.Attack1) break;

			_isMoving = false;

			yield return new WaitForSeconds(0.5f);
			
			int bullet1EularType = Random.Range(1, 11);
			int bullet2EularType = Random.Range(1, 11);
			float bullet1Eular = 0;
			float bullet2Eular =0;
			// Values 1 to 6 of 10 keep a bullet straight; 7 to 10 tilt the first by -7° and the
			// second by +7°.
			if (bullet1EularType < 7)
			{
				bullet1Eular = 0;
			}
			else
			{
				bullet1Eular = -7f;
			}

			if (bullet2EularType < 7)
			{
				bullet2Eular = 0;
			}
			else
			{
				bullet2Eular = 7f;
			}

			// Tilts are cancelled when the boss is at or above 0.25 of the screen height (first
			// bullet) or at or below -0.01 (second bullet).
			if (_thisTransform.position.y >= _screenSizeHeight * 0.25f)
			{
				bullet1Eular = 0;
			}
			if (_thisTransform.position.y <= _screenSizeHeight * (-0.01f))
			{
				bullet2Eular = 0;
			}

			if (Managers.Audio != null)
			{
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BOSS2_ATTACK, false, 0.0f);
			}
			// Checked again because the state may have become Broken or Escape during the 0.5 s
			// wait.
			if (_bossEnemyState == BossEnemyState.Attack1)
			{
				GameObject _goEffect1 = PoolManager.Spawn("BossEnemyLuncherEffectType2");
				BossEnemyEffectObject _bossEnemyLuncherEffectType2 = _goEffect1.GetComponent<BossEnemyEffectObject>();
				Vector3 createPosition1 = new Vector3(_thisTransform.position.x - 0.25f, _thisTransform.position.y - 0.09f, _bossEnemyLuncherEffectType2.ThisTransform.position.z);
				_bossEnemyLuncherEffectType2.ResetEffectObject(createPosition1);

				GameObject _go1 = PoolManager.Spawn("BossEnemyBulletSpriteType2Object");
				BossEnemyBulletSpriteObject _bossEnemyBulletSpriteObject1 = _go1.GetComponent<BossEnemyBulletSpriteObject>();
				_bossEnemyBulletSpriteObject1.ThisTransform.localPosition = new Vector3(_thisTransform.position.x - 0.2f, _thisTransform.position.y - 0.1f, _thisTransform.position.z - 0.001f);
				_bossEnemyBulletSpriteObject1.BossEnemyBulletAction(_bossAttackDamage,  _bossBulletSpeed, Quaternion.Euler(0, 0, bullet1Eular));

				GameObject _go2 = PoolManager.Spawn("BossEnemyBulletSpriteType2Object");
				BossEnemyBulletSpriteObject _bossEnemyBulletSpriteObject2 = _go2.GetComponent<BossEnemyBulletSpriteObject>();
				_bossEnemyBulletSpriteObject2.ThisTransform.localPosition = new Vector3(_thisTransform.position.x - 0.2f, _thisTransform.position.y - 0.3f, _thisTransform.position.z - 0.001f);
				_bossEnemyBulletSpriteObject2.BossEnemyBulletAction(_bossAttackDamage,  _bossBulletSpeed, Quaternion.Euler(0, 0, bullet2Eular));
			}

			yield return new WaitForSeconds(0.5f);
			_isMoving = true;

			if (_isFury)
			{
				yield return new WaitForSeconds(_bossAttackDelayTime2 / 2f);
			}
			else
			{
				yield return new WaitForSeconds(_bossAttackDelayTime2);
			}

		}
		// Reached both after the last volley and when the loop breaks on a state change; the end
		// animation's trigger then sets AttackDone.
		_isMoving = false;
		if (!_animation.IsPlaying("Attack_1_end"))
		{
			_animation.Play("Attack_1_end");
		}
	}

	/// <summary>
	/// Stays still and fires 5 to 10 rounds of 1 to 3 straight bullets each, 0.15 s apart, and
	/// between rounds jumps to a random height, alternating between the upper and lower lists.
	/// </summary>
	protected virtual IEnumerator Attack2Action()
	{
		float[] bossAttackPositonYUp = new float[] { 0.18f, 0.25f, 0.32f};
		float[] bossAttackPositonYDown = new float[] { -0.1f, -0.04f, 0.01f};
		int bossPositionIndex = 0;
		

		int attackPattern = 0;
		// The first jump goes to the opposite side. Example: at 0.2 of the height the pattern is
		// 1, so the first jump picks from the lower list and sets the pattern to 0.
		if (_thisTransform.position.y > _screenSizeHeight * (0.01f))
		{
			attackPattern = 1;
		}
		else
		{
			attackPattern = 0;
		}

		_isMoving = false;

		int attackTimes = Random.Range(5, 11);
		
		for (int i = 0; i < attackTimes; i++)
		{
			if (_bossEnemyState != BossEnemyState.Attack2) break;

			yield return new WaitForSeconds(0.2f);
			int bulletAttackTimes = Random.Range(1, 4);
			if (_bossEnemyState == BossEnemyState.Attack2)
			{
				GameObject _goEffect1 = PoolManager.Spawn("BossEnemyLuncherEffectType2");
				BossEnemyEffectObject _bossEnemyLuncherEffectType2 = _goEffect1.GetComponent<BossEnemyEffectObject>();
				Vector3 createPosition1 = new Vector3(_thisTransform.position.x - 0.25f, _thisTransform.position.y - 0.09f, _bossEnemyLuncherEffectType2.ThisTransform.position.z);
				_bossEnemyLuncherEffectType2.ResetEffectObject(createPosition1);
				
				for (int j = 0; j < bulletAttackTimes; j++)
				{
					if (Managers.Audio != null)
					{
						Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BOSS2_ATTACK, false, 0.0f);
					}
					
					GameObject _go1 = PoolManager.Spawn("BossEnemyBulletSpriteType3Object");
					BossEnemyBulletSpriteObject _bossEnemyBulletSpriteObject1 = _go1.GetComponent<BossEnemyBulletSpriteObject>();
					_bossEnemyBulletSpriteObject1.ThisTransform.localPosition = new Vector3(_thisTransform.position.x - 0.2f, _thisTransform.position.y - 0.2f, _thisTransform.position.z - 0.001f);
					_bossEnemyBulletSpriteObject1.BossEnemyBulletAction(_bossAttackDamage, _bossBulletSpeed, Quaternion.Euler(0, 0, 0));
					yield return new WaitForSeconds(0.15f);
				}
			}

			yield return new WaitForSeconds(0.1f);
			if (_isFury)
			{
				yield return new WaitForSeconds(_bossAttackDelayTime2 / 2f);
			}
			else
			{
				yield return new WaitForSeconds(_bossAttackDelayTime2);
			}
			// No jump follows the last round, so the end animation plays where the boss fired.
			if (i < attackTimes - 1)
			{
				if (attackPattern == 0)
				{
					attackPattern = 1;
					bossPositionIndex = Random.Range(0, bossAttackPositonYUp.Length);
					_thisTransform.position = new Vector3(_thisTransform.position.x, _screenSizeHeight * bossAttackPositonYUp[bossPositionIndex], _thisTransform.position.z);
				}
				else
				{
					attackPattern = 0;
					bossPositionIndex = Random.Range(0, bossAttackPositonYDown.Length);
					_thisTransform.position = new Vector3(_thisTransform.position.x, _screenSizeHeight * bossAttackPositonYDown[bossPositionIndex], _thisTransform.position.z);
				}
			}
		}

		_isMoving = false;
		if (!_animation.IsPlaying("Attack_2_end"))
		{
			_animation.Play("Attack_2_end");
		}
	}

	/// <summary>
	/// Fires 4 to 8 single fire bullets at 0.7 of the bullet speed, each with direction 0 or 1 at
	/// even odds, and patrols between shots for the same delay as the other attacks.
	/// </summary>
	protected virtual IEnumerator Attack3Action()
	{
		int attackTimes = Random.Range(4, 9);
		for (int i = 0; i < attackTimes; i++)
		{
			if (_bossEnemyState != BossEnemyState.Attack3) break;

			_isMoving = false;
			yield return new WaitForSeconds(0.2f);
			int bulletDirectionType = Random.Range(1, 11);
			int bulletDirection;
			if(bulletDirectionType < 6){
				bulletDirection = 0;
			}
			else{
				bulletDirection = 1;
			}
			
			if (_bossEnemyState == BossEnemyState.Attack3)
			{
				GameObject _go1 = PoolManager.Spawn("BossEnemyFireBulletSpriteObject1");
				BossEnemyFireBulletSpriteObject1 _bossEnemyFireBulletSpriteObject1 = _go1.GetComponent<BossEnemyFireBulletSpriteObject1>();
				_bossEnemyFireBulletSpriteObject1.ThisTransform.localPosition = new Vector3(_thisTransform.position.x - 0.2f, _thisTransform.position.y - 0.2f, _thisTransform.position.z - 0.001f);
				_bossEnemyFireBulletSpriteObject1.BossEnemyBulletAction(_bossAttackDamage, _bossBulletSpeed * 0.7f, bulletDirection);
			}
			_isMoving = true;

			if (_isFury)
			{
				yield return new WaitForSeconds(_bossAttackDelayTime2 / 2f);
			}
			else
			{
				yield return new WaitForSeconds(_bossAttackDelayTime2);
			}
		}

		_isMoving = false;

		if (!_animation.IsPlaying("Attack_3_end"))
		{
			_animation.Play("Attack_3_end");
		}	
	}
	
	/// <summary>
	/// Restarts idle, then decides at once without waiting a frame: Escape with 300 if the boss
	/// timer has run out, otherwise back to AttackReady for another attack.
	/// </summary>
	protected virtual IEnumerator AttackDone()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isIdleEnd = false;
		
		if (!_animation.IsPlaying("IdleAction"))
		{
			_animation.Play("IdleAction");
		}
		

		_isDamageEnable = true;
		if (_isBossAttackDone)
		{
			EscapeOrBrokenState = 300;
			_bossEnemyState = BossEnemyState.Escape;
		}
		else
		{
			_bossEnemyState = BossEnemyState.AttackReady;
		}
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	/// <summary>
	/// Spawns the explosion, reports 400 to the owner at once, and moves straight on to Gone.
	/// </summary>
	protected virtual IEnumerator Broken()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false, 0.0f);
		}
		
		_isDamageEnable = false;
		

		GameObject _goEffect = PoolManager.Spawn("BossEnemyBigExplosion");
		if (_goEffect != null)
		{
			BossEnemyExplosionEffectObject _bossEnemyBigExplosion = _goEffect.GetComponent<BossEnemyExplosionEffectObject>();
			Vector2 createPosition = new Vector2(_thisTransform.position.x, _thisTransform.position.y);
			_bossEnemyBigExplosion.ResetEffectObject(new Vector3(createPosition.x, createPosition.y, _bossEnemyBigExplosion.ThisTransform.position.z));
		}
		EscapeOrBrokenState = 400;
		if (_bossEnemyObjectDelegate != null) _bossEnemyObjectDelegate(this, EscapeOrBrokenState);
		
		_bossEnemyState = BossEnemyState.Gone;
		StartCoroutine(_bossEnemyState.ToString());
	}

	/// <summary>
	/// Reached through EscapeEnemyObject; records 200 and goes on to Escape in the same frame.
	/// </summary>
	protected virtual IEnumerator EscapeReady()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;

		_isIdleEnd = false;
		
		if (!_animation.IsPlaying("IdleAction"))
		{
			_animation.Play("IdleAction");
		}
		
		_isDamageEnable = false;
		

		EscapeOrBrokenState = 200;
		_bossEnemyState = BossEnemyState.Escape;

		StartCoroutine(_bossEnemyState.ToString());
	}
	
	/// <summary>
	/// Lerps back to the start position at moveOutSpeed and, on arrival, reports
	/// EscapeOrBrokenState (200 or 300) to the owner before moving to Gone.
	/// </summary>
	protected virtual IEnumerator Escape()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;

		_isIdleEnd = false;
		
		if (!_animation.IsPlaying("IdleAction"))
		{
			_animation.Play("IdleAction");
		}
		
		_isDamageEnable = false;
		

		Vector3 startPosition = _thisTransform.position;
		Vector3 endPosition = initBossEnemyPosition;
		float t = 0.0f;
		bool isDone = false;

		yield return null;
		while (_bossEnemyState == BossEnemyState.Escape)
		{
			if (!isDone)
			{
				t += Time.deltaTime * moveOutSpeed;
				_thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);
				if (_thisTransform.localPosition == endPosition)
				{
					if (_bossEnemyObjectDelegate != null) _bossEnemyObjectDelegate(this, EscapeOrBrokenState);
					
					_bossEnemyState = BossEnemyState.Gone;
					isDone = true;
				}
				
				
			}
			yield return null;
		}

		
		StartCoroutine(_bossEnemyState.ToString());
	}

	/// <summary>
	/// Final state: damage off and the object handed to DestroyGameObject with type 0; no further
	/// state is started.
	/// </summary>
	protected virtual IEnumerator Gone()
	{
		if (_bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;

		_isDamageEnable = false;
		DestroyGameObject(0);
		yield return null;
	}
	#endregion		
}
