/*
 * Drives a pooled meteor through a coroutine state machine. MeteorBulletAction places it past the
 * right screen edge and starts either a one-second warning phase, which shows a pooled warning
 * marker, or flight at once. In flight it slides left until it passes the left edge. A trigger hit
 * switches it to Clash, which spawns an explosion effect. Every path ends in Gone, which despawns
 * it, tells the single listener with state 0 and removes any warning marker.
 */
using UnityEngine;
using System.Collections;

public class MeteorBulletObject : DHPoolSpriteObject
{

	[HideInInspector]
	public delegate void MeteorBulletObjectDelegate(MeteorBulletObject meteorBulletObject, int state);
	public event MeteorBulletObjectDelegate MeteorBulletObjectEvent
	{
		add
		{
			// Clearing before adding means each subscription replaces the previous one, so at most
			// one listener is ever called.
			_meteorBulletObjectDelegate = null;
			if (_meteorBulletObjectDelegate == null)
			{
				_meteorBulletObjectDelegate += value;
			}
		}
		remove
		{
			_meteorBulletObjectDelegate -= value;
		}		
	}
	
	public enum EnemyBulletState
	{
		Warning = 0,
		Idle = 1,
		Ready = 2,
		Clash = 3,
		Dead = 4,
		Gone = 5
	}
	
	protected MeteorBulletObject.MeteorBulletObjectDelegate _meteorBulletObjectDelegate;
	
	protected MeteorBulletObject.EnemyBulletState _enemyBulletState = MeteorBulletObject.EnemyBulletState.Idle;
	
	protected float _enemyAttackDamage;
	
	protected float _bulletCurrentMoveSpeed;
	
	private MeteorWaningObject _meteorWaningObject = null;
	
	public MeteorBulletObject()
	{}
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void Start()
	{
	}
	
	public override void DestroySpriteObject(int destroyType)
	{
		// Stops the state coroutines first so no state chain restarts once the object is back in
		// the pool. Types 0 and 1 both despawn; any other value skips the despawn but still
		// notifies and drops the marker.
		StopAllCoroutines();
		if (destroyType == 0)
		{
			PoolManager.Despawn(_thisGameObject);
		}
		else if (destroyType == 1)
		{
			PoolManager.Despawn(_thisGameObject);
		}
		if (_meteorBulletObjectDelegate != null)
		{
			_meteorBulletObjectDelegate(this, 0);
		}

		if (_meteorWaningObject != null)
		{
			_meteorWaningObject.DestroyGameObject(0);
			_meteorWaningObject = null;
		}
	}
	
