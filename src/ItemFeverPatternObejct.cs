/*
 * Turns a pickup into a fever item. Each reset picks the fever kind and starts the Idle coroutine.
 * A character touching the item while it is Idle triggers the character's fever with kind 1 to 3
 * and moves the item to Clash. Clash spawns an effect and passes to Gone, which destroys the
 * object. Each state coroutine waits until the shared state changes, then starts the coroutine
 * named after the new state.
 */
using UnityEngine;
using System.Collections;

public class ItemFeverPatternObejct : ItemBasePatternObejct 
{
	/// <summary>
	/// Once set, this stays true, so a pooled random item rolls a new kind on every later reset
	/// even though its type now reads FeverItem1 to 3.
	/// </summary>
	private bool _isRandomFever = false;

	// Use this for initialization
	void Start() 
	{

	}
	
	protected virtual void OnTriggerEnter(Collider coll)
	{
		// Touches after pickup are ignored, so one touch gives one fever.
		if(_itemState == ItemState.Clash || _itemState == ItemState.Gone )
		{
			return;
		}
		
		if (coll.CompareTag("CHARACTER"))
		{
			if(_itemState == ItemState.Idle)
			{	
				// Types other than FeverItem1 to 3 leave the number at 0 and skip the call, but
				// the item still moves to Clash.
				int feverNumber = 0;
				if (_itemObjectType == ItemObjectType.FeverItem1)
				{
					feverNumber = 1;
				}
				else if (_itemObjectType == ItemObjectType.FeverItem2)
				{
					feverNumber = 2;
				}
				else if (_itemObjectType == ItemObjectType.FeverItem3)
				{
					feverNumber = 3;
				}
				
				//Item Fever Call
				if(feverNumber != 0)
				{
					MainCharacterBody mainCharacterBodyScript = coll.GetComponent<MainCharacterBody>();
					mainCharacterBodyScript.OnFeverUpdate(feverNumber);
				}
				_itemState = ItemState.Clash;
			}
		}
	}
	
	public override void ResetPatternObject(float settingValue)
	{
		base.ResetPatternObject(settingValue);
		_currentGameLevel = settingValue;	
		
		// The tutorial scene always gets FeverItem1, and the random choice is skipped.
		if(Application.loadedLevelName.Equals("GameTutorial"))
		{
			_itemObjectType = ItemObjectType.FeverItem1;
		}
		else if (_isRandomFever || _itemObjectType == ItemObjectType.RandomFeverItem || _itemObjectType == ItemObjectType.Item_None)
		{
			_isRandomFever = true;
			// Integer Random.Range excludes the upper bound, so 0, 1 and 2 each come up about a
			// third of the time.
			int _itemFeverNumber = Random.Range(0, 3);
			if( _itemFeverNumber == 0)
			{
				_itemObjectType = ItemObjectType.FeverItem1;
			}
			else if( _itemFeverNumber == 1)
			{
				_itemObjectType = ItemObjectType.FeverItem2;
			}
			else if( _itemFeverNumber == 2)
			{
				_itemObjectType = ItemObjectType.FeverItem3;
			}
		}
		
		_itemState = ItemState.Idle;
		StartCoroutine(_itemState.ToString());
	}
	
	//State
	protected virtual IEnumerator Idle()
	{
		if(_itemObjectType == ItemObjectType.Item_None)
		{
			yield break;
		}
		
		string animationName = _itemObjectType.ToString() + "_idle";
		_thisAnimatedSprite.Play(animationName);
		_thisAnimatedSprite.animationCompleteDelegate = null;
		_thisAnimatedSprite.animationEventDelegate = null;
		yield return null;
		
		while(_itemState == ItemState.Idle)
		{
			yield return null;
		}
		
		StartCoroutine(_itemState.ToString());
	}
	
	//State
	IEnumerator Ready()
	{
		if(_itemObjectType == ItemObjectType.Item_None)
		{
			yield break;
		}
		yield return null;
		
		while(_itemState == ItemState.Ready)
		{
			yield return null;
		}
		//exit
		
		StartCoroutine(_itemState.ToString());
	}
	
	
	//State
	protected virtual IEnumerator Clash()
	{
		if(_itemObjectType == ItemObjectType.Item_None)
		{
			yield break;
		}	
		
		GameObject _go = PoolManager.Spawn("FeverItemEffect");
		// The effect is placed at the item's world x and y, with z set to -1.
		DHPoolGameObject _effectSprite = _go.GetComponent<DHPoolGameObject>();
		//move position effect param
		_effectSprite.ThisTransform.localPosition = new Vector3(_thisTransform.position.x, _thisTransform.position.y, -1.0f);
		FeverItemEffectObject _reo = _go.GetComponent<FeverItemEffectObject>();
		_reo.ResetItemEffect();
		
		// Setting Gone before the yield skips the wait loop, so Gone destroys the item on the next
		// frame.
		_itemState = ItemState.Gone;
		
		yield return null;
		
		
		//State 이동 pause
		while(_itemState == ItemState.Clash)
		{
			yield return null;
		}
		
		StartCoroutine(_itemState.ToString());
	}
	
	//State
	protected virtual IEnumerator Gone()
	{
		if(_itemObjectType == ItemObjectType.Item_None)
		{
			yield break;
		}	
		
		DestroyPatternObject(0);
		yield return null;
	}
}
