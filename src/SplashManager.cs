/*
 * Starts GCM push setup with empty callbacks, registers the sender IDs, and loads the
 * ManagerInitialize scene one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SplashManager : MonoBehaviour {

	private string[] SENDER_IDS = {	// Accept up to three Sender IDs
		"YOUR_GCM_SENDER_ID"
	};

	void Awake () {
	
	}
	
	void Start () {
		
		GCM.Initialize();
		
		GCM.SetErrorCallback((string errorId) => {
		});
		
		GCM.SetMessageCallback((Dictionary<string, object> table) => {
		});
		
		GCM.SetRegisteredCallback((string registrationId) => {
		});
		
		GCM.SetUnregisteredCallback((string registrationId) => {
		});

		GCM.SetDeleteMessagesCallback((int total) => {
		});
		
		GCM.Register(SENDER_IDS);
		
		StartCoroutine(OnFinished());
	}
	
	IEnumerator OnFinished () {
		// Waiting one frame lets Start finish before the scene switches.
		yield return null;
		
		Application.LoadLevel("ManagerInitialize");
	}
}
