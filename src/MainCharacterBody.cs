/*
 * Relays hits, fever, item and coin pickups on the character body to listeners through events,
 * playing a sound for pickups and ignoring everything once the linked MainCharacter reports it is
 * dead. Each event's add accessor attaches a handler only while the event is empty, so each event
 * holds at most one listener and later subscribers are dropped until it is removed. mainCharacter
 * must be assigned before any relay method runs, since every one reads it.
 */
using UnityEngine;

public class MainCharacterBody : MonoBehaviour {
	
	public delegate void Delegate();
	
	public delegate void DelegateParam1(int _coin);
	
	public delegate void DelegateParam2(int item, int sss);
	
	public delegate void DelegateStringParam(string _type);
	
	public delegate void DelegateFloat1(float _param);

	public event DelegateParam1 OnCoinComplete {
		add {
			if(onCoinComplete == null)
				onCoinComplete += value;
		}
		remove {
			onCoinComplete -= value;
		}
	} 
	
	private DelegateParam1 onCoinComplete;
	
	public event DelegateParam1 OnItemComplete {
		add {
			if(onItemComplete == null)
				onItemComplete += value;
		}
		remove {
			onItemComplete -= value;
		}
	}

	private DelegateParam1 onItemComplete;

	public event DelegateParam1 OnFeverComplete {
		add {
			if(onFeverComplete == null)
				onFeverComplete += value;
		}
		remove {
			onFeverComplete -= value;
		}
	}

	private DelegateParam1 onFeverComplete;

	public event DelegateFloat1 OnCharacterDamage {
		add {
			if(onCharacterDamage == null)
				onCharacterDamage += value;
		}
		remove {
			onCharacterDamage -= value;
		}
	} 
	
	private DelegateFloat1 onCharacterDamage;

	private tk2dAnimatedSprite _thisSprite;
	
	public tk2dAnimatedSprite ThisSprite {
		get { return _thisSprite; }
	}
	
	public MainCharacter mainCharacter;

	public bool IsUnbeatable {
		get { return isUnbeatable; }
		set { isUnbeatable = value; }
	}

	private bool isUnbeatable;

	public bool IsGiant {
		get { return isGiant; }
		set { isGiant = value; }
	}

	private bool isGiant;
	
	/// <summary>
	/// Caches the sprite exposed by ThisSprite; it stays null if the GameObject has no
	/// tk2dAnimatedSprite.
	/// </summary>
	void Awake() {
		_thisSprite = gameObject.GetComponent<tk2dAnimatedSprite>();
	}
	
	void Start () {

	}
	
	void Update () {
	
	}

	/// <summary>
	/// The skill check comes before isUnbeatable, so while skill slot 1 is active a hit calls
	/// setItemAction(1, false) and reports -10001 even when unbeatable; isUnbeatable blocks only
	/// the plain damage path.
	/// </summary>
	public void OnDamageUpdate(float _value) {
		if(!mainCharacter.CharacterDead()){
			if(mainCharacter.skillValue[1]){
				mainCharacter.setItemAction(1, false);
				if(onCharacterDamage != null)
					onCharacterDamage(-10001f);
			}else {
				if(isUnbeatable){
					return;
				}
				if(onCharacterDamage != null)
					onCharacterDamage(_value);
			}
		}
	}

	public void OnFeverUpdate(int _index) {
		if(!mainCharacter.CharacterDead()){
			// The sound plays only when a listener is attached, so with no subscriber the pickup
			// is silent as well as unreported.
			if(onFeverComplete != null) {
				if(Managers.Audio != null) {
                    Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_FEVERADD);
				}
                
                onFeverComplete(_index);
			}
		}
	}
	
	public void OnItemUpdate(int _index) {
		if(!mainCharacter.CharacterDead()){
			if(onItemComplete != null) {
				PlayItemSound(_index);
				onItemComplete(_index);
			}
		}
	}

	public void OnCoinUpdate(int _index) {
		if(!mainCharacter.CharacterDead()){
			if(onCoinComplete != null) {
				if(Managers.Audio != null) {
					Managers.Audio.PlayFXItemSound(AudioManager.FX_ITEM_SOUND.FX_ITEM_COINADD);
				}
				                
                onCoinComplete(_index);
			}
		}
    }

	/// <summary>
	/// Maps the item index to a sound: 1 plays shield, 2 power-up, 5 heal, 4 no sound, and any
	/// other index the generic item sound.
	/// </summary>
	private void PlayItemSound(int _index){
        if(Managers.Audio != null) {
		    if(_index == 1) {
                Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_SHIELD);
		    }else if(_index == 2) {
                Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_POWERUP);
		    }else if(_index == 4) {
		    }else if(_index == 5) {
                Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_HEALL);
		    }else {
                Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_ITEMADD);
		    }
        }
    }
	
	public bool CharacterDead() {
		return mainCharacter.CharacterDead();
	}

	/// <summary>
	/// Forwards the hole trigger to MainCharacter; this body adds no logic of its own.
	/// </summary>
	public void OnTriggerStayHole(Collider coll) {
		mainCharacter.OnTriggerStayHole(coll);
	}
}
