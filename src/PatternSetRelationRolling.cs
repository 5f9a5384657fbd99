/*
 * GamePatternManager calls InitPatternSetRolling and then StartPatternSetRolling. Subclasses
 * supply sets through InitPatternObjectSet and CreatePatternSet, and register each pooled set with
 * PatternObjectSetConnectDelegate, which wires its callbacks here. _patternObjectSetList holds the
 * sets in play until each reports its end. _currentPatternObjectSet is the newest set; only its
 * screen-out creates the next one, so the sets form a chain. When no set is current, the next
 * start begins a new chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Rolls pattern sets one after another: when the current set's tail comes onto the screen the
// next set (CreatePatternSet) follows it. Tells GamePatternManager of stage events (101-104 a
// boss, 500 the end of fever) and of what the objects report.
public class PatternSetRelationRolling : MonoBehaviour
{
	public delegate void PatternSetStageHandler(int state);
	public delegate void PatternSetObjectStateHandler(PatternObject patternObject, int state, Transform objectTransform);

	public PatternSetStageHandler PatternSetStageEvent;
	public PatternSetObjectStateHandler PatternSetObjectStateEvent;

	// pool size of each pattern set
	public int numberOfPatternSet = 2;

	protected int _patternLevel = 1;
	protected float _patternObjectSetMoveSpeed;
	protected PatternObjectSet _currentPatternObjectSet;
	protected List<PatternObjectSet> _patternObjectSetList = new List<PatternObjectSet>();

	float _startDelay;

	protected virtual void Awake()
	{
	}

	//--------------------------------------------------
	// GamePatternManager
	//--------------------------------------------------
	public void InitPatternSetRolling(float moveSpeed, int patternLevel)
	{
		_patternObjectSetMoveSpeed = moveSpeed;
		_patternLevel = patternLevel;
		InitPatternObjectSet();
	}

	public void ChangePatternLevel(int patternLevel)
	{
		// The new level reaches only sets created afterwards; sets already moving keep the level
		// they were reset with.
		_patternLevel = patternLevel;
	}

	public void StartPatternSetRolling(float delay)
	{
		// The coroutine is stopped first so that repeated starts never leave two delays running.
		// Stopping by name works because it is always started by name.
		StopCoroutine("RollPatternSet");
		_startDelay = delay;
		StartCoroutine("RollPatternSet");
	}

	IEnumerator RollPatternSet()
	{
		yield return new WaitForSeconds(_startDelay);

		foreach(PatternObjectSet pos in _patternObjectSetList.ToArray())
		{
			// State 4 makes sets paused earlier move and animate again; on a first start the list
			// can be empty.
			pos.MovePatternSet(true, 4);
		}
		// A new set is made only when none is current, so resuming after a pause does not add an
		// extra set to the chain.
		if(_currentPatternObjectSet == null)
		{
			CreateNextPatternSet();
		}
	}

	public void PausePatternSetRolling()
	{
		StopCoroutine("RollPatternSet");
		foreach(PatternObjectSet pos in _patternObjectSetList.ToArray())
		{
			pos.MovePatternSet(false, 3);
		}
	}

	// isClear: every set releases its objects with destroyType and leaves; otherwise they pause.
	public void StopPatternSetRolling(bool isClear, int destroyType)
	{
		if(!isClear)
		{
			PausePatternSetRolling();
			return;
		}
		StopCoroutine("RollPatternSet");
		// The loop runs over a copy because each DestroyPatternObjectSet raises MoveScreenEnd,
		// which removes that set from the list.
		foreach(PatternObjectSet pos in _patternObjectSetList.ToArray())
		{
			pos.DestroyPatternObjectSet(destroyType);
		}
		// Clearing the current set lets the next StartPatternSetRolling begin a fresh chain.
		ClearPatternObejctSet();
	}

	//--------------------------------------------------
	// pattern sets
	//--------------------------------------------------
	protected virtual void InitPatternObjectSet()
	{
	}

	protected virtual PatternObjectSet CreatePatternSet()
	{
		return null;
	}

	void CreateNextPatternSet()
	{
		// When CreatePatternSet returns null, as the base version does, no set is current and the
		// chain stops until the next start.
		_currentPatternObjectSet = CreatePatternSet();
		if(_currentPatternObjectSet != null)
		{
			// The reset activates and resets the objects with the level and places the set's head
			// at the right screen edge; MOVE_START then starts its objects and raises
			// MoveScreenStart.
			_currentPatternObjectSet.ResetPatternObjects(_patternObjectSetMoveSpeed, _patternLevel);
			_currentPatternObjectSet.MovePatternSet(true, PatternObjectSet.MOVE_START);
		}
	}

	protected PatternObjectSet PatternObjectSetConnectDelegate(GameObject go)
	{
		if(go == null)
		{
			return null;
		}
		PatternObjectSet pos = go.GetComponent<PatternObjectSet>();
		// The callbacks are assigned rather than added, so a set reused from the pool is rewired,
		// not subscribed twice; the Contains check keeps it in the list only once.
		pos.MoveScreenStart = PatternSetMoveScreenStart;
		pos.MoveScreenOut = PatternSetMoveScreenOut;
		pos.MoveScreenDestination = PatternSetMoveScreenDestination;
		pos.MoveScreenEnd = PatternSetMoveScreenEnd;
		pos.PatternObjectSetState = PatternObjectSetStateDelegate;
		if(!_patternObjectSetList.Contains(pos))
		{
			_patternObjectSetList.Add(pos);
		}
		return pos;
	}

	protected void ClearPatternObejctSet()
	{
		_currentPatternObjectSet = null;
	}

	protected void _patternSetStop(int state)
	{
		if(PatternSetStageEvent != null)
		{
			PatternSetStageEvent(state);
		}
	}

	//--------------------------------------------------
	// events of the sets
	//--------------------------------------------------
	protected virtual void PatternSetMoveScreenOut(PatternObjectSet _pos)
	{
		// A screen-out from an older set is ignored; only the newest set chains the next one.
		if(_pos == _currentPatternObjectSet)
		{
			CreateNextPatternSet();
		}
	}

	protected virtual void PatternSetMoveScreenEnd(PatternObjectSet _pos)
	{
		// Once removed, the set no longer gets speed changes, pauses or clears.
		_patternObjectSetList.Remove(_pos);
		if(_pos == _currentPatternObjectSet)
		{
			_currentPatternObjectSet = null;
		}
	}

	protected virtual void PatternSetMoveScreenStart(PatternObjectSet _pos)
	{
	}

	protected virtual void PatternSetMoveScreenDestination(PatternObjectSet _pos)
	{
	}

	protected virtual void PatternObjectSetStateDelegate(PatternObjectSet _pos, PatternObject _po, int state)
	{
		if(PatternSetObjectStateEvent != null)
		{
			// Objects inside a set report with their own transform; sprite objects below pass null
			// for the object.
			PatternSetObjectStateEvent(_po, state, _po.ThisTransform);
		}
	}

	protected virtual void SpriteObjectStateDelegate(DHPoolSpriteObject spriteObject, int state)
	{
		if(PatternSetObjectStateEvent != null)
		{
			PatternSetObjectStateEvent(null, state, spriteObject.ThisTransform);
		}
	}

	//--------------------------------------------------
	// the objects in the pattern
	//--------------------------------------------------
	public virtual void ChangePatternObjectSetMoveSpeed(float moveSpeed)
	{
		SetPatternObjectSetMoveSpeed(moveSpeed);
	}

	public virtual void ChangePatternObjectSetMoveSpeed(float moveSpeedBooster, float moveSpeed)
	{
		// Only the booster speed is used; the second argument is ignored.
		SetPatternObjectSetMoveSpeed(moveSpeedBooster);
	}

	void SetPatternObjectSetMoveSpeed(float moveSpeed)
	{
		// The stored speed applies to sets created later, and the loop updates every set already
		// in play.
		_patternObjectSetMoveSpeed = moveSpeed;
		foreach(PatternObjectSet pos in _patternObjectSetList)
		{
			pos.PatternObjectSetMoveSpeed = moveSpeed;
		}
	}

	public virtual void DestroyObjectInCurrentPattern(int destroyType)
	{
	}

	public virtual void CreateCoinSet(float coinMoveSpeed, int coinLevel, Vector3 createPosition, int state)
	{
	}

	public virtual void CreateScore(float moveSpeed, string poolName, Vector3 createPosition, int state, int _patternLevel)
	{
	}
}
