/*
 * Stands in a pattern for a pooled object. Each reset spawns the prefab named by prefebName,
 * copies this object's transform onto it, resets it with the same arguments and subscribes to its
 * events. State events from that child are raised again as this object's own, and start, stop,
 * animation and destroy calls are passed on to it. The link is dropped on destroy or when the
 * child reports state 44444.
 */
using UnityEngine;

public class PrePatternObject : PatternObject {

	/// <summary>
	/// Pool name of the object spawned on each reset.
	/// </summary>
	public string prefebName;
	
	private Transform thisTransform;
	
	private GameObject _go;
	/// <summary>
	/// Component of the spawned child; while it is null, every forwarding call does nothing.
	/// </summary>
	private PatternObject _cpo;

	
	// Use this for initialization
	void Start ()
	{
        thisTransform = this.transform;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Unlike the other overloads, this one parents the child to this object's parent, making it a
    /// sibling rather than a child of this object.
    /// </summary>
    public override void ResetPatternObject ()
    {
        _go = null; _cpo = null;
		
        _go = PoolManager.Spawn(prefebName);
        _go.transform.parent    = _thisTransform.parent;
        _go.transform.position  = _thisTransform.position;
        _go.transform.localScale= _thisTransform.localScale;
        _go.transform.rotation  = _thisTransform.rotation;
        
        _cpo = _go.GetComponent<PatternObject>();
        _cpo.ResetPatternObject();
        _cpo.PatternObjectStateDelegate += PatternObjectDelegate;
        _cpo.ToPrePatternObjectDelegate += ToPrePatternObjectDelegate;
    }
    
    /// <summary>
    /// Parents the child under this object and passes the one setting value on to its reset.
    /// </summary>
    public override void ResetPatternObject (float settingValue)
    {
        _go = null; _cpo = null;
	
		
        _go = PoolManager.Spawn(prefebName);
        _go.transform.parent    = _thisTransform;
        _go.transform.position  = _thisTransform.position;
        _go.transform.localScale= _thisTransform.localScale;
        _go.transform.rotation  = _thisTransform.rotation;
        
        _cpo = _go.GetComponent<PatternObject>();
        _cpo.ResetPatternObject(settingValue);
        _cpo.PatternObjectStateDelegate += PatternObjectDelegate;
        _cpo.ToPrePatternObjectDelegate += ToPrePatternObjectDelegate;
    }
    
    /// <summary>
    /// Same as the one-value reset, but passes both the game speed and the setting value to the
    /// child.
    /// </summary>
    public override void ResetPatternObject (float gameSpeed, float settingValue)
    {
        _go = null; _cpo = null;
		
		
        _go = PoolManager.Spawn(prefebName);
        _go.transform.parent    = _thisTransform;
        _go.transform.position  = _thisTransform.position;
        _go.transform.localScale= _thisTransform.localScale;
        _go.transform.rotation  = _thisTransform.rotation;
        
        _cpo = _go.GetComponent<PatternObject>();
        _cpo.ResetPatternObject(gameSpeed, settingValue);
        _cpo.PatternObjectStateDelegate += PatternObjectDelegate;
        _cpo.ToPrePatternObjectDelegate += ToPrePatternObjectDelegate;
    }
    
    public override void ResetPatternObject (Vector3 startPosition, Vector3 endPosition)
    {
        _go = null; _cpo = null;
		
		
        _go = PoolManager.Spawn(prefebName);
        _go.transform.parent    = _thisTransform;
        _go.transform.position  = _thisTransform.position;
        _go.transform.localScale= _thisTransform.localScale;
        _go.transform.rotation  = _thisTransform.rotation;
        
        _cpo = _go.GetComponent<PatternObject>();
        _cpo.ResetPatternObject(startPosition,endPosition);
        _cpo.PatternObjectStateDelegate += PatternObjectDelegate;
        _cpo.ToPrePatternObjectDelegate += ToPrePatternObjectDelegate;
    }
    
    
    #region -------- 딜리게이트 --------------------------------
    
    /// <summary>
    /// Raises a child's state again to this object's listeners, passing the child itself as the
    /// source.
    /// </summary>
    protected virtual void PatternObjectDelegate(PatternObject patternObject, int state)
    {
        if(_patternObjectStateDelegate != null)
        {
            _patternObjectStateDelegate(patternObject, state);    
        }
    }
    
    /// <summary>
    /// State 44444 ends the link: both references are cleared and both handlers unsubscribed, so a
    /// reused pooled child no longer calls back here.
    /// </summary>
    protected virtual void ToPrePatternObjectDelegate(PatternObject patternObject, int state)
    {
        if(state == 44444)
        {
            _cpo = null;
            _go  = null;
            patternObject.PatternObjectStateDelegate -= PatternObjectDelegate;
            patternObject.ToPrePatternObjectDelegate -= ToPrePatternObjectDelegate;
        }
    }
    #endregion

	//해당 객체 파괴하기. 달리는 객체는 더이상 달릴수 없음.
    public override void DestroyPatternObject (int destroyType)
    {
        // Only destroy types 0 and 10 reach the child; it is destroyed with the same type, and the
        // link is cleared so forwarding stops.
        if(destroyType == 0 || destroyType == 10)//모든 종류의 제거(완료)
        {
            if(this is PrePatternObject)
            {
                if(_cpo != null)
                {
                    _cpo.DestroyPatternObject(destroyType);
                    _cpo = null;
                    _go  = null;
                }
            }
        }
    }

	//해당 패턴 오브젝트 활동 시작.
    public override void StartPatternObject ()
	{
        if(_cpo != null)
        {
            _cpo.StartPatternObject();
        }
	}
	//해당 패턴 오브젝트 활동 종료. 물리등...
    public override void StopPatternObject ()
	{
        if(_cpo != null)
        {
            _cpo.StopPatternObject();
        }
	}
	
	//에니메이션 시작.
    public override void AnimationPlay ()
    {
        if(_cpo != null)
        {
            _cpo.AnimationPlay();
        }
    }
    //에니메이션 종료.
    public override void AnimationStop ()
    {
        if(_cpo != null)
        {
            _cpo.AnimationStop();
        }
    }
    //에니메이션 일시정지.
    public override void AnimationPause ()
    {
        if(_cpo != null)
        {
            _cpo.AnimationPause();
        }
    }
    //에니메이션 재시작.
    public override void AnimationResume ()
    {
        if(_cpo != null)
        {
            _cpo.AnimationResume();
        }
    }
}
