/*
 * Holds the data shared by traps: trap type, state, health, attack damage, game level, and a
 * health gauge that Awake creates as a child of the trap. Health and damage start from inspector
 * values. The lifecycle and animation overrides only forward to PatternObject.
 */
using UnityEngine;

public class TrapBasePatternObject : PatternObject 
{
	public enum TrapObjectType
	{
		/// <summary>
		/// Trap_None is -1, so the real types count from 0.
		/// </summary>
		Trap_None = -1,
		Trap_0 = 0,
		Trap_1,
		Trap_2,
		Trap_3, 
		Trap_4,
		Trap_5,
		Trap_6
	}
	public TrapObjectType _trapObjectType = TrapObjectType.Trap_None;
	
	public enum TrapState
	{
		Idle = 0,
		Ready,
		Attack,
		Dead,
		Gone
	}
	
	protected TrapState _trapState;
	/// <summary>
	/// Write-only setter that lets other code force a trap state.
	/// </summary>
	public TrapState TrapStateSetting
	{
		set { _trapState = value; }
	}
	
	//HealthGauge
	public Transform healthGauge;
	public Vector2 healthGaugePosition;
	protected HealthGauge _healthGaugeComponent;
	public float initTrapHealth;
	public float initTrapAttackDamage;
	
	//Animation
	protected tk2dAnimatedSprite _thisAnimatedSprite;
	
	protected float _trapHealth;
	protected float _trapAttackDamage;
	protected float _currentHealth;
	
	protected float _currentGameLevel;
	
	/// <summary>
	/// Same 1.03 screen-width fraction as EnemyBaseObject's _collisionScope.
	/// </summary>
	protected float _collisionScope = 1.03f;
	
	protected override void Awake()
	{
		base.Awake();	
		_thisAnimatedSprite = GetComponent<tk2dAnimatedSprite>();
		
		//HealthGauge Create & enable
		Transform _healthGauge = Instantiate(healthGauge) as Transform;
		_healthGauge.parent = _thisTransform;
		// The gauge copy keeps the trap's local z so it sits at the trap's depth. healthGauge must
		// be assigned before Awake runs.
		_healthGauge.localPosition = new Vector3(healthGaugePosition.x, healthGaugePosition.y, _thisTransform.localPosition.z);
		_healthGaugeComponent = _healthGauge.GetComponent<HealthGauge>();
		
		//health bas 설정 
		_trapHealth = initTrapHealth;
		_trapAttackDamage = initTrapAttackDamage;
		
		// Current health starts full, equal to initTrapHealth.
		_currentHealth = _trapHealth;
	}
	
	protected virtual void OnChangeHealthGauge()
	{
	}
	
	protected virtual void OnCompleteHealthGauge()
	{
	}
	
	public override void SetActivePatternObject(bool isActivePatternObject)
	{
		base.SetActivePatternObject(isActivePatternObject);
	}
	
	public override void ResetPatternObject(float settingValue)
	{
		base.ResetPatternObject(settingValue);
	}
	public override void DestroyPatternObject(int destroyType)
	{
		base.DestroyPatternObject(destroyType);
	}
	
	public override void StartPatternObject()
	{
		base.StartPatternObject();
	}
	
	public override void StopPatternObject()
	{
		base.StopPatternObject();
	}
	
	public override void AnimationPlay()
	{
		base.AnimationPlay();	
	}
	
	public override void AnimationStop()
	{
		base.AnimationStop();
	}
	
	public override void AnimationPause()
	{
		base.AnimationPause();
	}
	
	public override void AnimationResume()
	{
		base.AnimationResume();
	}
}
