/*
 * Runs a boss enemy as a chain of coroutines whose names match BossEnemyState values: each state
 * coroutine is started with StartCoroutine(_bossEnemyState.ToString()), waits until something
 * changes _bossEnemyState, then starts the coroutine for the new state. Bone-animation events
 * drive the state changes: user triggers pick attacks and fire bullets, and collider triggers
 * apply bullet damage, switching to fury below 30% health. ResetBossEnemy2Object scales stats by
 * level, places the boss and enters Idle. StartBossEnemyObject shows a warning, whose callback
 * sends the boss to MoveOut and starts the attack timer. Awake must run before any reset, because
 * reset uses the gauge and animation it creates.
 */
using UnityEngine;
using System.Collections;

public class Boss2EnemyObject : BossEnemyObject
{	
	public Transform healthGauge;
	public Vector2 healthGaugePosition;
	protected HealthGauge _healthGaugeComponent;
	
	/// <summary>
	/// Horizontal limit as a multiple of Screen.width; bullet hits are ignored while the boss's
	/// screen x is beyond it.
	/// </summary>
	protected float _collisionScope = (float)1.03;
	protected float _bossAttackDamage;
	/// <summary>
	/// Wait between attacks in normal mode; the second delay below replaces it once fury mode is
	/// on.
	/// </summary>
	protected float _bossAttackDelayTime1;
	protected float _bossAttackDelayTime2;
	protected float _bossBulletSpeed;
	protected float _bossEnemyHealth;
	protected float _currentHealth;
	/// <summary>
	/// Set once health falls below 30% of the scaled maximum; raises bullet damage to 1.5x and
	/// selects the second attack delay.
	/// </summary>
	private bool _isFury = false;
	private int furyAttackType;
	private Vector3 initPosition;
	private SmoothMoves.BoneAnimation _animation;
	public GameObject _animationPrefab;
	/// <summary>
	/// Gate for the IdleAction "Idle_end" trigger. Only AttackReady sets it true, so the idle
	/// animation loops without attacking in every other state.
	/// </summary>
	private bool _isIdleEnd;
	
	/// <summary>
	/// Creates the health gauge and the bone animation as children of this transform, then
	/// registers the two animation callbacks that drive attacks and damage.
	/// </summary>
	protected override void Awake()
    {
		base.Awake();
		
		Transform healthGaugeObject = Instantiate(healthGauge) as Transform;
		healthGaugeObject.parent = _thisTransform;
		// The gauge uses the inspector offset for x and y but takes its z from the boss so it sits
		// at the boss's depth.
		healthGaugeObject.localPosition = new Vector3(healthGaugePosition.x, healthGaugePosition.y, _thisTransform.localPosition.z);
		_healthGaugeComponent = healthGaugeObject.GetComponent<HealthGauge>();
		
		GameObject animationObject = (GameObject)Instantiate(_animationPrefab, Vector3.zero, Quaternion.identity);
		animationObject.transform.parent = _thisTransform;
		_animation = animationObject.GetComponent<SmoothMoves.BoneAnimation>();
		_animation.RegisterUserTriggerDelegate(ObjectUserTrigger);
		_animation.RegisterColliderTriggerDelegate(ObjectColliderTrigger);
	}

	protected override void Start()
    {
		base.Start();
	}
	
