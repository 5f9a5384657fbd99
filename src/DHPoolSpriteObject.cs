using UnityEngine;

// Base of the pooled sprites: screen size, sprite size and a state event for its owner.
public class DHPoolSpriteObject : DHPoolGameObject
{
	public delegate void SpriteObjectStateHandler(DHPoolSpriteObject spriteObject, int state);

	protected SpriteObjectStateHandler _spriteObjectStateDelegate;
	public event SpriteObjectStateHandler SpriteObjectStateDelegate
	{
		add { _spriteObjectStateDelegate += value; }
		remove { _spriteObjectStateDelegate -= value; }
	}

	protected tk2dSprite _thisSprite;
	protected float _screenSizeWidth;
	protected float _screenSizeHeight;

	protected Vector2 _spriteSize;
	public Vector2 SpriteSize { get { return _spriteSize; } }

	protected override void Awake()
	{
		base.Awake();
		_thisSprite = GetComponent<tk2dSprite>();
		_screenSizeHeight = 2.0f * Camera.main.orthographicSize;
		_screenSizeWidth = _screenSizeHeight * Camera.main.aspect;
		_spriteSize = new Vector2(_thisTransform.localScale.x, _thisTransform.localScale.y);
	}

	public virtual void SetActiveSpriteObject(bool isActiveSpriteObject)
	{
		_thisGameObject.SetActive(isActiveSpriteObject);
	}

	public virtual void ResetSpriteObject(float settingValue)
	{
	}

	public virtual void ResetSpriteObject(float gameSpeed, float settingValue)
	{
	}

	// 0 returns the sprite to its pool; its listeners are dropped, the next owner subscribes anew.
	public virtual void DestroySpriteObject(int destroyType)
	{
		if(destroyType == DESTROY_POOL_OBJECT)
		{
			_spriteObjectStateDelegate = null;
			PoolManager.Despawn(_thisGameObject);
		}
	}
}
