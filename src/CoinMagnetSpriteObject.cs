/*
 * Drives a pooled coin or upgrade-stone pickup through a state machine in which each CoinState
 * value names a coroutine started with StartCoroutine(state.ToString()). ResetSpriteObject stores
 * a target transform and starts Idle, which pulls the coin toward that target until a character's
 * trigger contact sets Clash. Clash spawns a pooled effect and passes to Gone, which calls
 * DestroySpriteObject.
 */
using UnityEngine;
using System.Collections;

public class CoinMagnetSpriteObject : CoinBaseSpriteObject {
	public enum CoinObjectType {
		Coin_None,
        GoldCoin,
        SilverCoin,
        BronzeCoin,
		KingCoin,
		UpgradeStone
	}

	public CoinObjectType _coinObjectType;

	public enum CoinState {
		Idle, Ready, Clash, Gone
	}
	/// <summary>
	/// All the state coroutines read this field and each loops until it changes, so setting it here
	/// or in OnTriggerEnter hands control to the coroutine of the new state.
	/// </summary>
	protected CoinState _coinState;
	public CoinState CoinStateSetting {
		set {
			_coinState = value;
		}
	}
	
	private Transform _submarineTransform;
	
	protected override void Awake() {
		base.Awake();
	}
	
	protected override void Start() {
		base.Start();
	}
	
	protected virtual void OnTriggerEnter(Collider coll) {
		// Clash and Gone are ignored, so one coin pays out at most once even if several colliders
		// touch it.
		if (_coinState == CoinState.Clash || _coinState == CoinState.Gone) {
			return;
		}
		
		if (coll.CompareTag("CHARACTER")) {
			// Coin_None leaves this at 0, so no character is credited, yet the state still moves
			// to Clash.
			int coin = 0;
			if (_coinObjectType == CoinObjectType.GoldCoin) {
				coin = 1;
			} else if (_coinObjectType == CoinObjectType.SilverCoin) {
				coin = 2;
			} else if (_coinObjectType == CoinObjectType.BronzeCoin) {
				coin = 3;
			} else if (_coinObjectType == CoinObjectType.KingCoin) {
				coin = 4;
			} else if (_coinObjectType == CoinObjectType.UpgradeStone) {
				coin = 100;
			}
			
			if (coin > 0) {
				MainCharacterBody _thisScript = coll.GetComponent<MainCharacterBody>();
				_thisScript.OnCoinUpdate(coin);
			}
			
			_coinState = CoinState.Clash;
		} else if (coll.CompareTag("FEVER_CHARACTER")) {
			int coin = 0;
			if (_coinObjectType == CoinObjectType.GoldCoin) {
				coin = 1;
			} else if (_coinObjectType == CoinObjectType.SilverCoin) {
				coin = 2;
			} else if (_coinObjectType == CoinObjectType.BronzeCoin) {
				coin = 3;
			} else if (_coinObjectType == CoinObjectType.KingCoin) {
				coin = 4;
			} else if (_coinObjectType == CoinObjectType.UpgradeStone) {
				coin = 100;
			}
			
			if (coin > 0) {
				FeverCharacter _thisScript = coll.GetComponent<FeverCharacter>();
				_thisScript.OnCoinUpdate(coin);
			}
			
			_coinState = CoinState.Clash;
		}
	}

    public void ResetSpriteObject(Transform submarineTransform)
    {
		_submarineTransform = submarineTransform;
		
		_coinState = CoinState.Idle;
		// The enum name must match a coroutine method here, so renaming a CoinState value or its
		// coroutine breaks the transition.
		StartCoroutine(_coinState.ToString());
	}
	
	public override void DestroySpriteObject(int destroyType) {
		base.DestroySpriteObject(destroyType);

        // Only types 1 and 2 deactivate the object; Gone passes 0, which does only the base work.
        if (destroyType == 1)
        {
			SetActiveSpriteObject(false);
		} else if (destroyType == 2) {
			SetActiveSpriteObject(false);
		}
	}

    protected virtual IEnumerator Idle()
    {
		if (_coinObjectType == CoinObjectType.Coin_None) {
			yield break;
		}

        float t = 0f;
        while (_coinState == CoinState.Idle)
        {
			t += Time.deltaTime;
			// Lerp clamps its factor to 1, so the pull strengthens over time: after 0.25 s the
			// coin covers half the remaining gap that frame, and from 0.5 s on it sits on the
			// target.
			_thisTransform.position = Vector3.Lerp(_thisTransform.position, _submarineTransform.position, t * 2f);
            yield return null;
        }
		
		StartCoroutine(_coinState.ToString());
    }
	
	IEnumerator Ready() {
		if (_coinObjectType == CoinObjectType.Coin_None) {
			yield break;
		}
		
		yield return null;
		
		while (_coinState == CoinState.Ready) {
			yield return null;
		}
		
		StartCoroutine(_coinState.ToString());
	}
	
	protected virtual IEnumerator Clash() {
		if (_coinObjectType == CoinObjectType.Coin_None) {
			yield break;
		}
		
		GameObject _go = PoolManager.Spawn("CoinEffect");
		DHPoolGameObject _coinEffectSprite = _go.GetComponent<DHPoolGameObject>();
		_coinEffectSprite.ThisTransform.localPosition
			= new Vector3(_thisTransform.position.x, _thisTransform.position.y, -1f);

        CoinEffectObject _reo = _go.GetComponent<CoinEffectObject>();
        _reo.ResetCoinEffect();
		
		// Setting Gone before yielding makes the loop below exit at once, so Gone runs on the next
		// frame.
		_coinState = CoinState.Gone;
		
		yield return null;
		
		while (_coinState == CoinState.Clash) {
			yield return null;
		}
		
		StartCoroutine(_coinState.ToString());
	}
	
	protected virtual IEnumerator Gone() {
		if (_coinObjectType == CoinObjectType.Coin_None) {
			yield break;
		}
		
		DestroySpriteObject (0);
		yield return null;
	}
}
