/*
 * Popup for buying a character with coins or jewels. setDisplay shows only the button for the
 * price's currency, plus the name taken from a '|'-separated list at the character index. A
 * purchase deducts the currency, unlocks the character and selects it locally, then sends the
 * server update. The PopupDelegate callbacks then either report completion or, on error, refund,
 * re-lock and restore the previous character saved in historyNum. When funds are too low, the
 * not-enough and cancel delegates run instead.
 */
using UnityEngine;

public class PopupBuyCharacter : PopupDelegate {
	
	public UIButton coinButton;
	public UIButton jewelButton;
	
	public UILabel coinLabel;
	public UILabel jewelLabel;
	
	public UILabel itemLabel;
	public UILabel localization_purchaseContents;
	
	GameBalanceDataManager.Price thisPrice;

	public GameBalanceDataManager.Price ThisPrice {
		get { return thisPrice; }
	}

	/// <summary>
	/// Holds the previous CurrentCharacter, saved just before switching so the error callback can
	/// restore it; reset to -1 by each setDisplay.
	/// </summary>
	int historyNum = -1;
	
	public void setDisplay(GameBalanceDataManager.Price _price) {
		historyNum = -1;
		thisPrice = _price;
		if(_price.IsCoin) {
			coinButton.gameObject.SetActive(true);
			if(_price.Discount) {
				// "#,#" adds group separators, so 12500 shows as 12,500, and a value of 0 yields
				// an empty string.
				coinLabel.text		= _price.DiscountPrice.ToString("#,#");
			}else {
				coinLabel.text		= _price.Coin.ToString("#,#");				
			}
			jewelButton.gameObject.SetActive(false);
		}else {
			coinButton.gameObject.SetActive(false);
			jewelButton.gameObject.SetActive(true);
			if(_price.Discount) {
				jewelLabel.text			= _price.DiscountPrice.ToString("#,#");
			}else {
				jewelLabel.text			= _price.Jewel.ToString();			
			}
		}
		
		string[] temp = Managers.Language.GetTextValue("CharacterUI.characterNameList").Split('|');
		
		// The name list must have an entry at _price.Index; the same index chooses which character
		// a purchase unlocks.
		itemLabel.text 			= temp[_price.Index];
		localization_purchaseContents.text				= Managers.Language.GetTextValue("PopUp.BuyCharacterContents");
	}
	
	void OnClickCoinPurchase() {
		if(Managers.Audio != null) {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		// Acts only for coin prices, so on a jewel-priced popup this button does nothing; the
		// discounted price is used whenever Discount is set.
		if(thisPrice.IsCoin) {
			if((thisPrice.Discount && Managers.UserData.Coin >= thisPrice.DiscountPrice)
				||	(!thisPrice.Discount && Managers.UserData.Coin >= thisPrice.Coin)) {
				
				if(thisPrice.Discount) {
					Managers.UserData.Coin -= thisPrice.DiscountPrice;
				}else {
					Managers.UserData.Coin -= thisPrice.Coin;
				}
				
				// Unlocking and selecting happen before the server call, so the error callback has
				// to undo exactly these steps.
				Managers.UserData.SetOpenCharacter(thisPrice.Index);

				historyNum = Managers.UserData.CurrentCharacter;
				Managers.UserData.CurrentCharacter = thisPrice.Index;
				
				setConnectDelegate(Managers.ConnectData);
				// The request name carries the index; for example, index 3 sends
				// "PurchaseCharacter_3".
				Managers.ConnectData.setUserData(string.Format("PurchaseCharacter_{0}", thisPrice.Index.ToString()));
				Managers.ConnectData.SendLog("PurchaseCharacter", thisPrice.Index.ToString());
			}else {
				if(onNotEnoughCoinDelegate != null) {
					onNotEnoughCoinDelegate();
				}
				if(onCancelDelegate != null) {
					onCancelDelegate(this);
				}	
			}
		}
	}
	
	void OnClickJewelPurchase() {
		if(Managers.Audio != null) {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		if(!thisPrice.IsCoin) {
			if((thisPrice.Discount && Managers.UserData.Jewel >= thisPrice.DiscountPrice)
				||	(!thisPrice.Discount && Managers.UserData.Jewel >= thisPrice.Jewel)) {
				
				if(thisPrice.Discount) {
					Managers.UserData.Jewel -= thisPrice.DiscountPrice;
				}else {
					Managers.UserData.Jewel -= thisPrice.Jewel;	
				}
				
				Managers.UserData.SetOpenCharacter(thisPrice.Index);
				
				historyNum = Managers.UserData.CurrentCharacter;
				Managers.UserData.CurrentCharacter = thisPrice.Index;
				
				setConnectDelegate(Managers.ConnectData);
				Managers.ConnectData.setUserData(string.Format("PurchaseCharacter_{0}", thisPrice.Index.ToString()));
				Managers.ConnectData.SendLog("PurchaseCharacter", thisPrice.Index.ToString());
			}else {
				if(onNotEnoughJewelDelegate != null) {
					onNotEnoughJewelDelegate();
				}
				if(onCancelDelegate != null) {
					onCancelDelegate(this);
				}	
			}
		}
	}
	
	void OnClickClose() {
		if(Managers.Audio != null) {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		gameObject.SetActive(false);
	}
	
	void Awak() {
	}
	
	void Start () {
	}
	
	void Update () {
	}
	
	protected override void DataStreamManagerEventMethod(string sendMode, int state) {
		if(Managers.Audio != null) {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_PURCHASE);
		}
		// Both currencies call the same completion delegate, and the popup hides afterwards.
		if(thisPrice.IsCoin) {
			if(onCompleteDelegate != null) {
				onCompleteDelegate(this);
			}
			
		}else {
			if(onCompleteDelegate != null) {
				onCompleteDelegate(this);
			}
		}

		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The rollback mirrors the purchase: it refunds the amount charged (discounted or not),
	/// removes the character and restores historyNum.
	/// </summary>
	protected override void DataStreamManagerErrorEventMethod(string sendMode, int state) {
		if(thisPrice.IsCoin) {
			if(thisPrice.Discount) {
				Managers.UserData.Coin += thisPrice.DiscountPrice;
			}else {
				Managers.UserData.Coin += thisPrice.Coin;
			}
			
			Managers.UserData.SetDeleteCharacter(thisPrice.Index);
			
			Managers.UserData.CurrentCharacter = historyNum;
		}else {
			if(thisPrice.Discount) {
				Managers.UserData.Jewel += thisPrice.DiscountPrice;
			}else {
				Managers.UserData.Jewel += thisPrice.Jewel;				
			}
			
			Managers.UserData.SetDeleteCharacter(thisPrice.Index);
			
			Managers.UserData.CurrentCharacter = historyNum;
		}
	
		Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
		
		gameObject.SetActive(false);
	}
}
