/*
 * Holds the type, state and animated sprite shared by the pickup items, finding the sprite in
 * Awake. The lifecycle and animation overrides only forward to PatternObject.
 */
using UnityEngine;

public class ItemBasePatternObejct : PatternObject 
{
	/// <summary>
	/// While the type is Item_None, the subclasses' state coroutines exit at once.
	/// </summary>
	public enum ItemObjectType 
	{
		Item_None = 0,
		RandomItemBox,
		FeverItem1,
		FeverItem2,
		FeverItem3,
		RandomFeverItem,
		HealthItemBox
	}
	public ItemObjectType _itemObjectType = ItemObjectType.Item_None;
	
	public enum ItemState
	{
		Idle = 0,
		Ready,
		Clash,
		Gone
	}
	
	protected ItemState _itemState;
	/// <summary>
	/// Write-only. A state set from outside is seen by the running state coroutine on its next
	/// frame.
	/// </summary>
	public ItemState ItemStateSetting
	{
		set { _itemState = value; }
	}
	
	//Animation
	protected tk2dAnimatedSprite _thisAnimatedSprite;
	
	/// <summary>
	/// Game level saved by subclasses on each reset.
	/// </summary>
	protected float _currentGameLevel;
	
	protected override void Awake()
	{
		base.Awake();	
		_thisAnimatedSprite = GetComponent<tk2dAnimatedSprite>();
	}
	
	public override void SetActivePatternObject(bool isActivePatternObject)
	{
		base.SetActivePatternObject(isActivePatternObject);
	}
	
	public override void ResetPatternObject(float settingValue)
	{
		base.ResetPatternObject(settingValue);
	}
	public override void DestroyPatternObject(int destroyType)
	{
		base.DestroyPatternObject(destroyType);
	}
	
	public override void StartPatternObject()
	{
		base.StartPatternObject();
	}
	
	public override void StopPatternObject()
	{
		base.StopPatternObject();
	}

	
	public override void AnimationPlay()
	{
		base.AnimationPlay();	
	}
	
	public override void AnimationStop()
	{
		base.AnimationStop();
	}
	
	public override void AnimationPause()
	{
		base.AnimationPause();
	}
	
	public override void AnimationResume()
	{
		base.AnimationResume();
	}
}
