/*
 * Shared base for the popups and for the manager that drives them: it keeps one backing field per
 * popup outcome (cancel, buy, ok, not-enough, complete, refresh) and exposes each one as an event.
 * A popup raises its own fields when the user acts. setPopUpDelegate subscribes another
 * PopupDelegate's virtual handlers to those events, and the base buy handlers pass the call on to
 * that object's own subscribers, so outcomes can travel up a chain of PopupDelegate objects.
 * popupType tags each instance so handlers can tell popups apart.
 */
using UnityEngine;

public class PopupDelegate : KaKaoManagerDelegate
{
#region Delegate
	/// <summary>
	/// Most handlers receive the popup that raised the outcome; notEnoughDelegate and
	/// refreshDelegate take no arguments, so their handlers cannot tell which popup fired.
	/// </summary>
	public delegate void cancelDelegate(PopupDelegate obj);
	public delegate void buyDelegate(PopupDelegate obj);
	public delegate void okDelegate(PopupDelegate obj);
	public delegate void notEnoughDelegate();
	public delegate void completeDelegate(PopupDelegate obj);
	public delegate void refreshDelegate();
	
	/// <summary>
	/// These fields are protected so subclasses invoke them directly, after a null check, instead
	/// of going through the events.
	/// </summary>
	protected cancelDelegate onCancelDelegate;
	protected buyDelegate onBuyCoinDelegate;
	protected buyDelegate onBuyJewelDelegate;
	protected buyDelegate onBuyBoxDelegate;
	
	protected okDelegate onOkDelegate;

	protected notEnoughDelegate onNotEnoughCoinDelegate;
	protected notEnoughDelegate onNotEnoughJewelDelegate;
	protected notEnoughDelegate onNotEnoughBoxDelegate;
	
	protected completeDelegate onCompleteDelegate;
	
	protected refreshDelegate onRefreshDelegate;
	
	public event cancelDelegate OnCancelDelegate
	{
		add
		{
			// The field is cleared before adding, so the null check below always passes and each
			// subscription replaces the stored handler instead of joining it; every event in this
			// region follows the same pattern.
			onCancelDelegate = null;
			if (onCancelDelegate == null)
			{	
				onCancelDelegate += value;
			}
		}
		remove
		{
			// Removal uses ordinary delegate subtraction; removing a handler that is not the
			// stored one leaves the field unchanged.
			onCancelDelegate -= value;
		}
	}
	
	public event buyDelegate OnBuyCoinDelegate
	{
		add
		{
			onBuyCoinDelegate = null;
			if (onBuyCoinDelegate == null)
			{
				onBuyCoinDelegate += value;
			}
		}
		remove
		{
			onBuyCoinDelegate -= value;
		}
	}
	
	public event buyDelegate OnBuyJewelDelegate
	{
		add
		{
			onBuyJewelDelegate = null;
			if (onBuyJewelDelegate == null)
			{
				onBuyJewelDelegate += value;
			}
		}
		remove
		{
			onBuyJewelDelegate -= value;
		}
	}
	
	public event buyDelegate OnBuyBoxDelegate
	{
		add
		{
			onBuyBoxDelegate = null;
			if (onBuyBoxDelegate == null)
			{
				onBuyBoxDelegate += value;
			}
		}
		remove
		{
			onBuyBoxDelegate -= value;
		}
	}

	public event okDelegate OnOkDelegate
	{
		add
		{
			onOkDelegate = null;
			if (onOkDelegate == null)
			{
				onOkDelegate += value;
			}
		}
		remove
		{
			onOkDelegate -= value;
		}
	}
	
	public event notEnoughDelegate OnNotEnoughCoinDelegate
	{
		add
		{
			onNotEnoughCoinDelegate = null;
			if (onNotEnoughCoinDelegate == null)
			{
				onNotEnoughCoinDelegate += value;
			}
		}
		remove
		{
			onNotEnoughCoinDelegate -= value;
		}
	}
	
	public event notEnoughDelegate OnNotEnoughJewelDelegate
	{
		add
		{
			onNotEnoughJewelDelegate = null;
			if (onNotEnoughJewelDelegate == null)
			{
				onNotEnoughJewelDelegate += value;
			}
		}
		remove
		{
			onNotEnoughJewelDelegate -= value;
		}
	}
	
	public event notEnoughDelegate OnNotEnoughBoxDelegate
	{
		add
		{
			onNotEnoughBoxDelegate = null;
			if (onNotEnoughBoxDelegate == null)
			{
				onNotEnoughBoxDelegate += value;
			}
		}
		remove
		{
			onNotEnoughBoxDelegate -= value;
		}
	}
	
