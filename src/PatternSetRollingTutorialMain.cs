/*
 * Runs the tutorial's pattern stream. Pattern sets are spawned from pools in the order listed for
 * the current level. The extras they trigger, such as coins, explosions, score text, meteors and
 * enemies, are spawned and tracked here. CreatePatternSet takes the next code from the level's
 * queue and turns "P0" into a random prefab from levelPatternGroup0, while PatternSetMoveScreenOut
 * ends the level with a stop code once that queue is drained. State callbacks decide which extras
 * to spawn, and the tracking lists let speed changes reach active extras and let
 * DestroyObjectInCurrentPattern tear them down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PatternSetRollingTutorialMain : PatternSetRelationRolling {
    
    /// <summary>
    /// Pattern set prefabs; Awake creates a pool for each, so CreatePatternSet can spawn them by
    /// name.
    /// </summary>
    public GameObject[] _levelPatternSets;
    
    /// <summary>
    /// Candidate prefab names for the "P0" code; CreatePatternSet draws from a working copy of this
    /// list without repeats until the copy is used up.
    /// </summary>
    public string[] levelPatternGroup0;
    /// <summary>
    /// Ordered pattern codes for level 1; each is used once per pass through the queue, and the
    /// level ends when the queue runs out.
    /// </summary>
    public string[] stage1Pattern;//트랩패턴
    /// <summary>
    /// Ordered pattern codes for level 2, used the same way as the level 1 list.
    /// </summary>
    public string[] stage2Pattern;//트랩패턴
    /// <summary>
    /// Ordered pattern codes shared by level 3 and every level above it.
    /// </summary>
    public string[] stage3Pattern;//트랩패턴
    
    /// <summary>
    /// Working copy of levelPatternGroup0; drawn names are removed, and it is refilled when empty
    /// or when a higher level begins.
    /// </summary>
    private List<string> tempLevelPatternGroup0 ;

    
    /// <summary>
    /// Remaining level 1 codes in order; refilled from stage1Pattern only when empty.
    /// </summary>
    private Queue<string> _patternObjectSetStage1Queue;
    private Queue<string> _patternObjectSetStage2Queue;
    private Queue<string> _patternObjectSetStage3Queue;
    
    
    //풀을 사용하는 __________________________________________________________________________________________
    private List<DHPoolSpriteObject> _poolEnemySpriteObjectList;
    
    /// <summary>
    /// Drop coin sets spawned by CreateCoinSet; entries leave only when
    /// DestroyObjectInCurrentPattern clears the list.
    /// </summary>
    private List<DropObjectSet> _poolDropObjectObjectList;
    /// <summary>
    /// Active explosion effects; RollingEffectObjectEvent removes one when it reports state 0.
    /// </summary>
    private List<RollingEffectObject> _rollingEffectObjectList;
    /// <summary>
    /// Active meteors; MeteorBulletObjectEvent removes one when it reports state 0.
    /// </summary>
    private List<MeteorBulletObject> _meteorBulletObjectList;
    
    /// <summary>
    /// Active score texts; ScoreTextMeshDelegate removes one when it reports state 0.
    /// </summary>
    private List<SYScoreTextMesh> _scoreTextMeshList;
    
    
    
    /// <summary>
    /// Speed that marks booster mode: at or above it, meteors use the booster speed, both when
    /// spawned and when the booster speed changes.
    /// </summary>
    public float baseBoosterCheck = 5f;
    /// <summary>
    /// Meteor speed outside booster mode; the single-argument speed change also forces it onto
    /// active meteors.
    /// </summary>
    private float meteorBaseSpeed = 3.5f;
    /// <summary>
    /// Meteor speed in booster mode, passed to CreateMeteorBulletObject for meteor states.
    /// </summary>
    private float meteorBoosterSpeed = 7f;
    
    /// <summary>
    /// Highest level at which the P0 working list was refilled; it starts at -1, so the first
    /// refill at any level resets the list.
    /// </summary>
    private int historyPatternLevel = -1;
    
    
    /// <summary>
    /// Creates one pool per pattern set prefab with numberOfPatternSet instances each, then the
    /// queues and tracking lists. Queue capacity matches each stage array, so a full refill fits
    /// without growing.
    /// </summary>
    protected override void Awake ()
    {
        base.Awake ();
        
        for(int i=0;i<_levelPatternSets.Length;i++)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(_levelPatternSets[i], numberOfPatternSet);
        }
        
        _patternObjectSetStage1Queue = new Queue<string>(stage1Pattern.Length);
		_patternObjectSetStage2Queue = new Queue<string>(stage2Pattern.Length);
		_patternObjectSetStage3Queue = new Queue<string>(stage3Pattern.Length);
		
		_poolEnemySpriteObjectList = new List<DHPoolSpriteObject>();
		_poolDropObjectObjectList = new List<DropObjectSet>();
		
		
		_rollingEffectObjectList = new List<RollingEffectObject>();
		
		_meteorBulletObjectList = new List<MeteorBulletObject>();
		_scoreTextMeshList      = new List<SYScoreTextMesh>();
		
        tempLevelPatternGroup0 = new List<string>();
    }
    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	protected override void InitPatternObjectSet()
	{
	    base.InitPatternObjectSet();	
	}
	/// <summary>
	/// Replaces target's contents with the array's elements in order; an empty array leaves target
	/// empty.
	/// </summary>
	private void ArrayToList(string[] origianl,List<string> target)
	{
	    target.Clear();
	    for(int i=0;i<origianl.Length;i++)
	    {
	        target.Add(origianl[i]);
	    }
	}
	
	/// <summary>
	/// Refills the P0 list only when the level exceeds the last one seen. Example: the first refill
	/// at level 1 sets the history to 1 and refills the list. A later refill at level 1 leaves it
	/// alone, and the first refill at level 2 refills it again.
	/// </summary>
	void ResetTempGroup(int _currentPatternLevel)
	{
	    if(historyPatternLevel < _currentPatternLevel)
	    {
	        historyPatternLevel = _currentPatternLevel;
	        ArrayToList(levelPatternGroup0,tempLevelPatternGroup0);
	    }
	}
	
	/// <summary>
	/// Picks and spawns the next pattern set. The queue for the current level (1, 2, or 3 and
	/// above) is refilled from its stage array when empty, and its head becomes the code. A code of
	/// "P0" becomes a random name from the working list, drawn without replacement. The spawned
	/// object is passed to PatternObjectSetConnectDelegate, and its result is returned.
	/// </summary>
	protected override PatternObjectSet CreatePatternSet()
    {
        string patternSetCode = null;
        if(_patternLevel == 1)
        {
            // An empty queue means the level's pass is finished or has not begun, so the whole
            // stage list is queued again and the P0 list may be reset for a new level.
            if(_patternObjectSetStage1Queue.Count <= 0)
            {
                _patternObjectSetStage1Queue.Clear();
                foreach(string code in stage1Pattern)
                {
                    _patternObjectSetStage1Queue.Enqueue(code);
                }
                ResetTempGroup(_patternLevel);
            }
            // Checked again after the refill, because an empty stage1Pattern leaves the queue
            // empty.
            if(_patternObjectSetStage1Queue.Count > 0)
            {
                patternSetCode = _patternObjectSetStage1Queue.Dequeue();
            }
        }
        if(_patternLevel == 2)
        {
            if(_patternObjectSetStage2Queue.Count <= 0)
            {
                _patternObjectSetStage2Queue.Clear();
                foreach(string code in stage2Pattern)
                {
                    _patternObjectSetStage2Queue.Enqueue(code);
                }
                ResetTempGroup(_patternLevel);
            }
            if(_patternObjectSetStage2Queue.Count > 0)
            {
                patternSetCode = _patternObjectSetStage2Queue.Dequeue();
            }
        }
        // Every level above 3 shares the stage 3 list and its queue.
        if(_patternLevel >= 3)
        {
            if(_patternObjectSetStage3Queue.Count <= 0)
            {
                _patternObjectSetStage3Queue.Clear();
                foreach(string code in stage3Pattern)
                {
                    _patternObjectSetStage3Queue.Enqueue(code);
                }
                ResetTempGroup(_patternLevel);
            }
            if(_patternObjectSetStage3Queue.Count > 0)
            {
                patternSetCode = _patternObjectSetStage3Queue.Dequeue();
            }
        }
        
        
        string name = null;
        int idx = 0;
        if(patternSetCode.Equals("P0"))
        {
            // Once every P0 name has been drawn, all names become available again.
            if(tempLevelPatternGroup0.Count==0)
            {
                ArrayToList(levelPatternGroup0,tempLevelPatternGroup0);
            }
            // Unity's integer Range excludes its maximum, so with 4 names idx is 0 to 3 and every
            // index can be picked.
            idx = UnityEngine.Random.Range(0,tempLevelPatternGroup0.Count);    
            name = tempLevelPatternGroup0[idx];
            // Removing the drawn name keeps it from repeating until the list is refilled.
            tempLevelPatternGroup0.RemoveAt(idx);
        }
       GameObject go = PoolManager.Spawn(name);
       return PatternObjectSetConnectDelegate(go);
    }

    /// <summary>
    /// Passes the new speed to the pattern sets through the base, then to each active extra;
    /// inactive pooled entries in the lists are skipped.
    /// </summary>
    public override void ChangePatternObjectSetMoveSpeed(float moveSpeed)
    {
        base.ChangePatternObjectSetMoveSpeed(moveSpeed);
        
        foreach(DropObjectSet dropObjectSet in _poolDropObjectObjectList)
        {
            if(dropObjectSet.ThisGameObject.activeSelf)
            {
                dropObjectSet.DropSetMoveSpeed = moveSpeed;
            }
        }
        foreach(RollingEffectObject rollingEffectObject in _rollingEffectObjectList)
        {
            if(rollingEffectObject.ThisGameObject.activeSelf)
            {
                rollingEffectObject.RollingEffectObjectMoveSpeed = moveSpeed;
            }
        }
        
        // Meteors ignore moveSpeed here and get the base meteor speed, which takes them out of
        // booster speed.
        foreach(MeteorBulletObject meteorBulletObject in _meteorBulletObjectList)
        {
            if(meteorBulletObject.ThisGameObject.activeSelf)
            {
                meteorBulletObject.MeteorBulletChangeSpeed(meteorBaseSpeed);
            }
        }
        
        foreach(SYScoreTextMesh scoreTextMesh in _scoreTextMeshList)
        {
            if(scoreTextMesh.ThisGameObject.activeSelf)
            {
                scoreTextMesh.MoveSpeed = moveSpeed;    
            }
        }
    }
    /// <summary>
    /// Booster variant: the extras follow moveSpeedBooster instead of moveSpeed.
    /// </summary>
    public override void ChangePatternObjectSetMoveSpeed(float moveSpeedBooster, float moveSpeed)
    {
        base.ChangePatternObjectSetMoveSpeed(moveSpeedBooster, moveSpeed);
        
        foreach(DropObjectSet dropObjectSet in _poolDropObjectObjectList)
        {
            if(dropObjectSet.ThisGameObject.activeSelf)
            {
                dropObjectSet.DropSetMoveSpeed = moveSpeedBooster;
            }
        }
        foreach(RollingEffectObject rollingEffectObject in _rollingEffectObjectList)
        {
            if(rollingEffectObject.ThisGameObject.activeSelf)
            {
                rollingEffectObject.RollingEffectObjectMoveSpeed = moveSpeedBooster;
            }
        }
        
        foreach(MeteorBulletObject meteorBulletObject in _meteorBulletObjectList)
        {
            // Meteors change only when the booster speed reaches baseBoosterCheck. Example with
            // the default of 5: a booster of 6 sets active meteors to 7 and triggers their
            // momentary action, while 4 leaves them unchanged.
            if(meteorBulletObject.ThisGameObject.activeSelf && (moveSpeedBooster >= baseBoosterCheck))
            {
                meteorBulletObject.MeteorBulletChangeSpeed(7f);
                meteorBulletObject.MeteorBulletMomentlyAction();
            }
        }
        
        foreach(SYScoreTextMesh scoreTextMesh in _scoreTextMeshList)
        {
            if(scoreTextMesh.ThisGameObject.activeSelf)
            {
                scoreTextMesh.MoveSpeed = moveSpeedBooster;    
            }
        }
    }
    
    
    /// <summary>
    /// Destroys every tracked extra and empties each list, so nothing from the current pattern
    /// stays tracked. Drop sets, effects, meteors and score texts are passed 0 rather than
    /// destroyType.
    /// </summary>
    public override void DestroyObjectInCurrentPattern(int destroyType)
    {
        for(int i=0;i<_poolEnemySpriteObjectList.Count;i++)
        {
            DHPoolSpriteObject sprite = _poolEnemySpriteObjectList[i];
            sprite.DestroySpriteObject(destroyType);
        }
        _poolEnemySpriteObjectList.Clear();
        
        for(int i=0;i<_poolDropObjectObjectList.Count;i++)
        {
            DropObjectSet dropObject = _poolDropObjectObjectList[i];
            dropObject.DestroyPatternObjects(0);
        }
        _poolDropObjectObjectList.Clear();
        
        
        // Walks from the end: if a destroy call raises the state 0 event and the handler removes
        // that entry, the indices still to visit stay valid.
        for(int i=_rollingEffectObjectList.Count-1;i>=0;i--)
        {
            RollingEffectObject effect = _rollingEffectObjectList[i];
            effect.DestroyEffectObject(0);
        }
        _rollingEffectObjectList.Clear();
        
        for(int i=_meteorBulletObjectList.Count-1;i>=0;i--)
        {
            MeteorBulletObject meteor = _meteorBulletObjectList[i];
            meteor.DestroySpriteObject(0);
        }
        _meteorBulletObjectList.Clear();
        
        for(int i=_scoreTextMeshList.Count-1;i>=0;i--)
        {
            SYScoreTextMesh score = _scoreTextMeshList[i];
            score.DestroyEffectObject(0);
        }
        _scoreTextMeshList.Clear();
    }


    /// <summary>
    /// When the current set leaves the screen and its level's queue is empty, the set is stopped
    /// and cleared, and the level ends through _patternSetStop with 101, 102 or 103. Every other
    /// case goes to the base handling.
    /// </summary>
    protected override void PatternSetMoveScreenOut(PatternObjectSet _pos)
    {
        // Any set other than the current one is ignored, including by the base handling.
        if(!_pos.Equals(this._currentPatternObjectSet)) return;
        
        if(_patternLevel == 1)
        {
            if(_patternObjectSetStage1Queue.Count <= 0)
            {
                _pos.MovePatternSet(false,2);
                this.ClearPatternObejctSet();
                _patternSetStop(101);
                return;
            }
        }
        else if(_patternLevel == 2)
        {
            if(_patternObjectSetStage2Queue.Count <= 0)
            {
                _pos.MovePatternSet(false,2);
                this.ClearPatternObejctSet();
                _patternSetStop(102);
                return;
            }
        }
        else if(_patternLevel >= 3 && _patternObjectSetStage3Queue.Count <= 0)
        {
            _pos.MovePatternSet(false,2);
            this.ClearPatternObejctSet();
            if(_patternLevel == 3)
            {
                _patternSetStop(103);
            }
            else
            {
                // Levels above 3 end with a random code; the exclusive maximum gives 101, 102 or
                // 103.
                int idx = UnityEngine.Random.Range(101, 104);
                _patternSetStop(idx);
            }
            return;
        }
        
        base.PatternSetMoveScreenOut(_pos);
    }

    protected override void PatternSetMoveScreenEnd(PatternObjectSet _pos)
    {
        base.PatternSetMoveScreenEnd(_pos);
    }

    protected override void PatternSetMoveScreenStart(PatternObjectSet _pos)
    {
        base.PatternSetMoveScreenStart(_pos);
    }

    /// <summary>
    /// After the base handling, a trap set that names an enemy prefab gets one enemy from the pool.
    /// The enemy is hooked to SpriteObjectStateDelegate, reset with the current speed and level,
    /// and tracked once.
    /// </summary>
    protected override void PatternSetMoveScreenDestination(PatternObjectSet _pos)
    {
        base.PatternSetMoveScreenDestination(_pos);
        
        if(_pos is TrapPatternSet)
        {
            TrapPatternSet tps = (TrapPatternSet)_pos;
            string enemyObjectPrefabName = tps.enemyObjectPrefabName;
            if(enemyObjectPrefabName != null && !enemyObjectPrefabName.Equals(string.Empty) )
            {
                GameObject enemyObject = PoolManager.Spawn(enemyObjectPrefabName);
                if(enemyObject != null)
                {
                    DHPoolSpriteObject enemyController = enemyObject.GetComponent<DHPoolSpriteObject>();
                    enemyController.SpriteObjectStateDelegate += SpriteObjectStateDelegate;
                    enemyController.ResetSpriteObject(_patternObjectSetMoveSpeed,_patternLevel);
                    
                    // Pooled enemies are reused, so the instance ID check keeps an already tracked
                    // object from being listed twice.
                    var isAdd = false;
                    for(int i=0;i<_poolEnemySpriteObjectList.Count;i++)
                    {
                        if(_poolEnemySpriteObjectList[i].GetInstanceID() == enemyController.GetInstanceID())
                            isAdd = true;
                    }
                    if(!isAdd)
                        _poolEnemySpriteObjectList.Add(enemyController) ;
                    
                    
                }
            }
        }
    }

    /// <summary>
    /// Maps a pattern object's state to extras spawned at its position. States 151–160 drop coins,
    /// 100–120 and 150–160 spawn an explosion and score text, 4000–4200 only an explosion, and
    /// 10000–11000 a meteor. Example: state 155 gives coins, an explosion and a score, while state
    /// 150 gives no coins.
    /// </summary>
    protected override void PatternObjectSetStateDelegate (PatternObjectSet _pos, PatternObject _po, int state)
    {
        base.PatternObjectSetStateDelegate(_pos, _po, state);
        
      
        
        if(state >= 151 && state <= 160)
        {
            CreateCoinSet(_patternObjectSetMoveSpeed, _patternLevel, _po.ThisTransform.position,state);
        }
        if(state >= 100 && state <= 120)
        {
            CreateExplosionEffect(_patternObjectSetMoveSpeed,"TrapEnemyExplosion4EffectRollingObject", _po.ThisTransform.position, state);
            
            CreateScore(_patternObjectSetMoveSpeed, "ScoreTextMesh", _po.ThisTransform.position, state, _patternLevel);
        }
        else if(state >= 4000 && state <= 4200) {
            CreateExplosionEffect(_patternObjectSetMoveSpeed,"TrapEnemyExplosion4EffectRollingObject", _po.ThisTransform.position, state);
        }
        else if(state >= 150 && state <= 160)
        {
            CreateExplosionEffect(_patternObjectSetMoveSpeed,"TrapEnemyExplosion4EffectRollingObject", _po.ThisTransform.position, state);
            CreateScore(_patternObjectSetMoveSpeed, "ScoreTextMesh", _po.ThisTransform.position, state, _patternLevel);
        }
        else if(state >= 10000 && state <= 11000)
        {
            // The meteor gets damage -10000 plus both the base and booster speeds; the set's
            // current speed decides which one it uses.
            CreateMeteorBulletObject(_patternObjectSetMoveSpeed,meteorBaseSpeed,meteorBoosterSpeed, -10000, _patternLevel, _po.ThisTransform.position, state);
        }
    }
    
    /// <summary>
    /// Every enemy state is passed to CreateCoinSet, which spawns only for 151–160 or 400; states
    /// 151–160 also add an explosion and a score.
    /// </summary>
    protected override void SpriteObjectStateDelegate(DHPoolSpriteObject spriteObject, int state)
    {
        base.SpriteObjectStateDelegate(spriteObject,state);
        
        CreateCoinSet(_patternObjectSetMoveSpeed, _patternLevel, spriteObject.ThisTransform.position,state);
        
        if(state >= 151 && state <= 160)
        {
            CreateExplosionEffect(_patternObjectSetMoveSpeed,"TrapEnemyExplosion4EffectRollingObject", spriteObject.ThisTransform.position, state);
            CreateScore(_patternObjectSetMoveSpeed, "ScoreTextMesh", spriteObject.ThisTransform.position, state, _patternLevel);
        }
    }
    
    #region ------------ 몬스터(드랍) 코인 풀 ------------
    /// <summary>
    /// Spawns a coin set chosen by state and level: 151–160 uses a fixed prefab per level, and 400
    /// uses a random one. When CurrentShopItem[0] is 1, the name ends in "x2". The set is reset at
    /// the position, started and tracked once; other states spawn nothing.
    /// </summary>
    public override void CreateCoinSet(float coinMoveSpeed, int coinLevel,Vector3 createPosition, int state)
    {
        GameObject dropCoin = null;
        
        if(state >= 151 && state <= 160)
        {
            if(coinLevel == 1)
            {
            	if(Managers.UserData.CurrentShopItem[0] == 1)
		        {
                    dropCoin = PoolManager.Spawn("DropCoinObjectSet1x2");
                }
                else
                {
                    dropCoin = PoolManager.Spawn("DropCoinObjectSet1");
                }
            }
            else if(coinLevel == 2)
            {
            	if(Managers.UserData.CurrentShopItem[0] == 1)
		        {
                    dropCoin = PoolManager.Spawn("DropCoinObjectSet2x2");
                }
                else
                {
                    dropCoin = PoolManager.Spawn("DropCoinObjectSet2");
                }
            }
            else if(coinLevel >= 3)
            {
                // For level 3 and above, both halves of this roll choose the same prefab names.
                int ranTemp = UnityEngine.Random.Range(0,100);
                if(ranTemp < 50)
                {
                    if(Managers.UserData.CurrentShopItem[0] == 1)
		            {
                        dropCoin = PoolManager.Spawn("DropCoinObjectSet3x2");
                    }
                    else
                    {
                        dropCoin = PoolManager.Spawn("DropCoinObjectSet3");
                    }
                }
                else
                {
                    if(Managers.UserData.CurrentShopItem[0] == 1)
		            {
                        dropCoin = PoolManager.Spawn("DropCoinObjectSet3x2");
                    }
                    else
                    {
                        dropCoin = PoolManager.Spawn("DropCoinObjectSet3");
                    }
                }
            }
        }
        else if(state == 400)
        {
            // Example: above level 3 with rolls 2 and 1, the name is "DropCoinObjectSet201", or
            // "DropCoinObjectSet201x2" with the shop item; levels 1 to 3 use only the second roll.
            int ranTemp1 = UnityEngine.Random.Range(1,4); // 100 ~ 300
            int ranTemp2 = UnityEngine.Random.Range(0,3); // 0 ~ 2
            
            if(coinLevel == 1)
            {
                if(Managers.UserData.CurrentShopItem[0] == 1)
                {
                    dropCoin = PoolManager.Spawn("DropCoinObjectSet10"+ranTemp2+"x2");
                }
                else
                {
                    dropCoin = PoolManager.Spawn("DropCoinObjectSet10"+ranTemp2);
                }
            }
            else if(coinLevel == 2)
            {
                if(Managers.UserData.CurrentShopItem[0] == 1)
                {
                    dropCoin = PoolManager.Spawn("DropCoinObjectSet20"+ranTemp2+"x2");
                }
                else
                {
                    dropCoin = PoolManager.Spawn("DropCoinObjectSet20"+ranTemp2);
                }
            }
            else if(coinLevel == 3)
            {
                if(Managers.UserData.CurrentShopItem[0] == 1)
                {
                    dropCoin = PoolManager.Spawn("DropCoinObjectSet30"+ranTemp2+"x2");
                }
                else
                {
                    dropCoin = PoolManager.Spawn("DropCoinObjectSet30"+ranTemp2);
                }
            }
            else if(coinLevel > 3)
            {
                if(Managers.UserData.CurrentShopItem[0] == 1)
                {
                    dropCoin = PoolManager.Spawn("DropCoinObjectSet"+ranTemp1+"0"+ranTemp2+"x2");
                }
                else
                {
                    dropCoin = PoolManager.Spawn("DropCoinObjectSet"+ranTemp1+"0"+ranTemp2);
                }
            }
        }
       
        // Also reached when no branch matched, such as a coin state at level 0 or below.
        if(dropCoin == null) return;
        
        
        DropCoinObjectSet dc = dropCoin.GetComponent<DropCoinObjectSet>();
        dc.ResetPatternObjects(coinMoveSpeed, createPosition);
        dc.MovePatternSet(true,1);
        
        // Coin sets are pooled and never removed from the list here, so a reused instance may
        // already be listed; the ID check adds it only once.
        var isAdd = false;
        for(int i=0;i<_poolDropObjectObjectList.Count;i++)
        {
            if(_poolDropObjectObjectList[i].GetInstanceID() == dc.GetInstanceID())
                isAdd = true;    
        }
        if(!isAdd)
            _poolDropObjectObjectList.Add(dc);
        
    }
    
    #endregion ------------ 몬스터(드랍) 코인 풀 ------------
    
    #region ------------ 폭팔 이펙트 풀 ------------
    
    /// <summary>
    /// State 0 from an effect drops it from tracking, so later speed changes and teardown skip it.
    /// </summary>
    protected virtual void RollingEffectObjectEvent(RollingEffectObject rollingEffectObject, int state)
    {
        if(state == 0)
        {
            _rollingEffectObjectList.Remove(rollingEffectObject);
        }
    }
    
    
    /// <summary>
    /// Spawns a pooled explosion at the position, subscribes to its events, tracks it and starts
    /// its movement; a failed spawn does nothing.
    /// </summary>
    public virtual void CreateExplosionEffect(float moveSpeed, string explosionPoolName, Vector3 createPosition, int state)
    {
        GameObject effectObject = PoolManager.Spawn(explosionPoolName);
        if(effectObject == null) return;
        
        RollingEffectObject dc = effectObject.GetComponent<RollingEffectObject>();
        dc.ResetEffectObject(moveSpeed, createPosition);
        dc.RollingEffectObjectEvent += RollingEffectObjectEvent;
        _rollingEffectObjectList.Add(dc);
        
        dc.MovePatternSet(true,1);
        
    }
    
    #endregion ------------ 폭팔 이펙트 풀 ------------
    
    #region ------------ 메테오 이펙트 풀 ------------
    
    protected virtual void MeteorBulletObjectEvent(MeteorBulletObject meteorBulletObject, int state)
    {
        if(state == 0)
        {
            _meteorBulletObjectList.Remove(meteorBulletObject);
        }
    }
    
    /// <summary>
    /// Launches a pooled meteor from the given height. If the set speed is at or above
    /// baseBoosterCheck, it starts in booster mode with bulletBoosterSpeed; otherwise it starts at
    /// bulletSpeed.
    /// </summary>
    public virtual void CreateMeteorBulletObject(float moveSpeed, float bulletSpeed, float bulletBoosterSpeed, float bulletDamage, int _patternLevel, Vector3 createPosition, int state)
    {
        GameObject bulletObject = PoolManager.Spawn("MeteorBulletObject");
        if(bulletObject == null) return;
        
        MeteorBulletObject dc = bulletObject.GetComponent<MeteorBulletObject>();
        dc.MeteorBulletObjectEvent += MeteorBulletObjectEvent;
        if(moveSpeed >= baseBoosterCheck)
        {
            dc.MeteorBulletAction(createPosition.y, bulletBoosterSpeed, bulletDamage, true);    
        }
        else
        {
            dc.MeteorBulletAction(createPosition.y, bulletSpeed, bulletDamage, false);
        }
        
        _meteorBulletObjectList.Add(dc);
    }
    #endregion ------------ 메테오 이펙트 풀 ------------
    
    #region ------------ 점수 텍스트 메쉬  ------------
    
    /// <summary>
    /// State 0 drops the score text from tracking.
    /// </summary>
    protected virtual void ScoreTextMeshDelegate(SYScoreTextMesh scoreTextMesh, int state)
    {
        if(state == 0)
        {
            _scoreTextMeshList.Remove(scoreTextMesh);
        }
    }
    
    
    /// <summary>
    /// Spawns score text from the named pool, gives it the speed, position, state and level, and
    /// tracks it until it reports state 0.
    /// </summary>
    public override void CreateScore(float moveSpeed, string poolName, UnityEngine.Vector3 createPosition, int state, int _patternLevel)
    {
        GameObject scoreObject = PoolManager.Spawn(poolName);
        if(scoreObject == null) return;

        SYScoreTextMesh dc = scoreObject.GetComponent<SYScoreTextMesh>();
        dc.setScoreData(moveSpeed, createPosition, state, _patternLevel);
        dc.ScoreTextMeshDelegate += ScoreTextMeshDelegate;
        _scoreTextMeshList.Add(dc);
    }
    #endregion ------------ 점수 텍스트 메쉬  ------------
}
