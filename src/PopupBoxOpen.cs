/*
 * Shows the result of opening a lucky box, then loads the Loading scene. SetDisplay reads the box
 * number from user data and the box table from balance data, writes a localized description, picks
 * the line and title sprites, and plays that box's animation before a 2 second wait and the scene
 * change. Box numbers 0 to 4 are handled: 0 is a normal box with no title, 4 uses the fail line
 * and silver title, and 1 to 3 use the success line and gold title.
 */
using UnityEngine;
using System.Collections;

public class PopupBoxOpen : PopupDelegate {
	
	public UISprite failLineSprite;
	public UISprite successLineSprite;

	public SmoothMoves.BoneAnimation boxAnimation;

	public UISprite titleSprite;

	public UILabel localization_boxInfoLabel;

	System.Collections.Generic.List<GameBalanceDataManager.LuckyBoxData> luckyboxDataList;
	
	/// <summary>
	/// Stays -1 if Managers.UserData is null when syncReciveData runs.
	/// </summary>
	int _luckyboxNum = -1;
	
	void syncReciveData() {
		if(Managers.UserData != null) {
			_luckyboxNum = Managers.UserData.LuckyBox;
		}
		
		if(Managers.Balance != null) {
			luckyboxDataList = Managers.Balance.Balance.LuckBoxDataList;
		}
	}
	
	void Localization_text(int _luckyboxNum) {
		
		// Box 0 shows only its text; other boxes append a sign and the AbilityPercent at the same
		// list index. For example, box 4 with 10 shows the text followed by "-10%". The list
		// therefore needs an entry at the box number.
		if(_luckyboxNum == 0) {
			localization_boxInfoLabel.text = Managers.Language.GetTextValue("MainGame.LuckyBoxInfo" + _luckyboxNum.ToString());
		}else {
			string prefix = string.Empty;
			if(_luckyboxNum == 1) {
				prefix = "+";
			}else if(_luckyboxNum == 2) {
				prefix = "+";
			}else if(_luckyboxNum == 3) {
				prefix = "+";
			}else if(_luckyboxNum == 4) {
				prefix = "-";
			}
			
			localization_boxInfoLabel.text = Managers.Language.GetTextValue("MainGame.LuckyBoxInfo" + _luckyboxNum.ToString()) 
				+ prefix + luckyboxDataList[_luckyboxNum].AbilityPercent.ToString() + "%";
		}
	}
	
	public void SetDisplay() {
		
		syncReciveData();
		
		Localization_text(_luckyboxNum);
		
		if(_luckyboxNum == 4) {
			failLineSprite.gameObject.SetActive(true);
			successLineSprite.gameObject.SetActive(false);
			
			titleSprite.gameObject.SetActive(true);
			titleSprite.spriteName = "Box_open_silver_special_box";
			titleSprite.MakePixelPerfect();
		}else if(_luckyboxNum == 0) {
			failLineSprite.gameObject.SetActive(false);
			successLineSprite.gameObject.SetActive(true);
			
			titleSprite.gameObject.SetActive(false);
			
		}else {
			failLineSprite.gameObject.SetActive(false);
			successLineSprite.gameObject.SetActive(true);
			
			titleSprite.gameObject.SetActive(true);
			titleSprite.spriteName = "Box_open_gold_special_box";
			titleSprite.MakePixelPerfect();
		}
		
		// Stopping first clears any earlier clip, so the IsPlaying checks below start the chosen
		// one.
		boxAnimation.Stop();
		
		// The wait is a fixed 2 s, whichever animation plays.
		float time = 2.0f;
		
		if(_luckyboxNum == 0) {
			if(!boxAnimation.IsPlaying("normal_box")){
				boxAnimation.Play("normal_box");
			}
		}else if(_luckyboxNum == 1) {
			if(!boxAnimation.IsPlaying("lucky_box")){
				boxAnimation.Play("lucky_box");
			}
		}else if(_luckyboxNum == 2) {
			if(!boxAnimation.IsPlaying("Attack_box")){
				boxAnimation.Play("Attack_box");
			}
		}else if(_luckyboxNum == 3) {
			if(!boxAnimation.IsPlaying("steel_box")){
				boxAnimation.Play("steel_box");
			}
		}else if(_luckyboxNum == 4) {
			if(!boxAnimation.IsPlaying("unfortune_box")){
				boxAnimation.Play("unfortune_box");
			}
		}
		
		StartCoroutine(ChangeScene(time));
	}
	
	IEnumerator ChangeScene(float animationTime) {
		yield return new WaitForSeconds(animationTime);
		
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// Starts an asynchronous scene load and finishes when loading completes.
	/// </summary>
	IEnumerator StartLoad(string strSceneName) {
		AsyncOperation asyncSceneLoad = Application.LoadLevelAsync(strSceneName); // Async로그램 로딩 시작. 
		yield return asyncSceneLoad;
	}
}
