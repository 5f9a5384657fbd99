/*
 * Error popup keyed by an error code. SetDisplay fetches a message and an action type from balance
 * data, shows the text, and points both OK buttons at close, return-to-title or retry. Retry
 * raises the complete outcome so the bound receiver can repeat the failed step.
 */
using UnityEngine;

public class PopupKakaoErrorMessage : PopupDelegate {
	public UIButton okButton;
	public UIButton closeButton;
	
	public UIButton okButton_x;
	public UIButton closeButton_x;
	
	public UILabel contentsLabel;
	
	public void SetDisplay(int errorCode)
	{
		GameBalanceDataManager.KakaoErrorMessageData errorData = Managers.Balance.GetKakaoErrorMessage(errorCode);
		
		UIButtonMessage uiBM = okButton.GetComponent<UIButtonMessage>();
		UIButtonMessage uiBM_x = okButton_x.GetComponent<UIButtonMessage>();
		
		// When no initialized data exists for the code, the label becomes the network-error text
		// followed by the code; for example, code 500 gives that text plus " ( 500 )".
		if (errorData.IsInitailize == false)
		{
			// 해당 Code가 Data에 없을경우 강제로 뿌려주고 Scene이쳔
			contentsLabel.text = string.Format("{0} ( {1} )", Managers.Language.GetTextValue("PopupCommonOk.DataNetworkError"), errorCode.ToString());
			
			uiBM = okButton.GetComponent<UIButtonMessage>();
			uiBM.functionName = "OnClickChangeScene";
			
			uiBM_x = okButton_x.GetComponent<UIButtonMessage>();
			uiBM_x.functionName = "OnClickChangeScene";
			return;
		}

		contentsLabel.text = errorData.ErrorMessage;
		
		// UIButtonMessage sends functionName as a message when its button is triggered. Any
		// MoveType other than 0 or 1, including negatives, falls through to retry.
		if (errorData.MoveType == 0)
		{
			// 끄기
			uiBM.functionName = "OnClickClose";
			uiBM_x.functionName = "OnClickClose";
		}
		else if (errorData.MoveType == 1)
		{
			// Title Scene으로 이동
			uiBM.functionName = "OnClickChangeScene";
			uiBM_x.functionName = "OnClickChangeScene";
		}
		else
		{
			// 다시시도하기
			uiBM.functionName = "OnClickRetry";	
			uiBM_x.functionName = "OnClickRetry";
		}
	}
	
	void OnClickRetry()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		// Goes to the bound receiver's complete handler, and the popup stays open.
		if (onCompleteDelegate != null)
			onCompleteDelegate(this);
	}
	
	void OnClickClose()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		gameObject.SetActive(false);
	}
	
	void OnClickChangeScene()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		gameObject.SetActive(false);
		
		Application.LoadLevel("MainTitle");
	}
}
