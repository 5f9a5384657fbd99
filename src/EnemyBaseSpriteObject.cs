/*
 * Holds what the enemies share: type and state enums, the state field that subclass coroutines
 * loop on, health and damage values, and the attached health gauge. Awake builds the gauge, copies
 * inspector health and damage into the working fields and computes the off-screen spawn point;
 * subclasses such as Enemy3 recompute health and damage in ResetSpriteObject. The other overrides
 * pass through to the pooled sprite base, and the animation and gauge hooks are empty for
 * subclasses to fill in.
 */
using UnityEngine;

public class EnemyBaseSpriteObject : DHPoolSpriteObject {
	public enum EnemyCharacterType {
		Enemy_None,
		EnemyCharacter_1,
		EnemyCharacter_2,
		EnemyCharacter_3,
		BossCharacter_1,
		BossCharacter_2,
		BossCharacter_3,
	}
	
	public enum EnemyState {
		Idle, Ready, Move_In, Move_Out, Attack_Ready, Attack1, Attack2, Dead, Gone
	}

	public EnemyCharacterType _enemyCharacterType;
	protected EnemyState _enemyState;
	public EnemyState EnemyStateSetting {
		set {
			_enemyState = value;
		}
	}

	public Transform healthGauge;
	public Vector2 healthGaugePosition;

	protected HealthGauge _healthGaugeComponent;

	public float initEnemyHealth;
	public float initEnemyAttackDamage;
	protected tk2dAnimatedSprite _thisAnimatedSprite;
	protected Vector3 _initEnemyPosition;

	protected float _enemyHealth;
	protected float _enemyAttackDamage;
	
	protected float _currentHealth;
	protected float _enemyGameSpeed;
	protected float _enemyGameLevel;
	
	/// <summary>
	/// Multiplier on screen width that subclasses use to decide when trigger hits start counting.
	/// </summary>
	protected float _collisionScope = 1.03f;
	
	protected override void Awake() {
		base.Awake();
		
		_thisAnimatedSprite = GetComponent<tk2dAnimatedSprite>();
		
		Transform _go = Instantiate(healthGauge) as Transform;
		_go.parent = _thisTransform;
		// The gauge copy is parented to the enemy so it moves with it; its local z is copied from
		// the enemy's own local z.
		_go.localPosition = new Vector3(healthGaugePosition.x, healthGaugePosition.y, _thisTransform.localPosition.z);
		_healthGaugeComponent = _go.GetComponent<HealthGauge>();
		
		_enemyHealth = initEnemyHealth;
		_enemyAttackDamage = initEnemyAttackDamage;
		_currentHealth = _enemyHealth;
		
		// x is half the screen width plus one sprite width, beyond the half-width screen bound
		// used for bullets; y is fixed at 0.6.
		_initEnemyPosition = new Vector3 (_screenSizeWidth * 0.5f + SpriteSize.x, 0.6f, 0f);
	}

	public override void SetActiveSpriteObject(bool isActiveSpriteObject) {
		base.SetActiveSpriteObject(isActiveSpriteObject);
	}

    public override void ResetSpriteObject(float settingValue)
    {
		base.ResetSpriteObject(settingValue);
	}

    public override void ResetSpriteObject(float gameSpeed, float settingValue)
    {
        base.ResetSpriteObject(gameSpeed, settingValue);
    }

	public override void DestroySpriteObject(int destroyType) {
		base.DestroySpriteObject(destroyType);
	}
	
	protected override void Start() {
		base.Start();
	}

	protected virtual void OnChangeHealthGauge() {
	}

    protected virtual void OnCompleteHealthGauge()
    {
	}

	public virtual void AnimationPaly() {
	}

	public virtual void AnimationStop() {
	}

	public virtual void AnimationPause() {
	}
	
	public virtual void AnimationResume() {
	}
}