	/// <summary>
	/// Prepares the boss for a new fight: resets flags, places it at the start position, scales
	/// stats by level, refills the gauge, spawns a shadow and begins the state chain in Idle.
	/// </summary>
	public override void ResetBossEnemy2Object(float bossLevel, float bossTime, float bossHealth, float bossAttackDelayTime1, float bossAttackDelayTime2, float bossAttackDamage, float bossBulletSpeed)
	{
		base.ResetBossEnemy2Object(bossLevel, bossTime, bossHealth, bossAttackDelayTime1, bossAttackDelayTime2, bossAttackDamage, bossBulletSpeed);
		                             
		_isFury = false;
		_isIdleEnd = false;
		
		// Start x is half the screen width plus one. With _screenSizeWidth 10 that is x = 6.
		// Escape later lerps back to this same position.
		initBossEnemyPosition =  new Vector3(_screenSizeWidth * (float)0.5 + 1, moveInPosition.y, 0);
		_thisTransform.position = initBossEnemyPosition;
		
		_isBossAttackDone = false;
		
		_currentBossLevel = bossLevel;
		_bossTime = bossTime;
		// Level scaling by percent: bossHealth 1000, WeightBossHealth 10 and level 3 give 1000 *
		// (100 + 30) / 100 = 1300. Damage on the next line scales the same way with its own
		// weight.
		_bossEnemyHealth = bossHealth * ((float)100 + Managers.Balance.GameManagerInfo.WeightBossHealth * bossLevel) / (float)100;
		_bossAttackDamage = bossAttackDamage * ((float)100 + Managers.Balance.GameManagerInfo.WeightBossDamage * bossLevel) / (float)100;
		_currentHealth = _bossEnemyHealth;
		_bossAttackDelayTime1 = bossAttackDelayTime1;
		_bossAttackDelayTime2 = bossAttackDelayTime2;
		_bossBulletSpeed = bossBulletSpeed;
		// Zero damage here only refreshes the gauge to full, since current health equals the
		// maximum.
		_healthGaugeComponent.HealthDamage(_bossEnemyHealth, _currentHealth, 0);
		
		SetBonColor(1);
		
		GameObject bossEnemyShadowObject = PoolManager.Spawn("BossEnemyShadowObject");
		ShadowObject bossShadowObject = bossEnemyShadowObject.GetComponent<ShadowObject>();
		bossShadowObject.StartAction(_thisGameObject, 
						-(float)0.6,
						-(float)0.1,
						-(float)0.6);
		
		_bossEnemyState = BossEnemyState.Idle;
		// Starts the Idle coroutine by name. From here on, each state coroutine starts the next
		// one itself.
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	public override void DestroyGameObject(int destroyType)
	{
		base.DestroyGameObject(destroyType);
	}
	
	public override void StartBossEnemyObject()
	{
		base.StartBossEnemyObject();
		
		// 경고 화면 시작
		GameObject bossWarningSpriteObject = PoolManager.Spawn("BossWarningSpriteObject");
		BossWarningSpriteObject bossWarningSpriteComponent = bossWarningSpriteObject.GetComponent<BossWarningSpriteObject>();
		bossWarningSpriteComponent.SpriteObjectStateDelegate += BossWarningSpriteObjectStateDelegate;
		// Subscribes before starting the warning so its state callback is not missed; that
		// callback moves the boss out and starts the attack timer.
		bossWarningSpriteComponent.BossWarningAction(2, (float)0.2, (float)0.3, (float)0.5, (float)0.3);
	}
	
	public override void StopBossEnemyObject()
	{
		base.StopBossEnemyObject();
	}
	
	public override void PauseBossEnemyObject()
	{
		base.PauseBossEnemyObject();
	}
	
	public override void ResumeBossEnemyObject()
	{
		base.ResumeBossEnemyObject();
	}
	
	public override void EscapeEnemyObject()
	{
		base.EscapeEnemyObject();
		
		// The running state coroutine sees the change, leaves its wait loop and starts
		// EscapeReady.
		_bossEnemyState = BossEnemyState.EscapeReady;
	}
	
	public override void RemoveAttackBulletObjects()
	{
		base.RemoveAttackBulletObjects();
	}
	
	/// <summary>
	/// On death, any running flash is stopped and the bones are reset to white so the boss does not
	/// stay tinted. Otherwise a flash starts. Damaged is started by name so
	/// StopCoroutine("Damaged") can stop it.
	/// </summary>
	public override void DamageBossEnemyObject(bool isDead)
	{
		base.DamageBossEnemyObject(isDead);
		
		if( isDead )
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
	/// Hit flash: two red/white cycles of 0.05 s each, about 0.2 s in total.
	/// </summary>
	protected virtual IEnumerator Damaged()
	{
		for( int i = 0 ; i < 2 ; i++ )
		{
			SetBonColor(2);
			yield return new WaitForSeconds((float)0.05);
			
			SetBonColor(1);
			yield return new WaitForSeconds((float)0.05);
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Index 1 paints every listed bone white at weight 1.0. Any other index paints them red at
	/// weight 0.5. Bones added to the rig must be added to both lists.
	/// </summary>
	private void SetBonColor(int _intdex)
	{
		if(_intdex == 1){
			_animation.SetBoneColor( "body", Color.white, 1.0f);
			_animation.SetBoneColor( "body2", Color.white, 1.0f);
			_animation.SetBoneColor( "body3", Color.white, 1.0f);
			_animation.SetBoneColor( "neck_1", Color.white, 1.0f);
			_animation.SetBoneColor( "head1", Color.white, 1.0f);
			_animation.SetBoneColor( "head1_1", Color.white, 1.0f);
			_animation.SetBoneColor( "neck_2", Color.white, 1.0f);
			_animation.SetBoneColor( "head2", Color.white, 1.0f);
			_animation.SetBoneColor( "head2_1", Color.white, 1.0f);
			_animation.SetBoneColor( "neck_3", Color.white, 1.0f);
			_animation.SetBoneColor( "head3", Color.white, 1.0f);
			_animation.SetBoneColor( "head3_1", Color.white, 1.0f);
			_animation.SetBoneColor( "hand_R", Color.white, 1.0f);
			_animation.SetBoneColor( "hand_L", Color.white, 1.0f);
			_animation.SetBoneColor( "leg_R", Color.white, 1.0f);
			_animation.SetBoneColor( "leg_L", Color.white, 1.0f);
			_animation.SetBoneColor( "wing_R", Color.white, 1.0f);
			_animation.SetBoneColor( "wing_L", Color.white, 1.0f);
		}else{
			_animation.SetBoneColor( "body", Color.red, 0.5f);
			_animation.SetBoneColor( "body2", Color.red, 0.5f);
			_animation.SetBoneColor( "body3", Color.red, 0.5f);
			_animation.SetBoneColor( "neck_1", Color.red, 0.5f);
			_animation.SetBoneColor( "head1", Color.red, 0.5f);
			_animation.SetBoneColor( "head1_1", Color.red, 0.5f);
			_animation.SetBoneColor( "neck_2", Color.red, 0.5f);
			_animation.SetBoneColor( "head2",Color.red, 0.5f);
			_animation.SetBoneColor( "head2_1",Color.red, 0.5f);
			_animation.SetBoneColor( "neck_3",Color.red, 0.5f);
			_animation.SetBoneColor( "head3",Color.red, 0.5f);
			_animation.SetBoneColor( "head3_1",Color.red, 0.5f);
			_animation.SetBoneColor( "hand_R",Color.red, 0.5f);
			_animation.SetBoneColor( "hand_L",Color.red, 0.5f);
			_animation.SetBoneColor( "leg_R",Color.red, 0.5f);
			_animation.SetBoneColor( "leg_L",Color.red, 0.5f);
			_animation.SetBoneColor( "wing_R",Color.red, 0.5f);
			_animation.SetBoneColor( "wing_L",Color.red, 0.5f);
		}
	
	}
	
	/// <summary>
	/// The arguments are ignored, so any state reported by the warning sprite ends the warning
	/// phase. MoveOut is set and the attack timer starts together.
	/// </summary>
	private void BossWarningSpriteObjectStateDelegate(DHPoolSpriteObject poolSpriteObject, int state)
	{
		_bossEnemyState = BossEnemyState.MoveOut;	
		StartCoroutine(AttackTimeCount());
	}
	
	/// <summary>
	/// After _bossTime seconds, flags the fight as timed out, unless the boss is already breaking,
	/// escaping or gone. AttackDone reads the flag and escapes with code 300.
	/// </summary>
	protected virtual IEnumerator AttackTimeCount()
	{
		yield return new WaitForSeconds(_bossTime);
		
		if( _bossEnemyState != BossEnemyState.Broken &&
			_bossEnemyState != BossEnemyState.EscapeReady &&
			_bossEnemyState != BossEnemyState.Escape &&
			_bossEnemyState != BossEnemyState.Gone )
		{
			_isBossAttackDone = true;
		}
	}
	
	/// <summary>
	/// Runs for the rest of the coroutine's life. While fury is on, each pass flashes red/white
	/// twice at 0.5 s per half, about 2 s per pass. While fury is off, it waits one frame per pass.
	/// </summary>
	protected virtual IEnumerator FuryMode()
	{
		while( true )
		{
			if( _isFury )
			{
				for( int i = 0 ; i < 2 ; i++ )
				{
					SetBonColor(2);
					yield return new WaitForSeconds((float)0.5);
					
					SetBonColor(1);
					yield return new WaitForSeconds((float)0.5);
				}	
			}
			else
			{
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Applies bullet damage from the animation's colliders, after rejecting hits that are
	/// off-screen, arrive while damage is disabled, or come in a terminal state.
	/// </summary>
	protected virtual void ObjectColliderTrigger(SmoothMoves.ColliderTriggerEvent ctEvent){
		
		Vector2 screenPos = Camera.main.WorldToScreenPoint(_thisTransform.position);
		// Example: with Screen.width 1000, hits are ignored while the boss's screen x is above
		// 1030 pixels.
		if( screenPos.x > Screen.width * _collisionScope ) return;
		
		if( _isDamageEnable == false ) return;
	
		if( _bossEnemyState == BossEnemyState.Broken ||
			_bossEnemyState == BossEnemyState.EscapeReady ||
			_bossEnemyState == BossEnemyState.Escape ||
			_bossEnemyState == BossEnemyState.Gone )
		{
			return;
		}
		
		// Only the Enter event of a "BULLET"-tagged collider counts, so a bullet staying in
		// contact does not deal damage every frame.
		if( ctEvent.otherCollider.tag.Equals("BULLET") && ctEvent.triggerType == SmoothMoves.ColliderTriggerEvent.TRIGGER_TYPE.Enter )	{
			BulletObject bulletObject = ctEvent.otherCollider.GetComponent<BulletObject>();
			
			float bulletDamage = bulletObject.BulletDamage;
			
			// The bullet reports whether its hit counts; when it returns false, health and the
			// gauge are left unchanged.
			bool _isDamageDone = bulletObject.BulletDamaged(_thisGameObject);
			
			if( !_isDamageDone ) return;
			
			// The gauge receives the health before subtraction together with the damage, so the
			// subtraction on the next line must stay after this call.
			_healthGaugeComponent.HealthDamage(_bossEnemyHealth, _currentHealth, bulletDamage);
			
			_currentHealth -= bulletDamage;
			
			// Example: with a maximum of 1300, fury starts once current health is below 390. The
			// !_isFury check keeps a second FuryMode coroutine from starting.
			if( (_currentHealth / _bossEnemyHealth) < 0.3f )
			{
				if(!_isFury)
				{
					_isFury = true;
					StartCoroutine(FuryMode());	
				}
			}
				
			// Health of exactly zero counts as dead. Setting Broken makes the active state
			// coroutine start Broken on its next check.
			if( _currentHealth > 0 )
			{
				if( (Managers.Audio != null) )
				{
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_ATTACK, false);
				}
				
				DamageBossEnemyObject(false);
			}
			else
			{
				DamageBossEnemyObject(true);
				_bossEnemyState = BossEnemyState.Broken;
			}
		}
	}
	
	/// <summary>
	/// Handles animation events: the end of an idle cycle starts an attack when allowed, attack
	/// ends return control to AttackDone, and the fire tags spawn a muzzle effect, a sound and one
	/// bullet.
	/// </summary>
	protected virtual void ObjectUserTrigger(SmoothMoves.UserTriggerEvent copyEvent)
	{
		if( copyEvent.animationName.Equals("IdleAction") )
		{
			if( copyEvent.tag.Equals("Idle_end") && _isIdleEnd )
			{
				// Unity's integer Random.Range excludes the upper bound, so the attack type is 1,
				// 2 or 3. These match the three branches in Attack.
				int _attackType = Random.Range(1,4);
				_bossAttackType = _attackType;
				_bossEnemyState = BossEnemyState.Attack;
			}
		}
		else if(copyEvent.animationName.Equals("Attack1Action") || copyEvent.animationName.Equals("Attack2Action") || copyEvent.animationName.Equals("Attack3Action"))
		{
			if( copyEvent.tag.Equals("AttackAction_end") )
			{
				_bossEnemyState = BossEnemyState.AttackDone;
			}
			else if( copyEvent.tag.Equals("Attack1Action_fire") )
			{
				// 모션 단계별 이펙트 처리
				GameObject bossEnemyLuncherEffectType2 = PoolManager.Spawn("BossEnemyLuncherEffectType2");
				// The effect keeps its own z and takes x and y from an offset to the boss. Each
				// attack uses its own muzzle offset.
				BossEnemyEffectObject bossEnemyFireEffect = bossEnemyLuncherEffectType2.GetComponent<BossEnemyEffectObject>();
				Vector3 pos1 = new Vector3(_thisTransform.position.x - (float)0.45, _thisTransform.position.y - (float)0.09, bossEnemyFireEffect.ThisTransform.position.z);
				bossEnemyFireEffect.ResetEffectObject(pos1);
				
				if((Managers.Audio != null))
				{
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BOSS2_ATTACK, false);
				}
				
				// 모션 단계별 공격 처리
				// 작은 불 공격
				if(_isFury)
				{
					GameObject bossEnemyBulletSpriteType1Object = PoolManager.Spawn("BossEnemyBulletSpriteType1Object");
					BossEnemyBulletSpriteObject bulletSpriteObject = bossEnemyBulletSpriteType1Object.GetComponent<BossEnemyBulletSpriteObject>();
					// Bullet z is 0.001 less than the boss's z, with a slightly larger x offset
					// than the effect.
					bulletSpriteObject.ThisTransform.localPosition = new Vector3(_thisTransform.position.x - (float)0.5, _thisTransform.position.y - (float)0.09, _thisTransform.position.z - 0.001f);
					bulletSpriteObject.BossEnemyBulletAction(_bossAttackDamage * (float)1.5, _bossBulletSpeed, Quaternion.Euler(0, 0, 10));
				}
				else
				{
					GameObject bossEnemyBulletSpriteType1Object = PoolManager.Spawn("BossEnemyBulletSpriteType1Object");
					BossEnemyBulletSpriteObject bulletSpriteObject = bossEnemyBulletSpriteType1Object.GetComponent<BossEnemyBulletSpriteObject>();
					bulletSpriteObject.ThisTransform.localPosition = new Vector3(_thisTransform.position.x - (float)0.5, _thisTransform.position.y - (float)0.09, _thisTransform.position.z - 0.001f);
					bulletSpriteObject.BossEnemyBulletAction(_bossAttackDamage, _bossBulletSpeed, Quaternion.Euler(0, 0, 10));
				}
			}
			else if( copyEvent.tag.Equals("Attack2Action_fire") )
			{
				// 모션 단계별 이펙트 처리
				GameObject bossEnemyLuncherEffectType2 = PoolManager.Spawn("BossEnemyLuncherEffectType2");
				BossEnemyEffectObject bossEnemyFireEffect = bossEnemyLuncherEffectType2.GetComponent<BossEnemyEffectObject>();
				Vector3 pos1 = new Vector3(_thisTransform.position.x - (float)0.78, _thisTransform.position.y + (float)0.4, bossEnemyFireEffect.ThisTransform.position.z);
				bossEnemyFireEffect.ResetEffectObject(pos1);
				
				if((Managers.Audio != null))
				{
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BOSS2_ATTACK, false);
				}
				
				// 모션 단계별 공격 처리
				// 작은 불 공격
				if(_isFury)
				{
					GameObject bossEnemyBulletSpriteType1Object = PoolManager.Spawn("BossEnemyBulletSpriteType1Object");
					BossEnemyBulletSpriteObject bulletSpriteObject = bossEnemyBulletSpriteType1Object.GetComponent<BossEnemyBulletSpriteObject>();
					bulletSpriteObject.ThisTransform.localPosition = new Vector3(_thisTransform.position.x - (float)0.83, _thisTransform.position.y + (float)0.4, _thisTransform.position.z - 0.001f);
					bulletSpriteObject.BossEnemyBulletAction(_bossAttackDamage * (float)1.5, _bossBulletSpeed, Quaternion.Euler(0, 0, 0));
				}
				else
				{
					GameObject bossEnemyBulletSpriteType1Object = PoolManager.Spawn("BossEnemyBulletSpriteType1Object");
					BossEnemyBulletSpriteObject bulletSpriteObject = bossEnemyBulletSpriteType1Object.GetComponent<BossEnemyBulletSpriteObject>();
					bulletSpriteObject.ThisTransform.localPosition = new Vector3(_thisTransform.position.x - (float)0.83, _thisTransform.position.y + (float)0.4, _thisTransform.position.z - 0.001f);
					bulletSpriteObject.BossEnemyBulletAction(_bossAttackDamage, _bossBulletSpeed, Quaternion.Euler(0, 0, 0));
				}
			}
			else if( copyEvent.tag.Equals("Attack3Action_fire") )
			{
				// 모션 단계별 이펙트 처리
				GameObject bossEnemyLuncherEffectType2 = PoolManager.Spawn("BossEnemyLuncherEffectType2");
				BossEnemyEffectObject bossEnemyFireEffect = bossEnemyLuncherEffectType2.GetComponent<BossEnemyEffectObject>();
				Vector3 pos1 = new Vector3(_thisTransform.position.x - (float)0.8, _thisTransform.position.y + (float)0.1, bossEnemyFireEffect.ThisTransform.position.z);
				bossEnemyFireEffect.ResetEffectObject(pos1);
				
				if((Managers.Audio != null))
				{
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BOSS2_ATTACK, false);
				}
				
				// 모션 단계별 공격 처리
				// 작은 불 공격
				if(_isFury)
				{
					GameObject bossEnemyBulletSpriteType1Object = PoolManager.Spawn("BossEnemyBulletSpriteType1Object");
					BossEnemyBulletSpriteObject bulletSpriteObject = bossEnemyBulletSpriteType1Object.GetComponent<BossEnemyBulletSpriteObject>();
					bulletSpriteObject.ThisTransform.localPosition = new Vector3(_thisTransform.position.x - (float)0.85, _thisTransform.position.y + (float)0.1, _thisTransform.position.z - 0.001f);
					bulletSpriteObject.BossEnemyBulletAction(_bossAttackDamage * (float)1.5, _bossBulletSpeed, Quaternion.Euler(0, 0, 0));
				}
				else
				{
					GameObject bossEnemyBulletSpriteType1Object = PoolManager.Spawn("BossEnemyBulletSpriteType1Object");
					BossEnemyBulletSpriteObject bulletSpriteObject = bossEnemyBulletSpriteType1Object.GetComponent<BossEnemyBulletSpriteObject>();
					bulletSpriteObject.ThisTransform.localPosition = new Vector3(_thisTransform.position.x - (float)0.85, _thisTransform.position.y + (float)0.1, _thisTransform.position.z - 0.001f);
					bulletSpriteObject.BossEnemyBulletAction(_bossAttackDamage, _bossBulletSpeed, Quaternion.Euler(0, 0, 0));
				}
			}
		}
	}
	
	// 대기 상태
	protected virtual IEnumerator Idle()
	{
		// Every state coroutine exits at once for Type_None, which also ends the chain because no
		// next coroutine is started.
		if( _bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isIdleEnd = false;
		
		if( !_animation.IsPlaying("IdleAction") )
		{
			_animation.Play("IdleAction");
		}
		
		// 보스 대기 중에는 피해를 입지 않는다.
		_isDamageEnable = false;
		
		// Yields one frame before checking the state, so the new coroutine starts on the next
		// frame.
		yield return null;
		
		while( _bossEnemyState == BossEnemyState.Idle )
		{
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// 보스 등장 시작 상태
	protected virtual IEnumerator Ready()
	{
		if( _bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		yield return null;
		
		while( _bossEnemyState == BossEnemyState.Ready )
		{
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// 보스가 등장하는 상태
	protected virtual IEnumerator MoveIn()
	{
		if( _bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isIdleEnd = false;
		
		if( !_animation.IsPlaying("IdleAction") )
		{
			_animation.Play("IdleAction");
		}
		
		// 보스 등장 중에는 피해를 입지 않는다.
		_isDamageEnable = false;
		
		Vector3 startPosition = _thisTransform.position;
		Vector3 endPosition = new Vector3(moveInPosition.x, moveInPosition.y, _thisTransform.position.z);
		float t = 0.0f;
		
		bool isDone = false;
		
		yield return null;
		
		while( _bossEnemyState == BossEnemyState.MoveIn )
		{
			if( !isDone )
			{
				// Vector3.Lerp clamps t to 1, so the position reaches endPosition exactly and the
				// equality check ends the move. With moveInSpeed 0.5 the move takes about 2
				// seconds.
				t += Time.deltaTime * moveInSpeed;
				_thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);	
				
				if( _thisTransform.localPosition == endPosition )
				{
					// When the move-in ends, the boss goes on to MoveOut, which moves it to the
					// attack position.
					_bossEnemyState = BossEnemyState.MoveOut;
					isDone = true;
				}
			}
			
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// 등장을 마치고 기본 공격 상태로 돌아가는 상태
	protected virtual IEnumerator MoveOut()
	{
		if( _bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isIdleEnd = false;
		
		if( !_animation.IsPlaying("IdleAction") )
		{
			_animation.Play("IdleAction");
		}
		
		_isDamageEnable = false;
		
		Vector3 startPosition = _thisTransform.position;
		// Attack position: half the screen width minus 0.4 in x, keeping the current y and z. With
		// _screenSizeWidth 10 that is x = 4.6.
		Vector3 endPosition = new Vector3(_screenSizeWidth * (float)0.5 - (float)0.4, _thisTransform.position.y, _thisTransform.position.z);
		float t = 0.0f;
		
		bool isDone = false;
		
		yield return null;
		
		while( _bossEnemyState == BossEnemyState.MoveOut )
		{
			if( !isDone )
			{
				t += Time.deltaTime * moveOutSpeed;
				_thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);	
				
				if( _thisTransform.localPosition == endPosition )
				{
					_bossEnemyState = BossEnemyState.AttackReady;
					isDone = true;
				}
			}
			
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// 기본 공격 상태
	protected virtual IEnumerator AttackReady()
	{
		if( _bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isIdleEnd = false;
		
		if( !_animation.IsPlaying("IdleAction") )
		{
			_animation.Play("IdleAction");
		}
		
		_isDamageEnable = true;
		
		float attackDelaySec = 0;
		
		// The delay is picked once on entry, so fury starting mid-wait only shortens the delay the
		// next time AttackReady is entered.
		if(_isFury)
		{
			attackDelaySec = _bossAttackDelayTime2;
		}
		else
		{
			attackDelaySec = _bossAttackDelayTime1;
		}
		
		float attackTime = 0;
		
		yield return null;
		
		while( _bossEnemyState == BossEnemyState.AttackReady )
		{
			attackTime += Time.deltaTime;
			
			if( attackTime >= attackDelaySec )
			{
				// Resetting the counter reopens the gate every full delay period for as long as
				// the state stays AttackReady.
				attackTime = 0;
				_isIdleEnd = true;
			}
			
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// 공격 상태
	protected virtual IEnumerator Attack()
	{
		if( _bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isDamageEnable = true;
		
		// Plays the animation for the type chosen in ObjectUserTrigger. Its fire tags spawn
		// bullets, and its end tag sets AttackDone. Any other type plays nothing, and the state
		// then changes only from outside.
		if( _bossAttackType == 1 )
		{
			if( !_animation.IsPlaying("Attack1Action") )
			{
				_animation.Play("Attack1Action");
			}
		}
		else if( _bossAttackType == 2 )
		{
			if( !_animation.IsPlaying("Attack2Action") )
			{
				_animation.Play("Attack2Action");
			}
		}
		else if( _bossAttackType == 3 )
		{
			if( !_animation.IsPlaying("Attack3Action") )
			{
				_animation.Play("Attack3Action");
			}
		}
		
		yield return null;
		
		while( _bossEnemyState == BossEnemyState.Attack )
		{
			yield return null;
		}
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// 공격 완료 상태
	protected virtual IEnumerator AttackDone()
	{
		if( _bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isIdleEnd = false;
		
		if( !_animation.IsPlaying("IdleAction") )
		{
			_animation.Play("IdleAction");
		}
		
		_isDamageEnable = true;
		
		if( _isBossAttackDone == true )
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
	
	// 파괴되는 상태
	protected virtual IEnumerator Broken()
	{
		if( _bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		if( (Managers.Audio != null) )
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
		}
		
		_isDamageEnable = false;
		
		GameObject _goEffect = PoolManager.Spawn("BossEnemyBigExplosion");
		
		// The explosion is placed only when the pool returns an object; the delegate and the Gone
		// state still follow either way.
		if( _goEffect != null )
		{
			BossEnemyExplosionEffectObject _bossEnemyBigExplosion = _goEffect.GetComponent<BossEnemyExplosionEffectObject>();
			Vector2 createPosition = new Vector2(_thisTransform.position.x, _thisTransform.position.y);
			_bossEnemyBigExplosion.ResetEffectObject( new Vector3(createPosition.x, createPosition.y, _bossEnemyBigExplosion.ThisTransform.position.z) );
		}
		
		EscapeOrBrokenState = 400;
		
		if( _bossEnemyObjectDelegate != null )
		{
			_bossEnemyObjectDelegate(this, EscapeOrBrokenState);
		}
		
		_bossEnemyState = BossEnemyState.Gone;
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// 보스가 사라지기 전 준비 상태
	protected virtual IEnumerator EscapeReady()
	{
		if( _bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isIdleEnd = false;
		
		if( !_animation.IsPlaying("IdleAction") )
		{
			_animation.Play("IdleAction");
		}
		
		_isDamageEnable = false;
		
		EscapeOrBrokenState = 200;
		_bossEnemyState = BossEnemyState.Escape;
		
		StartCoroutine(_bossEnemyState.ToString());
	}
	
	// 보스가 사라지는 상태
	protected virtual IEnumerator Escape()
	{
		if( _bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isIdleEnd = false;
		
		if( !_animation.IsPlaying("IdleAction") )
		{
			_animation.Play("IdleAction");
		}
		
		_isDamageEnable = false;
		
		// Lerps back to the starting position from the reset at moveOutSpeed. The delegate is
		// called only once the position matches, then the state becomes Gone.
		Vector3 startPosition = _thisTransform.position;
		Vector3 endPosition = initBossEnemyPosition;
		float t = 0.0f;
		
		bool isDone = false;
		
		yield return null;
		
		while( _bossEnemyState == BossEnemyState.Escape )
		{
			if( !isDone )
			{
				t += Time.deltaTime * moveOutSpeed;
				_thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, t);	
				
				if( _thisTransform.localPosition == endPosition )
				{
					if( _bossEnemyObjectDelegate != null )
					{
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
	
	// 활성화되어 있는 오브젝트 삭제 가능
	protected virtual IEnumerator Gone()
    {
		if( _bossEnemyObjectType == BossEnemyObjectType.Type_None) yield break;
		
		_isDamageEnable = false;
		
		DestroyGameObject(0);
		
		yield return null;
	}
}
