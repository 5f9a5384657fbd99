/*
 * Awake wires the stage and object events of every rolling, main and fever, to this manager, so
 * events from any of them reach the same two subscribers, even from a rolling that is not current.
 * Play, speed, level and creation calls go only to the current rolling. That is the main one until
 * ChangePatternSetFromMainToFever swaps in the fever rolling that SelectFeverModePatternSetRolling
 * has picked at that moment.
 */
using UnityEngine;

// On _GameManager: drives the main rolling and the fever rollings (one per fever mode) and hands
// their events on to GameManager.
public class GamePatternManager : MonoBehaviour
{
	public delegate void PatternManagerStageStateHandler(int state);
	public delegate void PatternManagerStateHandler(PatternObject patternObject, int state, Transform objectTransform);

	public event PatternManagerStageStateHandler PatternManagerStageState;
	public event PatternManagerStateHandler PatternManagerStateDelegate;

	public PatternSetRelationRolling mainPatternSetRolling;
	public PatternSetRelationRolling[] feverPatternSetRollings;

	PatternSetRelationRolling _feverPatternSetRolling;
	PatternSetRelationRolling _currentPatternSetRolling;

	void Awake()
	{
		ConnectPatternSetRolling(mainPatternSetRolling);
		foreach(PatternSetRelationRolling rolling in feverPatternSetRollings)
		{
			ConnectPatternSetRolling(rolling);
		}
		_currentPatternSetRolling = mainPatternSetRolling;
		// Preselects the first fever rolling, so the fever calls have a target before any fever
		// mode is chosen, as long as the array is not empty.
		SelectFeverModePatternSetRolling(1);
	}

	void ConnectPatternSetRolling(PatternSetRelationRolling rolling)
	{
		rolling.PatternSetStageEvent = OnPatternSetStage;
		rolling.PatternSetObjectStateEvent = OnPatternSetObjectState;
	}

	void OnPatternSetStage(int state)
	{
		if(PatternManagerStageState != null)
		{
			PatternManagerStageState(state);
		}
	}

	void OnPatternSetObjectState(PatternObject patternObject, int state, Transform objectTransform)
	{
		if(PatternManagerStateDelegate != null)
		{
			PatternManagerStateDelegate(patternObject, state, objectTransform);
		}
	}

	public void InitSettingMainPatternSetRolling(float gameSpeed, int stageLevel)
	{
		mainPatternSetRolling.InitPatternSetRolling(gameSpeed, stageLevel);
	}

	// feverMode 1, 2, 3 picks the fever rolling of that index (the last one past the end)
	public void SelectFeverModePatternSetRolling(int feverMode)
	{
		// With no fever rollings nothing is picked. Otherwise feverMode 0 gives index 0 and 2
		// gives index 1; with three rollings, 5 gives index 2.
		if(feverPatternSetRollings.Length > 0)
		{
			int index = (feverMode < 1) ? 0 : feverMode - 1;
			if(index >= feverPatternSetRollings.Length)
			{
				index = feverPatternSetRollings.Length - 1;
			}
			_feverPatternSetRolling = feverPatternSetRollings[index];
		}
	}

	public void InitSettingFeverPatternSetRolling(float gameSpeed, int stageLevel)
	{
		// Sets up the selected fever rolling, not the current one, so it can be prepared while the
		// main rolling is still current.
		_feverPatternSetRolling.InitPatternSetRolling(gameSpeed, stageLevel);
	}

	public void ChangePatternSetFromMainToFever()
	{
		// This only changes which rolling later calls reach; it does not stop the main rolling or
		// start the fever one.
		_currentPatternSetRolling = _feverPatternSetRolling;
	}

	public void ChangePatternSetFromFeverToMain()
	{
		_currentPatternSetRolling = mainPatternSetRolling;
	}

	public void StartCurrentPatternSetRolling(float delay)
	{
		_currentPatternSetRolling.StartPatternSetRolling(delay);
	}

	public void PauseCurrentPatternSetRolling()
	{
		_currentPatternSetRolling.PausePatternSetRolling();
	}

	public void StopCurrentPatternSetRolling(bool isClear, int destroyType)
	{
		// isClear and destroyType are passed on unchanged; the rolling decides what they do.
		_currentPatternSetRolling.StopPatternSetRolling(isClear, destroyType);
	}

	public void ChangeCurrentPatternObjectSetMoveSpeed(float moveSpeed)
	{
		_currentPatternSetRolling.ChangePatternObjectSetMoveSpeed(moveSpeed);
	}

	public void ChangeCurrentPatternObjectSetMoveSpeed(float moveSpeedBooster, float moveSpeed)
	{
		// Both speeds are passed on as given; the rolling decides how they combine.
		_currentPatternSetRolling.ChangePatternObjectSetMoveSpeed(moveSpeedBooster, moveSpeed);
	}

	public void ChangeCurrentPatternObjectSetPatternLevel(int level)
	{
		_currentPatternSetRolling.ChangePatternLevel(level);
	}

	public void DestroyCurrentPatternObjects(int destroyType)
	{
		_currentPatternSetRolling.DestroyObjectInCurrentPattern(destroyType);
	}

	public void CreateCoinSet(float coinMoveSpeed, int coinLevel, Vector3 createPosition, int state)
	{
		// Coins and scores are created in whichever rolling is current, main or fever, depending
		// on the last switch.
		_currentPatternSetRolling.CreateCoinSet(coinMoveSpeed, coinLevel, createPosition, state);
	}

	public void CreateScore(float moveSpeed, string poolName, Vector3 createPosition, int state, int patternLevel)
	{
		_currentPatternSetRolling.CreateScore(moveSpeed, poolName, createPosition, state, patternLevel);
	}
}
