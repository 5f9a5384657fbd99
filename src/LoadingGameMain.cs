/*
 * Picks the next scene from PlayerPrefs and loads it asynchronously, showing a random loading tip
 * and filling a progress bar. When isLoginMode is 0 it loads MainGame. Otherwise an unfinished
 * GameUITutorial sends the player to GameTutorial, and a GameMode of 1 picks HardGame over
 * MainGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingGameMain : MonoBehaviour
{
	public UILabel lblTooltip;
	public UISprite _loadingBarGauge;
	private List<string> loadingTipList;
	
	// Use this for initialization
	void Start ()
	{
		loadingTipList = new List<string>();
		
		loadingTipList = Managers.Balance.GameManagerInfo.LoadingTipList;
		Managers.Popup.HidePopupBoxOpen();
		
		if(PlayerPrefs.GetInt("isLoginMode", 0) == 0)
		{
			StartCoroutine(StartLoad("MainGame"));
		}
		else
		{
			if(PlayerPrefs.GetInt("GameUITutorial", 0) == 1)
			{
				if(PlayerPrefs.GetInt("GameMode", 0) == 1)
				{
					StartCoroutine(StartLoad("HardGame"));
				}
				else
				{
					StartCoroutine(StartLoad("MainGame"));
				}
			}
			else
			{
				StartCoroutine(StartLoad("GameTutorial"));
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
	
	private IEnumerator StartLoad(string strSceneName)
	{
		if(loadingTipList != null)
		{
			// With int bounds Random.Range excludes the maximum, so the index is 0 to Count-1; an
			// empty list would still give 0, which is out of range, hence the fixed fallback tip.
			var tooltipTextIndex = Random.Range(0, loadingTipList.Count);
			
			if(loadingTipList.Count == 0)
			{
				lblTooltip.text = "같은 종류의 박스를 3회 연속 획득 할 경우 피버모드가 발동됩니다.";
			}
			else
			{
				lblTooltip.text = loadingTipList[tooltipTextIndex];
			}
		}
		else
		{
			lblTooltip.text = "같은 종류의 박스를 3회 연속 획득 할 경우 피버모드가 발동됩니다.";
		}
		
		AsyncOperation asyncSceneLoad = Application.LoadLevelAsync(strSceneName);
		
		yield return null;
		
		// progress runs from 0 to 1 and is used directly as the bar's fillAmount, checked once per
		// frame until isDone.
		while(asyncSceneLoad.isDone == false)
		{
			float currentLoadSceneProgressFull = asyncSceneLoad.progress;
			int currentLoadSceneProgress = Mathf.RoundToInt(currentLoadSceneProgressFull * 100f);
	
			if(_loadingBarGauge != null)
			{
				_loadingBarGauge.fillAmount = currentLoadSceneProgressFull;
			}
			
			yield return null;
		}
	}
}
