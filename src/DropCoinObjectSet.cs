/*
 * Restores a pool of coin pattern objects to their starting layout each time the set is reused.
 * Awake fills the object list once, and ResetPatternObjects then moves the set to a new spawn
 * point and reactivates every coin relative to that point.
 */
using UnityEngine;

public class DropCoinObjectSet : DropObjectSet 
{
	protected override void Awake()
	{
		base.Awake();
		
		SetPatternObjectList();
	}

	protected override void OnEnable() 
	{
		base.OnEnable();
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	public override void ResetPatternObjects(float gameSpeed, Vector3 createPosition)
	{
		base.ResetPatternObjects(gameSpeed, createPosition);
		
		_dropSetMoveSpeed = gameSpeed;
		
		ReadyPatternSetPosition(createPosition);
		
		// Coins are reset in this transform's local space, so the world spawn point is converted
		// once here and shared by every coin.
		Vector3 localCreatePosition = _thisTransform.InverseTransformPoint(createPosition);
		
		// Entry i of _patternObjectListOriginalPosition belongs to entry i of _patternObjectList,
		// so the two lists must keep the same order and length.
		for(int i = 0; i < _patternObjectList.Count; ++i)
		{
			CoinPatternObject po = _patternObjectList[i] as CoinPatternObject;
			Vector3 originalPosition = _patternObjectListOriginalPosition[i];
			
			po.SetActivePatternObject(true);
			po.ResetPatternObject(localCreatePosition, originalPosition);
		}
	}
}
