using UnityEngine;
using System.Collections;

/// <summary>
/// Pooled shadow that tracks a target. StartAction records the target and offsets, places the
/// shadow at the target's x plus gapPositionX on the fixed staticPositionY, and starts Action.
/// Action then follows the target's x every frame and fades the sprite as the target rises above
/// its starting height.
/// </summary>
public class ShadowObject : DHPoolGameObject
{
	protected float		initPositionX;
	protected float		initPositionY;
	protected float		initTargetPositionY;

	protected tk2dSprite			_thisSprite;
	public tk2dSprite	ThisSprite
	{
		get {return _thisSprite;}
	}

	protected GameObject _targetGameObject;
	protected Transform	_targetObject;

	protected float maxHeight = 1.22f;
	protected float minHeight = 0.6f;

	protected override void Awake()
	{
		base.Awake();
		_thisSprite = GetComponent<tk2dSprite>();
	}

	protected override void Start()
	{
		base.Start();
	}

	public virtual void StartAction(GameObject _target, float _initTargetPositionY, float gapPositionX, float staticPositionY)
	{
		_targetGameObject = _target;
		_targetObject = _target.transform;
		initPositionX =	gapPositionX;
		initPositionY =	staticPositionY;
		initTargetPositionY = _initTargetPositionY;
		
		_thisTransform.position = new Vector3(_targetObject.position.x + initPositionX, initPositionY, _targetObject.position.z + 0.01f);
		StartCoroutine(Action());
	}

	public virtual void DestroyObject(int destroyType)					//	0 : despawn
	{
		// Only type 0 does anything: it returns the object to the pool.
		if(destroyType == 0)
		{
			PoolManager.Despawn(_thisGameObject);
		}
	}

	protected virtual IEnumerator Action()
	{
		yield return null;
		float transValue;
		while(true)
		{
			if(_targetGameObject.activeSelf == false)
			{
				DestroyObject(0);
			}

			// Alpha falls linearly over two units of rise, clamped to [0,1]. At the start height
			// it is 1, one unit up it is 0.5, two or more units up it is 0, and below the start
			// height it stays 1.
			transValue = (2f - (_targetObject.position.y - initTargetPositionY)) / 2f; 
			if(transValue <= 0f)
			{
				transValue = 0f;
			}
			else if(transValue >= 1f)
			{
				transValue = 1f;
			}
			Color changeAlphaColor = _thisSprite.color;
			changeAlphaColor.a = transValue;
			_thisSprite.color = changeAlphaColor;
			
			_thisTransform.position = new Vector3(_targetObject.position.x + initPositionX, initPositionY, _thisTransform.position.z);

			yield return null;
		}
	}
}
