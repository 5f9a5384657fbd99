/*
 * Offers a paid revive: shows the jewel balance and the price for the given revive count, and
 * disables the yes button when the balance is short. A countdown closes the popup on its own. Both
 * buttons stop the countdown and hand the decision to the ok or cancel callback.
 */
using UnityEngine;
using System.Collections;

//----------------------------------------------------------------------------------
// 팝업 : Revive
//----------------------------------------------------------------------------------
public class PopupRevive : PopupDelegate
{
	public UILabel countdownLabel;
	public UILabel myJewelLabel;
	public UIButton yesButton;
	public GameObject notEnoughSet;
	
	public UILabel localization_contentsLabel;
	public UILabel localization_notEnoughJewelLabel;
	
	public UISprite jewelSprite;
	
	private bool isOk;
	
	/// <summary>
	/// reviveCount indexes RevivePriceJewelList and must be within its range.
	/// </summary>
	public void SetDisplay( int reviveCount )
	{	
		// The "#,#" format turns 0 into an empty string, so zero is printed plainly; other values
		// get digit grouping, e.g. 12345 becomes "12,345".
		if (Managers.UserData.Jewel == 0) 		
		{		
			myJewelLabel.text = string.Format ( Managers.Language.GetTextValue("Popup.ReviveOwnedJewel") , Managers.UserData.Jewel.ToString() );
		}
		else 
		{
			myJewelLabel.text = string.Format ( Managers.Language.GetTextValue("Popup.ReviveOwnedJewel") , Managers.UserData.Jewel.ToString("#,#") );
		}
		
		localization_contentsLabel.text = string.Format ( Managers.Language.GetTextValue("Popup.ReviveContent") , Managers.Balance.GameManagerInfo.RevivePriceJewelList[reviveCount].ToString() );
		localization_notEnoughJewelLabel.text = string.Format ( Managers.Language.GetTextValue("Popup.ReviveNotEnoughJewel") );
		
		if( Managers.Language.GetSystemLanguage().Equals("ko") )
		{
			jewelSprite.gameObject.SetActive(true);
		}
		else
		{
			jewelSprite.gameObject.SetActive(false);
		}

		if (Managers.UserData.Jewel < Managers.Balance.GameManagerInfo.RevivePriceJewelList[reviveCount] ) 
		{
			yesButton.isEnabled = false;
			notEnoughSet.SetActive (true);
		}
		else 
		{
			yesButton.isEnabled = true;
			notEnoughSet.SetActive(false);
		}
		
		// Started by name so that StopCoroutine("CountDown") in the click handlers can stop it.
		StartCoroutine ("CountDown", Managers.Balance.GameManagerInfo.ReviveCountdown);
	}
	
	
	IEnumerator CountDown(int startTime)
	{
		// Starts one above the countdown, e.g. 5 gives 6.0, which shows 6. Each frame subtracts
		// the smoothed delta, and truncation shows 0 during the final second.
		float time = startTime + 1;
		countdownLabel.text = ((int)time).ToString();
		yield return null;
		
		while (time > 0.0f)
		{
			time -= Time.smoothDeltaTime;
			yield return null;
			countdownLabel.text = ((int)time).ToString ();
		}
		
		// Timing out counts as declining, so the cancel callback runs.
		OnClickClose();
	}
	
	
	//----------------------------------------------------------------------------------
	// Click Event Handler
	//----------------------------------------------------------------------------------
	void OnClickOK()
	{
		isOk = true;
		
		StopCoroutine ("CountDown");
		
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		
		if (onOkDelegate != null)
		{
			onOkDelegate(this);	
		}
	}
	
	void OnClickClose()
	{
		StopCoroutine ("CountDown");
		
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		
		if (onCancelDelegate != null)
		{
			onCancelDelegate(this);
		}
	}	
}
