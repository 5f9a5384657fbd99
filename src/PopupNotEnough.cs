/*
 * Not-enough popup for coin, jewel or box. The chosen SetDisplay method sets notEnoughType and the
 * matching localized text, and the purchase button raises the buy outcome for that same currency
 * to the bound receiver.
 */
using UnityEngine;

public class PopupNotEnough : PopupDelegate {
	public NotEnoughType notEnoughType;
	public UILabel contentsLabel;
	
	public enum NotEnoughType
	{
		Coin=0,
		Jewel,
		Box,
	};
	
	public void SetDisplay_Coin()
	{
		notEnoughType = NotEnoughType.Coin;
		
		// The key comes from the enum name; for example, Jewel gives PopupNotEnough.Jewel.
		string key = string.Format("PopupNotEnough.{0}", notEnoughType.ToString());
		
		// Format is called with no arguments, so the localized text must not contain unescaped
		// braces.
		contentsLabel.text = string.Format(Managers.Language.GetTextValue(key));
	}
	
	public void SetDisplay_Jewel()
	{
		notEnoughType = NotEnoughType.Jewel;
		
		string key = string.Format("PopupNotEnough.{0}", notEnoughType.ToString());
		
		contentsLabel.text = string.Format(Managers.Language.GetTextValue(key));
	}
	
	public void SetDisplay_Box()
	{
		notEnoughType = NotEnoughType.Box;
		
		string key = string.Format("PopupNotEnough.{0}", notEnoughType.ToString());
		
		contentsLabel.text = string.Format(Managers.Language.GetTextValue(key));
	}

	
	void OnClickPurchase()
	{
		if (Managers.Audio != null) 
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		// Dispatches on the type set by the last SetDisplay call. Without such a call the field
		// keeps its serialized value, which is Coin for a new component because Coin is the enum's
		// 0.
		if (notEnoughType == NotEnoughType.Coin)
		{
			if (onBuyCoinDelegate != null)
				onBuyCoinDelegate(this);
		}
		else if (notEnoughType == NotEnoughType.Jewel)
		{
			if (onBuyJewelDelegate != null)
				onBuyJewelDelegate(this);
		}
		else if (notEnoughType == NotEnoughType.Box)
		{
			if (onBuyBoxDelegate != null)
				onBuyBoxDelegate(this);
		}
	}
	
	void OnClickClose()
	{
		if (Managers.Audio != null) 
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		// Close raises nothing; only purchase notifies the bound receiver.
		gameObject.SetActive(false);
	}
}
