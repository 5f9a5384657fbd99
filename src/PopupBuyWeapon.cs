/*
 * Sells one weapon for either coins or jewels and applies the purchase locally before the server
 * confirms it. setDisplay stores the price entry and shows only the button for its currency. A
 * purchase click checks the balance, deducts it, unlocks and equips the weapon, remembers the
 * previously equipped one and sends the change through Managers.ConnectData. The success callback
 * then reports completion. The error callback refunds the price, removes the weapon, restores the
 * old equipment and shows a network error.
 */
using UnityEngine;

public class PopupBuyWeapon : PopupDelegate
{
    public UIButton coinButton;             //코인으로 구매
    public UIButton jewelButton;            //보석으로 구매
    public UILabel coinLabel;
    public UILabel jewelLabel;
    public UILabel itemLabel;
    public UILabel localization_purchaseContents;

    /// <summary>
    /// Price entry set by setDisplay. The buttons, the callbacks and the rollback all read it, so
    /// it must be set before any click.
    /// </summary>
    GameBalanceDataManager.Price thisPrice;

    /// <summary>
    /// Weapon that was equipped before the purchase, kept so the error callback can put it back. It
    /// is -1 after setDisplay until a purchase runs.
    /// </summary>
    int historyNum = -1;            //이전 데이터 

    public GameBalanceDataManager.Price ThisPrice
    {
        get { return thisPrice; }
    }

    public void setDisplay(GameBalanceDataManager.Price _price)
    {
        historyNum = -1;
        thisPrice = _price;

        // Only one currency button is visible. Coin prices use "#,#" grouping, while jewel prices
        // print plainly.
        if (_price.IsCoin)
        {
            coinButton.gameObject.SetActive(true);
            // When Discount is set, DiscountPrice replaces the normal price in either currency.
            if (_price.Discount)
                coinLabel.text = _price.DiscountPrice.ToString("#,#");
            else
                coinLabel.text = _price.Coin.ToString("#,#");

            jewelButton.gameObject.SetActive(false);
        }
        else
        {
            coinButton.gameObject.SetActive(false);
            jewelButton.gameObject.SetActive(true);
            if (_price.Discount)
                jewelLabel.text = _price.DiscountPrice.ToString();
            else
                jewelLabel.text = _price.Jewel.ToString();
        }

        // The weapon name key is built from the index; for example, Index 3 reads
        // WeaponScene.WeaponName3.
        itemLabel.text = Managers.Language.GetTextValue("WeaponScene.WeaponName" + thisPrice.Index.ToString());
        localization_purchaseContents.text = Managers.Language.GetTextValue("PopUp.BuyWeaponContents");
    }

    void OnClickCoinPurchase()
    {
        if(Managers.Audio != null)
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        // A jewel price does nothing here except hide the popup.
        if (thisPrice.IsCoin)
        {
            // Checks whether the applicable price fits the balance. With Discount set,
            // DiscountPrice 800 and 1,000 coins, the check passes and 800 is deducted. Without
            // Discount, Coin is compared instead.
            if ((thisPrice.Discount && Managers.UserData.Coin >= thisPrice.DiscountPrice) || (Managers.UserData.Coin >= thisPrice.Coin && thisPrice.Discount == false)) 
            {
                if (thisPrice.Discount)
                    Managers.UserData.Coin -= thisPrice.DiscountPrice;
                else
                    Managers.UserData.Coin -= thisPrice.Coin; 
                
                Managers.UserData.SetOpenWeapon(thisPrice.Index);
                // Must be read before CurrentWeapon is overwritten; otherwise the rollback would
                // restore the new weapon.
                historyNum = Managers.UserData.CurrentWeapon;
                Managers.UserData.CurrentWeapon = thisPrice.Index;

                // Registers this popup for the server reply, so DataStreamManagerEventMethod or
                // the error method finishes the purchase.
                setConnectDelegate(Managers.ConnectData);
                Managers.ConnectData.setUserData(string.Format("PurchaseWeapon_{0}",thisPrice.Index.ToString()));
                Managers.ConnectData.SendLog("PurchaseWeapon", thisPrice.Index.ToString());
            }
            else
            {
                // Not enough currency: the shortage delegate and then the cancel delegate fire,
                // and no request is sent.
                if (onNotEnoughCoinDelegate != null)
                    onNotEnoughCoinDelegate();

                if (onCancelDelegate != null)
                    onCancelDelegate(this);
            }
        }

        // The popup hides straight away in every case. A later server callback relies on thisPrice
        // and historyNum, not on the popup being visible.
        gameObject.SetActive(false);
    }

    void OnClickJewelPurchase()
    {
        if(Managers.Audio != null)
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        // Mirror of the coin path for jewel prices; a coin price does nothing here except hide the
        // popup.
        if (thisPrice.IsCoin == false)
        {
            if ((thisPrice.Discount && Managers.UserData.Jewel >= thisPrice.DiscountPrice) || (Managers.UserData.Jewel >= thisPrice.Jewel && thisPrice.Discount == false)) 
            {
                if (thisPrice.Discount)
                    Managers.UserData.Jewel -= thisPrice.DiscountPrice;
                else
                    Managers.UserData.Jewel -= thisPrice.Jewel;;
                
                Managers.UserData.SetOpenWeapon(thisPrice.Index);
                historyNum = Managers.UserData.CurrentWeapon;
                Managers.UserData.CurrentWeapon = thisPrice.Index;

                setConnectDelegate(Managers.ConnectData);
                Managers.ConnectData.setUserData(string.Format("PurchaseWeapon_{0}",thisPrice.Index.ToString()));
                Managers.ConnectData.SendLog("PurchaseWeapon", thisPrice.Index.ToString());
            }
            else
            {
                if (onNotEnoughJewelDelegate != null)
                    onNotEnoughJewelDelegate();

                if (onCancelDelegate != null)
                    onCancelDelegate(this);
            }
        }

        gameObject.SetActive(false);
    }

    void OnClickClose()
    {
        if(Managers.Audio != null)
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// The server accepted the purchase: plays the purchase sound, reports completion for either
    /// currency and hides the popup.
    /// </summary>
    protected override void DataStreamManagerEventMethod(string sendMode, int state)
    {
        if(Managers.Audio != null)
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_PURCHASE);
        
        if (thisPrice.IsCoin)
        {
            if (onCompleteDelegate != null)
                onCompleteDelegate(this);
        }
        else
        {
            if (onCompleteDelegate != null)
                onCompleteDelegate(this);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The server rejected the purchase. This reverses each local step of the purchase click using
    /// the same currency and price: it refunds, deletes the weapon and re-equips historyNum, then
    /// shows the DataNetworkError message.
    /// </summary>
    protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)
    {
        if (thisPrice.IsCoin)  //코인일경우
        {
            if(thisPrice.Discount)
                Managers.UserData.Coin += thisPrice.DiscountPrice;
            else
                Managers.UserData.Coin += thisPrice.Coin;
            Managers.UserData.SetDeleteWeapon(thisPrice.Index);
            Managers.UserData.CurrentWeapon = historyNum;
        }
        else      //보석일경우
        {
            if(thisPrice.Discount)
                Managers.UserData.Jewel += thisPrice.DiscountPrice;
            else
                Managers.UserData.Jewel += thisPrice.Jewel;
            Managers.UserData.SetDeleteWeapon(thisPrice.Index);
            Managers.UserData.CurrentWeapon = historyNum;
        }
        Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
        gameObject.SetActive(false);
    }
}