	public event completeDelegate OnCompleteDelegate
	{
		add
		{
			onCompleteDelegate = null;
			if (onCompleteDelegate == null)
			{
				onCompleteDelegate += value;
			}
		}
		remove
		{
			onCompleteDelegate -= value;
		}
	}
	
	public event refreshDelegate OnRefreshDelegate
	{
		add
		{
			onRefreshDelegate = null;
			if (onRefreshDelegate == null)
			{
				onRefreshDelegate += value;
			}
		}
		remove
		{
			onRefreshDelegate -= value;
		}
	}
#endregion
	
	/// <summary>
	/// Subscribes this object's virtual handlers to every event of pd. Each add replaces the stored
	/// handler, so calling this again for the same popup, as happens each time it is reopened,
	/// rebinds it instead of stacking duplicates, and the most recent caller becomes the only
	/// receiver.
	/// </summary>
	protected void setPopUpDelegate(PopupDelegate pd)
	{
		pd.OnCancelDelegate += new cancelDelegate(OnCancel);
		
		pd.OnBuyCoinDelegate += new buyDelegate(OnBuyCoin);
		pd.OnBuyJewelDelegate += new buyDelegate(OnBuyJewel);
		pd.OnBuyBoxDelegate += new buyDelegate(OnBuyBox);
		
		pd.OnOkDelegate += new okDelegate(OnOk);
		
		pd.OnNotEnoughCoinDelegate += new notEnoughDelegate(OnNotEnoughCoin);
		pd.OnNotEnoughJewelDelegate += new notEnoughDelegate(OnNotEnoughJewel);
		pd.OnNotEnoughBoxDelegate += new notEnoughDelegate(OnNotEnoughBox);
		
		pd.OnCompleteDelegate += new completeDelegate(OnComplete);
		pd.OnRefreshDelegate += new refreshDelegate(OnRefresh);
	}
	
	/// <summary>
	/// The cancel, ok, not-enough, complete and refresh handlers do nothing here; subclasses
	/// override them to react.
	/// </summary>
	protected virtual void OnCancel(PopupDelegate pd)
	{

	}
	
	/// <summary>
	/// Buy handlers forward the popup unchanged to this object's own buy subscribers, so a buy
	/// raised by a bound child popup reaches whoever subscribed to this object.
	/// </summary>
	protected virtual void OnBuyCoin(PopupDelegate pd)
	{
		if (onBuyCoinDelegate != null)
			onBuyCoinDelegate(pd);
	}
	
	protected virtual void OnBuyJewel(PopupDelegate pd)
	{
		if (onBuyJewelDelegate != null)
			onBuyJewelDelegate(pd);
	}
	
	protected virtual void OnBuyBox(PopupDelegate pd)
	{
		if (onBuyBoxDelegate != null)
			onBuyBoxDelegate(pd);
	}
	
	protected virtual void OnOk(PopupDelegate pd)
	{

	}
	
	protected virtual void OnNotEnoughCoin()
	{

	}
	
	protected virtual void OnNotEnoughJewel()
	{

	}
	
	protected virtual void OnNotEnoughBox()
	{

	}
	
	protected virtual void OnComplete(PopupDelegate obj)
	{

	}
	
	protected virtual void OnRefresh()
	{

	}
	
	/// <summary>
	/// None is 0 and the rest number upward in declaration order, so inserting a member shifts
	/// every later value, including values already stored in serialized popupType fields.
	/// </summary>
	public enum type
	{
		None=0,
		BuyCharacter,
		BuyWeapon,
		NotEnough,
		RejectGift,
		Notice,
		LimitGuest,
		Gift,
		UpgradeCharacter,
		UpgradeWeapon,
		ShopUI,
		CharacterUI,
		WeaponUI,
		SommonUI,
		RankingShopItemUI,
		BuyInfo,
		KakaoErrorMessage,
		PopupReward,
		BoxOpen,
		InviteUI,
		OptionUI,
		ReceiveUI,
		CommonOK,
		CommonOkCanel,
		NoticeFull,
		OptionFacebookUI,
		OptionHubUI,
		PickUI,
		ReceiveMessage,
		MaxWeaponUI,
	};
	/// <summary>
	/// Still serialized but hidden in the Inspector; PopupManager's handlers read it through
	/// PopupType to pick special cases.
	/// </summary>
	[HideInInspector]
	public type popupType;
	public type PopupType { get { return popupType; } }
}
