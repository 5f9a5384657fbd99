/*
 * Draws one summoner slot. SetSummonData picks sprites and the name color from the summoner's type
 * and grade and a display state (0 hides the summon image, 2 marks it selected). A click reports
 * the summoner's Index to the single subscriber of OnSelectSummoner. Type 6 gets a prime
 * background that lights up once CheckAllPurchaseSummon finds every other summon owned.
 */
using UnityEngine;
using GameBalanceDataManager;
using System;
using Facebook.MiniJSON;

public class SummonController : MonoBehaviour {

	public delegate void DelegateParam1(int _index);
	DelegateParam1 onSelectSummoner;
	public event DelegateParam1 OnSelectSummoner{
		add {
			// Keeps only the first handler: later adds are ignored while one is set, and removing
			// it lets a new one attach.
			onSelectSummoner = onSelectSummoner ?? value;
		}
		remove {
			onSelectSummoner -= value;
		}
	}

	public GameObject fxSelected;
	public GameObject imgLock;
	public UILabel lblName;
	public UISprite imgSummon;
	public UISprite imgBg;
	public UISprite imgCloud;
	public UISprite imgGrade;
	
	Summoner summoner;

	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Sprite names are built from type and grade, so type 3 with grade 2 gives "summon3_2" and
	/// "grade_2". Values other than 0 and 2 show the summon in the normal style.
	/// </summary>
	public void SetSummonData(Summoner _summoner, string _name, int _value){
		summoner = _summoner;
		
		if(this.imgSummon != null){
			this.imgSummon.spriteName = "summon" + _summoner.Type.ToString() + "_" + _summoner.Grade.ToString();
			this.imgSummon.MakePixelPerfect();
		}
		
		if(this.imgGrade != null){
			this.imgGrade.spriteName = "grade_" + _summoner.Grade.ToString();
			this.imgGrade.MakePixelPerfect();
		}

		if(this.lblName != null){
			// NGUI color tag around the name; state 2 swaps in another color.
			this.lblName.text = "[3d2a1a]" + _name + "[-]";
		}
		
		if(this.imgCloud != null){
			this.imgCloud.spriteName = "cloud";	

		}
		
		if(this.imgBg != null){
			if(summoner.Type == 6){
				
				if(CheckAllPurchaseSummon()){
					this.imgBg.spriteName = "prime_bg_on";
				}
				else{
					this.imgBg.spriteName = "prime_bg";
				}
			}
			else{
				this.imgBg.spriteName = "bird_bg";
			}
		}
		
		if(this.fxSelected != null){
			this.fxSelected.SetActive(false);
		}
		if(this.imgLock != null){
			this.imgLock.SetActive(false);
		}
		
		// This runs after the defaults above, so state 2 only overrides the cloud, background,
		// name color and effect.
		if(_value == 0){
			this.imgSummon.gameObject.SetActive(false);
		}
		else{
			this.imgSummon.gameObject.SetActive(true);
						
			if(_value == 2){
				this.lblName.text = "[345aa8]" + _name + "[-]";
				
				if(this.imgCloud != null){
					this.imgCloud.spriteName = "cloud_on";					
				}
				
				if(this.imgBg != null){
					this.imgBg.spriteName = "bird_bg_on";
				}

				if(this.fxSelected != null){
					this.fxSelected.SetActive(true);
				}
				
				// A selected type 6 uses prime_bg_select in place of bird_bg_on.
				if(summoner.Type == 6){
					this.imgBg.spriteName = "prime_bg_select";
				}
			}
		}
		
		//크기 고정...
		if(this.imgBg != null) imgBg.MakePixelPerfect();
	}

	/// <summary>
	/// True when every SummonList entry except index 25 is nonzero; an empty list counts as true.
	/// </summary>
	bool CheckAllPurchaseSummon(){
		bool tempBool = true;

		int[] tempList = Managers.UserData.UserInfor.SummonList;
		for(int i=0;i<tempList.Length;i++){
			
			if(i == 25) continue;
			
			if(tempList[i] == 0){
				tempBool = false;	
			}
		}
		
		return tempBool;
	}

	public void OnClickSummoner()	//tween tapSound
	{
		if(Managers.Audio != null) Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		
		if(onSelectSummoner != null){
			onSelectSummoner(summoner.Index);
		}
	}

}
