/*
 * On contact with a collider tagged CHARACTER, passes -9999 to that body's OnCoinUpdate; every
 * other tag is ignored.
 */
using UnityEngine;

public class TutorialCheckpointPatternObject : PatternObject
{
	public TutorialCheckpointPatternObject()
	{}
	
	private void Start()
	{
	}
	
	private void Update()
	{

	}
	
	protected virtual void OnTriggerEnter(Collider coll)
	{
		if (coll.CompareTag("CHARACTER"))
		{
			MainCharacterBody _mainCharacterBody = coll.GetComponent<MainCharacterBody>();
			_mainCharacterBody.OnCoinUpdate(-9999);
		}
	}	
}
