/*
 * Shows a weapon's sprite, name and damage, either after a normal max-level upgrade or as the
 * special weapon at fixed index 7. The special path also sends a server request and registers this
 * popup for the connect manager's callbacks. Success hides the loading indicator and calls
 * onRefreshDelegate; the first error resends the request once before giving up. Closing a special
 * popup just deactivates it, while a normal popup reports completion through onCompleteDelegate.
 */
using UnityEngine;

//----------------------------------------------------------------------------------
// 팝업 : weapon max upgrade
//----------------------------------------------------------------------------------
public class PopupWeaponMaxUpgrade : PopupDelegate
{
	public UISprite currentWeaponSprite;
	public UILabel currentDamageLabel;
	public UILabel localization_WeaponMaxInfo;
	public UILabel localization_WeaponName;
	public GameObject effectFx;
	
	public UILabel localization_Title;
	
	/// <summary>
	/// Attack caption filled by Localization_text or SetDisplay_SpecialWeapon and used as the
	/// prefix of the damage label.
	/// </summary>
	private string localization_WeaponAttack;
	
	/// <summary>
	/// Chooses what OnClick does: deactivate for the special weapon, completion callback otherwise.
	/// </summary>
	private bool isSpecial;
	
	/// <summary>
	/// Limits DataStreamManagerErrorEventMethod to one resend per SetDisplay_SpecialWeapon call.
	/// </summary>
	private bool isRetried;
	
	//----------------------------------------------------------------------------------
	// 
	//----------------------------------------------------------------------------------
	private void syncReciveData()
	{
		if (Managers.UserData != null) 
		{
		}
		
		if (Managers.Balance != null) 
		{
		}
	}	
	
	private void Localization_text(int _weaponNum)
	{
		localization_Title.text = Managers.Language.GetTextValue ("PopUpTitle.WeaponUpgrade");
		localization_WeaponMaxInfo.text = Managers.Language.GetTextValue("PopUp.WeaponMaxInfo");
		localization_WeaponName.text = Managers.Language.GetTextValue ("WeaponScene.WeaponName" + _weaponNum.ToString ());
		localization_WeaponAttack =  Managers.Language.GetTextValue ("WeaponScene.WeaponAttack");
	}
	

	public void SetDisplay(int _weaponNum)
	{
		isSpecial = false;
		
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_SUMMON, false);
		}
		
		effectFx.SetActive(true);
		
		syncReciveData();
		Localization_text (_weaponNum);


		// The sprite index is one above the list index, while the name key uses the list index
		// itself. For example, weapon 2 at level 4 gives sprite "weapon_weapon_3_4" and key
		// "WeaponScene.WeaponName2".
		int weaponLevel = Managers.UserData.WeaponLevelList[_weaponNum];
		currentWeaponSprite.spriteName = "weapon_weapon_"+(_weaponNum+1).ToString()+"_"+weaponLevel.ToString();
		currentWeaponSprite.MakePixelPerfect();
		// NGUI colour tags wrap the caption and the damage value; each [-] closes one of them.
		currentDamageLabel.text = "[3d1818]"+localization_WeaponAttack+"[ed0000]"+ Managers.UserData.CheckDamage(_weaponNum)+ "[-][-]";
	}
	
	
	public void SetDisplay_SpecialWeapon()
	{
		isSpecial = true;
		isRetried = false;

		int weaponid = 7;
		
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_STRENGTH_SUCCESS, false);
		}
		
		effectFx.SetActive(true);

		localization_Title.text = Managers.Language.GetTextValue ("PopUpTitle.WeaponSpecial");
		localization_WeaponMaxInfo.text = Managers.Language.GetTextValue("WeaponSpecial.Info");
		localization_WeaponName.text = Managers.Language.GetTextValue ("WeaponScene.WeaponName" + weaponid.ToString ());
		localization_WeaponAttack =  Managers.Language.GetTextValue ("WeaponScene.WeaponAttack");

		int weaponLevel = Managers.UserData.WeaponLevelList[weaponid];
		currentWeaponSprite.spriteName = "weapon_weapon_"+(weaponid+1).ToString()+"_"+weaponLevel.ToString();
		currentDamageLabel.text = "[3d1818]"+localization_WeaponAttack+"[ed0000]"+ Managers.UserData.CheckDamage(weaponid)+ "[-][-]";

		// The loading indicator stays up until the success handler or the second error hides it.
		Managers.Popup.ShowLoading( true );
		
		setConnectDelegate(Managers.ConnectData);
		
		Managers.ConnectData.setUserData("WeaponSpecial_" + weaponid.ToString());
		Managers.ConnectData.SendLog("WeaponSpecial_" + weaponid.ToString());
	}
	
	//----------------------------------------------------------------------------------
	// Click Event Handler
	//----------------------------------------------------------------------------------
	private void OnClick()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		
		effectFx.SetActive(false);
		
		if( isSpecial == true )
		{
			gameObject.SetActive(false);
		}
		else
		{
			if (onCompleteDelegate != null) 		
			{
				onCompleteDelegate (this);
			}
			else 
				{
		
				}
		}
	}
	
	
	//----------------------------------------------------------------------------------
	// Manager Event Handler
	//----------------------------------------------------------------------------------
	protected override void DataStreamManagerEventMethod(string sendMode, int state) //BaseUserDataEvent
	{
		Managers.Popup.ShowLoading( false );
		
		if( onRefreshDelegate != null)
		{
			onRefreshDelegate();
		}
	}
	
	protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)//BaseUserDataErrorEvent
	{
		// The first error leaves the loading indicator visible and repeats the request and log; a
		// second error only hides the indicator.
		if( isRetried == true )
		{
			Managers.Popup.ShowLoading( false );
			return;
		}
		isRetried = true;
		setConnectDelegate(Managers.ConnectData);
		Managers.ConnectData.setUserData("WeaponSpecial_7");
		Managers.ConnectData.SendLog("WeaponSpecial_7");
	}
}
