/*
 * Drives a pooled projectile that flies right until it hits something or leaves the screen.
 * FireBulletStart sets the state to Action and starts the coroutine of the same name.
 * BulletDamaged, called on contact, switches the state to Dead, which ends the Action loop and
 * starts Dead. Dead spawns a hit effect and then, depending on the weapon number, either returns
 * the bullet to the pool or restarts Action.
 */
using System;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class BulletObject : DHPoolGameObject
{
	//화살 정보
	string weaponNum = string.Empty;
	string weaponLevel = string.Empty;
	/// <summary>
	/// Kept as the string from LoadingWindows.NextE and converted back by NextDint with the same
	/// app-name argument on every read, so each get redoes the conversion.
	/// </summary>
	public int WeaponNum
	{
		get
		{
			return LoadingWindows.NextDint(weaponNum,Constants.DefalutAppName);
		}
		set
		{
			weaponNum = LoadingWindows.NextE(value,Constants.DefalutAppName);
		}
	}
	
	public int WeaponLevel
	{
		get
		{
			return LoadingWindows.NextDint(weaponLevel,Constants.DefalutAppName);
		}
		set
		{
			weaponLevel = LoadingWindows.NextE(value,Constants.DefalutAppName);
		}
	}
	
	float bulletDelayTime = 0.25f;
	public float BulletDelayTime
	{
		get
		{
			return bulletDelayTime;
		}
		
		set
		{
			bulletDelayTime = value;
		}
		
	}
	
	float bulletSpeed = 3f;
	public float BulletSpeed
	{
		get
		{
			return bulletSpeed;
		}
		
		set
		{
			bulletSpeed = value;
		}
		
	}
	
	/// <summary>
	/// Degrees per second around the local z axis for the bullet and its effect sprite; the effect
	/// spins 1.5 times faster.
	/// </summary>
	float bulletRotationSpeed = 3000f;
	float bulletEffectRotationSpeed = 4500f;
	int bulletType = 1;
	
	string bulletDamage = string.Empty;
	
	public float BulletDamage 
	{
		set
		{
			bulletDamage = LoadingWindows.NextE(value,Constants.DefalutAppName);
		}
		get 
		{
			return LoadingWindows.NextDfloat(bulletDamage,Constants.DefalutAppName);
		}
	}
	
	/// <summary> 타입 1=일반, 2=특수</summary>
	public int BulletType
	{
		get
		{
			return bulletType;
		}
		set
		{
			bulletType = value;
		}
	}
	/// <summary>
	/// 관리타입 true:활성, false:비활성
	/// </summary>
	[HideInInspector()]
	public bool isActive = true;
	
	bool isAction = false;

	public bool IsAction
	{
		get
		{
			return isAction;
		}
		set
		{
			isAction = value;
		}
	}
	
	
	[HideInInspector()]
	public BulletObject.BulletState bulletState;
	
	GameObject bullet;
	Transform thisTransform;
	public Transform bulletTransform;
	public Transform effectTransform;
	GameObject damagedObject;
	
	// Use this for initialization
	void Start ()
	{
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void FireBulletStart()
	{
		this.bulletState = BulletObject.BulletState.Action;
		// The coroutine is looked up by the enum name, so the BulletState members must keep
		// matching the Action and Dead method names.
		StartCoroutine(bulletState.ToString());
	}
	
	IEnumerator Action()
	{
		yield return null;
		// Loops until BulletDamaged sets Dead; at the default speed of 3 the bullet covers 3 world
		// units per second along its local x.
		while(this.bulletState == BulletObject.BulletState.Action)
		{
			float amtMove = this.bulletSpeed * Time.smoothDeltaTime;
			if(this.bulletType == 2)
			{
				thisTransform.Translate(Vector3.right * amtMove);
				this.bulletTransform.Rotate(Vector3.forward * -bulletRotationSpeed * Time.smoothDeltaTime, Space.Self);
				this.effectTransform.Rotate(Vector3.forward * -bulletEffectRotationSpeed * Time.smoothDeltaTime, Space.Self);
			}
			else
			{
				thisTransform.Translate(Vector3.right * amtMove, Space.Self);
				this.bulletTransform.Rotate(Vector3.forward * -bulletRotationSpeed * Time.smoothDeltaTime, Space.Self);
				this.effectTransform.Rotate(Vector3.forward * -bulletEffectRotationSpeed * Time.smoothDeltaTime, Space.Self);
			}
			
			Vector2 pos = Camera.main.WorldToScreenPoint(thisTransform.position);
			
			// Past 1.3 screen widths (1664 px on a 1280-wide screen) the bullet goes back to the
			// pool.
			if(pos.x > Screen.width * 1.3f)
			{
				this.DestroyObject();			
			}			
			yield return null;		
		}
		
		// Reached only after the state has changed, so this starts Dead.
		StartCoroutine(bulletState.ToString());
	}
	
	IEnumerator Dead()
	{
		GameObject _go = PoolManager.Spawn("TrapDamageEffectObject");
		DHPoolGameObject _coinEffectSprite = _go.GetComponent<DHPoolGameObject>();		
		_coinEffectSprite.ThisTransform.localPosition = new Vector3(thisTransform.position.x, thisTransform.position.y, -1f);	
		TrapDamageEffectObject _reo = _go.GetComponent<TrapDamageEffectObject>();	
		_reo.ResetDamageEffect();
			
		// Weapon 5 hits twice: the first hit keeps it flying at 60% damage (10 becomes 6), and the
		// second returns it to the pool.
		if(WeaponNum == 5)
		{
			if(isAction)
			{
				this.thisTransform.position = new Vector3(5,0,0);
				
				yield return null;
				damagedObject = null;
				isAction = false;
				PoolManager.Despawn(_thisGameObject);
			}
			else
			{				
				this.BulletDamage = this.BulletDamage * 0.6f;
				this.isAction = true;
				this.bulletState = BulletObject.BulletState.Action;
				StartCoroutine(bulletState.ToString());
			}			
		}
		else if(WeaponNum == 7 || WeaponNum == 8)
		{
			this.bulletState = BulletObject.BulletState.Action;
			StartCoroutine(bulletState.ToString());
		}
		else
		{
			// Moved to a fixed point and held there for one frame before its state is cleared and
			// it is despawned.
			this.thisTransform.position = new Vector3(5,0,0);
			
			yield return null;
			damagedObject = null;
			isAction = false;
			PoolManager.Despawn(_thisGameObject);
		}
	}
	
	
	void DestroyObject()
	{
		isAction = false;
		damagedObject = null;
		PoolManager.Despawn(_thisGameObject);
	}
	
	public bool BulletDamaged(GameObject _gameobject)
	{
		bool damage = false;
		// Weapons 5 and 7 remember the last object hit and return false for further contact with
		// it, so one target is not counted again; any other weapon always counts the hit.
		if(WeaponNum == 5 || WeaponNum == 7)
		{
			if(damagedObject != null && damagedObject.Equals(_gameobject))
			{
				damage = false;
			}
			else
			{
				damage = true;
				damagedObject = _gameobject;
				this.bulletState = BulletObject.BulletState.Dead;
			}
		}
		else
		{
			damage = true;
			damagedObject = null;
			this.bulletState = BulletObject.BulletState.Dead;
		
		}			
		return damage;
	}
	
	[HideInInspector()]
	public enum BulletState
	{
		Action,
		Dead
	}
	
}
