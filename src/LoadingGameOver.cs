/*
 * Restores normal time scale, hides the loading indicator, shows a random texture from
 * textrureList and, after a two-second wait, loads the Ranking scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadingGameOver : MonoBehaviour {
	public Texture2D[] textrureList;
	public UITexture mainUITexture;
	// Use this for initialization
	void Start ()
	{
		Time.timeScale = 1f;
		
		Managers.Popup.ShowLoading(false);
		
		int index = Random.Range(0, textrureList.Length);
		mainUITexture.mainTexture = textrureList[index];
		
		StartCoroutine(StartLoad("Ranking"));
	}
	
	private IEnumerator StartLoad(string strSceneName)
	{
		// WaitForSeconds counts scaled time, so the timeScale of 1 set in Start makes this wait
		// end after two real seconds.
		yield return new WaitForSeconds(2f);
		AsyncOperation asyncSceneLoad = Application.LoadLevelAsync(strSceneName);
		yield return asyncSceneLoad;
	}
}
