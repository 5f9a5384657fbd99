/*
 * Chooses, spawns and tracks pooled pattern sets for a scrolling stage, along with the short-lived
 * objects those sets produce. Awake pools every level, coin and meteor prefab and prepares empty
 * per-stage queues and per-group working lists. CreatePatternSet takes the next token from the
 * queue for the current _patternLevel and maps tokens such as P3, C1 or M2 to a group, then draws
 * a name from that group at random with no repeats until the group runs out. State callbacks from
 * pattern objects and enemy sprites spawn coins, explosion effects, score text and meteor bullets.
 * Each of these is kept in a list so that speed changes reach the active ones and
 * DestroyObjectInCurrentPattern can remove them all. When the current set scrolls off screen and
 * its stage queue is empty, the stage is stopped with a code instead of continuing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PatternSetRollingMain : PatternSetRelationRolling
{
	//--------------------------------------------------
	// 패턴 오브젝트 set
	//--------------------------------------------------
	public GameObject[] _levelPatternSets;
	/// <summary>
	/// Coin pattern prefabs, pooled in Awake with the same instance count as the level sets.
	/// </summary>
	public GameObject[] _coinPatternSets;
	/// <summary>
	/// Meteor pattern prefabs, pooled in Awake alongside the level and coin sets.
	/// </summary>
	public GameObject[] _meteorPatternSets;

	/// <summary>
	/// Used only by PatternSetLoading: level-set indices below this value are skipped there.
	/// </summary>
	public int patternBaseLevelCount = 5;
	/// <summary>
	/// Used only by PatternSetLoading: coin-set indices below this value are skipped there.
	/// </summary>
	public int coinBaseLevelCount = 5;

	/// <summary>
	/// Speed threshold: a move speed at or above this value makes meteor bullets use
	/// meteorBoosterSpeed instead of meteorBaseSpeed.
	/// </summary>
	public float baseBoosterCheck = 5f;

	/// <summary>
	/// Pool names drawn for the token "P0"; groups 0 to 15 answer tokens P0 to P15. Each name is
	/// passed to PoolManager.Spawn, so it must match a pooled prefab.
	/// </summary>
	public string[] levelPatternGroup0;
	public string[] levelPatternGroup1;
	public string[] levelPatternGroup2;
	public string[] levelPatternGroup3;
	public string[] levelPatternGroup4;
	public string[] levelPatternGroup5;
	public string[] levelPatternGroup6;
	public string[] levelPatternGroup7;
	public string[] levelPatternGroup8;
	public string[] levelPatternGroup9;
	public string[] levelPatternGroup10;
	public string[] levelPatternGroup11;
	public string[] levelPatternGroup12;
	public string[] levelPatternGroup13;
	public string[] levelPatternGroup14;
	public string[] levelPatternGroup15;

	/// <summary>
	/// Pool names drawn for the tokens C1 to C3.
	/// </summary>
	public string[] coinPatternGroup1;
	public string[] coinPatternGroup2;
	public string[] coinPatternGroup3;

	/// <summary>
	/// Pool names drawn for the tokens M1 to M5.
	/// </summary>
	public string[] meteorPatternGroup1;
	public string[] meteorPatternGroup2;
	public string[] meteorPatternGroup3;
	public string[] meteorPatternGroup4;
	public string[] meteorPatternGroup5;
	
	/// <summary>
	/// Working copies of the level groups. Each draw removes its name, and a list is refilled from
	/// its array when it empties or when ResetTempGroup runs.
	/// </summary>
	private List<string> tempLevelPatternGroup0;
	private List<string> tempLevelPatternGroup1;
	private List<string> tempLevelPatternGroup2;
	private List<string> tempLevelPatternGroup3;
	private List<string> tempLevelPatternGroup4;
	private List<string> tempLevelPatternGroup5;
	private List<string> tempLevelPatternGroup6;
	private List<string> tempLevelPatternGroup7;
	private List<string> tempLevelPatternGroup8;
	private List<string> tempLevelPatternGroup9;
	private List<string> tempLevelPatternGroup10;
	private List<string> tempLevelPatternGroup11;
	private List<string> tempLevelPatternGroup12;
	private List<string> tempLevelPatternGroup13;
	private List<string> tempLevelPatternGroup14;
	private List<string> tempLevelPatternGroup15;

	/// <summary>
	/// Working copies of the coin groups, used the same way as the level working lists.
	/// </summary>
	private List<string> tempCoinPatternGroup1;
	private List<string> tempCoinPatternGroup2;
	private List<string> tempCoinPatternGroup3;

	/// <summary>
	/// Working copies of the meteor groups, used the same way as the level working lists.
	/// </summary>
	private List<string> tempMeteorPatternGroup1;
	private List<string> tempMeteorPatternGroup2;
	private List<string> tempMeteorPatternGroup3;
	private List<string> tempMeteorPatternGroup4;
	private List<string> tempMeteorPatternGroup5;

	/// <summary>
	/// Ordered token sequences, one per stage, consumed through the matching queue; stage4Pattern
	/// serves _patternLevel 4 and every level above it.
	/// </summary>
	public string[] stage1Pattern;
	public string[] stage2Pattern;
	public string[] stage3Pattern;
	public string[] stage4Pattern;

	/// <summary>
	/// Each queue yields one token per CreatePatternSet call. PatternSetMoveScreenOut treats an
	/// empty queue as the end of the stage.
	/// </summary>
	private Queue<string>	_patternObjectSetStage1Queue;
	private Queue<string>	_patternObjectSetStage2Queue;
	private Queue<string>	_patternObjectSetStage3Queue;
	private Queue<string>	_patternObjectSetStage4Queue;

	/// <summary>
	/// Meteor bullet speeds: meteorBaseSpeed is for normal play and meteorBoosterSpeed is used when
	/// the move speed reaches baseBoosterCheck.
	/// </summary>
	private float meteorBaseSpeed = 3.5f;
	private float meteorBoosterSpeed = 7f;

	//--------------------------------------------------
	// 패턴 오브젝트 이벤트 리스트
	//--------------------------------------------------
	// DHPoolSpriteObject 리스트
	private List<DHPoolSpriteObject> _poolEnemySpriteObjectList = null;
	// DropObjectSet 리스트	(드롭오브젝트)
	private List<DropObjectSet> _poolDropObjectObjectList = null;
	// RollingEffectObject 리스트	(이펙트용 오브젝트)
	private List<RollingEffectObject> _rollingEffectObjectList = null;
	// 유성에 생성되는 오브젝트
	private List<MeteorBulletObject> _meteorBulletObjectList = null;
	// 점수이펙트
	private List<SYScoreTextMesh> _scoreTextMeshList = null;

	/// <summary>
	/// Pools every prefab in all three set arrays with numberOfPatternSet instances each, then
	/// allocates the queues and lists the rest of the class relies on. Base.Awake runs first,
	/// before numberOfPatternSet is read.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// 라운드 패턴셋
		for(int i = 0; i < _levelPatternSets.Length; i++)
		{
			// Every level set is pooled here regardless of patternBaseLevelCount.
			MonoSingleton<PoolManager>.instance.CreatePrefabPool(_levelPatternSets[i], numberOfPatternSet);
		}

		// 라운드 코인 패턴셋
		for(int i = 0; i < _coinPatternSets.Length; i++)
		{
			MonoSingleton<PoolManager>.instance.CreatePrefabPool(_coinPatternSets[i], numberOfPatternSet);
		}

		// 라운드 유성 패턴셋
		for(int i = 0; i < _meteorPatternSets.Length; i++)
		{
			MonoSingleton<PoolManager>.instance.CreatePrefabPool(_meteorPatternSets[i], numberOfPatternSet);
		}	


		// 스테이지 변경시 유니티 내부 오류발생으로 미리 큐에 넣어둠
		_patternObjectSetStage1Queue	= new Queue<string>(stage1Pattern.Length);
		// The queues are only sized here and start empty. CreatePatternSet fills each one the
		// first time it runs at that level.
		_patternObjectSetStage2Queue	= new Queue<string>(stage2Pattern.Length);
		_patternObjectSetStage3Queue	= new Queue<string>(stage3Pattern.Length);
		_patternObjectSetStage4Queue	= new Queue<string>(stage4Pattern.Length);

		// Tracking lists for spawned objects. Entries are added on spawn, removed when an object
		// reports DESTROY_POOL_OBJECT, and cleared by DestroyObjectInCurrentPattern.
		_poolEnemySpriteObjectList = new List<DHPoolSpriteObject>();
		_poolDropObjectObjectList = new List<DropObjectSet>();
		_rollingEffectObjectList = new List<RollingEffectObject>();
		_meteorBulletObjectList = new List<MeteorBulletObject>();
		_scoreTextMeshList = new List<SYScoreTextMesh>();

		// The working lists start empty. The first ResetTempGroup call fills them because
		// historyPatternLevel starts at -1.
		tempLevelPatternGroup0 = new List<string>();
		tempLevelPatternGroup1 = new List<string>();
		tempLevelPatternGroup2 = new List<string>();
		tempLevelPatternGroup3 = new List<string>();
		tempLevelPatternGroup4 = new List<string>();
		tempLevelPatternGroup5 = new List<string>();
		tempLevelPatternGroup6 = new List<string>();
		tempLevelPatternGroup7 = new List<string>();
		tempLevelPatternGroup8 = new List<string>();
		tempLevelPatternGroup9 = new List<string>();
		tempLevelPatternGroup10 = new List<string>();
		tempLevelPatternGroup11 = new List<string>();
		tempLevelPatternGroup12 = new List<string>();
		tempLevelPatternGroup13 = new List<string>();
		tempLevelPatternGroup14 = new List<string>();
		tempLevelPatternGroup15 = new List<string>();

		tempCoinPatternGroup1 = new List<string>();
		tempCoinPatternGroup2 = new List<string>();
		tempCoinPatternGroup3 = new List<string>();

		tempMeteorPatternGroup1 = new List<string>();
		tempMeteorPatternGroup2 = new List<string>();
		tempMeteorPatternGroup3 = new List<string>();
		tempMeteorPatternGroup4 = new List<string>();
		tempMeteorPatternGroup5 = new List<string>();

	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//-------------------------------------------------- 
	// 패턴셋 로딩
	//-------------------------------------------------- 
	IEnumerator PatternSetLoading()
	{
		// The first yield delays all pooling by one frame.
		yield return null;

		// Each pass pools at most one level, one coin and one meteor prefab, yielding between each
		// so the work spreads over frames. The loop runs only as many times as there are level
		// sets.
		for(int i = 0; i < _levelPatternSets.Length; i++)
		{
			// Skips the base indices. For example, with patternBaseLevelCount 5 and 8 level sets,
			// only indices 5, 6 and 7 are pooled here.
			if(i >= patternBaseLevelCount && i < _levelPatternSets.Length)
			{
				MonoSingleton<PoolManager>.instance.CreatePrefabPool(_levelPatternSets[i], numberOfPatternSet);
			}

			yield return null;
			
			// The coin set shares index i but is bounded by its own array length, so no coin set
			// is pooled once i passes the end of _coinPatternSets.
			if(i >= coinBaseLevelCount && i < _coinPatternSets.Length)
			{
				MonoSingleton<PoolManager>.instance.CreatePrefabPool(_coinPatternSets[i], numberOfPatternSet);
			}

			yield return null;

			// Meteor sets have no base count, so every meteor index reached by the loop is pooled.
			if(i < _meteorPatternSets.Length) 
			{
				MonoSingleton<PoolManager>.instance.CreatePrefabPool(_meteorPatternSets[i], numberOfPatternSet);
			}	

			yield return null;
			
		}

	}

	//-------------------------------------------------- 
	// 패턴 초기화
	//-------------------------------------------------- 
	protected override void InitPatternObjectSet()
	{
		// Defers entirely to the base class.
		base.InitPatternObjectSet();
		// 추가 조치가 필요한곳은 이곳을 활용해서 추가함
	}


	//--------------------------------------------------
	// 현재 레벨에 따른 패턴셋 생성
	//--------------------------------------------------

	private void ArrayToList(string[] origianl, List<string> target)
	{
		// Clearing first makes a refill replace the list's contents rather than append to them.
		target.Clear();

		for(int i = 0; i < origianl.Length; i ++)
		{
			target.Add(origianl[i]);
		}

	}

	private void ResetTempGroup(int _currentPatternLevel)
	{
		// Refills every working list only when the level rises above the highest level seen so
		// far. For example, history -1 and level 1 refills and sets history to 1. A later stage-1
		// queue refill at level 1 skips this, so the lists keep their remaining names. Reaching
		// level 2 refills them all again.
		if(historyPatternLevel < _currentPatternLevel)
		{			
			historyPatternLevel = _currentPatternLevel;

			ArrayToList(levelPatternGroup0, tempLevelPatternGroup0);
			ArrayToList(levelPatternGroup1,tempLevelPatternGroup1);
			ArrayToList(levelPatternGroup2,tempLevelPatternGroup2);
			ArrayToList(levelPatternGroup3,tempLevelPatternGroup3);
			ArrayToList(levelPatternGroup4,tempLevelPatternGroup4);
			ArrayToList(levelPatternGroup5,tempLevelPatternGroup5);
			ArrayToList(levelPatternGroup6,tempLevelPatternGroup6);
			ArrayToList(levelPatternGroup7,tempLevelPatternGroup7);
			ArrayToList(levelPatternGroup8,tempLevelPatternGroup8);
			ArrayToList(levelPatternGroup9,tempLevelPatternGroup9);
			ArrayToList(levelPatternGroup10,tempLevelPatternGroup10);
			ArrayToList(levelPatternGroup11,tempLevelPatternGroup11);
			ArrayToList(levelPatternGroup12,tempLevelPatternGroup12);
			ArrayToList(levelPatternGroup13,tempLevelPatternGroup13);
			ArrayToList(levelPatternGroup14,tempLevelPatternGroup14);
			ArrayToList(levelPatternGroup15,tempLevelPatternGroup15);

			
			ArrayToList(coinPatternGroup1,tempCoinPatternGroup1);
			ArrayToList(coinPatternGroup2,tempCoinPatternGroup2);
			ArrayToList(coinPatternGroup3,tempCoinPatternGroup3);

			ArrayToList(meteorPatternGroup1,tempMeteorPatternGroup1);
			ArrayToList(meteorPatternGroup2,tempMeteorPatternGroup2);
			ArrayToList(meteorPatternGroup3,tempMeteorPatternGroup3);
			ArrayToList(meteorPatternGroup4,tempMeteorPatternGroup4);
			ArrayToList(meteorPatternGroup5,tempMeteorPatternGroup5);
		}
	}

	/// <summary>
	/// Starts below any real level, so the first ResetTempGroup call always refills.
	/// </summary>
	private int historyPatternLevel = -1;
	/// <summary>
	/// Returns the next pattern set for the current level: it takes a token from the stage queue,
	/// draws a name from that token's group and spawns it from the pool. The working lists and the
	/// queues persist across calls.
	/// </summary>
	protected override PatternObjectSet CreatePatternSet()
	{
		string currentPatter = null;

		// 1 스테이지
		if(_patternLevel == 1)
		{
			// An empty queue at stage 1 is refilled from stage1Pattern, and the working lists are
			// then reset if this level is new.
			if(_patternObjectSetStage1Queue.Count <= 0)
			{
				// queue를 초기화 하여 패턴을 다시 입력 함
				_patternObjectSetStage1Queue.Clear();


				for(int i = 0; i < stage1Pattern.Length; i ++)
				{
					_patternObjectSetStage1Queue.Enqueue(stage1Pattern[i]);
				}	

				ResetTempGroup(_patternLevel);

			}

			
			// Checked again because stage1Pattern may be empty, which would leave nothing to
			// dequeue.
			if(_patternObjectSetStage1Queue.Count > 0)
			{
				currentPatter = _patternObjectSetStage1Queue.Dequeue();
			}
			
		}

		// These are separate ifs rather than else-ifs, but the level tests do not overlap, so only
		// one block runs per call.
		if(_patternLevel == 2)
		{
			
			if(_patternObjectSetStage2Queue.Count <= 0)
			{
				// queue를 초기화 하여 패턴을 다시 입력 함
				_patternObjectSetStage2Queue.Clear();

				
				for(int i = 0; i < stage2Pattern.Length; i ++)
				{
					_patternObjectSetStage2Queue.Enqueue(stage2Pattern[i]);
				}	
				
				ResetTempGroup(_patternLevel);


			}
			
			if(_patternObjectSetStage2Queue.Count > 0)
			{
				currentPatter = _patternObjectSetStage2Queue.Dequeue();
			}
			
		}

		if(_patternLevel == 3)
		{
			
			if(_patternObjectSetStage3Queue.Count <= 0)
			{
				// queue를 초기화 하여 패턴을 다시 입력 함
				_patternObjectSetStage3Queue.Clear();
				
				
				for(int i = 0; i < stage3Pattern.Length; i ++)
				{
					_patternObjectSetStage3Queue.Enqueue(stage3Pattern[i]);
				}	

				ResetTempGroup(_patternLevel);

			}
			
			if(_patternObjectSetStage3Queue.Count > 0)
			{
				currentPatter = _patternObjectSetStage3Queue.Dequeue();
			}
			
		}	


		// Level 4 and every higher level share the stage-4 queue and its refill.
		if(_patternLevel >= 4)
		{
			
			if(_patternObjectSetStage4Queue.Count <= 0)
			{
				// queue를 초기화 하여 패턴을 다시 입력 함
				_patternObjectSetStage4Queue.Clear();

				
				for(int i = 0; i < stage4Pattern.Length; i ++)
				{
					_patternObjectSetStage4Queue.Enqueue(stage4Pattern[i]);
				}	
				
				ResetTempGroup(_patternLevel);

			}
			
			if(_patternObjectSetStage4Queue.Count > 0)
			{
				currentPatter = _patternObjectSetStage4Queue.Dequeue();
			}
			
		}			


		string patternSetname = null;
		int temp = 0;

		// SubLevelPattern
		if(currentPatter.Equals("P0"))
		{
			// Bag-style draw. For example, a group of three names gives all three in random order
			// over three calls, and the fourth call refills the list from the array.
			if(tempLevelPatternGroup0.Count == 0)
			{
				ArrayToList(levelPatternGroup0,tempLevelPatternGroup0);
			}

			// Unity's integer Random.Range excludes its upper bound, so the index runs from 0 to
			// Count - 1.
			temp = Random.Range(0, tempLevelPatternGroup0.Count);
			patternSetname = tempLevelPatternGroup0[temp];
			// Removing the drawn name prevents it from repeating until the group is refilled.
			tempLevelPatternGroup0.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P1"))
		{
			if(tempLevelPatternGroup1.Count == 0)
			{
				ArrayToList(levelPatternGroup1,tempLevelPatternGroup1);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup1.Count);
			patternSetname = tempLevelPatternGroup1[temp];
			tempLevelPatternGroup1.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P2"))
		{
			if(tempLevelPatternGroup2.Count == 0)
			{
				ArrayToList(levelPatternGroup2,tempLevelPatternGroup2);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup2.Count);
			patternSetname = tempLevelPatternGroup2[temp];
			tempLevelPatternGroup2.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P3"))
		{
			if(tempLevelPatternGroup3.Count == 0)
			{
				ArrayToList(levelPatternGroup3,tempLevelPatternGroup3);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup3.Count);
			patternSetname = tempLevelPatternGroup3[temp];
			tempLevelPatternGroup3.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P4"))
		{
			if(tempLevelPatternGroup4.Count == 0)
			{
				ArrayToList(levelPatternGroup4,tempLevelPatternGroup4);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup4.Count);
			patternSetname = tempLevelPatternGroup4[temp];
			tempLevelPatternGroup4.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P5"))
		{
			if(tempLevelPatternGroup5.Count == 0)
			{
				ArrayToList(levelPatternGroup5,tempLevelPatternGroup5);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup5.Count);
			patternSetname = tempLevelPatternGroup5[temp];
			tempLevelPatternGroup5.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P6"))
		{
			if(tempLevelPatternGroup6.Count == 0)
			{
				ArrayToList(levelPatternGroup6,tempLevelPatternGroup6);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup6.Count);
			patternSetname = tempLevelPatternGroup6[temp];
			tempLevelPatternGroup6.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P7"))
		{
			if(tempLevelPatternGroup7.Count == 0)
			{
				ArrayToList(levelPatternGroup7,tempLevelPatternGroup7);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup7.Count);
			patternSetname = tempLevelPatternGroup7[temp];
			tempLevelPatternGroup7.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P8"))
		{
			if(tempLevelPatternGroup8.Count == 0)
			{
				ArrayToList(levelPatternGroup8,tempLevelPatternGroup8);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup8.Count);
			patternSetname = tempLevelPatternGroup8[temp];
			tempLevelPatternGroup8.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P9"))
		{
			if(tempLevelPatternGroup9.Count == 0)
			{
				ArrayToList(levelPatternGroup9,tempLevelPatternGroup9);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup9.Count);
			patternSetname = tempLevelPatternGroup9[temp];
			tempLevelPatternGroup9.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P10"))
		{
			if(tempLevelPatternGroup10.Count == 0)
			{
				ArrayToList(levelPatternGroup10,tempLevelPatternGroup10);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup10.Count);
			patternSetname = tempLevelPatternGroup10[temp];
			tempLevelPatternGroup10.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P11"))
		{
			if(tempLevelPatternGroup11.Count == 0)
			{
				ArrayToList(levelPatternGroup11,tempLevelPatternGroup11);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup11.Count);
			patternSetname = tempLevelPatternGroup11[temp];
			tempLevelPatternGroup11.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P12"))
		{
			if(tempLevelPatternGroup12.Count == 0)
			{
				ArrayToList(levelPatternGroup12,tempLevelPatternGroup12);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup12.Count);
			patternSetname = tempLevelPatternGroup12[temp];
			tempLevelPatternGroup12.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P13"))
		{
			if(tempLevelPatternGroup13.Count == 0)
			{
				ArrayToList(levelPatternGroup13,tempLevelPatternGroup13);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup13.Count);
			patternSetname = tempLevelPatternGroup13[temp];
			tempLevelPatternGroup13.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P14"))
		{
			if(tempLevelPatternGroup14.Count == 0)
			{
				ArrayToList(levelPatternGroup14,tempLevelPatternGroup14);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup14.Count);
			patternSetname = tempLevelPatternGroup14[temp];
			tempLevelPatternGroup14.RemoveAt(temp);
		}
		else if(currentPatter.Equals("P15"))
		{
			if(tempLevelPatternGroup15.Count == 0)
			{
				ArrayToList(levelPatternGroup15,tempLevelPatternGroup15);
			}
			
			temp = Random.Range(0, tempLevelPatternGroup15.Count);
			patternSetname = tempLevelPatternGroup15[temp];
			tempLevelPatternGroup15.RemoveAt(temp);
		}
		// CoinPattern
		else if(currentPatter.Equals("C1"))
		{
			if(tempCoinPatternGroup1.Count == 0)
			{
				ArrayToList(coinPatternGroup1,tempCoinPatternGroup1);
			}

			temp = Random.Range(0, tempCoinPatternGroup1.Count);
			patternSetname = tempCoinPatternGroup1[temp];
			tempCoinPatternGroup1.RemoveAt(temp);
		}
		else if(currentPatter.Equals("C2"))
		{
			if(tempCoinPatternGroup2.Count == 0)
			{
				ArrayToList(coinPatternGroup2,tempCoinPatternGroup2);
			}

			temp = Random.Range(0, tempCoinPatternGroup2.Count);
			patternSetname = tempCoinPatternGroup2[temp];
			tempCoinPatternGroup2.RemoveAt(temp);
		}
		else if(currentPatter.Equals("C3"))
		{
			if(tempCoinPatternGroup3.Count == 0)
			{
				ArrayToList(coinPatternGroup3,tempCoinPatternGroup3);
			}

			temp = Random.Range(0, tempCoinPatternGroup3.Count);
			patternSetname = tempCoinPatternGroup3[temp];
			tempCoinPatternGroup3.RemoveAt(temp);
		}
		// MeteorPattern
		else if(currentPatter.Equals("M1"))
		{
			if(tempMeteorPatternGroup1.Count == 0)
			{
				ArrayToList(meteorPatternGroup1,tempMeteorPatternGroup1);
			}

			temp = Random.Range(0, tempMeteorPatternGroup1.Count);
			patternSetname = tempMeteorPatternGroup1[temp];
			tempMeteorPatternGroup1.RemoveAt(temp);
		}
		else if(currentPatter.Equals("M2"))
		{
			if(tempMeteorPatternGroup2.Count == 0)
			{
				ArrayToList(meteorPatternGroup2,tempMeteorPatternGroup2);
			}

			temp = Random.Range(0, tempMeteorPatternGroup2.Count);
			patternSetname = tempMeteorPatternGroup2[temp];
			tempMeteorPatternGroup2.RemoveAt(temp);
		}
		else if(currentPatter.Equals("M3"))
		{
			if(tempMeteorPatternGroup3.Count == 0)
			{
				ArrayToList(meteorPatternGroup3,tempMeteorPatternGroup3);
			}

			temp = Random.Range(0, tempMeteorPatternGroup3.Count);
			patternSetname = tempMeteorPatternGroup3[temp];
			tempMeteorPatternGroup3.RemoveAt(temp);
		}
		else if(currentPatter.Equals("M4"))
		{
			if(tempMeteorPatternGroup4.Count == 0)
			{
				ArrayToList(meteorPatternGroup4,tempMeteorPatternGroup4);
			}

			temp = Random.Range(0, tempMeteorPatternGroup4.Count);
			patternSetname = tempMeteorPatternGroup4[temp];
			tempMeteorPatternGroup4.RemoveAt(temp);
		}
		else if(currentPatter.Equals("M5"))
		{
			if(tempMeteorPatternGroup5.Count == 0)
			{
				ArrayToList(meteorPatternGroup5,tempMeteorPatternGroup5);
			}

			temp = Random.Range(0, tempMeteorPatternGroup5.Count);
			patternSetname = tempMeteorPatternGroup5[temp];
			tempMeteorPatternGroup5.RemoveAt(temp);
		}

		// The drawn name selects which pooled prefab instance is taken.
		GameObject go = PoolManager.Spawn(patternSetname);
		
		// The base-class helper turns the spawned object into the PatternObjectSet that is
		// returned.
		return PatternObjectSetConnectDelegate(go);
	}

	//--------------------------------------------------
	// event : 게임 영역안에 있는 모든 패턴 오브젝트셋들의 움직임 속도 변경시킴
	//--------------------------------------------------
	public override void ChangePatternObjectSetMoveSpeed(float moveSpeed)
	{
		// The base class updates the pattern sets first. The loops below then update only the
		// active tracked objects.
		base.ChangePatternObjectSetMoveSpeed(moveSpeed);

		foreach(DropObjectSet dos in _poolDropObjectObjectList)
		{
			// Inactive objects still in the list are left untouched.
			if(dos.ThisGameObject.activeSelf)
			{
				dos.DropSetMoveSpeed = moveSpeed;
			}
		}

		foreach(RollingEffectObject reo in _rollingEffectObjectList)
		{
			if(reo.ThisGameObject.activeSelf)
			{
				reo.RollingEffectObjectMoveSpeed = moveSpeed;
			}
		}

		foreach(MeteorBulletObject mso in _meteorBulletObjectList)
		{
			if(mso.ThisGameObject.activeSelf)
			{
				// Meteor bullets are set to meteorBaseSpeed whatever moveSpeed is passed in.
				mso.MeteorBulletChangeSpeed(meteorBaseSpeed);
			}
		}

		foreach(SYScoreTextMesh sscrore in _scoreTextMeshList)
		{
			if(sscrore.ThisGameObject.activeSelf)
			{
				sscrore.MoveSpeed = moveSpeed;
			}
		}
	}
	//--------------------------------------------------
	// event : 게임 영역안에 있는 모든 패턴 오브젝트셋들의 움직임 속도 변경시킴 + 부스터 돌입상황
	//--------------------------------------------------
	public override void ChangePatternObjectSetMoveSpeed(float moveSpeedBooster, float moveSpeed)
	{
		// In the booster variant, drops, effects and scores take moveSpeedBooster, while the
		// second argument goes only to the base class.
		base.ChangePatternObjectSetMoveSpeed (moveSpeedBooster, moveSpeed);

		foreach(DropObjectSet dos in _poolDropObjectObjectList)
		{
			if(dos.ThisGameObject.activeSelf)
			{
				dos.DropSetMoveSpeed = moveSpeedBooster;
			}
		}
		
		foreach(RollingEffectObject reo in _rollingEffectObjectList)
		{
			if(reo.ThisGameObject.activeSelf)
			{
				reo.RollingEffectObjectMoveSpeed = moveSpeedBooster;
			}
		}

		foreach(MeteorBulletObject mso in _meteorBulletObjectList)
		{
			if(mso.ThisGameObject.activeSelf)
			{
				// 부스터 상태일 때 만들어진 유성은 원래 속도로 돌아가고
				// 부스터 상태 이전에 만들어진 유성은 부스터 스피드로 변환된 후 발사
				if(moveSpeedBooster >= baseBoosterCheck)
				{
					mso.MeteorBulletChangeSpeed(meteorBoosterSpeed);
					mso.MeteorBulletMomentlyAction();
				}
			}
		}

		foreach(SYScoreTextMesh sscrore in _scoreTextMeshList)
		{
			if(sscrore.ThisGameObject.activeSelf)
			{
				sscrore.MoveSpeed = moveSpeedBooster;
			}
		}
	}

	//--------------------------------------------------
	// event : 게임 영역내에 있는 오브젝트 제거 (인게임 종료시 사용)
	//--------------------------------------------------
	public override void DestroyObjectInCurrentPattern(int destroyType)
	{
		// 적 이미지
		for(int i = 0; i < _poolEnemySpriteObjectList.Count; i++)
		{
			// Only enemy sprites receive the caller's destroyType; every other kind below is
			// destroyed with None.
			DHPoolSpriteObject poolSpriteObject = _poolEnemySpriteObjectList[i];
			poolSpriteObject.DestroySpriteObject(destroyType);
		}

		// Clearing after the loop drops references to the destroyed sprites so that later speed
		// changes skip them.
		_poolEnemySpriteObjectList.Clear();


		for(int i = 0; i < _poolDropObjectObjectList.Count; i++)
		{
			DropObjectSet dropObject = _poolDropObjectObjectList[i];
			dropObject.DestroyPatternObjects(PatternObject.eDestroyType.None);
		}

		_poolDropObjectObjectList.Clear();

		// Walking from the end keeps the remaining indices valid if a destroy call raises
		// DESTROY_POOL_OBJECT and the handler removes that entry mid-loop.
		for(int i = _rollingEffectObjectList.Count - 1; i >= 0; i--)
		{
			RollingEffectObject dropObject = _rollingEffectObjectList[i];
			dropObject.DestroyEffectObject(RollingEffectObject.eDestroyType.None);
		}

		_rollingEffectObjectList.Clear();

		// Same reverse walk as for effects, for the same reason.
		for(int i = _meteorBulletObjectList.Count - 1; i >= 0; i--)
		{
			MeteorBulletObject meteorBullet = _meteorBulletObjectList[i];
			meteorBullet.DestroySpriteObject(SYScoreTextMesh.eDestroyType.None);
		}
		
		_meteorBulletObjectList.Clear();


		// Same reverse walk as for effects, for the same reason.
		for(int i = _scoreTextMeshList.Count - 1; i >= 0; i--)
		{
			SYScoreTextMesh scoreTextMesh = _scoreTextMeshList[i];
			scoreTextMesh.DestroyEffectObject(SYScoreTextMesh.eDestroyType.None);
		}
		
		_scoreTextMeshList.Clear();
	}


	//--------------------------------------------------
	// event : 패턴셋이 화면밖에 나갈때
	//--------------------------------------------------
	protected override void PatternSetMoveScreenOut(PatternObjectSet _pos)
	{
		// Only the current set can end the stage or reach the base handler; any other set leaving
		// the screen is ignored here.
		if(!_pos.Equals(_currentPatternObjectSet)) 
		{
			return;
		}
		
		// 1스테이지일시
		if(_patternLevel == 1)
		{
			// With the stage-1 queue empty, the last set has been shown, so the stage stops with
			// code 101 instead of continuing.
			if(_patternObjectSetStage1Queue.Count <= 0)
			{
				// invoke하기위해 현재 오브젝트셋 화면밖으로 밀어냄
				_pos.MovePatternSet(false, PatternObjectSet.MOVE_SCREEN_OUT);
				// 현재 게임오브젝트셋 초기화
				ClearPatternObejctSet();
				// 스테이지 정지시킴 
				_patternSetStop(101);
				// Returning here keeps the base handler from running after the stop.
				return;
			}
		}		
		else if(_patternLevel == 2)		
		{
			// Stage 2 ends the same way, with code 102.
			if(_patternObjectSetStage2Queue.Count <= 0)
			{
				// invoke하기위해 현재 오브젝트셋 화면밖으로 밀어냄
				_pos.MovePatternSet(false, PatternObjectSet.MOVE_SCREEN_OUT);
				// 현재 게임오브젝트셋 초기화
				ClearPatternObejctSet();
				// 스테이지 정지시킴 
				_patternSetStop(102);
				return;
			}
		}
		else if(_patternLevel == 3)
		{
			// Stage 3 ends the same way, with code 103.
			if(_patternObjectSetStage3Queue.Count <= 0)
			{
				// invoke하기위해 현재 오브젝트셋 화면밖으로 밀어냄
				_pos.MovePatternSet(false, PatternObjectSet.MOVE_SCREEN_OUT);
				// 현재 게임오브젝트셋 초기화
				ClearPatternObejctSet();
				// 스테이지 정지시킴 
				_patternSetStop(103);
				return;
			}
		}
		else if(_patternLevel >= 4)
		{
			//--------------------------------------------------
			// 4스테이지 이상
			//-------------------------------------------------- 
			if(_patternObjectSetStage4Queue.Count <= 0)
			{
				// invoke하기위해 현재 오브젝트셋 화면밖으로 밀어냄
				_pos.MovePatternSet(false, PatternObjectSet.MOVE_SCREEN_OUT);
				// 현재 게임오브젝트셋 초기화
				ClearPatternObejctSet();
				// 스테이지 정지시킴

				if(_patternLevel == 4)
				{
					// Level 4 always stops with code 104.
					_patternSetStop(104);
				}
				else
				{
					// Levels above 4 pick a stop code at random. With the upper bound excluded,
					// the result is 102, 103 or 104.
					int check = Random.Range(102,105);
					_patternSetStop(check);
				}

				return;
			}
		}


		// Reached only while the current stage queue still holds tokens.
		base.PatternSetMoveScreenOut(_pos);
	}

	//--------------------------------------------------
	// event : 패턴셋이 화면밖에 나가고 화면 위에서 오브젝트셋 생성 직전에 나감
	//--------------------------------------------------
	protected override void PatternSetMoveScreenEnd(PatternObjectSet _pos)
	{
		// Defers entirely to the base class.
		base.PatternSetMoveScreenEnd(_pos);

	}

	//--------------------------------------------------
	// event : 패턴셋이 화면위에 있다가 아래로 시작하기 전
	//--------------------------------------------------
	protected override void PatternSetMoveScreenStart(PatternObjectSet _pos)
	{
		// Defers entirely to the base class.
		base.PatternSetMoveScreenStart(_pos);

	}

	//--------------------------------------------------
	// event : 패턴셋이 최종 동작 완료 후 화면밖으로 나가기 직전
	//--------------------------------------------------
	protected override void PatternSetMoveScreenDestination(PatternObjectSet _pos)
	{
		// After the base handling, a finished TrapPatternSet with a non-empty
		// enemyObjectPrefabName spawns that enemy sprite and tracks it.
		base.PatternSetMoveScreenDestination(_pos);

		// ---------------------------------------------------
		if(_pos is TrapPatternSet)
		{
			// patternSet 이 최종 종료되면 해당 이미지 오브젝트를 보여줌
			string spritePoolName = (_pos as TrapPatternSet).enemyObjectPrefabName;

			// A null or empty prefab name means no sprite is shown.
			if(spritePoolName != null && !spritePoolName.Equals(string.Empty))
			{
				// 적 S를 연출
				GameObject cos = PoolManager.Spawn(spritePoolName);
				
				if(cos != null)
				{
					DHPoolSpriteObject poolSpriteObject = cos.GetComponent<DHPoolSpriteObject>();
					// Subscribing routes the sprite's state changes to SpriteObjectStateDelegate,
					// which spawns coins, effects and scores.
					poolSpriteObject.SpriteObjectStateDelegate += SpriteObjectStateDelegate;
					// The sprite starts at the current set speed and receives the level as a
					// float.
					poolSpriteObject.ResetSpriteObject(_patternObjectSetMoveSpeed, (float)_patternLevel);
					
					// A pooled instance can come back while it is still listed, so the instance ID
					// check keeps it from being added twice.
					bool checkInPoolSpriteObject = false;
					for(int i = 0; i < _poolEnemySpriteObjectList.Count; i++)
					{
						if(_poolEnemySpriteObjectList[i].GetInstanceID() == poolSpriteObject.GetInstanceID())
						{
							checkInPoolSpriteObject = true;
						}
					}
					
					if(!checkInPoolSpriteObject)
					{
						_poolEnemySpriteObjectList.Add(poolSpriteObject);
					}
				}
			}
		}
	}

	//--------------------------------------------------
	// event : 패턴셋의 state
	//--------------------------------------------------
	protected override void PatternObjectSetStateDelegate(PatternObjectSet _pos, PatternObject _po, int state)
	{
		// The state ranges overlap. State 155 spawns a coin in the first check and then matches
		// the 150–160 branch for effect and score. State 150 gets effect and score without a coin.
		// 100–120 gives effect and score, 4000–4200 gives an effect only, and 10000–11000 fires a
		// meteor bullet.
		base.PatternObjectSetStateDelegate(_pos, _po, state);

		// state : ---------------------------------------------------
		// 동전 생성
		if(state >= 151 && state <= 160)
		{
			// The coin appears 0.3 units above the object's position.
			CreateCoinSet(_patternObjectSetMoveSpeed, _patternLevel, new Vector3(_po.ThisTransform.position.x, _po.ThisTransform.position.y + 0.3f
			                                                                     ,_po.ThisTransform.position.z), state);
		}

		// 이펙트, 점수 생성
		if(state >= 100 && state <= 120)
		{
			CreateExplosionEffect(_patternObjectSetMoveSpeed, "TrapEnemyExplosion4EffectRollingObject", _po.ThisTransform.position, state);
			CreateScore(_patternObjectSetMoveSpeed, "ScoreTextMesh", _po.ThisTransform.position,  state, _patternLevel);
		}
		else if(state >= 4000 && state <= 4200)
		{
			CreateExplosionEffect(_patternObjectSetMoveSpeed, "TrapEnemyExplosion4EffectRollingObject", _po.ThisTransform.position, state);

		}
		else if(state >= 150 && state <= 160)
		{
			CreateExplosionEffect(_patternObjectSetMoveSpeed, "TrapEnemyExplosion4EffectRollingObject", _po.ThisTransform.position, state);
			// 점수를 생성
			CreateScore(_patternObjectSetMoveSpeed, "ScoreTextMesh", _po.ThisTransform.position,  state, _patternLevel);
		}
		// 유성 생성
		else if(state >= 10000 && state <= 11000)
		{
			// The bullet gets the current set speed, both meteor speeds and the value -10000.0f as
			// its damage argument.
			CreateMeteorBulletObject(_patternObjectSetMoveSpeed, meteorBaseSpeed, meteorBoosterSpeed, -10000.0f
			                         , _patternLevel, _po.ThisTransform.position, state);
		}

	}

	//--------------------------------------------------
	// event : DHPoolSpriteObject state
	//--------------------------------------------------
	protected override void SpriteObjectStateDelegate(DHPoolSpriteObject spriteObject, int state)
	{
		// CreateCoinSet is called for every state; it spawns nothing unless the state is in
		// 151–160 or equals 400.
		base.SpriteObjectStateDelegate(spriteObject, state);

		// 동전 생성
		CreateCoinSet(_patternObjectSetMoveSpeed, _patternLevel, spriteObject.ThisTransform.position, state);

		// 이펙트, 점수 생성
		if(state >= 151 && state <= 160)
		{
			// The 151–160 range also brings an explosion effect and a score at the sprite's
			// position.
			CreateExplosionEffect(_patternObjectSetMoveSpeed, "TrapEnemyExplosion4EffectRollingObject", spriteObject.ThisTransform.position, state);
			CreateScore(_patternObjectSetMoveSpeed, "ScoreTextMesh", spriteObject.ThisTransform.position,  state, _patternLevel);
		}


	}

	//--------------------------------------------------
	// 코인 생성
	//--------------------------------------------------
	public override void CreateCoinSet(float coinMoveSpeed, int coinLevel, Vector3 createPosition, int state)
	{
		// Picks a coin set prefab from the state and coin level, and uses the x2 variant when the
		// first shop item flag equals 1. It then starts the set moving and tracks it. A level
		// below 1 or a state outside both handled cases spawns nothing.
		GameObject go = null;
		
		if(state >= 151 && state <= 160)
		{
			if(coinLevel == 1)
			{
				// 아이템 2배 구입시 동전 생성
				if(Managers.UserData.CurrentShopItem[0] == 1)
				{
					// The x2 prefab is chosen when CurrentShopItem[0] equals 1; any other value
					// gives the plain prefab.
					go = PoolManager.Spawn("DropCoinObjectSet1x2");
				}
				else
				{
					go = PoolManager.Spawn("DropCoinObjectSet1");
				}
			}
			else if(coinLevel == 2)
			{
				// 아이템 2배 구입시 동전 생성
				if(Managers.UserData.CurrentShopItem[0] == 1)
				{
					go = PoolManager.Spawn("DropCoinObjectSet2x2");
				}
				else
				{
					go = PoolManager.Spawn("DropCoinObjectSet2");
				}
			}
			else if(coinLevel >= 3)
			{
				// Draws an integer from 0 to 99 and splits at 50.
				int coinType = Random.Range(0,100);
				if(coinType < 50)
				{
					// 아이템 2배 구입시 동전 생성
					if(Managers.UserData.CurrentShopItem[0] == 1)
					{
						go = PoolManager.Spawn("DropCoinObjectSet3x2");
					}
					else
					{
						go = PoolManager.Spawn("DropCoinObjectSet3");
					}
				}
				else
				{
					// 아이템 2배 구입시 동전 생성
					if(Managers.UserData.CurrentShopItem[0] == 1)
					{
						go = PoolManager.Spawn("DropCoinObjectSet3x2");
					}
					else
					{
						go = PoolManager.Spawn("DropCoinObjectSet3");
					}
				}

			}
		}
		else if(state == 400)
		{
			// The two arrays are aligned index by index, so type2[k] is the x2 form of type1[k].
			string[] type1	= {"DropCoinObjectSet100","DropCoinObjectSet101","DropCoinObjectSet200","DropCoinObjectSet201","DropCoinObjectSet202"}; 
			string[] type2	= {"DropCoinObjectSet100x2","DropCoinObjectSet101x2","DropCoinObjectSet200x2","DropCoinObjectSet201x2","DropCoinObjectSet202x2"}; 

			// The index is 0 to 4 and is drawn once, so both arrays use the same slot.
			int coinType	= Random.Range(0, type1.Length);

			// Levels 1, 2, 3 and above all use the same arrays; only a level below 1 leaves go
			// null.
			if(coinLevel == 1)
			{
				// 아이템 2배 구입시 동전 생성
				if(Managers.UserData.CurrentShopItem[0] == 1)
				{
					go = PoolManager.Spawn(type2[coinType]);
				}
				else
				{
					go = PoolManager.Spawn(type1[coinType]);
				}
			}
			else if(coinLevel == 2)
			{
				// 아이템 2배 구입시 동전 생성
				if(Managers.UserData.CurrentShopItem[0] == 1)
				{
					go = PoolManager.Spawn(type2[coinType]);
				}
				else
				{
					go = PoolManager.Spawn(type1[coinType]);
				}
			}
			else if(coinLevel == 3)
			{
				// 아이템 2배 구입시 동전 생성
				if(Managers.UserData.CurrentShopItem[0] == 1)
				{
					go = PoolManager.Spawn(type2[coinType]);
				}
				else
				{
					go = PoolManager.Spawn(type1[coinType]);
				}
			}
			else if(coinLevel > 3)
			{
				// 아이템 2배 구입시 동전 생성
				if(Managers.UserData.CurrentShopItem[0] == 1)
				{
					go = PoolManager.Spawn(type2[coinType]);
				}
				else
				{
					go = PoolManager.Spawn(type1[coinType]);
				}
				
			}

		}
		
		// With no prefab spawned, nothing is reset or tracked.
		if(go == null)
		{
			return;
		}

		DropCoinObjectSet dropCoinObjectSet = go.GetComponent<DropCoinObjectSet>() as DropCoinObjectSet;
		// The set is reset to the given speed and position before it starts moving.
		dropCoinObjectSet.ResetPatternObjects(coinMoveSpeed, createPosition);
		dropCoinObjectSet.MovePatternSet(true, PatternObjectSet.MOVE_START);
		
		// Reused pooled instances can already be in the list, so the instance ID check prevents
		// duplicates.
		bool checkInDropObject = false;
		for(int i = 0; i < _poolDropObjectObjectList.Count; i++)
		{
			if(_poolDropObjectObjectList[i].GetInstanceID() == dropCoinObjectSet.GetInstanceID())
			{
				checkInDropObject = true;
			}
		}
		
		if(!checkInDropObject)
		{
			_poolDropObjectObjectList.Add(dropCoinObjectSet);
		}
	}
	
	
	//--------------------------------------------------
	// event : RollingEffectObject 이벤트
	//--------------------------------------------------
	protected virtual void RollingEffectObjectEvent(RollingEffectObject rollingEffectObject, int state)
	{
		// An effect returning to the pool drops out of the tracking list, so later speed changes
		// and teardown skip it.
		if(state == RollingEffectObject.DESTROY_POOL_OBJECT)
		{
			_rollingEffectObjectList.Remove(rollingEffectObject);
		}
	}
	
	//--------------------------------------------------
	// 이펙트 생성
	//--------------------------------------------------
	public virtual void CreateExplosionEffect(float moveSpeed, string explosionPoolName, Vector3 createPosition, int state)
	{
		// Spawns the named effect, resets it to the given speed and position, and subscribes to
		// its events. It tracks the effect before starting its movement.
		GameObject go = PoolManager.Spawn(explosionPoolName);
		
		if(go == null)
		{
			return;
		}
		
		RollingEffectObject rollingEffectObject = go.GetComponent<RollingEffectObject>() as RollingEffectObject;
		rollingEffectObject.ResetEffectObject(moveSpeed, createPosition);
		// The subscription lets RollingEffectObjectEvent remove the effect from the list when it
		// is pooled.
		rollingEffectObject.RollingEffectObjectEvent += RollingEffectObjectEvent;
		_rollingEffectObjectList.Add(rollingEffectObject);
		rollingEffectObject.MovePatternSet(true, PatternObjectSet.MOVE_START);
	}
	
	//--------------------------------------------------
	// 유성에 생성되는 오브젝트 이벤트
	//--------------------------------------------------
	protected virtual void MeteorBulletObjectEvent(MeteorBulletObject meteorBulletObject, int state)
	{
		// A bullet returning to the pool drops out of the tracking list.
		if(state == MeteorBulletObject.DESTROY_POOL_OBJECT)
		{
			_meteorBulletObjectList.Remove(meteorBulletObject);
		}
	}
	
	//--------------------------------------------------
	// 유성에 생성되는 오브젝트
	//--------------------------------------------------
	public virtual void CreateMeteorBulletObject(float moveSpeed, float bulletSpeed, float bulletBoosterSpeed, float bulletDamage, int _patternLevel, Vector3 createPosition , int state)
	{	
		// Always spawns from the single MeteorBulletObject pool, whatever the state is.
		GameObject go = PoolManager.Spawn("MeteorBulletObject");
		
		if(go == null)
		{
			return;
		}
		
		MeteorBulletObject meteorPatternSet = go.GetComponent<MeteorBulletObject>() as MeteorBulletObject;
		meteorPatternSet.MeteorBulletObjectEvent += MeteorBulletObjectEvent;
		
		// 부스터 돌입 바로 전만 빠르게 생성되어
		// 돌입시엔 원래 속도로 돌아감
		if(moveSpeed >= baseBoosterCheck)
		{
			meteorPatternSet.MeteorBulletAction(createPosition.y, bulletBoosterSpeed, bulletDamage
			                                    , true);
		}
		else
		{
			meteorPatternSet.MeteorBulletAction(createPosition.y, bulletSpeed, bulletDamage
			                                    , false);		
		}
		
		
		// Tracking lets the speed-change handlers and teardown reach the bullet until it reports
		// DESTROY_POOL_OBJECT.
		_meteorBulletObjectList.Add(meteorPatternSet);
	}

	//--------------------------------------------------
	// 점수 텍스트 이벤트
	//--------------------------------------------------
	protected virtual void ScoreTextMeshDelegate(SYScoreTextMesh scoreTextMesh, int state)
	{
		// 해당 오브젝트가 pool 에 들어가기 직전에 어떤과정을 할 수 있게끔 해줌
		if(state == SYScoreTextMesh.DESTROY_POOL_OBJECT)
		{
			// Removal keeps the list limited to score objects that are still out of the pool.
			_scoreTextMeshList.Remove(scoreTextMesh);
		}
	}
	
	//--------------------------------------------------
	// 점수 생성
	//--------------------------------------------------
	public override void CreateScore(float moveSpeed, string poolName, Vector3 createPosition, int state, int _patternLevel)
	{	
		// A failed spawn returns without touching the tracking list.
		GameObject go = PoolManager.Spawn(poolName);
		
		if(go == null)
		{
			return;
		}
		
		SYScoreTextMesh scoreTextMesh = go.GetComponent<SYScoreTextMesh>();
		// The score object receives the speed, position, state and level before it is subscribed
		// and tracked.
		scoreTextMesh.setScoreData(moveSpeed, createPosition, state, _patternLevel);
		scoreTextMesh.ScoreTextMeshDelegate += ScoreTextMeshDelegate;
		_scoreTextMeshList.Add(scoreTextMesh);
	}
}
