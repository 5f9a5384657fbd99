/*
 * Turns a pickup into a power-up item. Each reset picks one of five kinds. When the character
 * touches the item while it is Idle, the item passes a matching code to the character and records
 * where the character was. Clash then spawns a pickup effect and an icon that moves toward that
 * recorded spot, before Gone destroys the item. The state coroutines hand over by starting the
 * coroutine named after the new state.
 */
using UnityEngine;
using System.Collections;

public class ItemPatternObejct : ItemBasePatternObejct 
{
	/// <summary>
	/// Kind index from 0 to 4, chosen on reset. It sets both the code sent to the character and the
	/// icon shown in Clash.
	/// </summary>
	private int _itemSelectType;
	/// <summary>
	/// Character position at pickup, read later by Clash as the icon's target.
	/// </summary>
	private Vector3 _charPosition;
	
	// Use this for initialization
	void Start() 
	{

	}
	
	protected virtual void OnTriggerEnter(Collider coll)
	{
		// Clash and Gone ignore touches, so each item is collected at most once.
		if(_itemState == ItemState.Clash || _itemState == ItemState.Gone )
		{
			return;
		}
		
		if (coll.CompareTag("CHARACTER"))
		{
			if(_itemState == ItemState.Idle)
			{	
			
				int hotPoint = 0;
				
				// Maps the kind to the character's code: 0→3, 1→1, 2→2, 3→5, 4→4. All five kinds
				// give a nonzero code, so the call and the position capture happen for each of
				// them.
				if (_itemSelectType == 0)
				{
					hotPoint = 3;
				}
				else if (_itemSelectType == 1)
				{
					hotPoint = 1;
				}
				else if (_itemSelectType == 2)
				{
					hotPoint = 2;
				} 
				else if (_itemSelectType == 3)
				{
					hotPoint = 5;
				} 
				else if (_itemSelectType == 4)
				{
					hotPoint = 4;
				} 
				
				if(hotPoint != 0)
				{
					_charPosition = coll.transform.position;
					MainCharacterBody mainCharacterBodyScript = coll.GetComponent<MainCharacterBody>();
					//Item Type Update
					mainCharacterBodyScript.OnItemUpdate(hotPoint);
				}
				_itemState = ItemState.Clash;
			}
		}
	}
	
	public override void ResetPatternObject(float settingValue)
	{
		base.ResetPatternObject(settingValue);
		_currentGameLevel = settingValue;	
		
		// A HealthItemBox always gets kind 3, and the random branch below never picks 3.
		if(_itemObjectType == ItemObjectType.HealthItemBox)
		{
			_itemSelectType = 3;
		}
		else
		{
			// 0 : Magnet, 1 : Shield, 2 : Attack, 3 : Health, 4 : Booster
			
			int itemSelectRandomNum = Random.Range(0, 80);
			// Four equal bands of 20 within 0 to 79 give kinds 0, 1, 2 and 4 a 25% chance each.
			// For example, a roll of 47 lands in 40 to 59 and selects 2.
			if(itemSelectRandomNum >= 0 && itemSelectRandomNum < 20)
			{
				_itemSelectType= 0;
			}
			else if (itemSelectRandomNum >= 20 && itemSelectRandomNum < 40)
			{
				_itemSelectType = 1;
			}
			else if (itemSelectRandomNum >= 40 && itemSelectRandomNum < 60)
			{
				_itemSelectType = 2;
			}
			else if (itemSelectRandomNum >= 60 && itemSelectRandomNum < 80)
			{
				_itemSelectType = 4;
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
		DHPoolGameObject _effectSprite = _go.GetComponent<DHPoolGameObject>();
		//move position effect param
		_effectSprite.ThisTransform.localPosition = new Vector3(_thisTransform.position.x, _thisTransform.position.y, -1.0f);
		FeverItemEffectObject _reo = _go.GetComponent<FeverItemEffectObject>();
		_reo.ResetItemEffect();
		
		// The icon name follows the kind; for example, kind 3 spawns Item_Recovery.
		string effectItemName = null;
		
		if(_itemSelectType  == 0)
		{
			effectItemName = "Item_Magnet";
		}
		else if(_itemSelectType  == 1)
		{
			effectItemName = "Item_Shield";
		}
		else if(_itemSelectType  == 2)
		{
			effectItemName = "Item_Attack";
		}
		else if(_itemSelectType  == 3)
		{
			effectItemName = "Item_Recovery";
		}
		else if(_itemSelectType  == 4)
		{
			effectItemName = "Item_Booster";
		}
		
		// Spawns the kind's icon from the pool and sends it toward the saved character position.
		GameObject _go_item = PoolManager.Spawn(effectItemName);
		ItemIconSpriteObject _itemIconSprite = _go_item.GetComponent<ItemIconSpriteObject>();
		//move position effect param
		_itemIconSprite.MoveItemIcon(_charPosition, 10.0f);
		
		// Gone is set before the yield, so the wait loop is skipped and Gone destroys the item on
		// the next frame.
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
