/*
 * Shows a weapon's current and next upgrade level and runs coin (normal) or jewel (premium)
 * upgrade attempts. SetDisplay loads the weapon's level and WeaponUpgradeData and fills both sides
 * of the popup. A click checks the cost, then a coroutine rolls the outcome, deducts the cost,
 * raises the level on success and sends the result to the server. isNormal and isSuccess record
 * that outcome so the server callbacks can show the success or fail panel, or undo the local
 * changes on error. After a success, the success panel either refreshes this popup or, at level 5,
 * completes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameBalanceDataManager;

public class PopupWeaponUpgrade : PopupDelegate {

	// data
	private int[] weaponLevelList;
	/// <summary>
	/// Balance data for the weapon and level last passed to SetDisplay. The click handlers,
	/// coroutines and server callbacks all read it, so SetDisplay must run before any of them.
	/// </summary>
	private WeaponUpgradeData weaponUpgradeData;
	private int needStone;
	
	/// <summary>
	/// Outcome of the last attempt. The upgrade coroutines set these before sending, and both
	/// server callbacks read them to choose the panel or the currency to refund.
	/// </summary>
	private bool isNormal = true;
	private bool isSuccess = true;
	
	// component
	public UILabel myUpgradeStoneLabel;
	
	public UILabel currentLevelLable;
	public UISprite currentWeaponSprite;
	public UILabel currentDamageLabel;
	public UILabel useUpgradeStoneLabel;
	
	public UILabel nextLevelLabel;
	public UISprite nextWeaponSprite;
	public UILabel nextDamageLabel;
	
	public UILabel localization_UpgradeStone;
	public UILabel localization_Tip;
	public UILabel localization_WeaponName;
	public UILabel normalProbabilityLable;
	public UILabel primeumProbabilityLabel;
	
	// coin and jewel
	public UILabel coinLabel;
	public UILabel jewelLabel;
	
	// popup
	public PopupWeaponUpgradeSuccess upgradeSuccessPanel;
	public PopupWeaponUpgradeFail upgradeFailPanel;
	public PopupInfoUpgradeStone infoUpgradeStonePanel;
	
	// localization
	private string localization_Probability;
	private string localization_useUpgradeStoneText;
	
	private string localization_WeaponAttack;
	
	public WeaponUpgradeData WeaponUpgradeData{ get { return weaponUpgradeData;} }
	
	void Awak () {

	}
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Reads the player's weapon levels into weaponLevelList, which SetDisplay indexes by weapon
	/// number.
	/// </summary>
	private void syncReciveData() {
		if(Managers.UserData != null) {
			weaponLevelList = Managers.UserData.WeaponLevelList;
		}
		if(Managers.Balance != null) {
			
		}
	}
	
	private void syncSendData() {
		if(Managers.UserData != null) {
			
		}
	}
	
	private void Localization_text(int _weaponNum) {
		
		localization_UpgradeStone.text = Managers.Language.GetTextValue("Game.UpgradeStone");
		localization_Tip.text = Managers.Language.GetTextValue("PopUp.WeaponUpgrade.Tip");
		localization_Probability = Managers.Language.GetTextValue("PopUp.WeaponUpgrade.Probability");
		localization_useUpgradeStoneText = Managers.Language.GetTextValue("PopUp.WeaponUpgrade.useUpgradeStoneText");
		
		// The weapon number is appended to the key, so weapon 2 looks up WeaponScene.WeaponName2.
		localization_WeaponName.text = Managers.Language.GetTextValue("WeaponScene.WeaponName" + _weaponNum.ToString());
		localization_WeaponAttack = Managers.Language.GetTextValue("WeaponScene.WeaponAttack");
	}
	
	// default
	private void SetUpgradeStoneLabel () {
	
		// The "#,#" format turns zero into an empty string, so zero is printed with plain ToString
		// to show 0. A value of 12345 shows as 12,345 under comma grouping.
		if(Managers.UserData.UserInfor.UpgradeStone == 0) {
			myUpgradeStoneLabel.text = Managers.UserData.UserInfor.UpgradeStone.ToString();
		} else {
			myUpgradeStoneLabel.text = Managers.UserData.UserInfor.UpgradeStone.ToString("#,#");	
		}
		
	}
	
	// extend
	public void SetDisplay (int _weaponNum) {
		
		syncReciveData();
		
		Localization_text(_weaponNum);
		
		int CurrentLevel = weaponLevelList[_weaponNum];
		
		SetUpgradeStoneLabel();
		
		weaponUpgradeData = Managers.Balance.getWeaponUpgradeData(_weaponNum, CurrentLevel);
		
		// current info (left)
		currentLevelLable.text = "LV." + CurrentLevel.ToString();
		
		// Sprite names are weapon_weapon_{number+1}_{level}, with the zero-based number shifted by
		// one. Weapon 0 at level 2 gives weapon_weapon_1_2, and the right side then shows
		// weapon_weapon_1_3.
		currentWeaponSprite.spriteName = "weapon_weapon_"+(_weaponNum+1).ToString() + "_" + CurrentLevel.ToString();
		currentWeaponSprite.MakePixelPerfect();
		
		currentDamageLabel.text = localization_WeaponAttack + Managers.UserData.CheckDamage(_weaponNum).ToString();
		// Bracketed hex codes color the text and [-] ends the latest color, so the stone count and
		// the caption get different colors.
		useUpgradeStoneLabel.text = "[ff0066]" + weaponUpgradeData.NeedUpgradeStone.ToString() + "[-][341109] " + localization_useUpgradeStoneText + "[-]";
		
		// next info (right)
		int nextLevel = CurrentLevel + 1;
		nextLevelLabel.text = "LV.[ffe400]" + nextLevel.ToString() + "[-]";
		nextWeaponSprite.spriteName = "weapon_weapon_"+(_weaponNum+1).ToString() + "_" + nextLevel.ToString();
		nextWeaponSprite.MakePixelPerfect();
		nextDamageLabel.text = "[3d1818]" + localization_WeaponAttack + "[ed0000]" + Managers.UserData.CheckNextDamage(_weaponNum) + "[-][-]";
	
		// probability (bottom);
		int normalProbability = 0, primeumProbability = 0, needCoin = 0, needJewel = 0;
		
		// When the upgrade data is not initialized, both probabilities and both costs stay 0, and
		// the upgrade buttons return without acting.
		if(weaponUpgradeData.IsInitailize) {
			normalProbability = weaponUpgradeData.CoinUpgradeProbability;
			primeumProbability = weaponUpgradeData.JewelUpgradeProbability;
			
			needCoin = weaponUpgradeData.NeedCoin;
			needJewel = weaponUpgradeData.NeedJewel;
		}
		
		normalProbabilityLable.text = localization_Probability + "  " + normalProbability.ToString() + "%";
		primeumProbabilityLabel.text = localization_Probability + "  " + primeumProbability.ToString() + "%";
		
		// Same zero guard as SetUpgradeStoneLabel, since "#,#" prints nothing for 0.
		if(needCoin == 0) {
			coinLabel.text = needCoin.ToString();
		} else {
			coinLabel.text = needCoin.ToString("#,#");
		}
		
		if(needJewel == 0) {
			jewelLabel.text = needJewel.ToString();
		} else {
			jewelLabel.text = needJewel.ToString("#,#");
		}
		
	}
	
	private void OnClickClose () {
		
		if(Managers.Audio != null) {
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		gameObject.SetActive(false);
	}
	
	private void OnClickUpgradeStoneInfo () {
		
		if(Managers.Audio != null) {
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		setPopUpDelegate(Managers.Popup);
		Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.UpgradeStoneInfo);
		
	}
	
	private void OnClickNormalUpgrade () {
		
		if(Managers.Audio != null) {
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		if(!weaponUpgradeData.IsInitailize) {
			return;
		}
		
		// Coin is checked before upgrade stones. A player short of both takes the not-enough-coin
		// path, which fires the coin delegate and then cancels this popup through
		// onCancelDelegate.
		if(weaponUpgradeData.NeedCoin <= Managers.UserData.Coin) {
			
			if(weaponUpgradeData.NeedUpgradeStone <= Managers.UserData.UserInfor.UpgradeStone) {
				StartCoroutine(WeaponUpgradeNormal());
			} else {
				setPopUpDelegate(Managers.Popup);
				Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.UpgradeStoneNotEnough);
			}
			
		} else {
			if(onNotEnoughCoinDelegate != null) {
				onNotEnoughCoinDelegate();
			}
			
			if (onCancelDelegate != null) {
				onCancelDelegate(this);
			}
		}
	}
	
	private void OnClickPrimeumUpgrade () {
		
		if(Managers.Audio != null) {
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		if(!weaponUpgradeData.IsInitailize) {
			return;
		}
		
		// Same checks as the normal upgrade but against jewels. A jewel shortage fires
		// onNotEnoughJewelDelegate and then onCancelDelegate.
		if(weaponUpgradeData.NeedJewel <= Managers.UserData.Jewel) {
			
			if(weaponUpgradeData.NeedUpgradeStone <= Managers.UserData.UserInfor.UpgradeStone) {
				StartCoroutine(WeaponUpgradePrimeum());
			} else {
				setPopUpDelegate(Managers.Popup);
				Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.UpgradeStoneNotEnough);
			}
			
			
		} else {
			if(onNotEnoughJewelDelegate != null) {
				onNotEnoughJewelDelegate();
			}
			
			if (onCancelDelegate != null) {
				onCancelDelegate(this);
			}
		}
		
	}
	
	/// <summary>
	/// Shows loading for a fixed 3.5 seconds before rolling. The result is applied locally first
	/// and then sent, and the server callbacks finish the flow.
	/// </summary>
	private IEnumerator WeaponUpgradePrimeum () {
		
		if(Managers.Audio != null) {
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_STRENGTH_ING);
		}
		
		Managers.Popup.ShowLoading(true);
		
		yield return new WaitForSeconds(3.5f);
		
		Managers.Popup.ShowLoading(false);
		
		// Random.Range over ints excludes 1001, giving 1..1000, and the percentage is scaled by
		// 10. A JewelUpgradeProbability of 35 succeeds on rolls 1..350, a 35% chance.
		int randomNum = Random.Range(1, 1001);
		
		if(randomNum <= weaponUpgradeData.JewelUpgradeProbability * 10) {
			// success
			
			isNormal = false;
			isSuccess = true;
			
			// The jewel and stone cost is taken on success and on failure alike, and the error
			// callback adds it back.
			Managers.UserData.Jewel -= weaponUpgradeData.NeedJewel;
			Managers.UserData.UpgradeStone -= weaponUpgradeData.NeedUpgradeStone;
			
			SetUpgradeStoneLabel();
			
			// The level for this weapon type is incremented and the array is written back through
			// the WeaponLevelList setter.
			int[] tempArray = Managers.UserData.WeaponLevelList;
			tempArray[weaponUpgradeData.Type] ++;
			Managers.UserData.WeaponLevelList = tempArray;
			
			// 업그레이드 성공
			setConnectDelegate(Managers.ConnectData);
			// The payload is upgradePrimeumWeaponOK_{Type}_{Currentlevel}, so type 1 at level 3
			// gives upgradePrimeumWeaponOK_1_3.
			Managers.ConnectData.setUserData(string.Format("upgradePrimeumWeaponOK_{0}_{1}",weaponUpgradeData.Type.ToString(), WeaponUpgradeData.Currentlevel.ToString()));
			Managers.ConnectData.SendLog("upgradePrimeumWeaponOK", weaponUpgradeData.Type.ToString(), WeaponUpgradeData.Currentlevel.ToString());
		} else {
			// fail
			
			isNormal = false;
			isSuccess = false;
			
			Managers.UserData.Jewel -= weaponUpgradeData.NeedJewel;
			Managers.UserData.UpgradeStone -= weaponUpgradeData.NeedUpgradeStone;
			
			SetUpgradeStoneLabel();
			
			// 업그레이드 실패
			setConnectDelegate(Managers.ConnectData);
			Managers.ConnectData.setUserData(string.Format("upgradePrimeumWeaponFail_{0}_{1}",weaponUpgradeData.Type.ToString(), WeaponUpgradeData.Currentlevel.ToString()));
			Managers.ConnectData.SendLog("upgradePrimeumWeaponFail", weaponUpgradeData.Type.ToString(), WeaponUpgradeData.Currentlevel.ToString());
		}
		
		// refresh
		if(onRefreshDelegate != null) {
			onRefreshDelegate();
		}
		
	}
	
	/// <summary>
	/// Mirrors WeaponUpgradePrimeum, using coin and CoinUpgradeProbability in place of jewels. A
	/// probability of 60 succeeds on rolls 1..600.
	/// </summary>
	private IEnumerator WeaponUpgradeNormal () {
		
		if(Managers.Audio != null) {
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_STRENGTH_ING);
		}
		
		Managers.Popup.ShowLoading(true);
		
		yield return new WaitForSeconds(3.5f);
		
		Managers.Popup.ShowLoading(false);
		
		int randomNum = Random.Range(1, 1001);
		
		if(randomNum <= weaponUpgradeData.CoinUpgradeProbability * 10) {
			// success
			
			isNormal = true;
			isSuccess = true;
			
			Managers.UserData.Coin -= weaponUpgradeData.NeedCoin;
			Managers.UserData.UpgradeStone -= weaponUpgradeData.NeedUpgradeStone;
			
			SetUpgradeStoneLabel();
			
			int[] tempArray = Managers.UserData.WeaponLevelList;
			tempArray[weaponUpgradeData.Type] ++;
			Managers.UserData.WeaponLevelList = tempArray;
			
			// 업그레이드 성공
			setConnectDelegate(Managers.ConnectData);
			Managers.ConnectData.setUserData(string.Format("upgradeNormalWeaponOK_{0}_{1}",weaponUpgradeData.Type.ToString(), WeaponUpgradeData.Currentlevel.ToString()));
			Managers.ConnectData.SendLog("upgradeNormalWeaponOK", weaponUpgradeData.Type.ToString(), WeaponUpgradeData.Currentlevel.ToString());
		} else {
			// fail
			
			isNormal = true;
			isSuccess = false;
			
			Managers.UserData.Coin -= weaponUpgradeData.NeedCoin;
			Managers.UserData.UpgradeStone -= weaponUpgradeData.NeedUpgradeStone;
			
			SetUpgradeStoneLabel();
			
			// 업그레이드 실패
			setConnectDelegate(Managers.ConnectData);
			Managers.ConnectData.setUserData(string.Format("upgradeNormalWeaponFail_{0}_{1}",weaponUpgradeData.Type.ToString(), WeaponUpgradeData.Currentlevel.ToString()));
			Managers.ConnectData.SendLog("upgradeNormalWeaponFail", weaponUpgradeData.Type.ToString(), WeaponUpgradeData.Currentlevel.ToString());
		}
			
		// 공통으로 refresh
		if(onRefreshDelegate != null) {
			onRefreshDelegate();
		}
	}
	
	/// <summary>
	/// Runs when the success panel finishes. Reaching level 5 completes this popup through
	/// onCompleteDelegate, and any lower level redraws it with the new level and costs.
	/// </summary>
	private void OnCompleteSuccessPanelDelegate (PopupDelegate obj) {
		if(Managers.UserData.WeaponLevelList[weaponUpgradeData.Type] == 5) {
			// 완료 되면, 창 close
			if(onCompleteDelegate != null) {
				onCompleteDelegate(this);
			}
		} else {
			// refresh
			SetDisplay(weaponUpgradeData.Type);
		}
	}
	
	// relational connect server
	protected override void DataStreamManagerEventMethod (string sendMode, int state) {
		
		// Both currencies take the same route here. A success shows the success panel at the new
		// level from WeaponLevelList, and a failure shows the fail panel at Currentlevel.
		if(isNormal) {
			if(isSuccess) {
				upgradeSuccessPanel.gameObject.SetActive(true);
				upgradeSuccessPanel.SetInitDisplay(weaponUpgradeData.Type, Managers.UserData.WeaponLevelList[weaponUpgradeData.Type]);
				// Subscribing after SetInitDisplay still works because the panel's coroutine waits
				// 1.5 seconds before it calls its completion delegate.
				upgradeSuccessPanel.OnCompleteDelegate += OnCompleteSuccessPanelDelegate;
			} else {
				upgradeFailPanel.gameObject.SetActive(true);
				upgradeFailPanel.SetInitDisplay(weaponUpgradeData.Type, weaponUpgradeData.Currentlevel);
			}
		} else {
			if(isSuccess) {
				upgradeSuccessPanel.gameObject.SetActive(true);
				upgradeSuccessPanel.SetInitDisplay(weaponUpgradeData.Type, Managers.UserData.WeaponLevelList[weaponUpgradeData.Type]);
				upgradeSuccessPanel.OnCompleteDelegate += OnCompleteSuccessPanelDelegate;
			} else {
				upgradeFailPanel.gameObject.SetActive(true);
				upgradeFailPanel.SetInitDisplay(weaponUpgradeData.Type, weaponUpgradeData.Currentlevel);
			}
		}
		
		// refresh
		if(onRefreshDelegate != null) {
			onRefreshDelegate();
		}
		
	}
	
	/// <summary>
	/// Undoes the local result when the send fails. The spent coin or jewel and the stones are
	/// added back, and after a success the level raised by the coroutine is lowered again,
	/// returning the player to the state before the attempt.
	/// </summary>
	protected override void DataStreamManagerErrorEventMethod (string sendMode, int state) {
		
		// return menu
		if(isNormal) {
			
			if(isSuccess) {
				// success
				
				Managers.UserData.Coin += weaponUpgradeData.NeedCoin;
				Managers.UserData.UpgradeStone += weaponUpgradeData.NeedUpgradeStone;
				
				SetUpgradeStoneLabel();
				
				int[] tempArray = Managers.UserData.WeaponLevelList;
				tempArray[weaponUpgradeData.Type] --;
				Managers.UserData.WeaponLevelList = tempArray;
			} else {
				// fail
				
				Managers.UserData.Coin += weaponUpgradeData.NeedCoin;
				Managers.UserData.UpgradeStone += weaponUpgradeData.NeedUpgradeStone;
				
				SetUpgradeStoneLabel();
				
			}
		} else {
			
			if(isSuccess) {
				
				Managers.UserData.Jewel += weaponUpgradeData.NeedJewel;
				Managers.UserData.UpgradeStone += weaponUpgradeData.NeedUpgradeStone;
				
				SetUpgradeStoneLabel();
				
				int[] tempArray = Managers.UserData.WeaponLevelList;
				tempArray[weaponUpgradeData.Type] --;
				Managers.UserData.WeaponLevelList = tempArray;
			} else {
				
				Managers.UserData.Jewel += weaponUpgradeData.NeedJewel;
				Managers.UserData.UpgradeStone += weaponUpgradeData.NeedUpgradeStone;
				
				SetUpgradeStoneLabel();
				
			}
			
		}
		
		// network error
		Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
		
		// refresh
		if(onRefreshDelegate != null) {
			onRefreshDelegate();
		}
	}
}
