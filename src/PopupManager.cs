/*
 * Central popup controller that persists across scene loads and holds one instance of each popup.
 * Each Show method activates a popup, binds that popup's outcomes to this manager with
 * setPopUpDelegate, then fills its display; Hide methods only deactivate. The overridden handlers
 * pass outcomes on to this manager's own subscribers, so callers listen on the manager rather than
 * on individual popups, and because each event keeps a single handler the latest subscriber wins.
 * Cancel and complete also close or chain popups before forwarding.
 */
using UnityEngine;

public class PopupManager : PopupDelegate
{
	public PopupBuyCharacter popupBuyCharacter;
	public PopupBuyWeapon popupBuyWeapon;
	
	public PopupCharacterUpgrade popupCharacterUpgrade;
	public PopupWeaponUpgrade popupWeaponUpgrade;
	public PopupWeaponMaxUpgrade popupWeaponMaxUpgrade;
	public PopupBoxOpen popupBoxOpen;
	
	public PopupNotEnough popupNotEnough;
	public PopupBuyInfo popupBuyInfo;
	
	public PopupKakaoErrorMessage popupKakaoErrorMessage;
	
	public PopupNoticeImage popupNotice;
	public PopupNoticeFullImage popupFullNotice;
	public PopupReward popupReward;
	public PopupBanner popupBanner;
	public PopupGift popupGift;
	
	public PopupCommonOk popupCommonOk;
	public PopupCommonOkCancel popupCommonOkCancel;
	/// <summary>
	/// A separate ok-cancel instance used only for the quit prompt, so its binding and display are
	/// independent of the general ok-cancel popup.
	/// </summary>
	public PopupCommonOkCancel popupCommonOkCancel_Quit;
	public PopupRevive popupRevive;
	public PopupReceiveMessage popupReceiveMessage;
	
	/// <summary>
	/// A plain GameObject toggled by ShowLoading; it is never bound, so it raises no outcomes.
	/// </summary>
	public GameObject popupLoading;
	
	private GameObject target;
	public GameObject Target { 
		get { return target; } 
		set { target = value; }
	}
	
	private RankingManager rankingManager;
	
