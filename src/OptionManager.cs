/*
 * Runs an options popup that shows and flips three on/off settings kept in PlayerPrefs, shows a
 * version label and offers account, tutorial, intro and support actions. Button handlers play a
 * click sound and then do one of two things: set popupType and pass this object to
 * onCompleteDelegate, or register this object as the delegate of Managers.Popup and open an
 * OK/Cancel confirmation. OnOk carries out confirmed actions. The facebook logout is a chain: OnOk
 * calls FacebookInit, the Init response triggers ActionLogout, and the Logout response clears the
 * stored ids and reloads MainTitle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Inherits the delegate plumbing of PopupDelegate; whoever receives onCompleteDelegate reads
/// popupType to learn which screen was asked for.
/// </summary>
public class OptionManager : PopupDelegate
{
	public UIToggle bgmCheckbox;
	public UIToggle fxCheckbox;
	public UIToggle vibrationCheckbox;
	public GameObject loadingPanel;
	public UILabel versionLabel;
	public GameObject facebookLoginButton;
	public GameObject facebookLogoutButton;
	public GameObject signOutButton;
	public RankingListManager rankingListManager;
	private bool isOK;
	private WebViewForGameHub _webViewForGameHub;
	
	void Awake()
	{

		Localization_text();

	}
	
	// Use this for initialization
	void Start () 
	{	


		// CompareTo returns 0 only for an equal string, so the sign-out button shows only when
		// networkType is "D"; OnClickSignOut checks the same condition again.
		if (DataStream.networkType.CompareTo("D") == 0)
		{		
			signOutButton.gameObject.SetActive(true);
		}
		else
		{
			signOutButton.gameObject.SetActive(false);
		}

		refreshTotal ();
	}
	
	void refreshTotal()
	{					
		SetUI();		
	}
	
	public void SetKakaoDelegate()
	{
		// Registers this popup with Managers.KaKao, the object whose responses arrive in
		// CallResponseComplete and CallBackResponseError below, then updates the account buttons.
		setKaKaoManagerDelegate(Managers.KaKao);
		SetButtonUI();
		
	}
	
	void Localization_text()
	{
	}
	
	void LoadingMessage()
	{

	}
	
	void SetButtonUI()
	{
		// Exactly one of the two buttons is left active; a non-empty facebook_id counts as a
		// linked account.
		if (KakaoMyInfo.Instance.myInfo.facebook_id.Length > 0)
		{
			facebookLoginButton.SetActive(false);
			facebookLogoutButton.SetActive(true);
		}
		else
		{
			facebookLoginButton.SetActive(true);
			facebookLogoutButton.SetActive(false);
		}
	}
	
	public void SetUI()
	{
		// Resets popupType so that a later close reports the plain options screen.
		popupType = type.OptionUI;
		
		// A missing key reads as 1, so on a fresh install all three toggles show as on; any stored
		// value other than 0 also counts as on.
		if(PlayerPrefs.GetInt("GameBGM", 1) == 0)
			bgmCheckbox.isChecked = false;
		else
			bgmCheckbox.isChecked = true;
		
		
		
		if(PlayerPrefs.GetInt("GameFX", 1) == 0)
			fxCheckbox.isChecked = false;
		else
			fxCheckbox.isChecked = true;
		
		
		
		if(PlayerPrefs.GetInt("Vibration", 1) == 0)
			vibrationCheckbox.isChecked = false;
		else
			vibrationCheckbox.isChecked = true;
		
		
		string versionInfo = string.Empty;
		
		if (DataStream.networkType.CompareTo("D") == 0)
		{
			
			// In "D" mode the user key is appended; for example version "1.0", networkType "D" and
			// market "M" give "1.0 DM " followed by the key.
			versionInfo = Managers.ConnectData.GetCurrentVersion() + " " + DataStream.networkType + Constants.CURRENT_MARKET + " " + Managers.UserData.UserInfor.WrankUserKey;
		}
		else
		{
			versionInfo = Managers.ConnectData.GetCurrentVersion() + " " + DataStream.networkType + Constants.CURRENT_MARKET;
		}
		

		
		versionLabel.text = string.Format("{0} {1} ", Managers.Language.GetTextValue("LocalizationManager.Setting_string2"), versionInfo);
		


	}
	
	void OnClickClose()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		// Set again here because the login handlers overwrite popupType before calling the same
		// delegate.
		popupType = type.OptionUI;
		if(onCompleteDelegate != null)
		{
			onCompleteDelegate(this);
		}		
	}
	
	void OnClickLoginFacebook()
	{
		
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		popupType = type.OptionFacebookUI;
		if(onCompleteDelegate != null)
		{
			onCompleteDelegate(this);
		}
	}
	
	void OnClickLoginHub()
	{
		
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);		
		}
		popupType = type.OptionHubUI;
		if(onCompleteDelegate != null)
		{
			onCompleteDelegate(this);
		}		
	}	
	
	void OnClickLogoutFacebook()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		// Registering first makes the confirmation's result come back to OnOk in this class.
		setPopUpDelegate(Managers.Popup);			
		Managers.Popup.ShowPopupCommonOkCancel_LogoutFacebook();
	}
	
	void OnClickLogoutHub()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		setPopUpDelegate(Managers.Popup);			
		Managers.Popup.ShowPopupCommonOkCancel_LogoutHub();
	}
	
	void OnClickBGMChecked()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		// The stored value, not the checkbox, decides the new state; turning music on also starts
		// BGM_UI at once, while turning it off only calls OnOffBGMSetting(false).
		if(PlayerPrefs.GetInt("GameBGM", 1) == 0)
		{
			PlayerPrefs.SetInt("GameBGM", 1);
			
			bgmCheckbox.isChecked = true;
			
			if (Managers.Audio != null)
			{
				Managers.Audio.OnOffBGMSetting(true);
			}
			
			if (Managers.Audio != null)
			{
				Managers.Audio.PlayBGMSound(AudioManager.BGM_SOUND.BGM_UI, true);
			}
			
		}
		else
		{
			PlayerPrefs.SetInt("GameBGM", 0);
			
			bgmCheckbox.isChecked = false;
			
			if (Managers.Audio != null)
			{
				Managers.Audio.OnOffBGMSetting(false);
			}
		}
	}
	
	void OnClickFxChecked()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		if(PlayerPrefs.GetInt("GameFX", 1) == 0)
		{
			PlayerPrefs.SetInt("GameFX", 1);
			fxCheckbox.isChecked = true;
			
			if (Managers.Audio != null)
			{
				Managers.Audio.OnOffFxSetting(true);
			}
			
		}
		else
		{
			PlayerPrefs.SetInt("GameFX", 0);		
			fxCheckbox.isChecked = false;
			
			if (Managers.Audio != null)
			{
				Managers.Audio.OnOffFxSetting(false);
			}
		}
		
	}
	
	void OnClickVibrationChecked()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		if(PlayerPrefs.GetInt("Vibration", 1) == 0)
		{
			PlayerPrefs.SetInt("Vibration", 1);
			vibrationCheckbox.isChecked = true;
			
			// One vibration is played as feedback, only when the setting is switched on.
			Handheld.Vibrate();
			
		}
		else
		{
			PlayerPrefs.SetInt("Vibration", 0);
			vibrationCheckbox.isChecked = false;
		}
	}
	
	
	void OnClickTurorial()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		
		setPopUpDelegate(Managers.Popup);			
		Managers.Popup.ShowPopupCommonOkCancel_Tutorial();	
	}
	
	void OnClickIntroMovie()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		
		setPopUpDelegate(Managers.Popup);			
		Managers.Popup.ShowPopupCommonOkCancel_Intro();
	}
	
	void OnClickQandA()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}

		// Opens a mail draft whose subject and body both include the device's unique identifier,
		// with localized captions around it.
		Application.OpenURL("mailto:support@cubegame.example?subject=" + Managers.Language.GetTextValue("LocalizationManager.Setting_toggle6")  +"(  " + SystemInfo.deviceUniqueIdentifier + " )&body=" + Managers.Language.GetTextValue("LocalizationManager.Setting_toggle7") + " : " + SystemInfo.deviceUniqueIdentifier + "\n\n\n");
	}	
	
	void OnClickSignOut()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		
		
		if (DataStream.networkType.CompareTo("D") == 0)
		{
			setPopUpDelegate(Managers.Popup);			
			Managers.Popup.ShowPopupCommonOkCancel_SignOut();
		}
	}
	

	
	void ButtonFunction(int _type)
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
	}
	
	IEnumerator StartLoad(string strSceneName)
	{
		
		Managers.Popup.ShowLoading(true);
		
		// Yielding the AsyncOperation resumes this coroutine after the scene load finishes, and
		// only then is the loading overlay hidden.
		AsyncOperation asyncSceneLoad = Application.LoadLevelAsync(strSceneName);	
		
		yield return asyncSceneLoad;
		
		Managers.Popup.ShowLoading(false);
		
	}
	
	/// <summary>
	/// Receives ConnectData results after the registration made in OnOk's SignOut branch; a
	/// successful DeleteUserData returns to MainTitle, and the state argument is ignored.
	/// </summary>
	protected override void DataStreamManagerEventMethod(string sendMode, int state)
	{
		if (sendMode.Equals("DeleteUserData"))
		{			
			Application.LoadLevel("MainTitle");
		}
		else if (sendMode.Equals("putUserData"))
		{
			Managers.Popup.ShowLoading(false);
		}
	}	
	
	/// <summary>
	/// Only a failed DeleteUserData shows a network error; other failed modes are ignored here.
	/// </summary>
	protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)
	{
		if (sendMode.Equals("DeleteUserData"))
		{
			Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);		
			
		}	
	}		
	
	protected override void OnOk(PopupDelegate obj)
	{		
		if (obj.popupType == type.Gift)
		{
			// Rejecting a gift shows loadingPanel, which CallBackResponseError hides again.
			PopupGift isGift = obj.GetComponent<PopupGift>();
			
			if (isGift.sendType == PopupGift.SendType.Reject)
			{	
				loadingPanel.SetActive(true);
				
				obj.gameObject.SetActive(false);
			}
			
		}
		else if (obj.popupType == type.CommonOkCanel)
		{
			PopupCommonOkCancel isCommonOkCanel = obj.GetComponent<PopupCommonOkCancel>();
			
			if (isCommonOkCanel.commonType == PopupCommonOkCancel.CommonType.LogoutFacebook)
			{
				
				// Logout starts with FacebookInit; the loading overlay stays up until the response
				// reaches CallResponseComplete, which continues the chain.
				Managers.Popup.ShowLoading(true);
				Managers.KaKao.FacebookInit();		
				
				obj.gameObject.SetActive(false);
			}
			else if (isCommonOkCanel.commonType == PopupCommonOkCancel.CommonType.LogoutHub)
			{
				// Clears the stored hub credentials, reads the now-empty values back into setHub,
				// and reconnects with the facebook id and an empty hub_id before returning to
				// MainTitle.
				PlayerPrefs.SetString("hubUserId", string.Empty);
				PlayerPrefs.SetString("hubUserPw", string.Empty);
				PlayerPrefs.SetString("hubNickName", string.Empty);
				PlayerPrefs.SetString("lastLoginTime", string.Empty);
				
				KakaoMyInfo.Instance.setHub(PlayerPrefs.GetString("hubUserId"), PlayerPrefs.GetString("hubUserPw"), PlayerPrefs.GetString("hubNickName"));	
				Managers.ConnectData.SetConnect(KakaoMyInfo.Instance.myInfo.facebook_id, KakaoMyInfo.Instance.myInfo.hub_id);
				
				
				// The owner is notified through onCancelDelegate before the scene change.
				if(onCancelDelegate != null)
				{
					onCancelDelegate(this);
				}
				
				Application.LoadLevel("MainTitle");
				
				obj.gameObject.SetActive(false);
			}			
			else if (isCommonOkCanel.commonType == PopupCommonOkCancel.CommonType.SignOut)
			{				
				// Registering ConnectData's delegate routes the deletion result to
				// DataStreamManagerEventMethod; the popup closes at once and the scene change
				// waits for that result.
				setConnectDelegate(Managers.ConnectData);			
				Managers.ConnectData.SetDeleteUserData();
				

				obj.gameObject.SetActive(false);
				
			}			
			else if (isCommonOkCanel.commonType == PopupCommonOkCancel.CommonType.Intro)
			{
				if(onCancelDelegate != null)
				{
					onCancelDelegate(this);
				}

				// The intro loads with the synchronous LoadLevel, while the tutorial goes through
				// StartLoad with a loading overlay.
				Application.LoadLevel("GameIntro");				

				
				obj.gameObject.SetActive(false);
				
			}
			else if (isCommonOkCanel.commonType == PopupCommonOkCancel.CommonType.Tutorial)
			{
				if(onCancelDelegate != null)
				{
					onCancelDelegate(this);
				}

				StartCoroutine(StartLoad("GameTutorial"));
				
				obj.gameObject.SetActive(false);
				
			}
			
		}
		

	}
	
	protected override void CallResponseComplete(eKakaoActionType type, string response)
	{
		// Init success moves straight to ActionLogout, so a single OK leads to two responses
		// arriving here in order.
		if (type == eKakaoActionType.Init)
		{
			Managers.KaKao.ActionLogout();
		}

		if (type == eKakaoActionType.Logout)
		{
			// The facebook fields are emptied before SetConnect so the connection is rebuilt
			// without the facebook link.
			KakaoMyInfo.Instance.myInfo.facebook_id = string.Empty;
			KakaoMyInfo.Instance.myInfo.facebookNickname = string.Empty;
			KakaoMyInfo.Instance.myInfo.facebook_Friends = string.Empty;
			Managers.ConnectData.SetConnect(KakaoMyInfo.Instance.myInfo.facebook_id, KakaoMyInfo.Instance.myInfo.hub_id);
			
			Application.LoadLevel("MainTitle");
		}
	}
	
	
	protected override void CallBackResponseError(eKakaoActionType type, int errorCode, string response)
	{
		// On any error response the panel is hidden and a popup keyed by errorCode is shown, with
		// this object registered to receive its result.
		loadingPanel.SetActive(false);			
		
		if (Managers.Popup != null)
		{
			setPopUpDelegate(Managers.Popup);			
			Managers.Popup.ShowPopupKakaoErrorMessage(errorCode);
		}
		
	}
}
