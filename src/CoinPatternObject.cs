/*
 * Runs a pooled coin as a state machine in which each CoinState has a coroutine of the same name,
 * started with StartCoroutine(_coinState.ToString()), that waits while the state is unchanged and
 * then starts the coroutine for the new state. OnTriggerEnter drives the transitions: a touch by
 * the player or the fever character credits a value and moves to Clash, whose coroutine spawns a
 * pickup effect and goes on to Gone, while a magnet moves straight to Gone and spawns a magnet
 * sprite. Gone hands the coin back through DestroyPatternObject(0). The reset overloads restart
 * the machine from Idle, or from Ready with a short flight between two positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinPatternObject : CoinBasePatternObject
{
    // Use this for initialization
    void Start()
    {
    }

    protected virtual void OnTriggerEnter(Collider coll)
    {
        // Once a coin is Clash or Gone further contacts are ignored, so a coin is credited or
        // pulled at most once even when several colliders touch it in the same frame.
        if (_coinState == CoinState.Clash || _coinState == CoinState.Gone)
        {
            return;
        }
        if (coll.CompareTag("CHARACTER") == true)
        {
            // Value passed to OnCoinUpdate: gold 1, silver 2, bronze 3, king 4, upgrade stone 100,
            // and 0 for any other type.
            int _coinValue = 0;
            if (_coinObjectType == CoinObjectType.GoldCoin)
            {
                _coinValue = 1;
            }
            else if (_coinObjectType == CoinObjectType.SilverCoin)
            {
                _coinValue = 2;
            }
            else if (_coinObjectType == CoinObjectType.BronzeCoin)
            {
                _coinValue = 3;
            }
            else if (_coinObjectType == CoinObjectType.KingCoin)
            {
                _coinValue = 4;
            }
            else if (_coinObjectType == CoinObjectType.UpgradeStone)
            {
                _coinValue = 100;
            }
            // With value 0 nothing is credited, but the coin still moves to Clash and plays its
            // pickup effect.
            if (_coinValue != 0)
            {
                // The touching collider must carry MainCharacterBody, as the result is used
                // without a null check.
                MainCharacterBody _mcb = coll.GetComponent<MainCharacterBody>();
                _mcb.OnCoinUpdate(_coinValue);
            }
            _coinState = CoinState.Clash;
        }
        else if (coll.CompareTag("FEVER_CHARACTER") == true)
        {
            // Same value table as the player branch, credited to the collider's FeverCharacter
            // instead.
            int _coinValue = 0;
            if (_coinObjectType == CoinObjectType.GoldCoin)
            {
                _coinValue = 1;
            }
            else if (_coinObjectType == CoinObjectType.SilverCoin)
            {
                _coinValue = 2;
            }
            else if (_coinObjectType == CoinObjectType.BronzeCoin)
            {
                _coinValue = 3;
            }
            else if (_coinObjectType == CoinObjectType.KingCoin)
            {
                _coinValue = 4;
            }
            else if (_coinObjectType == CoinObjectType.UpgradeStone)
            {
                _coinValue = 100;
            }
            if (_coinValue != 0)
            {
                FeverCharacter _fc = coll.GetComponent<FeverCharacter>();
                _fc.OnCoinUpdate(_coinValue);
            }
            _coinState = CoinState.Clash;
        }
        else if (coll.CompareTag("FX_MAGNET") == true)
        {
            // Set first so later contacts are ignored; the running state coroutine sees Gone on
            // its next frame and starts Gone, which releases the coin while the spawned magnet
            // sprite is shown in its place.
            _coinState = CoinState.Gone;
            string _spriteEffectName = null;
            if (_coinObjectType == CoinObjectType.GoldCoin)
            {
                _spriteEffectName = "CoinMagnetGold";
            }
            else if (_coinObjectType == CoinObjectType.SilverCoin)
            {
                _spriteEffectName = "CoinMagnetSilver";
            }
            else if (_coinObjectType == CoinObjectType.BronzeCoin)
            {
                _spriteEffectName = "CoinMagnetBronze";
            }
            else if (_coinObjectType == CoinObjectType.KingCoin)
            {
                _spriteEffectName = "CoinMagnetKing";
            }
            else if (_coinObjectType == CoinObjectType.UpgradeStone)
            {
                _spriteEffectName = "Magnet_UpgradeStone";
            }

            if (_spriteEffectName != null)
            {
                GameObject _go = PoolManager.Spawn(_spriteEffectName);
                CoinMagnetSpriteObject _cmso = _go.GetComponent<CoinMagnetSpriteObject>();
                _cmso.ThisTransform.position = _thisTransform.position;
                // The sprite starts at the coin's world position and is handed the magnet
                // collider's parent transform, so that collider must have a parent.
                _cmso.ResetSpriteObject(coll.transform.parent.transform);
            }
        }
    }

    public override void ResetPatternObject(float settingValue)
    {
        base.ResetPatternObject(settingValue);
        _currentGameLevel = settingValue;
        // Range on ints excludes the upper bound, giving 0 to 100; an upgrade stone appears only
        // when the roll is at most UpgradeStoneEnablePercent, so 30 lets rolls 0 to 30 through, 31
        // of 101 outcomes, and 100 lets every roll through.
        int _enablePercent = UnityEngine.Random.Range(0, 101);
        if (_coinObjectType == CoinObjectType.UpgradeStone)
        {
            if (_enablePercent > Managers.Balance.GameManagerInfo.UpgradeStoneEnablePercent)
            {
                _coinState = CoinState.Gone;
                StartCoroutine(_coinState.ToString());
            }
            else
            {
                _coinState = CoinState.Idle;
                StartCoroutine(_coinState.ToString());
            }
        }
        else
        {
            _coinState = CoinState.Idle;
            StartCoroutine(_coinState.ToString());
        }
    }

    public override void ResetPatternObject()
    {
        base.ResetPatternObject();
        _coinState = CoinState.Idle;
        StartCoroutine(_coinState.ToString());
    }

    /// <summary>
    /// Used for coins that fly in: the same upgrade-stone roll applies, but an enabled coin enters
    /// Ready and runs ReadyCoin rather than the Ready coroutine.
    /// </summary>
    public void ResetPatternObject(Vector3 startPosition, Vector3 endPosition)
    {
        int _enablePercent = UnityEngine.Random.Range(0, 101);
        if (_coinObjectType == CoinObjectType.UpgradeStone)
        {
            if (_enablePercent > Managers.Balance.GameManagerInfo.UpgradeStoneEnablePercent)
            {
                _coinState = CoinState.Gone;
                StartCoroutine(_coinState.ToString());
            }
            else
            {
                _coinState = CoinState.Ready;
                StartCoroutine(ReadyCoin(startPosition, endPosition));
            }
        }
        else
        {
            _coinState = CoinState.Ready;
            StartCoroutine(ReadyCoin(startPosition, endPosition));
        }
    }

    /// <summary>
    /// Types 1 and 2 deactivate the coin; any other type, including the 0 sent by Gone, does only
    /// what the base does.
    /// </summary>
    public override void DestroyPatternObject(int destroyType)
    {
        base.DestroyPatternObject(destroyType);
        if (destroyType == 1)
        {
            SetActivePatternObject(false);
        }
        else if (destroyType == 2)
        {
            SetActivePatternObject(false);
        }
    }

    #region IEnumerator

    protected virtual IEnumerator Idle()
    {
        if (_coinObjectType == CoinObjectType.None)
        {
            yield break;
        }
        yield return null;
        // Polls once per frame; whatever state a trigger sets is picked up here, its coroutine is
        // started and this one ends.
        while (_coinState == CoinState.Idle)
        {
            yield return null;
        }
        StartCoroutine(_coinState.ToString());
    }
    
    private IEnumerator Ready()
    {
        if (_coinObjectType == CoinObjectType.None)
        {
            yield break;
        }
        yield return null;
        while (_coinState == CoinState.Ready)
        {
            yield return null;
        }
        StartCoroutine(_coinState.ToString());
    }

    private IEnumerator ReadyCoin(Vector3 startPosition, Vector3 endPosition)
    {
        if (_coinObjectType == CoinObjectType.None)
        {
            yield break;
        }
        // Positions are local, so start and end are taken relative to the coin's parent.
        _thisTransform.localPosition = startPosition;

        float _t = 0f;

        yield return null;
        // If a trigger changes the state during the flight, the loop stops with the coin where it
        // is and the new state's coroutine starts.
        while (_coinState == CoinState.Ready)
        {
            // _t grows by 5 per second, so the flight lasts 0.2 s: at 60 fps that is about 0.083
            // per frame, reaching 1 on the 12th frame, when the coin snaps to endPosition and
            // becomes Idle.
            _t += Time.deltaTime * 5f;
            if (_t < 1f)
            {
                _thisTransform.localPosition = Vector3.Lerp(startPosition, endPosition, _t);
            }
            else
            {
                _thisTransform.localPosition = endPosition;
                _coinState = CoinState.Idle;
            }
            yield return null;
        }
        StartCoroutine(_coinState.ToString());
    }
    
    protected virtual IEnumerator Clash()
    {
        if (_coinObjectType == CoinObjectType.None)
        {
            yield break;
        }
        GameObject _go = PoolManager.Spawn("CoinEffect");
        DHPoolGameObject _coinEffectSprite = _go.GetComponent<DHPoolGameObject>();
        // The effect keeps the coin's world x and y but is placed at z -1.
        _coinEffectSprite.ThisTransform.localPosition = new Vector3(_thisTransform.position.x, _thisTransform.position.y, -1f);
            
        CoinEffectObject _reo = _go.GetComponent<CoinEffectObject>();
        _reo.ResetCoinEffect();
        // Set before yielding, so the wait loop below is skipped and Gone starts on the next
        // frame.
        _coinState = CoinState.Gone;
        yield return null;

        while (_coinState == CoinState.Clash)
        {
            yield return null;
        }
        StartCoroutine(_coinState.ToString());
    }

    protected virtual IEnumerator Gone()
    {
        if (_coinObjectType == CoinObjectType.None)
        {
            yield break;
        }
        // Type 0 skips both deactivation branches of the override, leaving release to the base
        // implementation.
        DestroyPatternObject(0);
        yield return null;
    }

    #endregion
}
