/*
 * Gift popup with two text variants, send (naming the recipient) and reject. OK raises the ok
 * outcome for whoever is bound, and close only hides the popup.
 */
using UnityEngine;

public class PopupGift : PopupDelegate
{
	public SendType sendType;
	public UILabel contentsLabel;
	
	public enum SendType
	{
		None=0,
		Send,
		Reject,
	};
	
	public void SetDisplay_Send(RankingListData _data)
	{
		sendType = SendType.Send;
		
		string key = string.Format("PopupGift.{0}", sendType.ToString());
		// The localized text supplies the format, and the nickname fills its {0}.
		contentsLabel.text = string.Format(Managers.Language.GetTextValue(key), _data.Nickname);
	}
	
	public void SetDisplay_Reject()
	{
		sendType = SendType.Reject;
		
		string key = string.Format("PopupGift.{0}", sendType.ToString());
		contentsLabel.text = string.Format(Managers.Language.GetTextValue(key));
	}
	
	void OnClickOK()
	{
		if (Managers.Audio != null) 
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		// sendType stays set from the last SetDisplay call, so the receiver can tell a send from a
		// reject.
		if (onOkDelegate != null)
			onOkDelegate(this);
	}
	
	void OnClickClose()
	{
		if (Managers.Audio != null) 
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		gameObject.SetActive(false);
	}
}
