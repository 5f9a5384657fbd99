/*
 * Passes its own collider to the character on each physics step the character stays inside the
 * hole's trigger.
 */
using UnityEngine;

public class HolePatternObject : PatternObject 
{
	public enum HoleObjectType
	{
		Hole_None = 0,
		Hole_Mini,
		Hole_Normal,
		Hole_Big
	}
	public HoleObjectType _holeObjectType = HoleObjectType.Hole_None;
	
	protected virtual void OnTriggerStay(Collider coll)
	{
		if (coll.CompareTag("CHARACTER"))
		{
			MainCharacterBody hero = coll.GetComponent<MainCharacterBody>();
			hero.OnTriggerStayHole(collider);
		}
	}
}
