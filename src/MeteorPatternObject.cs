/*
 * Runs a meteor as a coroutine state machine. A reset starts Idle, which checks the meteor's x
 * each frame until it comes within a margin of the screen's right edge. Clash then notifies the
 * pattern delegate, and Gone destroys the object. Screen size in world units is measured once in
 * Awake from the main orthographic camera.
 */
using UnityEngine;
using System.Collections;

public class MeteorPatternObject : PatternObject 
{
	public enum MeteorState
	{
		Idle = 0,
		Ready,
		Clash,
		Gone
	}
	
	protected MeteorState _meteorState;
	
	protected float _screenSizeHeight;
	protected float _screenSizeWidth;
	
	
	protected override void Awake()
	{
		base.Awake();	
		//Screen Width Height Auto Setting
		_screenSizeHeight = 2.0f * Camera.main.orthographicSize;
		// Height is twice orthographicSize, and width is height times aspect. An orthographicSize
		// of 5 and an aspect of 1.5 give a height of 10 and a width of 15.
		_screenSizeWidth = _screenSizeHeight * Camera.main.aspect;
	}
	
	public override void SetActivePatternObject(bool isActivePatternObject)
	{
		base.SetActivePatternObject(isActivePatternObject);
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
	
	public override void ResetPatternObject(float settingValue)
	{
		base.ResetPatternObject(settingValue);
		//State Machine Start
		_meteorState = MeteorState.Idle;
		StartCoroutine(_meteorState.ToString());
	}
	
	//State
	protected virtual IEnumerator Idle()
	{
		yield return null;
		
		// The threshold is half the screen width plus the sprite width plus 0.1. With a width of
		// 15 and a sprite width of 1, the meteor clashes once x drops to 8.6 or below.
		while(_meteorState == MeteorState.Idle)
		{
			//position check 처리
			if(ThisTransform.position.x <= (_screenSizeWidth * 0.5f + SpriteSize.x + 0.1f) )
			{	
				_meteorState = MeteorState.Clash;
			}
			yield return null;
		}
		StartCoroutine(_meteorState.ToString());
	}
	
	//State
	IEnumerator Ready()
	{
		yield return null;
		
		while(_meteorState == MeteorState.Ready)
		{
			yield return null;
		}
		//exit
		
		StartCoroutine(_meteorState.ToString());
	}
	
	//State
	protected virtual IEnumerator Clash()
	{
		// The delegate receives this object and the value 10000, and only when one is registered.
		if(_patternObjectStateDelegate != null)
		{
			_patternObjectStateDelegate(this, 10000);
		}
		//noraml gone
		_meteorState = MeteorState.Gone;
		
		yield return null;
		
		// Gone was set just above, so this starts Gone, which destroys the meteor.
		StartCoroutine(_meteorState.ToString());
	}
	
	//State
	protected virtual IEnumerator Gone()
	{
		DestroyPatternObject(0);
		yield return null;
	}
}
