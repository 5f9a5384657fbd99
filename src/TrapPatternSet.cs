/*
 * Pattern set used for trap patterns. On Awake it builds its object list through
 * SetPatternObjectList. Each reset activates and resets every object, choosing the reset overload
 * by object type, then repositions the objects for the game speed. PatternSetRollingTutorialMain
 * reads enemyObjectPrefabName when this set reaches its destination and spawns that enemy.
 */
using UnityEngine;

public class TrapPatternSet : PatternObjectSet {

	/// <summary>
	/// Pool name of the enemy spawned when this set arrives; null or empty spawns none.
	/// </summary>
	public string enemyObjectPrefabName;
	
	// Use this for initialization
	protected override void Awake ()
	{
	    base.Awake ();  
	    SetPatternObjectList();
	}
	
	protected override void OnEnable()
	{	
		base.OnEnable();
	}
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
	}
	
    protected override void PatternObjectDelegate(PatternObject patternObject, int state)
    {
        base.PatternObjectDelegate(patternObject, state);
    }

    /// <summary>
    /// Enemies get the speed-and-level overload, while items, F items and all other types get only
    /// the level, converted to float. Relocation runs only after every object has been reset.
    /// </summary>
    public override void ResetPatternObjects(float gameSpeed, int gameLevel)
    {
        for(int i=0;i<_patternObjectList.Count;i++)
        {
            PatternObject patternObject = _patternObjectList[i];
            if(patternObject.patternObjectType == PatternObject.PatternObjectType.ENEMY)
            {
                int enemyCreate = UnityEngine.Random.Range(0,100);
                if(enemyCreate < 0)
                {
                    patternObject.SetActivePatternObject(false);
                }
                else
                {
                    patternObject.SetActivePatternObject(true);
                    patternObject.ResetPatternObject(gameSpeed, gameLevel);
                }
            }
            else if(patternObject.patternObjectType == PatternObject.PatternObjectType.ITEM)
            {
                int itemCreate = UnityEngine.Random.Range(0,100);
                if(itemCreate < 0)
                {
                    patternObject.SetActivePatternObject(false);
                }
                else
                {
                    patternObject.SetActivePatternObject(true);
                    patternObject.ResetPatternObject(gameLevel);
                }
            }
            else if(patternObject.patternObjectType == PatternObject.PatternObjectType.F_ITEM)
            {
                int items = UnityEngine.Random.Range(0,100);
                if(items < 0)
                {
                    patternObject.SetActivePatternObject(false);
                }
                else
                {
                    patternObject.SetActivePatternObject(true);
                    patternObject.ResetPatternObject(gameLevel);
                }
            }
            else // 그외
            {
                patternObject.SetActivePatternObject(true);
                patternObject.ResetPatternObject(gameLevel);
            }
            
        }
        
        
        SetRelocationPatternObjects(gameSpeed);//gameSpeed => 패턴 아이템의 연속적인 위치 수정으로 거리조정.
    }

    public override void DestinationPatternObjectSet()
    {
		base.DestinationPatternObjectSet();
    }
}
