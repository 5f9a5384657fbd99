/*
 * Boot step: marks the game as loaded, waits half a second, frees unused assets and garbage, then
 * opens the intro scene on first run or the main title scene otherwise.
 */
using UnityEngine;
using System.Collections;
using System;

public class ManagerInitializeManager : MonoBehaviour
{
	#region Unity Params
	#endregion

	#region Components
	#endregion
	
	#region Members
	#endregion

	#region Properties
	#endregion
	
	#region UnityInspector Method

	// Use this for initialization
	void Awake()
	{
	}
	
	void Start()
	{			
		Managers.UserData.IsGameLoad = true;
		
		StartCoroutine( EndFadeOut() );
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	IEnumerator EndFadeOut()
	{
		yield return new WaitForSeconds( 0.5f );		
		
		ClearMemory();				
		
		// A missing GameIntro key reads as 0, so a fresh install takes the GameIntro branch.
		if ( PlayerPrefs.GetInt( "GameIntro", 0 ) == 0 )
		{			
        	Application.LoadLevel( "GameIntro" );
		}
		else
		{
			PlayerPrefs.SetInt( "GameIntro", 1 );
			Application.LoadLevel( "MainTitle" );	
		}
	}
	
	void ClearMemory()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
	
	#endregion
}
