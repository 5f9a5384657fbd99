/*
 * Scrolls a group of child PatternObject items leftward as one unit and returns it to PoolManager
 * once it has left the screen. Awake caches the main camera's centre and visible size. A caller
 * then runs SetPatternObjectList, and ResetPatternObjects captures the items' local positions and
 * the group's bounds. MovePatternSet sets _isMove and drives the items' animations, and after that
 * Update translates the group each frame and checks whether it has gone off screen. OnEnable
 * clears the off-screen flag so that a pooled set can be despawned again on its next use.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropObjectSet : DHPoolGameObject
{    
    public bool isFullScreenSizeWidth;
    public bool isFullScreenSizeHeight;
    protected Vector2 _screenCenterPosition;
    protected Vector2 _screenSize;
	protected List<PatternObject> _patternObjectList;
    protected List<Vector3> _patternObjectListOriginalPosition;
    protected Vector2 _dropCoinSetCenterPosition;
    protected Vector2 _dropCoinSetSize;
	protected float _dropSetMoveSpeed;
	protected bool _isMove;
	protected bool _patternSetScreenOutState;
	
    public Vector2 DropCoinSetSize { get { return _dropCoinSetSize; } }
	public float DropSetMoveSpeed { get { return _dropSetMoveSpeed; } set { _dropSetMoveSpeed = value; } }
	
	//////////////////////////////////////////////////////////////////
	protected override void Awake()
    {
        base.Awake();
        // The screen size comes from the orthographic camera: with orthographicSize 5 and aspect
        // 1.5 the visible area is 15 wide and 10 high. It is read once, so later camera changes
        // are not seen.
        _screenCenterPosition = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.y);
        float orthographicHeight   = 2.0f * Camera.main.orthographicSize;
        float orthographicWidth = orthographicHeight * Camera.main.aspect;
        _screenSize = new Vector2(orthographicWidth, orthographicHeight);
	}
	
    protected virtual void OnEnable()
    {
		// Without this reset, a set taken back from the pool would never pass the off-screen check
		// again.
		_patternSetScreenOutState = false;
    }
	
    protected override void Start()
    {
        base.Start();
    }

    //////////////////////////////////////////////////////////////////
    protected virtual void SetPatternObjectList()
    {
        // This also finds inactive children, so those are kept in the list. SetPatternSetSize
        // skips them later.
        PatternObject[] patternObjectComponents = GetComponentsInChildren<PatternObject>();
        // The list is only sized here. InitSetPatternObjectListPosition fills it, and
        // ResetPatternObjects uses its count to tell whether setup has run.
        _patternObjectListOriginalPosition = new List<Vector3>(patternObjectComponents.Length);
        _patternObjectList = new List<PatternObject>(patternObjectComponents.Length);
        foreach(PatternObject patternObject in patternObjectComponents)
        {
            _patternObjectList.Add(patternObject);
        }
    }
    //////////////////////////////////////////////////////////////////
    protected virtual void InitSetPatternObjectListPosition()
    {
        for(int index = 0; index < _patternObjectList.Count; index++)
		{
			PatternObject patternObject = _patternObjectList[index];
            _patternObjectListOriginalPosition.Add(patternObject.ThisTransform.localPosition);
        }
    }
    //////////////////////////////////////////////////////////////////
    protected virtual void SetPatternSetSize()
    {
		Vector2 setSize;
        float patternX = 0.0f;
        float patternY = 0.0f;
        float maxPatternX = 0.0f;
        float minPatternX = 0.0f;
        float maxPatternY = 0.0f;
        float minPatternY = 0.0f;
		bool initValue = true;
        for(int index = 0; index < _patternObjectList.Count; index++)
		{
			PatternObject patternObject = _patternObjectList[index];
            if(!patternObject.ThisGameObject.activeSelf) continue;
			if(initValue)
            {
                // The first active item seeds the bounds. Despite their names, the max values hold
                // the lowest edges and the min values the highest. Each edge is offset by the full
                // SpriteSize.
                maxPatternX = patternObject.ThisTransform.localPosition.x - patternObject.SpriteSize.x;
                minPatternX = patternObject.ThisTransform.localPosition.x + patternObject.SpriteSize.x;
                maxPatternY = patternObject.ThisTransform.localPosition.y - patternObject.SpriteSize.y;
                minPatternY = patternObject.ThisTransform.localPosition.y + patternObject.SpriteSize.y;
                initValue = false;
                continue;
            }
            patternX = patternObject.ThisTransform.localPosition.x - patternObject.SpriteSize.x;
            // This holds the right edge on the x axis, even though it is named patternY.
            patternY = patternObject.ThisTransform.localPosition.x + patternObject.SpriteSize.x;
	        maxPatternX = Mathf.Min(maxPatternX,patternX);
            minPatternX = Mathf.Max(minPatternX,patternY);
            patternX = patternObject.ThisTransform.localPosition.y - patternObject.SpriteSize.y;
            patternY = patternObject.ThisTransform.localPosition.y + patternObject.SpriteSize.y;
	        maxPatternY = Mathf.Min(maxPatternY,patternX);
            minPatternY = Mathf.Max(minPatternY,patternY);
        }
		float setCenterX = 0.0f;
		float setCenterY = 0.0f;
        if(isFullScreenSizeWidth)
        {
            setSize.x = _screenSize.x;
			setCenterX = _screenCenterPosition.x;
        }
        else
        {
            // Example: items at x=0 and x=4 with sprite width 1 give edges -1 and 5, so the width
            // is 6 and the centre is 2. If no item is active, every bound stays 0 and the size is
            // 0.
            setSize.x = minPatternX - maxPatternX;
			setCenterX = maxPatternX + setSize.x * 0.5f;
        }
        if(isFullScreenSizeHeight)
        {
            setSize.y = _screenSize.y;
			setCenterY = _screenCenterPosition.y;
        }
        else
        {
            setSize.y = minPatternY - maxPatternY;
			setCenterY = maxPatternY + setSize.y * 0.5f;
        }
		_dropCoinSetSize = new Vector2(setSize.x, setSize.y);
        // This stores how far the set's centre sits from the screen centre, not the centre itself.
        _dropCoinSetCenterPosition = new Vector2(
							_screenCenterPosition.x - setCenterX, 
							_screenCenterPosition.y - setCenterY);
    }
    //////////////////////////////////////////////////////////////////
    protected virtual void ReadyPatternSetPosition(Vector3 createPosition)
    {
        // Only y is shifted, by the stored centre offset. x and z are taken from createPosition
        // unchanged.
        _thisTransform.localPosition = new Vector3(
										    createPosition.x,
										    -_dropCoinSetCenterPosition.y + createPosition.y,
										    createPosition.z);
		
    }
    ////////////////////////////////////////////////////////////////// 
    public virtual void ResetPatternObjects(float gameSpeed, Vector3 createPosition)
    {
        // The empty position list marks a set that has not been set up yet. SetPatternObjectList
        // must have run first, or the list is still null.
        if(_patternObjectListOriginalPosition.Count==0)
        {
            InitSetPatternObjectListPosition();
            SetPatternSetSize();
        }
    }
    //////////////////////////////////////////////////////////////////     
    public virtual void ResetPatternObjects(float resetValue)
    {
    }
    //////////////////////////////////////////////////////////////////
    public virtual void ResetPatternObjects()
    {
    }
    //////////////////////////////////////////////////////////////////
    public virtual void MovePatternSet(bool isMove, int moveState)
    {
		_isMove = isMove;
		if(_isMove)
		{
			// Only states 1 (play) and 4 (resume) act while moving, and only 2 (stop) and 3
			// (pause) act while stopped. Any other value just changes _isMove.
			for(int index = 0; index < _patternObjectList.Count; index++)
			{
				PatternObject patternObject = _patternObjectList[index];
				if(moveState == 1)
				{
					patternObject.AnimationPlay();
				}
				else if(moveState == 4)
				{
					patternObject.AnimationResume();
				}
			}
		}
		else
		{
			for(int index = 0; index < _patternObjectList.Count; index++)
			{
				PatternObject patternObject = _patternObjectList[index];
				if(moveState == 2)
				{
					patternObject.AnimationStop();
				}
				else if(moveState == 3)
				{
					patternObject.AnimationPause();
				}
			}
		}
		// This applies one frame of movement straight away, but only if isMove was true.
		TranslatePatternSet(_dropSetMoveSpeed);
    }
	//////////////////////////////////////////////////////////////////
	public virtual void TranslatePatternSet(float moveSpeed)
	{
		if(_isMove)
		{
			// Example: a speed of 5 with a smoothDeltaTime of 0.02 moves the set 0.1 units toward
			// negative world x.
			float translateValue = moveSpeed * Time.smoothDeltaTime;
        	_thisTransform.Translate(-Vector3.right * translateValue, Space.World);
		}
	}
    //////////////////////////////////////////////////////////////////
    protected virtual void CheckPatternSetState()
    {
		// Example: on a screen 15 wide, a set 6 wide with a centre offset of 0 is despawned once x
		// <= -10.5. The flag makes sure Despawn is called only once per use.
		if(_thisTransform.localPosition.x <= -_screenSize.x*0.5f - _dropCoinSetSize.x * 0.5f + _dropCoinSetCenterPosition.x &&
			!_patternSetScreenOutState)
		{
			_patternSetScreenOutState = true;
			_isMove = false;
			PoolManager.Despawn(_thisGameObject);
		}
    }
    //////////////////////////////////////////////////////////////////
    public virtual void DestroyPatternObjects(int destroyType)
    {
        for(int index = 0; index < _patternObjectList.Count; index++)
		{
			PatternObject patternObject = _patternObjectList[index];
            patternObject.DestroyPatternObject(destroyType);
        }
    }
    //////////////////////////////////////////////////////////////////
    protected virtual void Update()
    {
		if(_isMove)
		{
			// Movement runs first, so the off-screen check sees this frame's position.
			TranslatePatternSet(_dropSetMoveSpeed);
        	CheckPatternSetState();
		}
    }
}
