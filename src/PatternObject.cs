using UnityEngine;

// Base of the objects laid out in a pattern set (traps, enemies, items, coins, holes, meteors).
// An object sits in its set and is hidden when done, or it is spawned from a pool by a
// PrePatternObject marker and goes back to the pool when done (the marker is told with 44444).
public class PatternObject : MonoBehaviour
{
	public static class eDestroyType
	{
		public const int None = 0;
	}

	public enum PatternObjectType
	{
		NONE = 0,
		ENEMY,
		ITEM,
		F_ITEM
	}
	public PatternObjectType patternObjectType = PatternObjectType.NONE;

	public delegate void PatternObjectStateHandler(PatternObject patternObject, int state);

	protected PatternObjectStateHandler _patternObjectStateDelegate;
	public event PatternObjectStateHandler PatternObjectStateDelegate
	{
		add { _patternObjectStateDelegate += value; }
		remove { _patternObjectStateDelegate -= value; }
	}
	public event PatternObjectStateHandler ToPrePatternObjectDelegate;

	protected Transform _thisTransform;
	protected GameObject _thisGameObject;
	protected tk2dSprite _thisSprite;

	public Transform ThisTransform { get { return _thisTransform; } }
	public GameObject ThisGameObject { get { return _thisGameObject; } }

	protected Vector2 _spriteSize;
	public Vector2 SpriteSize { get { return _spriteSize; } }

	protected virtual void Awake()
	{
		_thisTransform = transform;
		_thisGameObject = gameObject;
		_thisSprite = GetComponent<tk2dSprite>();
		_spriteSize = new Vector2(_thisTransform.localScale.x, _thisTransform.localScale.y);
	}

	public virtual void SetActivePatternObject(bool isActivePatternObject)
	{
		_thisGameObject.SetActive(isActivePatternObject);
	}

	public virtual void ResetPatternObject()
	{
	}

	public virtual void ResetPatternObject(float settingValue)
	{
	}

	public virtual void ResetPatternObject(float gameSpeed, float settingValue)
	{
	}

	public virtual void ResetPatternObject(Vector3 startPosition, Vector3 endPosition)
	{
	}

	// 0 (and 10, the removal of everything) releases the object; 1 and 2 are left to the subclasses.
	public virtual void DestroyPatternObject(int destroyType)
	{
		if(destroyType != eDestroyType.None && destroyType != 10)
		{
			return;
		}
		if(ToPrePatternObjectDelegate != null)
		{
			ToPrePatternObjectDelegate(this, 44444);
			ToPrePatternObjectDelegate = null;
			_patternObjectStateDelegate = null;
			PoolManager.Despawn(_thisGameObject);
		}
		else
		{
			SetActivePatternObject(false);
		}
	}

	public virtual void StartPatternObject()
	{
	}

	public virtual void StopPatternObject()
	{
	}

	public virtual void AnimationPlay()
	{
	}

	public virtual void AnimationStop()
	{
	}

	public virtual void AnimationPause()
	{
	}

	public virtual void AnimationResume()
	{
	}
}
