/*
 * Drives a player character that runs, jumps, glides, shoots and takes giant, booster, fever and
 * death phases. Movement is a state machine: each CharacterState value has a coroutine of the same
 * name. That coroutine runs while characterState still holds its value, then starts the coroutine
 * named by the new value, so input methods and other scripts change behaviour just by assigning
 * characterState. All airborne coroutines share one velocity vector and the isGround flag with
 * checkGround, which decides landings, pits and deadly falls. Shooting runs on a cooldown counted
 * in Update and spawns pooled bullets. Init or TutorialInit must run after Awake and after the
 * weapon values are set, because they load the bullet prefab by those values and start the state
 * chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SmoothMoves;

public class MainCharacter : MonoBehaviour
{
	/// <summary>
	/// A subscriber is added only while none is attached, so the event holds at most one handler.
	/// Later additions are ignored until the current handler is removed.
	/// </summary>
	public event DelegateParam1 OnCoinComplete
	{
		add
		{
			if(onCoinComplete == null)
			{
				onCoinComplete += value;
			}			
		}
		remove
		{
			onCoinComplete -= value;
		}
	}
	/// <summary>
	/// Same single-subscriber rule as OnCoinComplete. FeverTime raises it with the sub character,
	/// or with null when there is none.
	/// </summary>
	public event DelegateSubcharacter OnFeverReadyComplete
	{
		add
		{
			if(onFeverReadyComplete == null)
			{
				onFeverReadyComplete += value;
			}			
		}
		remove
		{
			onFeverReadyComplete -= value;
		}
	}

	/// <summary>
	/// Single-subscriber like the events above. It is raised on death, at the end of the intro, on
	/// giant mode changes and around DropDead.
	/// </summary>
	public event DelegateState OnStateDelegate
	{
		add
		{
			if(onStateDelegate == null)
			{
				onStateDelegate += value;
			}			
		}
		remove
		{
			onStateDelegate -= value;
		}
	}	
	
	public delegate void Delegate();
	public delegate void DelegateParam1(int _coin);
	public delegate void DelegateParam2(int item,int sss);	
	public delegate void DelegateState(CharacterState state);
	public delegate void DelegateSubcharacter(SubCharacter _sub);
	
	private DelegateParam1 onCoinComplete;
	private DelegateSubcharacter onFeverReadyComplete;
	private DelegateState onStateDelegate;	
	
    /// <summary>
    /// Values double as coroutine names: the chain calls StartCoroutine with ToString() of the
    /// value, so any value assigned to characterState needs a method spelled exactly the same.
    /// Enter, Fever and DropDeadReady have no coroutine of their name in this class.
    /// </summary>
    [HideInInspector]
    public enum CharacterState
    {
        Ready,
        Idle,
        Enter,
        Run,
        Jump1,
        Jump2,
        Jump3,
        Jump1NoUp,
        Jump2NoUp,
        FireJump1,
        FireJump2,
        FireJump3,
        FireGround,  
        Downhill,
        DeadAir,
		DeadGround,
        Fever,
        Booster,
        LastBooster,
        Revive,
		CharacterIntro,
		GiantEnd,
		GiantReady,
		DropDeadReady,
		DropDead,
		Drop,
    };
	/// <summary>
	/// Every state coroutine tests this in its loop condition. Assigning it ends the running state
	/// coroutine at its next frame and starts the one named by the new value.
	/// </summary>
	public CharacterState characterState = CharacterState.Idle;	
	public CharacterState Character_State
	{
		set { characterState = value; }
	}
	private bool isDead = false;
	public bool IsDead
	{
		get { return isDead;}
		set { isDead = value; }
	}
	
	private ShadowObject _shadowObject;
	/// <summary>
	/// Run smoke spawned in Init. It stays null after TutorialInit, which is why Run, GiantEnd and
	/// FeverTime test it for null.
	/// </summary>
	private GameObject runFxObject;
	/// <summary>
	/// Caches components and positions before Init. initPosition keeps the scene position as the
	/// resting ground point used by checkGround, landings and CharacterIntro, while the body is
	/// moved 0.7 to the left so CharacterIntro can slide it back in. Every skill object starts
	/// inactive. The particle system of the one at index 4 is kept because setItemAction index 5
	/// maps to it.
	/// </summary>
	void Awake()
	{
		cameraShakeScript = this.GetComponent<DHCameraShake>();
		// Starting above the default 0.4 delay makes the first shot available at once.
		totalTime = 1f;
		thisTransform = this.transform;
		thisGameObject = this.gameObject;
		spPointTransform = spPoint;
		subPointTransform = subPoint;
		characterBodyObject = CharacterBody;
		_animation = characterBodyObject.GetComponent<SmoothMoves.BoneAnimation>();
		_animation.RegisterUserTriggerDelegate(ObjectUserTrigger);
		initPosition = thisTransform.position;	
		// Resting position while giant; its y matches the end position of GiantReady.
		giantInitPosition = new Vector3(-1.1f,-0.173f,0f);		
		thisTransform.position = new Vector3(initPosition.x - 0.7f,initPosition.y,initPosition.z);
		skillObject = new GameObject[skillList.Length];
		for(int i = 0;i < skillList.Length;i++)
		{
			skillObject[i] = skillList[i];
			skillObject[i].SetActive(false);
			if(i == 4)
			{
				_particleSystem = skillObject[i].particleSystem;
			}
		}
	}
	private bool isFire = false;
	public bool IsFire
	{
		get { return isFire;}
		set { isFire = value; }
	}
	
	/// <summary>
	/// Initial upward speed of a jump. With Gravity 13, Jump1 rises for 3.77 / 13 ≈ 0.29 s to about
	/// 3.77² / (2 × 13) ≈ 0.55 units.
	/// </summary>
	private float jumpSpeed = 3.77f;
	public float JumpSpeed
	{
		get { return jumpSpeed; }
		set { jumpSpeed = value; }
	}
	private float jumpTime = 0.45f;	
	private float gravity = 13.0f;
	public float Gravity
	{
		get { return gravity; }
		set { gravity = value; }
	}
	/// <summary>
	/// Divisor of the DeadAir slide time (1 means one second) and multiplier of the DeadGround
	/// easing step.
	/// </summary>
	private float _moveSpeed = 1f;
	
	public Transform[] fxList;	

	/// <summary>
	/// Held only as the string returned by LoadingWindows.NextE and turned back into an int by
	/// NextDint with the same second argument. Read and write it through CharacterNum, not through
	/// the field.
	/// </summary>
	private string characterNum = string.Empty;
	public int CharacterNum
	{
		get
		{
			return LoadingWindows.NextDint(characterNum, Constants.DefalutAppName);
		}
		set
		{
			characterNum = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}
	}
	/// <summary>
	/// Same stored form as characterNum.
	/// </summary>
	private string characterLevel = string.Empty;
	public int CharacterLevel
	{
		get
		{
			return LoadingWindows.NextDint(characterLevel, Constants.DefalutAppName);
		}	
		set
		{
			characterLevel = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}		
	}
	
	/// <summary>
	/// The setter also writes bulletDelayTime, the cooldown that Update and the fire gate actually
	/// check; weaponDelay itself is only returned by the getter.
	/// </summary>
	private float weaponDelay = 0.25f;
	public float WeaponDelay
	{
		get { return weaponDelay; }
		set { weaponDelay = value; bulletDelayTime = value; }
	}
	private float bulletSpeed = 3f;
	public float BulletSpeed
	{
		get { return bulletSpeed; }
		set { bulletSpeed = value; }
	}
	/// <summary>
	/// Same stored form as characterNum; Init builds the bullet prefab path from this and
	/// WeaponLevel.
	/// </summary>
	private string weaponNum = string.Empty;
	public int WeaponNum
	{
		get
		{
			return LoadingWindows.NextDint(weaponNum, Constants.DefalutAppName);
		}	
		set
		{
			weaponNum = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}		
	}
	
	private string weaponLevel = string.Empty;
	public int WeaponLevel
	{
		get
		{
			return LoadingWindows.NextDint(weaponLevel, Constants.DefalutAppName);
		}
		set
		{
			weaponLevel = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}		
	}
	
	/// <summary>
	/// Stored like characterNum but read back as a float with NextDfloat.
	/// </summary>
	private string weaponDamage = string.Empty;
	public float WeaponDamage
	{
		get
		{
			return LoadingWindows.NextDfloat(weaponDamage, Constants.DefalutAppName);
		}	
		set
		{
			weaponDamage = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}
	}
	
	/// <summary>
	/// A value above 0 makes Init spawn the prefab SubChar_&lt;num&gt;_&lt;grade&gt;, which is
	/// SubChar_4_5 with these defaults; 0 or less skips the sub character.
	/// </summary>
	private int subCharacterNum = 4;
	public int SubCharacterNum
	{
		get
		{
			return subCharacterNum;
		}	
		set
		{
			subCharacterNum = value;
		}
	}
	
	private int subCharacterGrade = 5;
	public int SubCharacterGrade
	{
		get
		{
			return subCharacterGrade;
		}	
		set
		{
			subCharacterGrade = value;
		}
	}	

	private GameObject thisGameObject;
	private Transform thisTransform;
	public Transform spPoint;
	private Transform spPointTransform;
	public Transform subPoint;
	public Transform runEffectPoint;
	public Transform jump2EffectPoint;
	private GameObject characterBodyObject;
	public GameObject CharacterBody;
	public MainCharacterBody bodyScript;
	private Transform subPointTransform;
    public GameObject[] skillList;
    private GameObject[] skillObject;

    private BoneAnimation _animation;
	public BoneAnimation GetBoneAnimation
	{
		get { return _animation; }
	}
	private tk2dSprite bulletTk2dSprite;
    private Vector3 initPosition;
	private Vector3 giantInitPosition;
	
	private int fireCount = 0;
	
    /// <summary>
    /// Velocity shared by all jump, fall and glide coroutines. x is set to 0 and only y changes,
    /// and several states continue the velocity left by the previous one.
    /// </summary>
    private Vector2 jumpDirectionMove;

	/// <summary>
	/// Shared landing flag. Every airborne coroutine clears it on entry, and checkGround sets it on
	/// landing and does nothing while it is true.
	/// </summary>
	private bool isGround = true;
	/// <summary>
	/// Cooldown gate: each shot clears it, and Update sets it again once totalTime reaches
	/// bulletDelayTime.
	/// </summary>
	private bool isFireReady = true;
	/// <summary>
	/// Set by each state coroutine on entry: on in running, jumping and firing states, off in idle,
	/// ready, dead, booster, intro and fever. Shots are blocked while it is off.
	/// </summary>
	private bool isFireMode = true;
	protected ParticleSystem _particleSystem = null;
	
	private GameObject bulletGameObject;
	private Transform bulletTransform;
	private BulletObject bulletObject;
	
	private GameObject subCharacterObject;
	private SubCharacter subCharacter;
	
	private bool isGiantMode = false;
	private DHCameraShake cameraShakeScript;
	
	/// <summary>
	/// Seconds since the last shot, counted up until it reaches bulletDelayTime.
	/// </summary>
	private float totalTime = 1f;
	private float bulletDelayTime = 0.4f;
	private bool autoShot = false;
	private bool isUnbeatable = false;
	/// <summary>
	/// Per-item flags written by setItemAction at the item's index. Index 2, the giant item, also
	/// doubles bullet damage in FireBulletOnce.
	/// </summary>
	public bool[] skillValue = new bool[10];
	/// <summary>
	/// StopAction clears this to freeze movement. Only Jump1, Jump2, Downhill and DownhillLanding
	/// test it; the other airborne states keep moving.
	/// </summary>
	private bool isAction = true;

    /// <summary>
    /// Each frame, keeps the sub character at subPoint (x fixed at -2 while giant), advances the
    /// shot cooldown and fires when auto fire is on. Example: with bulletDelayTime 0.4 at 60 frames
    /// per second, totalTime grows by about 0.0167 a frame, so the next shot is ready after about
    /// 24 frames.
    /// </summary>
    void Update()
    {
		if(subCharacter != null)
		{
			if(isGiantMode)
			{
				subCharacter.ChangeSubPosition(new Vector3(-2f,subPointTransform.position.y,subPointTransform.position.z));
			}
			else
			{
				subCharacter.ChangeSubPosition(subPointTransform.position);
			}
		}
		
		if (totalTime >= bulletDelayTime)
        {
			if(!isFireReady)
			{
            	isFireReady = true;
			}
        }
        else
        {
            totalTime += Time.smoothDeltaTime;
        }
		
		// Auto fire uses the same gate and timer as FireButtonDown, so both share one cooldown.
		if(autoShot && isFireReady && isFireMode)
		{
			totalTime = 0f;
            StartCoroutine(FireBulletOnce());
			isFireReady = false;
		}
    }
	
	/// <summary>
	/// Must run after WeaponNum and WeaponLevel are set. The bullet prefab path is built from them
	/// (weapon 3 level 2 loads Prefabs/Bullet/Bullet_3_2), and a pool of 5 copies is created for
	/// FireBulletOnce. It then spawns the sub character if there is one, a pooled shadow tied to
	/// this object at initPosition.y, and the run smoke 0.176 below the ground point.
	/// </summary>
	public void Init()
	{		
		// Shooting stays off until a state that allows it, such as Run, takes over.
		isFireMode = false;
		bulletGameObject = Resources.Load("Prefabs/Bullet/Bullet_"+WeaponNum+"_"+WeaponLevel) as GameObject;
		bulletTk2dSprite = bulletGameObject.GetComponent<tk2dSprite>();
		bulletTransform = bulletGameObject.transform;
		PoolManager.instance.CreatePrefabPool(bulletGameObject,5);
	
		if(subCharacterNum > 0)
		{
			GameObject subCharacterSource = Resources.Load("Prefabs/SubCharacter/SubChar_"+subCharacterNum+"_"+subCharacterGrade) as GameObject;	
			subCharacterObject = Instantiate(subCharacterSource,subPointTransform.position,Quaternion.identity) as GameObject;
			subCharacter = subCharacterObject.GetComponent<SubCharacter>();
		}		
		
		GameObject _shadowGO = PoolManager.Spawn("CharacterShadowObject");
		_shadowObject = _shadowGO.GetComponent<ShadowObject>();
		_shadowObject.StartAction(thisGameObject,initPosition.y,-0.04f,-0.59f);
		
		GameObject _go = PoolManager.Spawn("FX_Char_GiantMode_Run_Smoke");
		runFxObject = _go;
		runFxObject.transform.position = new Vector3(initPosition.x,initPosition.y - 0.176f,-1f);
		characterState = CharacterState.Idle;
		// Starts the chain by name; from here each state coroutine starts its own successor.
		StartCoroutine(characterState.ToString());
	}
	
	/// <summary>
	/// Reduced Init for the tutorial. It loads the same bullet pool and shadow and starts Idle, but
	/// spawns no sub character and no run smoke, leaving runFxObject null.
	/// </summary>
	public void TutorialInit()
	{
		bulletGameObject = Resources.Load("Prefabs/Bullet/Bullet_"+WeaponNum+"_"+WeaponLevel) as GameObject;
		bulletTk2dSprite = bulletGameObject.GetComponent<tk2dSprite>();
		bulletTransform = bulletGameObject.transform;
		PoolManager.instance.CreatePrefabPool(bulletGameObject,5);
		
		GameObject _shadowGO = PoolManager.Spawn("CharacterShadowObject");
		_shadowObject = _shadowGO.GetComponent<ShadowObject>();
		_shadowObject.StartAction(thisGameObject,initPosition.y,-0.04f,-0.59f);
		characterState = CharacterState.Idle;
		StartCoroutine(characterState.ToString());
	}
	
	/// <summary>
	/// A manual shot needs the object active, auto fire off, the character alive and not boosting,
	/// the cooldown elapsed and a state with fire mode on. Otherwise the press is dropped, not
	/// queued.
	/// </summary>
	public void FireButtonDown()
	{
		if(!thisGameObject.activeSelf)return;
		if(autoShot)return;
		if(isDead || characterState == CharacterState.Booster)
		{
			return;
		}
		if(isFireReady  && isFireMode)
		{
            // FireBulletOnce does all its work before its first yield, so the bullet exists before
            // the timer is reset.
            StartCoroutine(FireBulletOnce());
			totalTime = 0f;
			isFireReady = false;
		}
	}
	
	public void FireButtonUp()
	{
	}
	/// <summary>
	/// Advances the jump chain by one step: Run or FireGround becomes Jump1, any first-jump state
	/// or Drop becomes Jump2, and any second-jump state becomes Downhill (glide). Presses in other
	/// states, such as Jump3 or Downhill, do nothing, so one airtime gives at most two jumps and
	/// one glide.
	/// </summary>
	public void JumpButtonDown()
	{
		if(!thisGameObject.activeSelf)return;
		if(isDead || characterState == CharacterState.Booster)
		{
			return;
		}
		if(characterState == CharacterState.Jump1 || characterState == CharacterState.FireJump1 ||
			characterState == CharacterState.Jump1NoUp || characterState == CharacterState.Drop)
		{
			characterState = CharacterState.Jump2;
		}
		else if(characterState == CharacterState.Jump2 || characterState == CharacterState.FireJump2 ||
				characterState == CharacterState.Jump2NoUp)
		{
			characterState = CharacterState.Downhill;
		}	
		else if(characterState == CharacterState.Run || characterState == CharacterState.FireGround)
		{
			characterState = CharacterState.Jump1;
		}
	}
	
	/// <summary>
	/// Releasing during a glide ends it: Downhill becomes Jump3, which falls under normal gravity.
	/// </summary>
	public void JumpButtonUp()
	{
		if(!thisGameObject.activeSelf)return;
		if(isDead || characterState == CharacterState.Booster)
		{
			return;
		}
		if(characterState == CharacterState.Downhill)
		{
			characterState = CharacterState.Jump3;
		}
	}	
	/// <summary>
	/// Runs the same cooldown count as Update, and once the delay passes it returns a firing state
	/// to its plain counterpart: FireGround to Run, FireJump1 to Jump1NoUp, FireJump2 to Jump2NoUp
	/// and FireJump3 to Jump3. The NoUp states let this return happen without a new jump impulse.
	/// Once started, it loops forever.
	/// </summary>
	IEnumerator ChangeAction()
	{
		while(true)
		{
			if (totalTime >= bulletDelayTime)
	        {		
				if(!isFireReady)
				{
					isFireReady = true;					
	                if (characterState == CharacterState.FireGround)
	                {
	                    characterState = CharacterState.Run;
	                }
	                else if (characterState == CharacterState.FireJump1)
	                {
	                    characterState = CharacterState.Jump1NoUp;
	                }
	                else if (characterState == CharacterState.FireJump2)
	                {
	                    characterState = CharacterState.Jump2NoUp;
	                }
	                else if (characterState == CharacterState.FireJump3)
	                {
	                    characterState = CharacterState.Jump3;
	                }
				}
	        }
	        else
	        {
	            totalTime += Time.smoothDeltaTime;
	        }
			yield return null;
		}
	}
	
	/// <summary>
	/// Decides whether an airborne character has landed. The ray goes down 1 unit from the fixed
	/// initPosition, not from the body, so it tests what lies under the running spot. Landing needs
	/// ground there and the body at or below initPosition.y, and then snaps it back to resting
	/// height.
	/// </summary>
	private void checkGround()
	{
		if(isGround)
		{
			return;
		}
		// Checked first, so a fall into a pit ends in DropDead once y reaches -1, whatever the ray
		// would find.
		if(thisTransform.position.y <= -1f)
		{
			characterState = CharacterState.DropDead;
			return;
		}
		bool isG = false;
		RaycastHit[] hits = Physics.RaycastAll(initPosition,Vector3.down,1f);
		for (int i = 0; i < hits.Length; i++)
		{
			// A trap hole always wins: the loop stops with false, so a GROUND hit later in the
			// results cannot override it.
			if(hits[i].transform.CompareTag("TRAP_HOLE"))
			{
				isG = false;
				break;
			}
			if(hits[i].transform.CompareTag("GROUND"))
			{
				isG = true;
			}
		}
		if(initPosition.y >= thisTransform.position.y)
		{
			if(isG)
			{
				isGround = true;
				// In the dead states isGround is still set, but the position is not snapped, so
				// the death slide keeps its own path.
				if(characterState != CharacterState.DeadAir && characterState != CharacterState.DeadGround)
				{
					// A giant landing shakes the camera and snaps only y and z to the giant
					// height, keeping x.
					if(isGiantMode)
					{
						cameraShakeScript.DoCameraShake(0.03f,0.002f);
						thisTransform.position = new Vector3(thisTransform.position.x,giantInitPosition.y,giantInitPosition.z);		
					}
					else
					{
						thisTransform.position = initPosition;							
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Maps the weapon number to a fire sound. Weapon 8 shares weapon 7's sound, and numbers
	/// outside 1 to 8 use weapon 1's. Nothing plays while Managers.Audio is null.
	/// </summary>
	private void PlayFireSound()
	{
		if(Managers.Audio != null)
		{
			switch(WeaponNum.ToString())
			{
		 	case "1"	: 
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_WEAPON1,false); 
				break;
		 	case "2"	: 
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_WEAPON2,false); 
				break;
		 	case "3"	: 
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_WEAPON3,false); 
				break;
		 	case "4"	: 
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_WEAPON4,false); 
				break;
		 	case "5"	: 
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_WEAPON5,false); 
				break;
		 	case "6"	: 
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_WEAPON6,false); 
				break;
		 	case "7"	: 
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_WEAPON7,false); 
				break;
		 	case "8"	: 
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_WEAPON7,false); 
				break;
		 	default		: 
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_WEAPON1,false); 
				break;
			}	
		}	
	}
	/// <summary>
	/// Spawns one pooled bullet at spPoint, or two for weapons 6 and 8, and sets each from the
	/// current weapon values. All work happens before the single yield, so it completes inside the
	/// StartCoroutine call.
	/// </summary>
	IEnumerator FireBulletOnce()
	{
		PlayFireSound();
		
		GameObject _go = PoolManager.Spawn(bulletGameObject);
		bulletObject = _go.GetComponent<BulletObject>();

		bulletObject.ThisTransform.localPosition = new Vector3(spPointTransform.position.x,spPointTransform.position.y,-0.00001f);
		bulletObject.ThisTransform.rotation = Quaternion.identity;		
		// Bullets scale with the body: 1.7 while giant, the same scale GiantReady gives the
		// character. The scale is set on every spawn in either branch.
		if(isGiantMode)
		{
			bulletObject.ThisTransform.localScale = new Vector3(1.7f,1.7f,1.7f);		
		}
		else
		{
			bulletObject.ThisTransform.localScale = new Vector3(1f,1f,1f);		
		}
		
		bulletObject.WeaponNum = WeaponNum;
		bulletObject.WeaponLevel = WeaponLevel;
		bulletObject.BulletSpeed = bulletSpeed;
		bulletObject.BulletType = 1;
		bulletObject.IsAction = false;
		// skillValue[2] is the giant item flag, so giant mode doubles damage; for example, 10
		// becomes 20.
		if(skillValue[2])
		{
			bulletObject.BulletDamage = WeaponDamage*2f;
		}
		else
		{
			bulletObject.BulletDamage = WeaponDamage;
		}
		bulletObject.FireBulletStart();
		// Weapons 6 and 8 add a second bullet 0.1 higher, turned 17 degrees about z, with
		// BulletType 2 instead of 1. Afterwards bulletObject points at this second bullet.
		if(WeaponNum == 6 || WeaponNum == 8)
		{
			GameObject _go1 = PoolManager.Spawn(bulletGameObject);
			bulletObject = _go1.GetComponent<BulletObject>();
			bulletObject.ThisTransform.localPosition = new Vector3(spPointTransform.position.x,spPointTransform.position.y+0.1f,-0.00001f);
			bulletObject.ThisTransform.rotation = Quaternion.identity;	
			bulletObject.ThisTransform.Rotate(Vector3.forward * 17f);
			if(isGiantMode)
			{
				bulletObject.ThisTransform.localScale = new Vector3(1.7f,1.7f,1.7f);		
			}
			else
			{
				bulletObject.ThisTransform.localScale = new Vector3(1f,1f,1f);		
			}			
			bulletObject.WeaponNum = WeaponNum;
			bulletObject.WeaponLevel = WeaponLevel;
			bulletObject.BulletSpeed = bulletSpeed;
			bulletObject.BulletType = 2;
			bulletObject.IsAction = false;
			if(skillValue[2])
			{
				bulletObject.BulletDamage = WeaponDamage*2f;
			}
			else
			{
				bulletObject.BulletDamage = WeaponDamage;
			}
			bulletObject.FireBulletStart();
		}
		yield return null;
	}
	
	/// <summary>
	/// Applies one colour and blend amount to each named bone of the body animation. Unbeatable
	/// uses it to blink gray at 0.7 and to restore white at 1.
	/// </summary>
	private void SetBoneColor(Color _new,float amount)
	{
		_animation.SetBoneColor("body",_new,amount);
		_animation.SetBoneColor("hand_L",_new,amount);
		_animation.SetBoneColor("hand_R",_new,amount);
		_animation.SetBoneColor("head",_new,amount);
		_animation.SetBoneColor("leg_L",_new,amount);
		_animation.SetBoneColor("leg_R",_new,amount);
		_animation.SetBoneColor("head1",_new,amount);
		_animation.SetBoneColor("Bone 2",_new,amount);
		_animation.SetBoneColor("Bone 3",_new,amount);
		_animation.SetBoneColor("Bone 4",_new,amount);
		_animation.SetBoneColor("Bone 5",_new,amount);
		_animation.SetBoneColor("Bone 6",_new,amount);
		_animation.SetBoneColor("Bone 7",_new,amount);
		_animation.SetBoneColor("Bone 8",_new,amount);
		_animation.SetBoneColor("pet1",_new,amount);
		_animation.SetBoneColor("wing_R",_new,amount);
		_animation.SetBoneColor("wing_L",_new,amount);
		_animation.SetBoneColor("ball",_new,amount);
	}
	

	/// <summary>
	/// The setter also updates bodyScript so both flags match; the coroutines below write the two
	/// fields directly instead.
	/// </summary>
	public bool IsUnbeatable
	{
		get
		{
			return isUnbeatable;
		}
		set
		{
			isUnbeatable = value;
			bodyScript.IsUnbeatable = value;
		}
	}
	/// <summary>
	/// Blinks gray and white, 0.2 s each, while invulnerability lasts and the object is active, and
	/// always ends on white.
	/// </summary>
	IEnumerator Unbeatable()
	{
		while(isUnbeatable && thisGameObject.activeSelf)
		{		
			SetBoneColor(Color.gray,0.7f);
			yield return new WaitForSeconds(0.2f);
			
			SetBoneColor(Color.white,1f);
			yield return new WaitForSeconds(0.2f);
		}	
		SetBoneColor(Color.white,1f);
	}
	
	/// <summary>
	/// Gives two seconds of blinking invulnerability. Clearing both flags at the end also makes the
	/// blink loop exit at its next check, and the white tint here applies at once rather than after
	/// that loop's wait.
	/// </summary>
	public IEnumerator StartUnbeatable()
	{
		bodyScript.IsUnbeatable = true;
		isUnbeatable = true;
		StartCoroutine(Unbeatable());
		yield return new WaitForSeconds(2.0f);
		StopCoroutine("Unbeatable");
		bodyScript.IsUnbeatable = false;
		isUnbeatable = false;
		SetBoneColor(Color.white,1f);
	}

	private void ObjectUserTrigger(UserTriggerEvent copyEvent)
	{
	}

	
	/// <summary>
	/// Has the parameter list of a tk2d animated sprite frame event. Each call spawns a pooled run
	/// puff at runEffectPoint if the pool returns one.
	/// </summary>
	private void RunEffectAnimation(tk2dAnimatedSprite sprite,tk2dSpriteAnimationClip clip,tk2dSpriteAnimationFrame frame,int frameNum)
	{
		GameObject _go = PoolManager.Spawn("char_effect_run");
		if(_go != null)
		{
			DHPoolGameObject tempScript = _go.GetComponent<DHPoolGameObject>();
			tempScript.ThisTransform.localPosition = runEffectPoint.position;
		}
	}
	
    
    /// <summary>
    /// Plays the run animation with shooting off until the state changes. Jump input does nothing
    /// here because JumpButtonDown reacts only from Run, FireGround or a jump state.
    /// </summary>
    IEnumerator Idle()
	{
		isFireMode = false;
		if(!_animation.IsPlaying("run"))
			_animation.Play("run");
		while(characterState == CharacterState.Idle)
		{
			yield return null;
		}
		StartCoroutine(characterState.ToString());
	}
	
    /// <summary>
    /// Waiting state with shooting off and no animation change; DeadGround always ends in it.
    /// </summary>
    IEnumerator Ready()
	{
		isFireMode = false;
		while(characterState == CharacterState.Ready)
		{
			yield return null;
		}
		StartCoroutine(characterState.ToString());
	}
	
    /// <summary>
    /// Normal running with shooting on. In giant mode the run smoke is kept playing, and it is
    /// stopped on leaving Run so it does not play in the air.
    /// </summary>
    IEnumerator Run()
    {
		isFireMode = true;
		if(!_animation.IsPlaying("run"))
			_animation.Play("run");		
		while(characterState == CharacterState.Run)
		{	
			if(isGiantMode && runFxObject != null && !runFxObject.particleSystem.isPlaying)
			{
				runFxObject.particleSystem.Play();
			}
			yield return null;
		}
		if(runFxObject != null && runFxObject.particleSystem.isPlaying)
		{
			runFxObject.particleSystem.Stop();
		}
		StartCoroutine(characterState.ToString());
	}	
	/// <summary>
	/// Freezes animation and, in the states that test isAction, movement, without changing the
	/// state.
	/// </summary>
	public void StopAction()
	{
		isAction = false;
		_animation.Stop();
	}	
	/// <summary>
	/// Undoes StopAction; a paused jump continues with its stored velocity.
	/// </summary>
	public void ResumeAction()
	{
		isAction = true;
		_animation.Play();
	}
	
    /// <summary>
    /// First jump from the ground. Sets the upward speed to JumpSpeed, then each frame lowers it by
    /// Gravity × deltaTime and moves by speed × smoothDeltaTime. With 3.77 and 13 it peaks after
    /// about 0.29 s near 0.55 units, where the animation switches to jump1down. On landing it sets
    /// Run; the loop ends after the yield and Run starts.
    /// </summary>
    IEnumerator Jump1()
    {		
		isFireMode = true;
		if(Managers.Audio != null)
		{	
			Managers.Audio.StopFXCharacterSound();
		}			
		if(Managers.Audio != null)
		{		
			Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_JUMP,false);
		}
		jumpDirectionMove.x = 0;
        jumpDirectionMove.y = JumpSpeed;
		if(!_animation.IsPlaying("jump1up"))
			_animation.Play("jump1up");
		// Cleared after the impulse because checkGround returns at once while isGround is true;
		// without this, the landing test would never run.
		isGround = false;
		while(characterState == CharacterState.Jump1)
		{
			if(!isGround)
			{
				if(isAction)
				{			
		            jumpDirectionMove.y -= Gravity * Time.deltaTime;
					thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);			
					if(jumpDirectionMove.y <= 0 && !_animation.IsPlaying("jump1down"))
					{
						_animation.Play("jump1down");	
					}				
				}
				checkGround();
			}
			else
			{
				if(Managers.Audio != null)
				{	
					Managers.Audio.StopFXCharacterSound();
				}			
				if(Managers.Audio != null)
				{	
					Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_GROUND,false);
				}
				if(!_animation.IsPlaying("jump1done"))
					_animation.Play("jump1done");				
				characterState = CharacterState.Run;
			}
			yield return null;
		}	
		StartCoroutine(characterState.ToString());
    }
	
	/// <summary>
	/// Continues a first jump without a new impulse, keeping the velocity it finds, and picks the
	/// rising or falling animation by its sign. A fired first jump returns to this state, and
	/// JumpButtonDown treats it like Jump1.
	/// </summary>
	IEnumerator Jump1NoUp()
    {
		isFireMode = true;
		if(Managers.Audio != null)
		{	
			Managers.Audio.StopFXCharacterSound();
		}			
		if(Managers.Audio != null)
		{	
			Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_JUMP,false);
		}
		if(jumpDirectionMove.y <= 0)
		{
			if(!_animation.IsPlaying("jump1down"))
			{
				_animation.Play("jump1down");		
			}
		}
		else
		{
			if(!_animation.IsPlaying("jump1up"))
			{
				_animation.Play("jump1up");		
			}
		}		
		isGround = false;
		while(characterState == CharacterState.Jump1NoUp)
		{
			if(!isGround)
			{			
	            jumpDirectionMove.y -= Gravity * Time.deltaTime;
				thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);		
				checkGround();
			}
			else
			{
				if(Managers.Audio != null)
				{	
					Managers.Audio.StopFXCharacterSound();
				}			
				if(Managers.Audio != null)
				{	
					Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_GROUND,false);
				}
				if(!_animation.IsPlaying("jump1done"))
					_animation.Play("jump1done");				
				characterState = CharacterState.Run;
			}
			yield return null;
		}
		StartCoroutine(characterState.ToString());
    }	

    /// <summary>
    /// Second jump. Replaces whatever velocity the first jump had with JumpSpeed, so even from the
    /// falling half of Jump1 it rises about 0.55 units above the press height. It also spawns the
    /// jump effect at jump2EffectPoint.
    /// </summary>
    IEnumerator Jump2()
    {
		isFireMode = true;
		if(Managers.Audio != null)
		{	
			Managers.Audio.StopFXCharacterSound();
		}			
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_JUMP2,false);
		}			
		if(!_animation.IsPlaying("jump2"))
			_animation.Play("jump2");	
		GameObject _go = PoolManager.Spawn("char_effect_jump2");		
		DHPoolGameObject _characterJumpEffect = _go.GetComponent<DHPoolGameObject>();
		_characterJumpEffect.ThisTransform.localPosition = jump2EffectPoint.position;
		CharacterJump2ApriteObject _characterJumpObject = _go.GetComponent<CharacterJump2ApriteObject>();
		_characterJumpObject.StartAction();
		jumpDirectionMove.x = 0;
        jumpDirectionMove.y = JumpSpeed;		
		yield return null;

		isGround = false;
		while(characterState == CharacterState.Jump2)
		{
			if(!isGround)
			{
				if(isAction)
				{
					jumpDirectionMove.y -= Gravity * Time.deltaTime;
					thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);			
				}
				checkGround();
			}
			else
			{
				if(Managers.Audio != null)
				{	
					Managers.Audio.StopFXCharacterSound();
				}			
				if(Managers.Audio != null)
				{	
					Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_GROUND,false);
				}
if(!_animation.IsPlaying("jump1done"))
					_animation.Play("jump1done");				
				characterState = CharacterState.Run;
			}
	        yield return null;
		}	
		StartCoroutine(characterState.ToString());
    }
	
	/// <summary>
	/// Second-jump counterpart of Jump1NoUp. It keeps the current velocity, plays no jump sound,
	/// and leads to Downhill on the next jump press.
	/// </summary>
	IEnumerator Jump2NoUp()
    {
		isFireMode = true;
		if(jumpDirectionMove.y <= 0)
		{
			if(!_animation.IsPlaying("jump1down"))
			{
				_animation.Play("jump1down");		
			}
		}
		else
		{
			if(!_animation.IsPlaying("jump1up"))
			{
				_animation.Play("jump1up");		
			}
		}		
		isGround = false;
		while(characterState == CharacterState.Jump2NoUp)
		{
			if(!isGround)
			{			
	            jumpDirectionMove.y -= Gravity * Time.deltaTime;
				thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);		
				checkGround();
			}
			else
			{
				if(Managers.Audio != null)
				{	
					Managers.Audio.StopFXCharacterSound();
				}			
				if(Managers.Audio != null)
				{	
					Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_GROUND,false);
				}
if(!_animation.IsPlaying("jump1done"))
					_animation.Play("jump1done");				
				characterState = CharacterState.Run;
			}
			yield return null;
		}
		StartCoroutine(characterState.ToString());
    }
 
    /// <summary>
    /// Free fall after a glide is released. It keeps the velocity, updates the up or down animation
    /// every frame and ignores further jump presses.
    /// </summary>
    IEnumerator Jump3()
    {
		isFireMode = true;
		isGround = false;
		while(characterState == CharacterState.Jump3)
		{
			if(!isGround)
			{			
	            jumpDirectionMove.y -= Gravity * Time.deltaTime;
				thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);	
				if(jumpDirectionMove.y <= 0)
				{
					if(!_animation.IsPlaying("jump1down"))
					{
						_animation.Play("jump1down");	
					}
				}
				else if(!_animation.IsPlaying("jump1up"))
				{
					_animation.Play("jump1up");	
				}
				checkGround();
			}
			else
			{
				if(Managers.Audio != null)
				{	
					Managers.Audio.StopFXCharacterSound();
				}			
				if(Managers.Audio != null)
				{	
					Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_GROUND,false);
				}
				if(!_animation.IsPlaying("jump1done"))
					_animation.Play("jump1done");				
				characterState = CharacterState.Run;
			}
			yield return null;
		}	
		StartCoroutine(characterState.ToString());
    }	
	

    /// <summary>
    /// Glide while the jump button is held. While still rising the speed drops normally; the
    /// downhill sound loops until the next StopFXCharacterSound.
    /// </summary>
    IEnumerator Downhill()
    {
		isFireMode = true;
		if(Managers.Audio != null)
		{	
			Managers.Audio.StopFXCharacterSound();
		}				
		if(Managers.Audio != null)
		{	
			Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_DOWNHILL,true);
		}
		if(!_animation.IsPlaying("downhill"))
			_animation.Play("downhill");
		yield return null;
		isGround = false;
		while(characterState == CharacterState.Downhill)
		{
			if(!isGround)
			{
				if(isAction)
				{				
					// Resetting a negative speed to -0.35 every frame keeps gravity from building
					// up, which caps the descent. At 60 frames per second the speed used is about
					// -0.35 − 13/60 ≈ -0.57 units per second.
					if(jumpDirectionMove.y < 0)
					{
						jumpDirectionMove.y = -0.35f;	
					}				
		            jumpDirectionMove.y -= Gravity * Time.deltaTime;
					thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);			
				}
				checkGround();
			}
			else
			{
				if(Managers.Audio != null)
				{	
					Managers.Audio.StopFXCharacterSound();
				}			
				if(Managers.Audio != null)
				{	
					Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_GROUND,false);
				}
				if(!_animation.IsPlaying("jump1done"))
					_animation.Play("jump1done");				
				characterState = CharacterState.Run;
			}
			yield return null;
		}
		StartCoroutine(characterState.ToString());
    }
	
    /// <summary>
    /// Alternative glide descent that also loops on Downhill. No state value carries its name, so
    /// the chain does not start it. The start speed is JumpSpeed / height above initPosition × 0.8.
    /// At 0.5 units that is 6.03, and 6.03 × 1.7 &gt; 3.77, so the fall starts at -6.03; at 2 units
    /// it is 1.51, and 1.51 × 1.7 ≈ 2.56 &lt; 3.77, so -1 is used. A zero height gives an infinite
    /// quotient, which takes the first branch; a negative height takes the second.
    /// </summary>
    IEnumerator DownhillLanding()
    {
		isFireMode = true;
		if(Managers.Audio != null)
		{	
			Managers.Audio.StopFXCharacterSound();
		}	
		if(!_animation.IsPlaying("jump2"))
			_animation.Play("jump2");
		jumpDirectionMove.x = 0;
		float currentCharacterHeightDistance = thisTransform.position.y - initPosition.y;
		float downhillLandingSpeed = JumpSpeed / currentCharacterHeightDistance * 0.8f;
		if(downhillLandingSpeed*1.7f > JumpSpeed)
		{
        	jumpDirectionMove.y = -downhillLandingSpeed;		
		}
		else
		{
        	jumpDirectionMove.y = -1f;		
		}
		yield return null;
		isGround = false;
		while(characterState == CharacterState.Downhill)
		{
			if(!isGround)
			{
				if(isAction)
				{				
		            jumpDirectionMove.y -= Gravity * Time.deltaTime;
					Vector2 tempTranslateValue = jumpDirectionMove * Time.smoothDeltaTime;
					// A step that would pass below initPosition.y is replaced by a snap to
					// initPosition.
					if(initPosition.y <= thisTransform.localPosition.y + tempTranslateValue.y)
					{
						thisTransform.Translate(tempTranslateValue);
					}
					else
					{
						thisTransform.position = initPosition;			
					}
				}
				checkGround();
			}
			else
			{
				if(Managers.Audio != null)
				{	
					Managers.Audio.StopFXCharacterSound();
				}			
				if(Managers.Audio != null)
				{	
					Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_GROUND,false);
				}
				if(!_animation.IsPlaying("jump1done"))
					_animation.Play("jump1done");				
				characterState = CharacterState.Run;
			}
			yield return null;
		}
		StartCoroutine(characterState.ToString());
    }
	
    /// <summary>
    /// Falls with the stored velocity while the state is Downhill. It does not clear isGround, so
    /// if started while isGround is true it only plays the landing sound and animation and sets
    /// Run.
    /// </summary>
    IEnumerator JumpLanding()
    {
		isFireMode = true;
		if(Managers.Audio != null)
		{	
			Managers.Audio.StopFXCharacterSound();
		}		
		yield return null;
		while(characterState == CharacterState.Downhill)
		{
			if(!isGround)
			{
	            jumpDirectionMove.y -= Gravity * Time.deltaTime;
				thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);			
				checkGround();
			}
			else
			{
				if(Managers.Audio != null)
				{	
					Managers.Audio.StopFXCharacterSound();
				}			
				if(Managers.Audio != null)
				{	
					Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_GROUND,false);
				}
				if(!_animation.IsPlaying("jump1done"))
					_animation.Play("jump1done");				
				characterState = CharacterState.Run;
			}
			yield return null;
		}
		StartCoroutine(characterState.ToString());
	}

    
    /// <summary>
    /// Airborne shooting pose for the first jump. It keeps the velocity, chooses firejumpup or
    /// firejumpdown once at entry, and lands straight into Run without the jump1done animation.
    /// </summary>
    IEnumerator FireJump1()
    {
		isFireMode = true;
		if(Managers.Audio != null)
		{	
			Managers.Audio.StopFXCharacterSound();
		}
		jumpDirectionMove.x = 0;
		if(jumpDirectionMove.y <= 0)
		{
			if(!_animation.IsPlaying("firejumpdown"))
				_animation.Play("firejumpdown");		
		}
		else
		{
			if(!_animation.IsPlaying("firejumpup"))
				_animation.Play("firejumpup");
		}
		isGround = false;
		while(characterState == CharacterState.FireJump1)
		{
			if(!isGround)
			{
	            jumpDirectionMove.y -= Gravity * Time.deltaTime;
				thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);		
				checkGround();
			}
			else
			{
				if(Managers.Audio != null)
				{	
					Managers.Audio.StopFXCharacterSound();
				}			
				if(Managers.Audio != null)
				{	
					Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_GROUND,false);
				}
				characterState = CharacterState.Run;
			}
			yield return null;
		}	
		StartCoroutine(characterState.ToString());
    }
	
    /// <summary>
    /// Same as FireJump1 for the second jump; a jump press here leads to Downhill.
    /// </summary>
    IEnumerator FireJump2()
    {
		isFireMode = true;
		if(Managers.Audio != null)
		{	
			Managers.Audio.StopFXCharacterSound();
		}		
		jumpDirectionMove.x = 0;
		if(jumpDirectionMove.y <= 0)
		{
			if(!_animation.IsPlaying("firejumpdown"))
				_animation.Play("firejumpdown");		
		}
		else
		{
			if(!_animation.IsPlaying("firejumpup"))
				_animation.Play("firejumpup");
		}
		isGround = false;
		while(characterState == CharacterState.FireJump2)
		{
			if(!isGround)
			{
	            jumpDirectionMove.y -= Gravity * Time.deltaTime;
				thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);			
				checkGround();
			}
			else
			{
				if(Managers.Audio != null)
				{	
					Managers.Audio.StopFXCharacterSound();
				}			
				if(Managers.Audio != null)
				{	
					Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_GROUND,false);
				}
				characterState = CharacterState.Run;
			}
			yield return null;
		}		
		StartCoroutine(characterState.ToString());
    }
    
    /// <summary>
    /// Same as FireJump1; JumpButtonDown ignores presses in this state.
    /// </summary>
    IEnumerator FireJump3()
    {
		isFireMode = true;
		if(Managers.Audio != null)
		{	
			Managers.Audio.StopFXCharacterSound();
		}		
		jumpDirectionMove.x = 0;
		if(jumpDirectionMove.y <= 0)
		{
			if(!_animation.IsPlaying("firejumpdown"))
				_animation.Play("firejumpdown");		
		}
		else
		{
			if(!_animation.IsPlaying("firejumpup"))
				_animation.Play("firejumpup");
		}
		isGround = false;
		while(characterState == CharacterState.FireJump3)
		{
			if(!isGround)
			{
	            jumpDirectionMove.y -= Gravity * Time.deltaTime;
				thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);
				checkGround();
			}
			else
			{
				if(Managers.Audio != null)
				{	
					Managers.Audio.StopFXCharacterSound();
				}			
				if(Managers.Audio != null)
				{	
					Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_GROUND,false);
				}
				characterState = CharacterState.Run;
			}
			yield return null;
		}	
		StartCoroutine(characterState.ToString());
    }	
	
    /// <summary>
    /// Plays the attack animation and waits. Leaving is up to other code, such as ChangeAction's
    /// return to Run, or a jump press, which turns FireGround into Jump1.
    /// </summary>
    IEnumerator FireGround()
    {
		isFireMode = true;
		if(!_animation.IsPlaying("attack1"))
			_animation.Play("attack1");
		yield return null;
		while(characterState == CharacterState.FireGround)
		{
			yield return null;
		}
		StartCoroutine(characterState.ToString());
	}
	
    
    /// <summary>
    /// Its name differs from FireJump1 in case, and the chain uses the exact enum name, so the
    /// chain never reaches it; it only waits while the state is FireJump1.
    /// </summary>
    IEnumerator Firejump1()
    {
		isFireMode = true;
		yield return null;
		while(characterState == CharacterState.FireJump1)
		{
			yield return null;
		}
		StartCoroutine(characterState.ToString());
	}	

    /// <summary>
    /// Death in the air. Reports DeadAir to the state listener, then moves the body in a straight
    /// line to x -0.1 at ground height over _moveSpeed seconds (one second by default) and hands
    /// over to DeadGround.
    /// </summary>
    IEnumerator DeadAir()
    {
		if(Managers.Audio != null)
		{	
			Managers.Audio.StopFXCharacterSound();
		}	
		if(onStateDelegate != null)
		{
			onStateDelegate(characterState);
		}
		isDead = true;		
		isFireMode = false;
		if(!_animation.IsPlaying("deadair"))
			_animation.Play("deadair");
		Vector3 startPosition = thisTransform.position;
		Vector3 endPosition = new Vector3(-0.1f,initPosition.y,thisTransform.position.z);
		float t = 0.0f;
		yield return null;
		while(characterState == CharacterState.DeadAir)
		{	
            t += Time.deltaTime / _moveSpeed;
            if (t < 1.0f)
            {
                thisTransform.position = Vector3.Lerp(startPosition, endPosition, t);
            }
            else
            {
                thisTransform.position = endPosition;
                characterState = CharacterState.DeadGround;
            }
			yield return null;
		}
		StartCoroutine(characterState.ToString());
	}
	
    /// <summary>
    /// Slides the body right toward x 0.22, each frame covering deltaTime × _moveSpeed of the
    /// remaining gap, and stops once x passes 0.2. From x -0.1 the gap must shrink from 0.32 to
    /// below 0.02, a factor of 16, which takes about ln 16 ≈ 2.8 s. Then, once the deadground
    /// animation is over and a listener exists, it waits 1.5 s and reports the state.
    /// </summary>
    IEnumerator DeadGround()
    {
		isDead = true;
		isFireMode = false;
		if(!_animation.IsPlaying("deadground"))
			_animation.Play("deadground");
		Vector3 endPosition = new Vector3(0.22f,thisTransform.position.y,thisTransform.position.z);
		Vector3 gameendPosition = new Vector3(0.2f,thisTransform.position.y,thisTransform.position.z);
		yield return null;
		bool isMoveDone = false;
		while(!isMoveDone)
		{
			thisTransform.position = Vector3.Lerp(thisTransform.position,endPosition,Time.deltaTime * _moveSpeed);
			if(thisTransform.position.x > gameendPosition.x)
			{
				isMoveDone = true;
			}
			yield return null;
		}		
		// Without a listener this waits until the state is changed elsewhere; the Ready assignment
		// below then replaces that new state.
		while(characterState == CharacterState.DeadGround)
		{
			if(!_animation.IsPlaying("deadground"))
			{
				if(onStateDelegate != null)
				{
					yield return new WaitForSeconds(1.5f);
					onStateDelegate(characterState);
					break;
				}
			}
			yield return null;
		}
		characterState = CharacterState.Ready;
		StartCoroutine(characterState.ToString());
	}	
	
	/// <summary>
	/// Prepares the fever phase. It stops the run smoke and shooting, then on the next frame hands
	/// the sub character, or null, to the fever listener. It starts no further state coroutine;
	/// FeverTimeEnd resumes play.
	/// </summary>
	public IEnumerator FeverTime()
	{
		if(runFxObject != null && runFxObject.particleSystem.isPlaying)
		{
			runFxObject.particleSystem.Stop();
		}		
		isFireMode = false;
		yield return null;
		if(onFeverReadyComplete !=null)
		{
			if(subCharacter != null)
			{
				onFeverReadyComplete(subCharacter);		
			}
			else
			{
				onFeverReadyComplete(null);		
			}
		}
	}

    
    /// <summary>
    /// Clears the dead flag and waits for another state; shooting is not switched back on here.
    /// </summary>
    IEnumerator Revive()
    {
		isDead = false;
		while(characterState == CharacterState.Revive)
		{
			yield return null;
		}
		StartCoroutine(characterState.ToString());
	}
	
	/// <summary>
	/// Lifts the body to x = initPosition.x, y 0.2. The blend factor is t × 2, with t growing by
	/// deltaTime / 3, so it reaches 1 after 1.5 s. From then on the position equals the end, and
	/// the booster sound and downhill clip start. Whatever state ends the loop, it is overwritten
	/// with DeadAir, so this phase always leads into the death sequence.
	/// </summary>
	IEnumerator LastBooster()
	{	
		isDead = false;
		isFireMode = false;
		isFire = false;
		if(!_animation.IsPlaying("jump2"))
			_animation.Play("jump2");
		Vector3 startPosition = thisTransform.position;
		Vector3 endPosition = new Vector3(initPosition.x,0.2f,thisTransform.position.z);
		float t = 0f;		
		float _boosterSpeed = 0.3f;
		yield return null;
		while(characterState == CharacterState.LastBooster)
		{
			t += Time.deltaTime / _boosterSpeed / 10f;
			if(thisTransform.position != endPosition)
			{
				thisTransform.position = Vector3.Lerp(startPosition,endPosition,t * 2f);
			}
			else
			{
				thisTransform.position = endPosition;
				if(!_animation.IsPlaying("downhill"))
				{
					if(Managers.Audio != null)
					{
						Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BOOSTER,false);
					}
					_animation.Play("downhill");
				}
			}
			yield return null;
		}
		characterState = CharacterState.DeadAir;
		StartCoroutine(characterState.ToString());
	}
	
	/// <summary>
	/// Lifts the body to y 0.2 in 0.2 s, keeping x, then plays the Animation component on this
	/// object plus the booster sound and downhill clip. Fire and jump input are ignored in this
	/// state. BoosterEnd stops the Animation and continues with Jump2.
	/// </summary>
	public IEnumerator Booster()
	{
		isFireMode = false;
		isFire = false;
		if(!_animation.IsPlaying("jump2"))
			_animation.Play("jump2");
		Vector3 startPosition = thisTransform.position;
		Vector3 endPosition = new Vector3(thisTransform.position.x,0.2f,thisTransform.position.z);
		float t = 0f;		
		float _boosterSpeed = 0.2f;
		yield return null;
		while(characterState == CharacterState.Booster)
		{
			t += Time.deltaTime / _boosterSpeed;
			if(thisTransform.position != endPosition)
			{
				thisTransform.position = Vector3.Lerp(startPosition,endPosition,t);
			}
			else
			{
			    if (!thisTransform.animation.isPlaying)
			    {
			        thisTransform.animation.Play();
			    }
				thisTransform.position = endPosition;
				if(!_animation.IsPlaying("downhill"))
				{
					if(Managers.Audio != null)
					{
						Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BOOSTER,false);
					}
					_animation.Play("downhill");
				}
			}
			yield return null;
		}
		StartCoroutine(characterState.ToString());
	}

    /// <summary>
    /// Moves the body from where Awake left it, 0.7 left of initPosition, to initPosition in one
    /// second (t grows by deltaTime / 0.2 / 5). It then reports CharacterIntro and waits for
    /// another script to change the state before turning shooting on.
    /// </summary>
    IEnumerator CharacterIntro()
    {
		isFireMode = false;
		isFire = false;
		if(!_animation.IsPlaying("run"))
			_animation.Play("run");
		Vector3 startPosition = thisTransform.position;
		Vector3 endPosition = initPosition;
		float t = 0f;		
		float _boosterSpeed = 0.2f;
		yield return null;
		while(characterState == CharacterState.CharacterIntro)
		{
			t += Time.deltaTime / _boosterSpeed / 5f;
			// Unity compares vectors with a small tolerance, so this breaks once Lerp has reached
			// the end at t ≥ 1.
			if(thisTransform.position != endPosition)
			{
				thisTransform.position = Vector3.Lerp(startPosition,endPosition,t);
			}
			else
			{
				break;
			}
			yield return null;
		}
		if(onStateDelegate != null)
		{
			onStateDelegate(characterState);
		}
		while(characterState == CharacterState.CharacterIntro)
		{
			yield return null;
		}
		isFireMode = true;
		isFire = true;
		StartCoroutine(characterState.ToString());
	}
	
	/// <summary>
	/// Turns giant mode on: sets the giant and invulnerable flags, restarts the first fx, and grows
	/// x and y scale from 1 to 1.7 over 1/3 s (t × 3 reaches 1). While running or firing on the
	/// ground, the body rises in step from y -0.36 to -0.173. In the air only the scale changes,
	/// and checkGround applies the giant height on landing.
	/// </summary>
	public IEnumerator GiantReady()
	{
		isGiantMode = true;
		bodyScript.IsUnbeatable = true;		
		bodyScript.IsGiant = true;
		isUnbeatable = true;
		Vector3 start = new Vector3(1f,1f,1f);
		Vector3 end = new Vector3(1.7f,1.7f,1f);
		Vector3 startPosition = new Vector3(-1.1f,-0.36f,0f);
		Vector3 endPosition = new Vector3(-1.1f,-0.173f,0f);
		float t = 0f;
		yield return null;
		fxList[0].particleSystem.Stop();
		fxList[0].particleSystem.Play();
		while(true)
		{
			t += Time.deltaTime;
			if(thisTransform.localScale != end)
			{
				thisTransform.localScale = Vector3.Lerp(start,end,t * 3f);	
				if(characterState == CharacterState.Run || characterState == CharacterState.FireGround)
				{
					thisTransform.localPosition = Vector3.Lerp(startPosition,endPosition,t * 3f);		
				}
			}
			else
			{
				thisTransform.localScale = end;				
				if(characterState == CharacterState.Run)
				{
					thisTransform.localPosition = endPosition;	
				}
				break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Reverses GiantReady over 1/3 s, stopping early if giant mode is turned on again or the
	/// object is deactivated. If the body was on the ground, it then falls from the giant height
	/// with the stored velocity until checkGround lands it at normal height. Last come two seconds
	/// of blinking invulnerability, which is what ends the invulnerability GiantReady set.
	/// </summary>
	public IEnumerator GiantEnd()
	{
		StopCoroutine("GiantReady");	
		Vector3 start = new Vector3(1.7f,1.7f,1f);
		Vector3 end = new Vector3(1f,1f,1f);
		Vector3 startPosition = new Vector3(-1.1f,-0.173f,0f);
		Vector3 endPosition = new Vector3(-1.1f,-0.36f,0f);
		float t = 0f;
		yield return null;
		// Cleared only after one frame, so Update and FireBulletOnce still see giant mode until
		// then.
		isGiantMode = false;
		fxList[0].particleSystem.Stop();
		fxList[0].particleSystem.Play();
		while(!isGiantMode & thisGameObject.activeSelf)
		{
			t += Time.deltaTime;
			if(thisTransform.localScale != end)
			{
				thisTransform.localScale = Vector3.Lerp(start,end,t * 3f);
				if(characterState == CharacterState.Run || characterState == CharacterState.FireGround)
				{
					thisTransform.localPosition = Vector3.Lerp(startPosition,endPosition,t * 3f);		
				}
			}
			else
			{
				thisTransform.localScale = end;	
				if(characterState == CharacterState.Run)
				{
					thisTransform.localPosition = endPosition;	
				}
				break;
			}
			yield return null;
		}
		if(isGround)
		{
			isGround = false;
			while(!isGround && thisGameObject.activeSelf)
			{
				if(!isGround)
				{
		            jumpDirectionMove.y -= Gravity * Time.deltaTime;
					thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);		
					checkGround();
				}
				else
				{
					characterState = CharacterState.Run;
				}
				yield return null;
			}
		}
		if(runFxObject != null && runFxObject.particleSystem.isPlaying)
		{
			runFxObject.particleSystem.Stop();
		}

		bodyScript.IsGiant = false;		
		yield return StartCoroutine(StartUnbeatable());
	}
	
	/// <summary>
	/// Immediate form of GiantEnd with no animation or grace period. It clears all giant and
	/// invulnerable flags, resets the scale, and puts the body at normal running height in Run;
	/// otherwise it keeps the current height.
	/// </summary>
	public void GiantModeEnd()
	{
		isGiantMode = false;
		bodyScript.IsUnbeatable = false;		
		bodyScript.IsGiant = false;
		isUnbeatable = false;
		if(characterState == CharacterState.Run)
		{
			thisTransform.localPosition = new Vector3(-1.1f,-0.36f,0f);
		}
		else
		{
			thisTransform.localPosition = new Vector3(-1.1f,thisTransform.position.y,0f);
		}
		thisTransform.localScale = new Vector3(1f,1f,1f);		
	}

    /// <summary>
    /// Death by falling into a pit, entered from checkGround at y ≤ -1. Stops the giant coroutines,
    /// resets giant state and scale, places the body at y -1.5, shakes the camera and passes a
    /// damage value to bodyScript. Listeners get DropDeadReady first, then the state current after
    /// 1.5 s or an earlier state change; it then waits for the next state.
    /// </summary>
    IEnumerator DropDead()
    {
		isDead = true;
		isFireMode = false;
		StopCoroutine("GiantReady");	
		StopCoroutine("GiantEnd");
		isGiantMode = false;
		bodyScript.IsUnbeatable = false;		
		bodyScript.IsGiant = false;
		isUnbeatable = false;
		thisTransform.localPosition = new Vector3(-1.1f,thisTransform.position.y,0f);
		thisTransform.localScale = new Vector3(1f,1f,1f);		
		thisTransform.position = new Vector3(initPosition.x,-1.5f,0f);
		cameraShakeScript.DoCameraShake(0.05f,0.004f);
		bodyScript.OnDamageUpdate(-10002f);		
		if(onStateDelegate != null)
		{
			onStateDelegate(CharacterState.DropDeadReady);
		}	
		float t = 0f;
		while(characterState == CharacterState.DropDead && t <= 1.5f)
		{
			t += Time.deltaTime;
			yield return null;
		}
		if(onStateDelegate != null)
		{
			onStateDelegate(characterState);
		}
		while(characterState == CharacterState.DropDead)
		{
			yield return null;
		}
		StartCoroutine(characterState.ToString());
	}
	
	/// <summary>
	/// Falling off an edge, entered from OnTriggerStayHole. It starts at zero speed and accelerates
	/// under gravity. A jump press turns it into Jump2, so only the double jump can still save the
	/// character.
	/// </summary>
	IEnumerator Drop()
	{
		isFireMode = true;
		jumpDirectionMove.x = 0;
		jumpDirectionMove.y = 0;
		if(!_animation.IsPlaying("jump1down"))
			_animation.Play("jump1down");	
		isGround = false;
		while(characterState == CharacterState.Drop)
		{
			if(!isGround)
			{			
	            jumpDirectionMove.y -= Gravity * Time.deltaTime;
				thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);	
				checkGround();
			}
			else
			{
				if(Managers.Audio != null)
				{	
					Managers.Audio.StopFXCharacterSound();
				}			
				if(Managers.Audio != null)
				{	
					Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_GROUND,false);
				}
				if(!_animation.IsPlaying("jump1done"))
					_animation.Play("jump1done");			
				characterState = CharacterState.Run;
			}
			yield return null;
		}	
		StartCoroutine(characterState.ToString());
	}
	
    /// <summary>
    /// Ends the booster: stops the Animation that Booster played, turns shooting on and continues
    /// with a second jump from the booster height.
    /// </summary>
    public void BoosterEnd()
    {	
		thisTransform.animation.Stop();
		isFireMode = true;
        characterState = CharacterState.Jump2;
    }
	
    /// <summary>
    /// Returns from fever. It clears giant mode at once and runs Jump2 directly, which applies its
    /// impulse and effect; Jump2's fall loop runs only while characterState is Jump2. It then
    /// spawns a new shadow.
    /// </summary>
    public void FeverTimeEnd()
    {	
		isFireMode = true;
		GiantModeEnd();
		StartCoroutine(Jump2());
		GameObject _shadowGO = PoolManager.Spawn("CharacterShadowObject");
		_shadowObject = _shadowGO.GetComponent<ShadowObject>();
		_shadowObject.StartAction(thisGameObject,initPosition.y,-0.04f,-0.59f);
    }
	
	/// <summary>
	/// Turns an item skill on or off. index runs from 1 to skillList.Length and selects
	/// skillValue[index] and skillObject[index - 1]; other values are ignored. Index 2 is giant
	/// mode: it starts GiantReady or GiantEnd, reports the matching state, and toggles no skill
	/// object. Example: index 3 shows or hides skillObject[2].
	/// </summary>
	public void setItemAction(int index,bool _isActive)
	{
		if(index-1 < skillList.Length && index > 0)
		{
			skillValue[index] = _isActive;
			if(index == 2)
			{
				if(_isActive)
				{
					StartCoroutine(GiantReady());
					if(onStateDelegate != null)
					{
						onStateDelegate(CharacterState.GiantReady);
					}					
				}
				else
				{
					if(thisGameObject.activeSelf)
					{
						StartCoroutine(GiantEnd());
					}
					if(onStateDelegate != null)
					{
						onStateDelegate(CharacterState.GiantEnd);
					}			
				}
			}
			// Index 5 maps to skillObject[4], whose particle system Awake cached; it is stopped
			// once no particles remain alive.
			if(index == 5 && !_particleSystem.IsAlive())
			{
				_particleSystem.Stop();
			}
			if(index != 2)
			{
				skillObject[index-1].SetActive(_isActive);
			}
		}
	}
	public bool CharacterDead()
	{
		return isDead;
	}

	/// <summary>
	/// Reacts to staying inside a hole trigger; ignored when dead, in LastBooster or in Revive. It
	/// forces a ground check: a running character starts to Drop, and checkGround lands it again at
	/// once if the ray from initPosition still finds ground and no TRAP_HOLE.
	/// </summary>
	public void OnTriggerStayHole(Collider coll)
	{
		if(isDead || characterState == CharacterState.LastBooster || characterState == CharacterState.Revive)return;
		isGround = false;
		if(characterState == CharacterState.Run || characterState == CharacterState.FireGround)
		{
			characterState = CharacterState.Drop;
		}
		checkGround();
	}
	/// <summary>
	/// From now on Update fires whenever the cooldown and fire mode allow, and FireButtonDown
	/// ignores presses.
	/// </summary>
	public void AutoFireSetOn()
	{
		autoShot = true;
	}
	public void AutoFireSetOff()
	{
		autoShot = false;
	}

}
