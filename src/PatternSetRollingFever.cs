/*
 * Builds a fever run of coin pattern sets. stage1Pattern works as a queue of group tags ("C1",
 * "C2", "C3"). Each tag draws a random name from the matching group that has not been used yet and
 * spawns it from the pool. When the current set leaves the screen with the queue empty, the set is
 * sent off and a stop is signalled in place of the base handling. State callbacks from pattern
 * objects create coin sets, explosion effects and score text, and the effects and texts stay in
 * lists until they report state 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PatternSetRollingFever : PatternSetRelationRolling 
{
	/// <summary>
	/// Awake pools each prefab numberOfPatternSet times, and CreatePatternSet passes names from the
	/// coin groups to PoolManager.Spawn.
	/// </summary>
	public GameObject[] _coinPatternSets;
	
	public string[] coinPatternGroup1;
	public string[] coinPatternGroup2;
	public string[] coinPatternGroup3;
	public string[] stage1Pattern;
	
	/// <summary>
	/// Working copies of the three groups. Each drawn name is removed, so no name repeats until its
	/// group runs out and is refilled.
	/// </summary>
	List<string> tempCoinPatternGroup1;
	List<string> tempCoinPatternGroup2;
	List<string> tempCoinPatternGroup3;
	
	/// <summary>
	/// The highest pattern level at which the working groups were refilled. Starting at -1 means
	/// the first refill happens at any level of 0 or more.
	/// </summary>
	int historyPatternLevel = -1;

	Queue<string> _patternObjectSetStage1Queue;
	Queue<string> _patternObjectSetStage2Queue;
	Queue<string> _patternObjectSetStage3Queue;
	
	List<RollingEffectObject> _rollingEffectObjectList;
	List<SYScoreTextMesh> _scoreTextMeshList;
	
	protected override void Awake()
	{
		base.Awake();

		for(int i = 0 ; i < _coinPatternSets.Length; ++i)
		{
			MonoSingleton<PoolManager>.instance
				.CreatePrefabPool(_coinPatternSets[i], numberOfPatternSet);
		}
		
		_patternObjectSetStage1Queue = new Queue<string>(stage1Pattern.Length);

		_rollingEffectObjectList = new List<RollingEffectObject>();
		
		_scoreTextMeshList = new List<SYScoreTextMesh>();

		tempCoinPatternGroup1 = new List<string>();
		tempCoinPatternGroup2 = new List<string>();
		tempCoinPatternGroup3 = new List<string>();
	}
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	/// <summary>
	/// The target is cleared first, so a refill replaces any names left over instead of adding to
	/// them.
	/// </summary>
	void ArrayToList(string[] origianl, List<string> target)
	{
		target.Clear();
		
		for(int i = 0 ; i < origianl.Length; ++i)
		{
			target.Add(origianl[i]);
		}
	}
	
	void ResetTempGroup(int _currentPatternLevel)
	{
		// Refills happen only when the level goes up. For example, with historyPatternLevel 2 and
		// level 2, partly used groups are kept as they are.
		if(historyPatternLevel < _currentPatternLevel)
		{
			historyPatternLevel = _currentPatternLevel;
			
			ArrayToList(coinPatternGroup1, tempCoinPatternGroup1);
			ArrayToList(coinPatternGroup2, tempCoinPatternGroup2);
			ArrayToList(coinPatternGroup3, tempCoinPatternGroup3);
		}
	}
	
	protected override void InitPatternObjectSet ()
	{
		base.InitPatternObjectSet();
	}
	
	protected override PatternObjectSet CreatePatternSet ()
	{
		string patternObjSetName = null;
		
		// The queue refills once every tag has been used. With stage1Pattern {"C1","C2","C1"},
		// three sets are created and then the queue starts over.
		if(_patternObjectSetStage1Queue.Count <= 0)
		{
			_patternObjectSetStage1Queue.Clear();
			
			for(int i = 0 ; i < stage1Pattern.Length; ++i)
			{
				_patternObjectSetStage1Queue.Enqueue(stage1Pattern[i]);
			}
			
			ResetTempGroup(_patternLevel);
		}
		
		if(_patternObjectSetStage1Queue.Count > 0)
		{
			patternObjSetName = _patternObjectSetStage1Queue.Dequeue();
		}
		
		string coinPatternSetName = null;
		int pickIndex = 0;
		
		if(patternObjSetName.Equals("C1"))
		{
			if(tempCoinPatternGroup1.Count == 0)
			{
				ArrayToList(coinPatternGroup1, tempCoinPatternGroup1);
			}
			
			// Random.Range with int bounds excludes the maximum, so pickIndex runs from 0 to
			// Count-1. With 3 names left, it is 0, 1 or 2.
			pickIndex = Random.Range(0, tempCoinPatternGroup1.Count);
			coinPatternSetName = tempCoinPatternGroup1[pickIndex];
			
			tempCoinPatternGroup1.RemoveAt(pickIndex);
		}
		
		else if(patternObjSetName.Equals("C2"))
		{
			if(tempCoinPatternGroup2.Count == 0)
			{
				ArrayToList(coinPatternGroup2, tempCoinPatternGroup2);
			}
			
			pickIndex = Random.Range(0, tempCoinPatternGroup2.Count);
			coinPatternSetName = tempCoinPatternGroup2[pickIndex];
			
			tempCoinPatternGroup2.RemoveAt(pickIndex);
			
		}
		
		else if(patternObjSetName.Equals("C3"))
		{
			if(tempCoinPatternGroup3.Count == 0)
			{
				ArrayToList(coinPatternGroup3, tempCoinPatternGroup3);
			}
			
			pickIndex = Random.Range(0, tempCoinPatternGroup3.Count);
			coinPatternSetName = tempCoinPatternGroup3[pickIndex];
			
			tempCoinPatternGroup3.RemoveAt(pickIndex);
		}
		
		GameObject go = PoolManager.Spawn(coinPatternSetName);
		
		return PatternObjectSetConnectDelegate(go);
	}
	
	protected override void PatternSetMoveScreenOut (PatternObjectSet _pos)
	{
		// Only the set currently in play moves the sequence forward. Callbacks from other sets are
		// ignored.
		if(_pos.Equals(_currentPatternObjectSet) == false)
			return;
			
		// An empty queue here means the last tag of stage1Pattern has been shown. The set is moved
		// with MovePatternSet(false, 2), cleared, and _patternSetStop(500) is called without
		// running the base step.
		if(_patternObjectSetStage1Queue.Count <= 0)
		{
			_pos.MovePatternSet(false, 2);
			ClearPatternObejctSet();
			
			_patternSetStop(500);
			
			return;
		}	
		
		base.PatternSetMoveScreenOut (_pos);
	}
	
	protected override void PatternSetMoveScreenEnd (PatternObjectSet _pos)
	{
		base.PatternSetMoveScreenEnd (_pos);
	}
	
	protected override void PatternSetMoveScreenStart (PatternObjectSet _pos)
	{
		base.PatternSetMoveScreenStart (_pos);
	}
	
	protected override void PatternSetMoveScreenDestination (PatternObjectSet _pos)
	{
		base.PatternSetMoveScreenDestination (_pos);
	}
	
	protected override void PatternObjectSetStateDelegate (PatternObjectSet _pos, PatternObject _po, int state)
	{
		base.PatternObjectSetStateDelegate (_pos, _po, state);
		
		// The ranges overlap. States 151–160 create a coin set here and also an explosion and
		// score in the last branch below, while state 150 gets only the explosion and score.
		if (state >= 151 && state <= 160) {
			//코인 오브젝트 수집 상태
			CreateCoinSet(_patternObjectSetMoveSpeed, _patternLevel, _po.ThisTransform.position, state);
		}

		// States 4000–4200 get an explosion without any score.
		if (state >= 100 && state <= 120) {

			// 몬스터 수집 탭 동작을 통해 몬스터 오브젝트 파괴효과 생성
			CreateExplosionEffect(_patternObjectSetMoveSpeed, "TrapEnemyExplosion4EffectRollingObject", _po.ThisTransform.position, state);
			CreateScore(_patternObjectSetMoveSpeed, "ScoreTextMesh", _po.ThisTransform.position, state, _patternLevel);
		}
		
		else if (state >= 4000 && state <= 4200) {
			// 구르지않는 폭탄에 의한 파괴 효과 연출
			CreateExplosionEffect(_patternObjectSetMoveSpeed, "TrapEnemyExplosion4EffectRollingObject", _po.ThisTransform.position, state);
		}
		
		else if (state >= 150 && state <= 160) {
			
			// 몬스터 수집 탭 동작을 통해 몬스터 오브젝트 파괴효과 생성
			CreateExplosionEffect(_patternObjectSetMoveSpeed, "TrapEnemyExplosion4EffectRollingObject", _po.ThisTransform.position, state);
			CreateScore(_patternObjectSetMoveSpeed, "ScoreTextMesh", _po.ThisTransform.position, state, _patternLevel);
		}
	}
	
	protected virtual void RollingEffectObjectEvent(RollingEffectObject rollingEffectObject, int state)
	{
		// State 0 ends tracking of the effect. Other states leave it in the list.
		if(state == 0)
		{
			_rollingEffectObjectList.Remove(rollingEffectObject);
		}
		
	}

	public virtual void CreateExplosionEffect(float moveSpeed, string explosionPoolName, Vector3 createPosition, int state)
	{
		// Pools are looked up by the name given.
		GameObject createdEffectObject = PoolManager.Spawn(explosionPoolName);
		
		// 폭파 효과 풀링이 정상적으로 되어있지 않으면 리턴
		if(createdEffectObject == null)
		{
			return;
		}
		
		RollingEffectObject effectObject = createdEffectObject.GetComponent<RollingEffectObject>();
		
		effectObject.ResetEffectObject(moveSpeed, createPosition);
		// The handler above drops this effect from _rollingEffectObjectList when it reports state
		// 0.
		effectObject.RollingEffectObjectEvent += RollingEffectObjectEvent;

		_rollingEffectObjectList.Add(effectObject);
		
		// Movement starts only after the effect is reset at the spawn position and registered.
		effectObject.MovePatternSet(true, 1);
	}
	
	protected virtual void ScoreTextMeshDelegate(SYScoreTextMesh scoreTextMesh, int state)
	{
		if(state == 0)
		{
			_scoreTextMeshList.Remove(scoreTextMesh);
		}
	}

	public override void CreateScore(float moveSpeed, string poolName, Vector3 createPosition, int state, int _patternLevel)
	{
		GameObject createdScoreTextMesh = PoolManager.Spawn(poolName);
		
		// 점수 텍스트 풀링이 정상적으로 되어있지 않으면 리턴
		if(createdScoreTextMesh == null)
		{
			return;
		}
		
		SYScoreTextMesh scoreTextMesh = createdScoreTextMesh.GetComponent<SYScoreTextMesh>();
		
		scoreTextMesh.setScoreData(moveSpeed, createPosition, state, _patternLevel);
		// ScoreTextMeshDelegate removes the text from _scoreTextMeshList when it reports state 0.
		scoreTextMesh.ScoreTextMeshDelegate += ScoreTextMeshDelegate;
		
		_scoreTextMeshList.Add(scoreTextMesh);
	}
}