	/// <summary>
	/// A cancel from the weapon upgrade popup also hides popupWeaponUpgrade explicitly. In every
	/// case subscribers are notified first and the popup that cancelled is deactivated last.
	/// </summary>
	protected override void OnCancel (PopupDelegate pd)
	{
		if (pd.PopupType == type.UpgradeWeapon)
		{
			popupWeaponUpgrade.gameObject.SetActive (false);
		}
		
		if (onCancelDelegate != null)
			onCancelDelegate(pd);
		
		pd.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// These overrides only relay to the manager's subscribers; nothing here checks or spends
	/// currency.
	/// </summary>
	protected override void OnBuyCoin(PopupDelegate pd)
	{
		if (onBuyCoinDelegate != null)
			onBuyCoinDelegate(pd);
	}
	
	protected override void OnBuyJewel(PopupDelegate pd)
	{
		if (onBuyJewelDelegate != null)
			onBuyJewelDelegate(pd);
	}
	
	protected override void OnBuyBox(PopupDelegate pd)
	{
		if (onBuyBoxDelegate != null)
			onBuyBoxDelegate(pd);
	}

	protected override void OnOk(PopupDelegate pd)
	{
		if (onOkDelegate != null)
			onOkDelegate(pd);
	}
	
	/// <summary>
	/// Not-enough outcomes carry no popup, so subscribers learn only which currency ran short.
	/// </summary>
	protected override void OnNotEnoughCoin()
	{
		if (onNotEnoughCoinDelegate != null)
			onNotEnoughCoinDelegate();
	}
	
	protected override void OnNotEnoughJewel ()
	{
		if (onNotEnoughJewelDelegate != null)
			onNotEnoughJewelDelegate();
	}
	
	protected override void OnNotEnoughBox ()
	{
		if (onNotEnoughBoxDelegate != null)
			onNotEnoughBoxDelegate();
	}
	
	/// <summary>
	/// Completion does popup-specific follow-up first, then always forwards to the complete
	/// subscribers.
	/// </summary>
	protected override void OnComplete(PopupDelegate pd)
	{
		if (pd.PopupType == type.UpgradeWeapon)
		{
			// A finished weapon upgrade closes its popup and opens the max-level popup for the
			// weapon Type read from the PopupWeaponUpgrade component on pd.
			popupWeaponUpgrade.gameObject.SetActive (false);
			
			ShowPopupWeaponMaxLevel(pd.GetComponent<PopupWeaponUpgrade>().WeaponUpgradeData.Type);
		}
		else if (pd.PopupType == type.PopupReward)
		{
			pd.gameObject.SetActive(false);
			PopupReward popupReward = pd.GetComponent<PopupReward>();
			
			// Daily and Special rewards handle a pending special reward the same way: clear
			// SpecialReward_flag, then show the first special message. The flag is cleared before
			// showing, so when that special popup completes the flag is already false and no
			// further popup follows. Trace: daily completes with the flag true, the flag is set
			// false, and the special popup is shown; the special popup completes, the flag is
			// false, and the chain ends.
			if (popupReward.rewardType == PopupReward.RewardType.Daily)
			{
				if (Managers.UserData.UserInfor.SpecialReward_flag)
				{
					// UserInfor is read into a local, changed, and assigned back, so the cleared
					// flag goes through the UserInfor setter.
					UserDataManager.UserInfo userInfor = Managers.UserData.UserInfor;
					userInfor.SpecialReward_flag = false;
					Managers.UserData.UserInfor = userInfor;
					
					// Reads entry 0 of SpecialRewardMessageList, so a set flag expects at least
					// one message.
					ShowPopupNotice_Special(Managers.UserData.UserInfor.SpecialRewardMessageList[0]);
				}
			}
			else if (popupReward.rewardType == PopupReward.RewardType.Special)
			{
				if (Managers.UserData.UserInfor.SpecialReward_flag)
				{
					UserDataManager.UserInfo userInfor = Managers.UserData.UserInfor;
					userInfor.SpecialReward_flag = false;
					Managers.UserData.UserInfor = userInfor;
					
					ShowPopupNotice_Special(Managers.UserData.UserInfor.SpecialRewardMessageList[0]);
				}
			}
		}
		
		if (onCompleteDelegate != null)
		{
			onCompleteDelegate(pd);
		}
	}
	
	protected override void OnRefresh()
	{
		if (onRefreshDelegate != null)
			onRefreshDelegate();
	}
	
	/// <summary>
	/// Here the popup is activated before binding, while several later Show methods bind first; in
	/// all of them binding comes before the display call.
	/// </summary>
	public void ShowPopupBuyCharacter(GameBalanceDataManager.Price _price)
	{
		popupBuyCharacter.gameObject.SetActive(true);
		
		setPopUpDelegate(popupBuyCharacter);
		
		popupBuyCharacter.setDisplay(_price);
	}
	
	public void ShowPopupBuyWeapon(GameBalanceDataManager.Price _price)
	{
		popupBuyWeapon.gameObject.SetActive(true);
		
		setPopUpDelegate(popupBuyWeapon);
		
		popupBuyWeapon.setDisplay(_price);
	}
	
	/// <summary>
	/// All four buy-info variants share popupBuyInfo, so the last Show call decides its content;
	/// index is passed straight through to the popup.
	/// </summary>
	public void ShowPopupBuyInfoCoin(int item, int price, int index)
	{
		popupBuyInfo.gameObject.SetActive(true);
		
		setPopUpDelegate(popupBuyInfo);
	
		popupBuyInfo.SetDisplay_Coin(item, price, index);
	}

	
	public void ShowPopupBuyInfoJewel(int item, int price, int index)
	{
		popupBuyInfo.gameObject.SetActive(true);
		
		setPopUpDelegate(popupBuyInfo);
	
		popupBuyInfo.SetDisplay_Jewel(item, price, index);
	}
	
	public void ShowPopupBuyInfoJewel(int item, int bonus, int price, int index)
	{
		popupBuyInfo.gameObject.SetActive(true);
		
		setPopUpDelegate(popupBuyInfo);
	
		popupBuyInfo.SetDisplay_Jewel(item, bonus, price, index);
	}
	
	public void ShowPopupBuyInfoBox(int item, int price, int index)
	{
		popupBuyInfo.gameObject.SetActive(true);
		
		setPopUpDelegate(popupBuyInfo);
	
		popupBuyInfo.SetDisplay_Box(item, price, index);
	}
	
	public void ShowPopupCharacterUpgrade(int _characterNum)
	{
		popupCharacterUpgrade.gameObject.SetActive(true);
		
		setPopUpDelegate(popupCharacterUpgrade);
	
		popupCharacterUpgrade.setInitDisplay(_characterNum);
	}
	
	public void ShowPopupWeaponUpgrade(int _weaponNum)
	{
		popupWeaponUpgrade.gameObject.SetActive(true);
		
		setPopUpDelegate(popupWeaponUpgrade);
	
		popupWeaponUpgrade.SetDisplay(_weaponNum);
	}
	
	/// <summary>
	/// Also reached from OnComplete after a weapon upgrade finishes.
	/// </summary>
	public void ShowPopupWeaponMaxLevel(int _weaponNum)
	{
		popupWeaponMaxUpgrade.gameObject.SetActive(true);
		
		setPopUpDelegate(popupWeaponMaxUpgrade);
	
		popupWeaponMaxUpgrade.SetDisplay(_weaponNum);
	}
	
	/// <summary>
	/// Reuses the max-upgrade popup with special-weapon content; showing either variant replaces
	/// the other's display.
	/// </summary>
	public void ShowPopupWeaponSpecial()
	{
		popupWeaponMaxUpgrade.gameObject.SetActive(true);
		
		setPopUpDelegate(popupWeaponMaxUpgrade);
	
		popupWeaponMaxUpgrade.SetDisplay_SpecialWeapon();
	}
	
	public void ShowPopupNotEnoughCoin()
	{
		setPopUpDelegate(popupNotEnough);
		
		popupNotEnough.gameObject.SetActive(true);
		popupNotEnough.SetDisplay_Coin();
	}
	
	public void ShowPopupNotEnoughJewel()
	{
		setPopUpDelegate(popupNotEnough);

		popupNotEnough.gameObject.SetActive(true);
		popupNotEnough.SetDisplay_Jewel();
	}
	
	public void ShowPopupNotEnoughBox()
	{
		setPopUpDelegate(popupNotEnough);

		popupNotEnough.gameObject.SetActive(true);
		popupNotEnough.SetDisplay_Box();
	}
	
	public void ShowPopupBoxOpen()
	{
		setPopUpDelegate(popupBoxOpen);

		popupBoxOpen.gameObject.SetActive(true);
		popupBoxOpen.SetDisplay();		
	}
	
	/// <summary>
	/// Hides without unbinding; the binding stays until the next Show replaces it.
	/// </summary>
	public void HidePopupBoxOpen()
	{
		popupBoxOpen.gameObject.SetActive(false);
	}
	
	public void ShowPopupKakaoErrorMessage(int errorCode)
	{
		setPopUpDelegate(popupKakaoErrorMessage);
		
		popupKakaoErrorMessage.gameObject.SetActive(true);
		popupKakaoErrorMessage.SetDisplay(errorCode);
	}
	
	public void ShowPopupNotice()
	{
		setPopUpDelegate(popupNotice);
		
		popupNotice.gameObject.SetActive(true);
		popupNotice.SetDisplay_Notice();
	}

	public void ShowPopupFullNotice()
	{
		setPopUpDelegate(popupFullNotice);
		
		popupFullNotice.gameObject.SetActive(true);
		popupFullNotice.SetDisplay_Notice();
	}
	
	/// <summary>
	/// Reuses the full-notice popup to show its cross content.
	/// </summary>
	public void ShowPopupCross()
	{
		
		setPopUpDelegate(popupFullNotice);
		popupFullNotice.gameObject.SetActive(true);
		popupFullNotice.SetDisplay_Cross();
	}
	
	public void ShowPopupEventNotice()
	{
		setPopUpDelegate(popupNotice);
		
		popupNotice.gameObject.SetActive(true);
		popupNotice.SetDisplay_EventNotice();
	}
	
	public void ShowPopupNotice_Daily(string msg)
	{
		setPopUpDelegate(popupReward);
		
		popupReward.gameObject.SetActive(true);
		popupReward.SetDisplay_Daily(msg);
	}
	
	/// <summary>
	/// Uses the same popupReward instance as the daily variant; OnComplete calls this to chain a
	/// pending special reward.
	/// </summary>
	public void ShowPopupNotice_Special(string msg)
	{
		setPopUpDelegate(popupReward);
		
		popupReward.gameObject.SetActive(true);
		popupReward.SetDisplay_Special(msg);
	}
	
	public void ShowPopupBanner()
	{
		setPopUpDelegate(popupBanner);
		
		popupBanner.gameObject.SetActive(true);
		popupBanner.SetDisplay();
	}
	
	public void HidePopupBanner()
	{
		popupBanner.gameObject.SetActive(false);
	}

	/// <summary>
	/// Takes the visibility directly: true shows the loading object and false hides it.
	/// </summary>
	public void ShowLoading(bool _active)
	{
		popupLoading.gameObject.SetActive (_active);
	}

	public void ShowPopupGift_Send(RankingListData _data)
	{
		setPopUpDelegate(popupGift);
		
		popupGift.gameObject.SetActive(true);
		popupGift.SetDisplay_Send(_data);
	}

	public void ShowPopupGift_Reject()
	{
		setPopUpDelegate(popupGift);
		
		popupGift.gameObject.SetActive(true);
		popupGift.SetDisplay_Reject();
	}

	/// <summary>
	/// The invite, boast, logout, sign-out, intro, tutorial and typed variants all share
	/// popupCommonOkCancel, so only one can be on screen and all their outcomes arrive through the
	/// same manager handlers.
	/// </summary>
	public void ShowPopupCommonOkCancel_Invite(InviteListData _data)
	{
		setPopUpDelegate(popupCommonOkCancel);
		
		popupCommonOkCancel.gameObject.SetActive(true);
		popupCommonOkCancel.SetDisplay_Invite(_data);
	}
	
	public void ShowPopupCommonOkCancel_Boast(BoastChangeManager _data)
	{
		setPopUpDelegate(popupCommonOkCancel);
		
		popupCommonOkCancel.gameObject.SetActive(true);
		popupCommonOkCancel.SetDisplay_Boast(_data);
	}
	
	public void ShowPopupCommonOkCancel_LogoutFacebook()
	{
		setPopUpDelegate(popupCommonOkCancel);
		
		popupCommonOkCancel.gameObject.SetActive(true);
		popupCommonOkCancel.SetDisplay_LogoutFacebook();
	}
	
	public void ShowPopupCommonOkCancel_LogoutHub()
	{
		setPopUpDelegate(popupCommonOkCancel);
		
		popupCommonOkCancel.gameObject.SetActive(true);
		popupCommonOkCancel.SetDisplay_LogoutHub();
	}
	
	public void ShowPopupCommonOkCancel_SignOut()
	{
		setPopUpDelegate(popupCommonOkCancel);
		
		popupCommonOkCancel.gameObject.SetActive(true);
		popupCommonOkCancel.SetDisplay_SignOut();
	}
	
	public void ShowPopupCommonOkCancel_Intro()
	{
		setPopUpDelegate(popupCommonOkCancel);
		
		popupCommonOkCancel.gameObject.SetActive(true);
		popupCommonOkCancel.SetDisplay_Intro();
	}

	public void ShowPopupCommonOkCancel_Tutorial()
	{
		setPopUpDelegate(popupCommonOkCancel);
		
		popupCommonOkCancel.gameObject.SetActive(true);
		popupCommonOkCancel.SetDisplay_Tutorial();
	}
	
	public void ShowPopupCommonOkCancel_Quit()
	{
		setPopUpDelegate(popupCommonOkCancel_Quit);
		
		popupCommonOkCancel_Quit.gameObject.SetActive(true);
		popupCommonOkCancel_Quit.SetDisplay_Quit();
	}
	
	public void ShowPopupCommonOkCancel(PopupCommonOkCancel.CommonType _type)
	{
		setPopUpDelegate(popupCommonOkCancel);
		
		popupCommonOkCancel.gameObject.SetActive(true);
		popupCommonOkCancel.SetDisplay(_type);
	}

	public void ShowPopupCommonOk(PopupCommonOk.CommonType _type)
	{
		setPopUpDelegate(popupCommonOk);
		
		popupCommonOk.gameObject.SetActive(true);
		popupCommonOk.SetDisplay(_type);
	}
	
	/// <summary>
	/// Passes extra text to be appended to the message for _type.
	/// </summary>
	public void ShowPopupCommonOk(PopupCommonOk.CommonType _type, string appendString)
	{
		setPopUpDelegate(popupCommonOk);
		
		popupCommonOk.gameObject.SetActive(true);
		popupCommonOk.SetDisplay_Append(_type, appendString);
	}
	
	public void ShowPopupRevive(int reviveCount)
	{
		setPopUpDelegate(popupRevive);
		
		popupRevive.gameObject.SetActive(true);
		popupRevive.SetDisplay(reviveCount);
	}
	
	public void ShowPopupReceiveMessage()
	{
		setPopUpDelegate(popupReceiveMessage);
	
		popupReceiveMessage.gameObject.SetActive(true);
		popupReceiveMessage.SetDisplay();
	}
	
	/// <summary>
	/// Keeps this GameObject across scene loads, so its event subscriptions outlive the scene that
	/// created them.
	/// </summary>
	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
