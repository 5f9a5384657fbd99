/*
 * Shows a confirmation for buying coins, jewels or boxes, then hands the choice back through the
 * inherited complete delegate. A caller first runs one of the SetDisplay_ methods. That method
 * stores the amounts through the string-backed properties, records buyType and fills both labels.
 * The purchase click then passes this popup to onCompleteDelegate, where the listener reads
 * buyType, Item, Price, Index and Bonus. The popup never applies a purchase itself, and closing it
 * only hides it.
 */
using UnityEngine;

public class PopupBuyInfo : PopupDelegate 
{
    public UILabel contentsLabel;
    public UILabel subLabel;


    /// <summary>
    /// Each of these four properties keeps its int in a string field. The setter stores
    /// LoadingWindows.NextE(value, Constants.DefalutAppName) and the getter turns it back with
    /// NextDint and the same second argument, so both sides must keep using that pair. Set a
    /// property before reading it.
    /// </summary>
    public int Item
    {
        set
        {
            item = LoadingWindows.NextE(value, Constants.DefalutAppName);
        }
        get
        {
            return this.item.NextDint(Constants.DefalutAppName);
        }
    }

    public int Price
    {
        set
        {
            price = LoadingWindows.NextE(value, Constants.DefalutAppName);
        }
        get
        {
            return this.price.NextDint(Constants.DefalutAppName);
        }
    }

    public int Index
    {
        set
        {
            index = LoadingWindows.NextE(value, Constants.DefalutAppName);
        }
        get
        {
            return this.index.NextDint(Constants.DefalutAppName);
        }
    }

    public int Bonus
    {
        set
        {
            bonus = LoadingWindows.NextE(value, Constants.DefalutAppName);
        }
        get
        {
            return this.bonus.NextDint(Constants.DefalutAppName);
        }
    }

    /// <summary>
    /// Backing strings for the properties above. Write them only through the setters, because the
    /// getters expect NextE output.
    /// </summary>
    private string item = string.Empty;
    private string price = string.Empty;
    private string index = string.Empty;
    private string bonus = string.Empty;

    public enum BuyType
    {
        Coin,
        Jewel,
        Box,               //가챠
    }

    public BuyType buyType;


    /// <summary>
    /// Coin purchase. The contents line shows the amount, the coin word and the confirm text; the
    /// sub line shows the cost in jewels. "#,#" groups thousands, so 12000 prints as 12,000 and 0
    /// prints as an empty string.
    /// </summary>
    public void SetDisplay_Coin(int _item, int _price, int _index)
    {
        Item = _item;
        Price = _price;
        Index = _index;
       
        buyType = BuyType.Coin;

        string contentsString = Item.ToString("#,#") + " " + Managers.Language.GetTextValue("Game.Coin") + Managers.Language.GetTextValue("BuyInfo.buyConfirmCoin");
        string subString = Managers.Language.GetTextValue("BuyInfo.buyConfirmPrice") + " : " + Price.ToString("#,#") + " " + Managers.Language.GetTextValue("Game.Jewel");

        contentsLabel.text = contentsString;
        subLabel.text = subString;
    }

    /// <summary>
    /// Jewel purchase with a bonus amount. Bonus is stored but not displayed, and the sub line is a
    /// fixed text without the price.
    /// </summary>
    public void SetDisplay_Jewel(int _item, int _bonus, int _price, int _index)
    {
        Item = _item;
        Price = _price;
        Index = _index;
        Bonus = _bonus;

        buyType = BuyType.Jewel;

        string contentsString = Item.ToString("#,#") + " " + Managers.Language.GetTextValue("Game.Jewel") + Managers.Language.GetTextValue("BuyInfo.buyConfirmCoin");
        string subString = Managers.Language.GetTextValue("BuyInfo.buyConfirmSubJewel");


        contentsLabel.text = contentsString;
        subLabel.text = subString;
    }

    /// <summary>
    /// Shows the same text as the four-argument overload, but Bonus keeps whatever an earlier call
    /// stored.
    /// </summary>
    public void SetDisplay_Jewel(int _item, int _price, int _index)
    {
        Item = _item;
        Price = _price;
        Index = _index;

        buyType = BuyType.Jewel;

        string contentsString = Item.ToString("#,#") + " " + Managers.Language.GetTextValue("Game.Jewel") + Managers.Language.GetTextValue("BuyInfo.buyConfirmCoin");
        string subString = Managers.Language.GetTextValue("BuyInfo.buyConfirmSubJewel");


        contentsLabel.text = contentsString;
        subLabel.text = subString;
    }

    /// <summary>
    /// Box purchase, laid out like the coin display but with the box word and the box confirm text.
    /// The cost is again shown in jewels.
    /// </summary>
    public void SetDisplay_Box(int _item, int _price, int _index)
    {
        Item = _item;
        Price = _price;
        Index = _index;

        buyType = BuyType.Box;

        string contentsString = Item.ToString("#,#") + " " + Managers.Language.GetTextValue("Game.Box") + Managers.Language.GetTextValue("BuyInfo.buyConfirmBox");
        string subString = Managers.Language.GetTextValue("BuyInfo.buyConfirmPrice") + " : " + Price.ToString("#,#") + " " + Managers.Language.GetTextValue("Game.Jewel");


        contentsLabel.text = contentsString;
        subLabel.text = subString;
    }

    /// <summary>
    /// Every buy type takes the same path: the complete delegate receives this popup and decides
    /// from buyType what to grant. The popup is not hidden here.
    /// </summary>
    void OnClickPurchase()
    {
        if(Managers.Audio != null)
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);

        switch(buyType)
        {
            case BuyType.Coin:
                if (onCompleteDelegate != null)
                    onCompleteDelegate(this);
                break;
            case BuyType.Jewel:
                if (onCompleteDelegate != null)
                    onCompleteDelegate(this);
                break;
            case BuyType.Box:
                if (onCompleteDelegate != null)
                    onCompleteDelegate(this);
                break;
        }
    }

    /// <summary>
    /// Hides the popup without calling any delegate, so the listener is never told about a cancel.
    /// </summary>
    void OnClickClose()
    {
        if(Managers.Audio != null)
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);

        gameObject.SetActive(false);
    }
}
