using UnityEngine;
using System.Collections.Generic;

// A pooled group of pattern objects that comes in from the right edge of the screen and moves
// left as one. Its rolling (PatternSetRelationRolling) hears when it starts, when its tail comes
// onto the screen (screen out: time for the next set), when its head leaves the screen
// (destination), when it has left the screen (end: it releases its objects and goes back to its
// pool) and what its objects report.
public class PatternObjectSet : DHPoolGameObject
{
	// MovePatternSet states: 1 play, 2 push out of the screen, 3 pause, 4 resume.
	public const int MOVE_START = 1;
	public const int MOVE_SCREEN_OUT = 2;

	public System.Action<PatternObjectSet> MoveScreenStart;
	public System.Action<PatternObjectSet> MoveScreenOut;
	public System.Action<PatternObjectSet> MoveScreenDestination;
	public System.Action<PatternObjectSet> MoveScreenEnd;
	public System.Action<PatternObjectSet, PatternObject, int> PatternObjectSetState;

	protected List<PatternObject> _patternObjectList;

	protected float _moveSpeed;
	public float PatternObjectSetMoveSpeed { set { _moveSpeed = value; } }

	protected bool _isMove;
	// 0 coming in, 1 tail on the screen, 2 head out of the screen, 3 gone
	protected int _moveStep;
	protected float _screenSizeWidth;
	protected float _leftEdge;
	protected float _rightEdge;

	protected override void Awake()
	{
		base.Awake();
		_screenSizeWidth = 2.0f * Camera.main.orthographicSize * Camera.main.aspect;
		SetPatternObjectList();
	}

	protected virtual void OnEnable()
	{
		_isMove = false;
		_moveStep = 0;
	}

	protected virtual void SetPatternObjectList()
	{
		_patternObjectList = new List<PatternObject>(GetComponentsInChildren<PatternObject>());
		foreach(PatternObject patternObject in _patternObjectList)
		{
			patternObject.PatternObjectStateDelegate -= PatternObjectDelegate;
			patternObject.PatternObjectStateDelegate += PatternObjectDelegate;
		}
	}

	protected virtual void PatternObjectDelegate(PatternObject patternObject, int state)
	{
		if(PatternObjectSetState != null)
		{
			PatternObjectSetState(this, patternObject, state);
		}
	}

	public virtual void ResetPatternObjects(float gameSpeed, int gameLevel)
	{
		foreach(PatternObject patternObject in _patternObjectList)
		{
			patternObject.SetActivePatternObject(true);
			if(patternObject.patternObjectType == PatternObject.PatternObjectType.ENEMY)
			{
				patternObject.ResetPatternObject(gameSpeed, gameLevel);
			}
			else
			{
				patternObject.ResetPatternObject(gameLevel);
			}
		}
		SetRelocationPatternObjects(gameSpeed);
	}

	// Measures the set and puts its head at the right edge of the screen.
	public virtual void SetRelocationPatternObjects(float gameSpeed)
	{
		_moveSpeed = gameSpeed;
		_moveStep = 0;
		_leftEdge = 0f;
		_rightEdge = 0f;
		for(int i = 0; i < _patternObjectList.Count; i++)
		{
			PatternObject patternObject = _patternObjectList[i];
			float x = patternObject.ThisTransform.position.x - _thisTransform.position.x;
			float left = x - patternObject.SpriteSize.x;
			float right = x + patternObject.SpriteSize.x;
			_leftEdge = (i == 0) ? left : Mathf.Min(_leftEdge, left);
			_rightEdge = (i == 0) ? right : Mathf.Max(_rightEdge, right);
		}
		Vector3 position = _thisTransform.position;
		_thisTransform.position = new Vector3(Camera.main.transform.position.x + _screenSizeWidth * 0.5f - _leftEdge, position.y, position.z);
	}

	public virtual void MovePatternSet(bool isMove, int moveState)
	{
		if(moveState == MOVE_SCREEN_OUT)
		{
			DestroyPatternObjectSet(eDestroyType.None);
			return;
		}
		_isMove = isMove;
		foreach(PatternObject patternObject in _patternObjectList)
		{
			if(moveState == MOVE_START)
			{
				patternObject.StartPatternObject();
				patternObject.AnimationPlay();
			}
			else if(moveState == 3)
			{
				patternObject.AnimationPause();
			}
			else if(moveState == 4)
			{
				patternObject.AnimationResume();
			}
		}
		if(moveState == MOVE_START && MoveScreenStart != null)
		{
			MoveScreenStart(this);
		}
	}

	public virtual void DestinationPatternObjectSet()
	{
		if(MoveScreenDestination != null)
		{
			MoveScreenDestination(this);
		}
	}

	// Releases the objects (PatternObject.DestroyPatternObject), tells the rolling and goes back to
	// the pool.
	public void DestroyPatternObjectSet(int destroyType)
	{
		_isMove = false;
		_moveStep = 3;
		foreach(PatternObject patternObject in _patternObjectList)
		{
			patternObject.StopPatternObject();
			patternObject.DestroyPatternObject(destroyType);
		}
		if(MoveScreenEnd != null)
		{
			MoveScreenEnd(this);
		}
		PoolManager.Despawn(_thisGameObject);
	}

	protected virtual void Update()
	{
		if(!_isMove)
		{
			return;
		}
		_thisTransform.Translate(-Vector3.right * _moveSpeed * Time.deltaTime, Space.World);

		float x = _thisTransform.position.x - Camera.main.transform.position.x;
		float halfWidth = _screenSizeWidth * 0.5f;
		if(_moveStep == 0 && x + _rightEdge <= halfWidth)
		{
			_moveStep = 1;
			if(MoveScreenOut != null)
			{
				MoveScreenOut(this);
			}
		}
		if(_isMove && _moveStep == 1 && x + _leftEdge <= -halfWidth)
		{
			_moveStep = 2;
			DestinationPatternObjectSet();
		}
		if(_isMove && _moveStep == 2 && x + _rightEdge <= -halfWidth)
		{
			DestroyPatternObjectSet(eDestroyType.None);
		}
	}
}
