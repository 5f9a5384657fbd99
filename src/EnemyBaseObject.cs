/*
 * Holds the data shared by enemy behaviours: character type, state, health, damage, game speed and
 * level, and a health gauge that Awake creates as a child of the enemy. Subclasses drive the state
 * machine and refill health and damage on reset. The overrides here only pass calls to
 * PatternObject.
 */
using UnityEngine;

public class EnemyBaseObject : PatternObject 
{
	/// <summary>
	/// While the type is Enemy_None, every state coroutine in Enemy2Object exits at once. Other
	/// values minus one pick the balance-table column.
	/// </summary>
	public enum EnemyCharacterType
	{
		Enemy_None = 0,
		EnemyCharacter_1,
		EnemyCharacter_2,
		EnemyCharacter_3
	}
	public EnemyCharacterType _enemyCharacterType = 0;
	
	public enum EnemyState
	{
		Idle = 0,
		Ready,
		Attack,
		Dead,
		Gone
	}
	
	protected EnemyState _enemyState;
	/// <summary>
	/// Write-only. Other code can force a state here, and the running state coroutine picks it up
	/// on its next frame.
	/// </summary>
	public EnemyState EnemyStateSetting
	{
		set { _enemyState = value; }
	}
	
	
	//HealthGauge
	public Transform healthGauge;
	public Vector2 healthGaugePosition;
	protected HealthGauge _healthGaugeComponent;
	public float initEnemyHealth;
	public float initEnemyAttackDamage;
	
	//Animation
	protected tk2dAnimatedSprite _thisAnimatedSprite;
	
	
	protected float _enemyHealth;
	protected float _enemyAttackDamage;
	protected float _currentHealth;
	
	protected float _enemyGameSpeed;
	protected float _enemyGameLevel;
	
	/// <summary>
	/// Fraction of the screen width beyond which Enemy2Object ignores trigger hits.
	/// </summary>
	protected float _collisionScope = 1.03f;
	
	protected override void Awake()
	{
		base.Awake();	
		_thisAnimatedSprite = GetComponent<tk2dAnimatedSprite>();
		
		//HealthGauge Create & enable
		Transform _healthGauge = Instantiate(healthGauge) as Transform;
		// The gauge copy is parented to the enemy and placed at healthGaugePosition, keeping the
		// enemy's own local z. Instantiate needs healthGauge assigned.
		_healthGauge.parent = _thisTransform;
		_healthGauge.localPosition = new Vector3(healthGaugePosition.x, healthGaugePosition.y, _thisTransform.localPosition.z);
		_healthGaugeComponent = _healthGauge.GetComponent<HealthGauge>();
		
		//health bas 설정 
		_enemyHealth = initEnemyHealth;
		// Inspector values are only starting values. Enemy2Object replaces them from the balance
		// tables on every reset.
		_enemyAttackDamage = initEnemyAttackDamage;
		
		_currentHealth = _enemyHealth;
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
