/*
 * Moves a pooled enemy bullet along its own local left direction and resolves its contact with the
 * player. EnemyBulletAction sets rotation, speed and damage and starts Idle; each EnemyBulletState
 * names a coroutine that loops while the state holds and then starts the next one. Leaving the
 * screen leads from Idle to Dead and Gone, and a hit leads to Clash, which shows an effect before
 * Gone calls DestroySpriteObject(0).
 */
using UnityEngine;
using System.Collections;

public class EnemyBulletSpriteObject : DHPoolSpriteObject {
	public enum EnemyBulletCharacterType {
		EnemyBullet_None,
		EnemyBullet_1,
		EnemyBullet_2,	
	}
	
	public enum EnemyBulletState {
		Idle, Ready, Clash, Dead, Gone
	}
	public EnemyBulletCharacterType _enemyBulletCharacterType;
	protected EnemyBulletState _enemyBulletState;
	public EnemyBulletState EnemyBulletStateSetting {
		set {
			_enemyBulletState = value;
		}
	}
	
	public float moveSpeed;
	public float initAttackDamage;
    protected float _enemyAttackDamage;
	protected float _bulletCurrentMoveSpeed;

	
	protected override void Awake() {
		base.Awake();
	}

	public override void SetActiveSpriteObject(bool isActiveSpriteObject) {
		base.SetActiveSpriteObject(isActiveSpriteObject);
	}

    public override void ResetSpriteObject(float settingValue)
    {
		base.ResetSpriteObject(settingValue);
    }

	public override void DestroySpriteObject(int destroyType) {
		base.DestroySpriteObject(destroyType);
	}
	
	protected override void Start() {
	}
	
	protected virtual void OnTriggerEnter(Collider coll) {
		if (_enemyBulletState == EnemyBulletState.Dead || _enemyBulletState == EnemyBulletState.Gone) {
			return;
		}
		
		if (coll.CompareTag("CHARACTER")) {
			MainCharacterBody _thisScript = coll.GetComponent<MainCharacterBody>();
			// A giant character destroys the bullet without taking damage; otherwise damage
			// applies only when the character is not unbeatable, and against an unbeatable one the
			// bullet stays in Idle and keeps flying.
			if (_thisScript.IsGiant) {
				if (Managers.Audio != null) {
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
				}
				
				_enemyBulletState = EnemyBulletState.Clash;
			} else {
				if (_thisScript.IsUnbeatable == false) {
					if (Managers.Audio != null) {
						Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_DAMAGED, false);
					}
					
					_thisScript.OnDamageUpdate(_enemyAttackDamage);
					
					_enemyBulletState = EnemyBulletState.Clash;
				}
			}
		} else if (coll.CompareTag("CHARACTER_BOOSTER")) {
			// A boosting character destroys the bullet with no damage.
			if (Managers.Audio != null) {
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
			}

			_enemyBulletState = EnemyBulletState.Clash;
		}
	}

    public void EnemyBulletAction(float currentSpeed, Quaternion currentRotation)
    {
		_thisTransform.localRotation = currentRotation;

		// The caller's game speed is added to the prefab speed, e.g. moveSpeed 4 at game speed 2
		// moves 6 units per second.
		_bulletCurrentMoveSpeed = moveSpeed + currentSpeed;
		// Damage is taken again from the inspector value on each launch, since the object is
		// spawned again from the pool.
		_enemyAttackDamage = initAttackDamage;

		_enemyBulletState = EnemyBulletState.Idle;
		StartCoroutine(_enemyBulletState.ToString());
    }
	
	protected virtual IEnumerator Idle() {
		if (_enemyBulletCharacterType == EnemyBulletCharacterType.EnemyBullet_None) {
			yield break;
		}

        yield return null;

		while (_enemyBulletState == EnemyBulletState.Idle)
		{
			// Translate works in local space by default, so the rotation set at launch steers the
			// bullet.
			float amtMove = _bulletCurrentMoveSpeed * Time.smoothDeltaTime;
			_thisTransform.Translate(-Vector3.right * amtMove);
			
			// The lower bound sits 0.48 above the bottom of the screen, so bullets are removed a
			// little before they reach the bottom edge.
			if (_thisTransform.position.x < -_screenSizeWidth * 0.5f ||
				_thisTransform.position.x > _screenSizeWidth * 0.5f ||
				_thisTransform.position.y < -_screenSizeHeight * 0.5f + 0.48f ||
				_thisTransform.position.y > _screenSizeHeight * 0.5f)
			{
                _enemyBulletState = EnemyBulletState.Dead;
			}
			
			yield return null;
		}
		
        StartCoroutine(_enemyBulletState.ToString());
	}
	
	IEnumerator Ready() {
		if (_enemyBulletCharacterType == EnemyBulletCharacterType.EnemyBullet_None) {
			yield break;
		}
		
		yield return null;
		
		while (_enemyBulletState == EnemyBulletState.Ready) {
			yield return null;
		}
		
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	protected virtual IEnumerator Clash() {
		if (_enemyBulletCharacterType == EnemyBulletCharacterType.EnemyBullet_None) {
			yield break;
		}
		
		GameObject _go = PoolManager.Spawn("MeteorDamageEffectObject");
		DHPoolGameObject _coinEffectSprite = _go.GetComponent<DHPoolGameObject>();
        _coinEffectSprite.ThisTransform.localPosition
            = new Vector3(_thisTransform.position.x, _thisTransform.position.y, -1f);

        MeteorDamageEffectObject _reo = _go.GetComponent<MeteorDamageEffectObject>();
        _reo.ResetDamageEffect();
		
		// Gone is set before yielding, so the wait loop below is skipped and the bullet is
		// released on the next frame.
		_enemyBulletState = EnemyBulletState.Gone;
		
		yield return null;
		
		while (_enemyBulletState == EnemyBulletState.Clash) {
			yield return null;
		}
		
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	protected virtual IEnumerator Dead() {
		if (_enemyBulletCharacterType == EnemyBulletCharacterType.EnemyBullet_None) {
			yield break;
		}
		
		// Dead has no effect of its own; it passes straight on to Gone.
		_enemyBulletState = EnemyBulletState.Gone;
		
		yield return null;
		
		while (_enemyBulletState == EnemyBulletState.Dead) {
			yield return null;
		}
		
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	protected virtual IEnumerator Gone() {
		if (_enemyBulletCharacterType == EnemyBulletCharacterType.EnemyBullet_None) {
			yield break;
		}
		
		DestroySpriteObject (0);
		yield return null;
	}
	
}