	protected virtual void OnTriggerEnter(Collider coll)
	{
		// Finishing meteors ignore hits. A giant runner gets only the explosion sound; an
		// unbeatable, non-giant runner leaves the state unchanged, so the meteor flies on.
		if(_enemyBulletState == MeteorBulletObject.EnemyBulletState.Dead || _enemyBulletState == MeteorBulletObject.EnemyBulletState.Gone)
		{
			return;
		}
		
		// A hit during Warning also sets Clash: the warning loop exits, removes the marker and
		// starts Clash directly.
		if (coll.CompareTag("CHARACTER"))
		{
			MainCharacterBody _mainCharacterBody = coll.GetComponent<MainCharacterBody>();
			if (_mainCharacterBody.IsGiant)
			{
				if(Managers.Audio != null)
				{
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
				}
				_enemyBulletState = MeteorBulletObject.EnemyBulletState.Clash;
			}
			else if (!_mainCharacterBody.IsUnbeatable)
			{
				if(Managers.Audio != null)
				{
					Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_DAMAGED, false);
				}
				_mainCharacterBody.OnDamageUpdate(_enemyAttackDamage);
				_enemyBulletState = MeteorBulletObject.EnemyBulletState.Clash;
			}
		}
		else if (coll.CompareTag("CHARACTER_BOOSTER"))
		{
			if(Managers.Audio != null)
			{
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
			}
			_enemyBulletState = MeteorBulletObject.EnemyBulletState.Clash;

		}
	}
	
	// Function ///////////////////////////////////////////////////////////////////
	public void MeteorBulletAction(float createPositionY, float moveSpeed, 
	                             float attackDamage, bool isMomently)
	{
		// Starts one sprite width past the right edge. With _screenSizeWidth 10 and SpriteSize.x
		// 1, it appears at x 6 and reaches Gone once x drops below -6.
		ThisTransform.position = new Vector3(_screenSizeWidth * 0.5f + SpriteSize.x, createPositionY, ThisTransform.position.z);

		_bulletCurrentMoveSpeed = moveSpeed;
		_enemyAttackDamage = attackDamage;
		
		if (isMomently)
		{
			_enemyBulletState = MeteorBulletObject.EnemyBulletState.Idle;
		}
		else
		{
			_enemyBulletState = MeteorBulletObject.EnemyBulletState.Warning;
		}
		// States start coroutines by name, so each enum member must match a coroutine method
		// spelled the same. Each state starts the next one this way when its loop ends.
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	public void MeteorBulletMomentlyAction()
	{
		// Cuts the warning short: the Warning loop sees Idle on its next frame and starts flight.
		// In any other state this does nothing.
		if (_enemyBulletState == MeteorBulletObject.EnemyBulletState.Warning)
		{
			_enemyBulletState = MeteorBulletObject.EnemyBulletState.Idle;
		}
	}
	
	public void MeteorBulletChangeSpeed(float moveSpeed)
	{
		_bulletCurrentMoveSpeed = moveSpeed;
	}
	
	// State //////////////////////////////////////////////////////////////////////
	private IEnumerator Warning()
	{
		GameObject _go = PoolManager.Spawn("MeteorWaningObject");
		_meteorWaningObject = _go.GetComponent<MeteorWaningObject>();
		_meteorWaningObject.ResetSpriteObject(ThisTransform.position);

		float t = 0;
		yield return null;
		
		// Counts frame time up to one second (about 60 frames at 60 fps) before switching to Idle,
		// unless a hit or MeteorBulletMomentlyAction changes the state first.
		while(_enemyBulletState == MeteorBulletObject.EnemyBulletState.Warning)
		{
			t += Time.deltaTime;
			if(t >= 1)
			{
				t = 0;
				_enemyBulletState = MeteorBulletObject.EnemyBulletState.Idle;
			}
			yield return null;
		}
		_meteorWaningObject.DestroyGameObject(0);
		_meteorWaningObject = null;
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	protected virtual IEnumerator Idle()
	{
		yield return null;
		
		while(_enemyBulletState == MeteorBulletObject.EnemyBulletState.Idle)
		{
			// Speed is read every frame, so MeteorBulletChangeSpeed takes effect mid-flight.
			float amtMove = _bulletCurrentMoveSpeed * Time.deltaTime;
			
			// 각도 대로 움직인다.
			_thisTransform.Translate(-Vector3.right * amtMove);
			
			if (_thisTransform.position.x < -(_screenSizeWidth * 0.5f) - SpriteSize.x)
			{
				_enemyBulletState = MeteorBulletObject.EnemyBulletState.Gone;
			}

			yield return null;
		}
		
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	
	private IEnumerator Ready()
	{
		yield return null;
		
		while(_enemyBulletState == MeteorBulletObject.EnemyBulletState.Ready)
		{
			yield return null;
		}
		
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	protected virtual IEnumerator Clash()
	{
		GameObject _go = PoolManager.Spawn("MeteorDamageEffectObject");
		DHPoolGameObject _coinEffectSprite = _go.GetComponent<DHPoolGameObject>();
		_coinEffectSprite.ThisTransform.localPosition = new Vector3(_thisTransform.position.x, _thisTransform.position.y, -1.0f);
		
		MeteorDamageEffectObject _reo = _go.GetComponent<MeteorDamageEffectObject>();
		_reo.ResetDamageEffect();
		
		_enemyBulletState = MeteorBulletObject.EnemyBulletState.Gone;
		
		yield return null;
		
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	protected virtual IEnumerator Dead()
	{
		_enemyBulletState = MeteorBulletObject.EnemyBulletState.Gone;
		
		yield return null;
		
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	protected virtual IEnumerator Gone()
	{
		DestroySpriteObject(0);

		yield return null;

	}
}
