/*
 * Drives a pooled ground trap. TrapBulletAction places it and starts the Luncher coroutine, which
 * throws it along a falling arc until it nears the screen bottom. In Idle, Update slides it left
 * until it passes the left edge and becomes Dead. A trigger hit sets Clash. Clash and Dead both
 * move to Gone one frame later, which calls DestroySpriteObject(0). States chain by starting the
 * coroutine named after the enum member.
 */
using UnityEngine;
using System.Collections;

public class TrapBulletObject : DHPoolSpriteObject
{
	public enum EnemyBulletState
	{
		Luncher = 0,
		Idle = 1,
		Ready = 2,
		Clash = 3,
		Dead = 4,
		Gone = 5
	}
	
	protected TrapBulletObject.EnemyBulletState _enemyBulletState = TrapBulletObject.EnemyBulletState.Idle;

	protected float _enemyAttackDamage;
	
	protected float _bulletCurrentMoveSpeed;

	public TrapBulletObject()
	{}
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void Start()
	{
	}
	
	protected void Update()
	{
		// Sliding happens here only in Idle; during the launch the Luncher coroutine moves the
		// trap itself.
		if (_enemyBulletState == TrapBulletObject.EnemyBulletState.Idle)
		{
			float amtMove = _bulletCurrentMoveSpeed * Time.deltaTime;
			// 각도 대로 움직인다.
			_thisTransform.Translate(-Vector3.right * amtMove);
			
			if (_thisTransform.position.x < -(_screenSizeWidth * 0.5f) - SpriteSize.x)
			{
				// Leaving by the left edge goes through Dead; the waiting Idle coroutine sees the
				// change next frame and starts Dead.
				_enemyBulletState = TrapBulletObject.EnemyBulletState.Dead;
			}
		}
	}
	
	protected virtual void OnTriggerEnter(Collider coll)
	{
		if(_enemyBulletState == TrapBulletObject.EnemyBulletState.Dead || _enemyBulletState == TrapBulletObject.EnemyBulletState.Gone)
		{
			return;
		}
		
		// Unlike the meteor, a runner hit always applies damage, with no giant or unbeatable
		// check.
		if (coll.CompareTag("CHARACTER"))
		{
			MainCharacterBody _mainCharacterBody = coll.GetComponent<MainCharacterBody>();
			if(Managers.Audio != null)
			{
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_DAMAGED, false);
			}
			
			_mainCharacterBody.OnDamageUpdate(_enemyAttackDamage);
			_enemyBulletState = TrapBulletObject.EnemyBulletState.Clash;
		}
		else if (coll.CompareTag("CHARACTER_BOOSTER"))
		{
			if(Managers.Audio != null)
			{
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_EXPLOSION, false);
			}
			_enemyBulletState = TrapBulletObject.EnemyBulletState.Clash;
			
		}
		else if (coll.CompareTag("BULLET"))
		{
		}
	}
	
	
	
	// Function ///////////////////////////////////////////////////////////////////
	public void TrapBulletAction(Vector3 createPosition, float moveSpeed, float attackDamage)
	{
		ThisTransform.position = createPosition;

		_bulletCurrentMoveSpeed = moveSpeed;
		_enemyAttackDamage = attackDamage;

		_enemyBulletState = TrapBulletObject.EnemyBulletState.Luncher;
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	
	// State //////////////////////////////////////////////////////////////////////
	private IEnumerator Luncher()
	{
		Vector2 directionMove = new Vector2(-2.0f, 0);
		
		yield return null;
		
		while(_enemyBulletState == TrapBulletObject.EnemyBulletState.Luncher)
		{
			// Velocity starts at (-2, 0) per second and changes by (+1, -6.5) each second, so
			// after one second it is (-1, -6.5). Each frame moves velocity times frame time in
			// world space.
			directionMove.x += 1.0f * Time.deltaTime;
			directionMove.y -= 6.5f * Time.deltaTime;
			
			_thisTransform.Translate(directionMove * Time.deltaTime, Space.World);
			// Lands half a unit above the bottom edge, which lies half of _screenSizeHeight below
			// zero.
			if (_thisTransform.position.y < -(_screenSizeHeight * 0.5f) + 0.5f)
			{
				_enemyBulletState = TrapBulletObject.EnemyBulletState.Idle;
			}
			yield return null;
		}
		
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	protected virtual IEnumerator Idle()
	{
		yield return null;
		
		while(_enemyBulletState == TrapBulletObject.EnemyBulletState.Idle)
		{
			
			yield return null;
		}
		
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	
	private IEnumerator Ready()
	{
		yield return null;
		
		while(_enemyBulletState == TrapBulletObject.EnemyBulletState.Ready)
		{
			yield return null;
		}
		
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	protected virtual IEnumerator Clash()
	{
		// No effect is spawned here; Clash only passes on to Gone next frame.
		_enemyBulletState = TrapBulletObject.EnemyBulletState.Gone;
		
		yield return null;
		
		StartCoroutine(_enemyBulletState.ToString());
	}
	
	protected virtual IEnumerator Dead()
	{
		_enemyBulletState = TrapBulletObject.EnemyBulletState.Gone;
		
		yield return null;

		StartCoroutine(_enemyBulletState.ToString());
	}
	
	protected virtual IEnumerator Gone()
	{
		DestroySpriteObject(0);
		
		yield return null;
	}

}
