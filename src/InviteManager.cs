/*
 * Drives the friend-invite reward popup: it shows how many invites the player has sent, lists each
 * invite-count reward tier with its item and claimed check mark, and grants tiers whose threshold
 * the count has reached. syncReciveData copies the player's coin, jewel and upgrade stone into
 * local fields, the properties change them here, and syncSendCharacterData writes them back.
 * Sending an invite goes through Managers.KaKao: the SendGameInviteMessage reply triggers
 * GetInviteCount, which raises the count and the ticket total and then saves user data through
 * Managers.ConnectData. A successful save lets SetRewardData grant reached tiers before UISetting
 * redraws; a failed save puts back the snapshot in historyUserInfo and offers a retry popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class InviteManager : PopupDelegate
{
	public GameObject blackCheck;
	/// <summary>
	/// Held as strings produced by LoadingWindows.NextE from the int values; read and write them
	/// only through the matching properties, which convert with Constants.DefalutAppName.
	/// </summary>
	private string coin = string.Empty;
	private string jewel = string.Empty;
	private string upgradeStone = string.Empty;
	private string inviteNumber = string.Empty;
	public UILabel inviteSum;
	public UILabel[] inviteStep;
	public GameObject[] inviteChecked;
	public UILabel[] inviteItem1;
	public UILabel[] inviteItem2;
	public GameObject loadingPanel;
	public UISprite rewardWeapon;
	public UISprite rewardCharacter;
	public GameObject rewardJewel;
	
	/// <summary>
	/// Reward tiers from the balance data; tier i is drawn into inviteStep[i], inviteChecked[i],
	/// inviteItem1[i] and inviteItem2[i] and claimed through RewardPresentList[i], so those arrays
	/// must be at least as long as this list.
	/// </summary>
	private List<GameBalanceDataManager.InviteRewardData> inviteRewardList;
	private bool isPresent30 = false;
	/// <summary>
	/// Defaults kept until syncReciveData overwrites them from Managers.Balance.KakaoInfo, which
	/// happens only when Managers.Balance is not null.
	/// </summary>
	private int inviteNumberDailyLimit = 20;
	private int inviteDayLimits = 30;
	private int maxInviteLimit = 40;
	private bool isNewRewardData = false;
	private InviteListData _inviteData;
	private bool isOK = false;
	
	private int currentIndex = -1;
	
	private int resetTime;
	
	/// <summary>
	/// UserInfor value taken just before a change that is then saved; it is assigned back by
	/// DataStreamManagerErrorEventMethod on a failed SaveUserData and by OnCancel when a retry is
	/// declined.
	/// </summary>
	private UserDataManager.UserInfo historyUserInfo;
	
	/// <summary>
	/// Each get converts the stored string with LoadingWindows.NextDint and each set replaces it,
	/// so Coin += n is a get, an add and a set; the same holds for Jewel, UpgradeStone and
	/// InviteNumber.
	/// </summary>
	public int Coin
	{
		get
		{
			return LoadingWindows.NextDint(this.coin, Constants.DefalutAppName);
		}
		
		set
		{
			this.coin = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}
	}
	
	public int Jewel
	{
		get
		{
			return LoadingWindows.NextDint(this.jewel, Constants.DefalutAppName);
		}
		
		set
		{
			this.jewel = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}
	}
	
	public int UpgradeStone
	{
		get
		{
			return LoadingWindows.NextDint(this.upgradeStone, Constants.DefalutAppName);
		}
		
		set
		{
			this.upgradeStone = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}
	}
	
	public int InviteNumber
	{
		get
		{
			return LoadingWindows.NextDint(this.inviteNumber, Constants.DefalutAppName);
		}
		
		set
		{
			this.inviteNumber = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}
	}
	
	void Awake()
	{
		for(int i = 0; i < localization_presentComplete.Length; i++)
		{
			localization_presentComplete[i].spriteName = Managers.Language.GetTextValue("Ranking_Sprite_present_complete");
			localization_presentComplete[i].MakePixelPerfect();
		}
		
		// Every check mark starts hidden; UISetting later shows only the claimed ones.
		for(int i = 0; i < inviteChecked.Length; i++)
		{
			inviteChecked[i].SetActive(false);
		}
		
		loadingPanel.SetActive(false);
		// Stays an empty list if Managers.Balance is null, and UISetting then draws no tiers.
		inviteRewardList = new List<GameBalanceDataManager.InviteRewardData>();
		syncReciveData();
		
		localization_subTitle.text = Managers.Language.GetTextValue("InviteManager.SubTitle");
		localization_mentInfo.text = Managers.Language.GetTextValue("InviteManager.SubTitle2");
		localization_btnLabel.text = Managers.Language.GetTextValue("InviteManager.SubTitle");
	}
	/// <summary>
	/// Handles a two-step reload: an UpdateMe reply requests LoadGameMe, and the LoadGameMe reply
	/// reads the invite count from the leaderboard player's private_data.
	/// </summary>
	private void ResetInvite_CallResponseComplete(eKakaoActionType type, string response)
	{
		if(type == eKakaoActionType.UpdateMe)
		{
			Managers.KaKao.ActionLoadGameMe();
		}
		else if(type == eKakaoActionType.LoadGameMe)
		{
			// Missing or empty private_data counts as zero invites; any other text must parse as
			// an int, or int.Parse throws.
			if(KakaoLeaderBoard.Instance.gameMe.private_data == null || KakaoLeaderBoard.Instance.gameMe.private_data.Equals(string.Empty))
			{
				InviteNumber = 0;
			}
			else
			{
				InviteNumber = int.Parse(KakaoLeaderBoard.Instance.gameMe.private_data);
			}
			
			inviteSum.text = InviteNumber.ToString();
			// Hands Managers.KaKao back to setKaKaoManagerDelegate before redrawing and saving a
			// marker whose key contains resetTime.
			setKaKaoManagerDelegate(Managers.KaKao);
			
			UISetting();
			Managers.ConnectData.setUserData(string.Format("inviteManager_reset{0}", resetTime.ToString()));
			Managers.ConnectData.SendLog("inviteManager_reset", resetTime.ToString());
		}
	}
	
	private void ResetInvite_CallBackResponseError(eKakaoActionType type, int errorCode, string response)
	{
		Managers.Popup.ShowLoading(false);
		setPopUpDelegate(Managers.Popup);
		Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkErrorRestart);
	}
	
	/// <summary>
	/// Only a SaveUserData completion shows the ResetInvitation popup and redraws; any other send
	/// mode just hides the loading indicator.
	/// </summary>
	private void ResetInvite_DataStreamManagerEventMethod(string sendMode, int state)
	{
		Managers.Popup.ShowLoading(false);
		if(sendMode == "SaveUserData")
		{
			setPopUpDelegate(Managers.Popup);
			Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.ResetInvitation);
			UISetting();
		}
	}
	
	private void ResetInvite_DataStreamManagerErrorEventMethod(string sendMode, int state)
	{
		Managers.Popup.ShowLoading(false);
		setPopUpDelegate(Managers.Popup);
		Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkErrorRestart);
	}
	
	// Use this for initialization
	void Start ()
	{
		refreshTotal();
		return ;
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Reads the wallet and balance values, writes the wallet back unchanged and then redraws.
	/// </summary>
	private void refreshTotal()
	{
		syncReciveData();
		syncSendCharacterData();
		UISetting();
	}
	
	/// <summary>
	/// Each source is checked for null on its own, so with no user data the local currency fields
	/// keep their earlier values while the balance limits can still update.
	/// </summary>
	private void syncReciveData()
	{
		if(Managers.UserData != null)
		{
			Coin = Managers.UserData.Coin;
			Jewel = Managers.UserData.Jewel;
			UpgradeStone = Managers.UserData.UpgradeStone;
		}
		
		if(Managers.Balance != null)
		{
			inviteRewardList = Managers.Balance.KakaoInfo.InviteLimitList;
			inviteNumberDailyLimit = Managers.Balance.KakaoInfo.InviteNumberDailyLimit;
			inviteDayLimits = Managers.Balance.KakaoInfo.InviteDayLimit;
			maxInviteLimit = Managers.Balance.KakaoInfo.MaxInviteLimit;
		}
	}
	
	/// <summary>
	/// Call this after any change made through the properties, or the change never reaches
	/// Managers.UserData.
	/// </summary>
	private void syncSendCharacterData()
	{
		if(Managers.UserData != null)
		{
			Managers.UserData.Coin = Coin;
			Managers.UserData.Jewel = Jewel;
			Managers.UserData.UpgradeStone = UpgradeStone;
		}
	}
	
	/// <summary>
	/// Redraws the popup from Managers.UserData.UserInfor, first resetting the invite period when
	/// the stored NewInviteTime is older than resetTime.
	/// </summary>
	void UISetting()
	{
		InviteNumber = Managers.UserData.UserInfor.InviteNumber;
		blackCheck.SetActive(true);
		
		if(Managers.UserData.UserInfor.NewInviteTime < resetTime)
		{
			// The reset clears the claimed flags to a new four-entry array and the count to zero,
			// shows the loading indicator and subscribes the ResetInvite_ handlers so the save
			// result reaches them.
			UserDataManager.UserInfo newInfo = Managers.UserData.UserInfor;
			newInfo.NewInviteTime = resetTime;
			newInfo.RewardPresentList = new int[4];
			newInfo.InviteNumber = 0;
			Managers.UserData.UserInfor = newInfo;
	
			Managers.Popup.ShowLoading(true);
			Managers.ConnectData.DataStreamManagerErrorEvent +=this.ResetInvite_DataStreamManagerErrorEventMethod;
			Managers.ConnectData.DataStreamManagerEvent +=this.ResetInvite_DataStreamManagerEventMethod;
		}
		
		for(int i = 0; i < inviteRewardList.Count; i++)
		{
			if(inviteRewardList[i].IsInitailize)
			{
				// Only initialised tiers are drawn; the step label inserts the tier's InviteLimit
				// into the localized inviteStep format.
				inviteStep[i].text = string.Format(Managers.Language.GetTextValue("InviteManager.inviteStep"), inviteRewardList[i].InviteLimit.ToString());
				if(Managers.UserData.UserInfor.RewardPresentList[i] == 1)
				{
					inviteChecked[i].SetActive(true);
				}
				else
				{
					inviteChecked[i].SetActive(false);
				}
				
				// A weapon or character reward is shown with its sprite only while unowned (its
				// list entry is 0); once it is owned, the tier falls back to its jewel amount if
				// it has one. The three reward icons are shared by all tiers, so the last tier
				// that sets them decides which one stays visible, and gold or jewel-only tiers set
				// text alone.
				if(inviteRewardList[i].RewardWeapon > 0)
				{
					if(Managers.UserData.UserInfor.WeaponList[inviteRewardList[i].RewardWeapon] == 0)
					{
						inviteItem1[i].text = string.Format(Managers.Language.GetTextValue("WeaponScene.WeaponName" + inviteRewardList[i].RewardWeapon.ToString()));
						rewardWeapon.gameObject.SetActive(true);
						rewardCharacter.gameObject.SetActive(false);
						rewardJewel.SetActive(false);
						
						// Sprite numbers start at 1, so weapon index 2 uses weapon_weapon_3_1.
						rewardWeapon.spriteName = string.Format("weapon_weapon_{0}_1", (inviteRewardList[i].RewardWeapon + 1).ToString());
					}
					else
					{
						if(inviteRewardList[i].RewardJewel > 0)
						{
							rewardWeapon.gameObject.SetActive(false);
							rewardCharacter.gameObject.SetActive(false);
							rewardJewel.SetActive(true);
							
							// The "#,#" format groups thousands, for example 1500 shows as 1,500
							// under an English culture.
							inviteItem1[i].text = string.Format("{0} {1}", inviteRewardList[i].RewardJewel.ToString("#,#"), Managers.Language.GetTextValue("InviteManager.inviteItem3"));
						}
					}
				}
				else if(inviteRewardList[i].RewardCharacter > 0)
				{
					if(Managers.UserData.UserInfor.CharacterList[inviteRewardList[i].RewardCharacter] == 0)
					{
						// The localized name list is split on '|' and indexed by RewardCharacter,
						// so its entry order must match the character ids.
						string[] nameList = Managers.Language.GetTextValue("CharacterUI.characterNameList").Split(new char[1]{'|'});
		
						inviteItem1[i].text = string.Format(nameList[inviteRewardList[i].RewardCharacter]);
						
						rewardWeapon.gameObject.SetActive(false);
						rewardCharacter.gameObject.SetActive(true);
						rewardJewel.SetActive(false);
						rewardCharacter.spriteName = string.Format("upgrade_character{0}", inviteRewardList[i].RewardCharacter.ToString());
					}
					else
					{
						if(inviteRewardList[i].RewardJewel > 0)
						{
							inviteItem1[i].text = string.Format("{0} {1}", inviteRewardList[i].RewardJewel.ToString("#,#"), Managers.Language.GetTextValue("InviteManager.inviteItem3"));
							rewardWeapon.gameObject.SetActive(false);
							rewardCharacter.gameObject.SetActive(false);
							rewardJewel.SetActive(true);
						}
					}
				}
				else if(inviteRewardList[i].RewardGold > 0)
				{
					inviteItem1[i].text = string.Format("{0} {1}", inviteRewardList[i].RewardGold.ToString("#,#"), Managers.Language.GetTextValue("InviteManager.inviteItem1"));
				}
				else if(inviteRewardList[i].RewardJewel > 0)
				{
					inviteItem1[i].text = string.Format("{0} {1}", inviteRewardList[i].RewardJewel.ToString("#,#"), Managers.Language.GetTextValue("InviteManager.inviteItem3"));
				}
				
				// The upgrade stone reward is independent of the main reward and fills the second
				// item label.
				if(inviteRewardList[i].RewardUpgradeStone > 0)
				{
					inviteItem2[i].text = string.Format("{0} {1}", inviteRewardList[i].RewardUpgradeStone.ToString("#,#"), Managers.Language.GetTextValue("InviteManager.inviteItem4"));
				}
			}
		}
		inviteSum.text = InviteNumber.ToString();
	}
	
	/// <summary>
	/// Grants every initialised tier whose InviteLimit the current InviteNumber has reached and
	/// whose RewardPresentList entry is still 0; with InviteNumber 12 and limits 5, 10 and 20, the
	/// first two unclaimed tiers are granted in one call and the third is left. For the main
	/// reward, gold is checked first, then an unowned weapon, then an unowned character, then
	/// jewel, so an owned weapon or character falls through to the jewel amount.
	/// </summary>
	void SetRewardData()
	{
		// Refreshes the local wallet first so the additions below start from the current user
		// data.
		syncReciveData();
		for(int i = 0; i < inviteRewardList.Count; i++)
		{
			if(inviteRewardList[i].IsInitailize)
			{
				if(InviteNumber >=  inviteRewardList[i].InviteLimit)
				{
					if(Managers.UserData.UserInfor.RewardPresentList[i] == 0)
					{
						// Snapshot taken before this tier changes anything, for rollback if the
						// save started below fails.
						historyUserInfo = Managers.UserData.UserInfor;
				
						if(inviteRewardList[i].RewardGold > 0)
						{
							Coin += inviteRewardList[i].RewardGold;
						}
						else if(inviteRewardList[i].RewardWeapon > 0 && Managers.UserData.UserInfor.WeaponList[inviteRewardList[i].RewardWeapon] == 0)
						{
							if(Managers.UserData != null)
							{
								UserDataManager.UserInfo newInfo = Managers.UserData.UserInfor;
								int[] weaponTable = newInfo.WeaponList;
								weaponTable[inviteRewardList[i].RewardWeapon] = 1;
								newInfo.WeaponList = weaponTable;
								Managers.UserData.UserInfor = newInfo;
							}
						}
						else if(inviteRewardList[i].RewardCharacter > 0 && Managers.UserData.UserInfor.CharacterList[inviteRewardList[i].RewardCharacter] == 0)
						{
							Managers.UserData.SetOpenCharacter(inviteRewardList[i].RewardCharacter);
						}
						else if(inviteRewardList[i].RewardJewel > 0)
						{
							Jewel += inviteRewardList[i].RewardJewel;
						}
				
						if(inviteRewardList[i].RewardUpgradeStone > 0)
						{
							UpgradeStone += inviteRewardList[i].RewardUpgradeStone;	
						}
				
						// Writes the added currency to Managers.UserData before the tier is marked
						// claimed and saved.
						syncSendCharacterData();
				
						UserDataManager.UserInfo tmpItem = Managers.UserData.UserInfor;
						int[] tmpReward = tmpItem.RewardPresentList;
						// Setting the flag to 1 is what stops a later call from granting this tier
						// again.
						tmpReward[i] = 1;
						tmpItem.RewardPresentList = tmpReward;
						Managers.UserData.UserInfor = tmpItem;
						currentIndex = i;
						
						// Each granted tier starts its own save and InviteReward popup; the
						// SaveUserData result returns to DataStreamManagerEventMethod, which calls
						// this method again after the tier is already marked.
						setConnectDelegate(Managers.ConnectData);
						Managers.ConnectData.setUserData(string.Format("inviteManagerReward_{0}", InviteNumber.ToString()));
						Managers.ConnectData.SendLog("inviteManagerReward", InviteNumber.ToString());
					
						setPopUpDelegate(Managers.Popup);
						Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.InviteReward);
					}
				}
			}
		}
	}
	
	public void SetKakaoDelegate()
	{
		setKaKaoManagerDelegate(Managers.KaKao);
		UISetting();
	}
	
	protected override void CallResponseComplete(eKakaoActionType type, string response)
	{
		if(type == eKakaoActionType.SendGameInviteMessage)
		{
			// The pending count is cleared before the reply is read, so a stale count is not added
			// by the GetInviteCount step.
			KakaoMyInfo.Instance.myInfo.inviteCount = 0;
			
			var jsonData = JSON.Parse(response);
			JSONArray messagesTo = jsonData["to"].AsArray;
			
			// The invite count is requested only when the reply's "to" array names at least one
			// recipient, and the reply text is passed on.
			if(messagesTo.Count > 0)
			{
				Managers.KaKao.ActionGetInviteCount(response);
			}
		}
		else if(type == eKakaoActionType.GetInviteCount)
		{
			// A positive count is added to both InviteNumber and the ticket total, so 7 invites
			// plus a count of 2 gives 9 and two extra tickets, and is then saved; the inviteCount
			// popup appears even when the count is zero.
			if(KakaoMyInfo.Instance.myInfo.inviteCount > 0)
			{
				InviteNumber = InviteNumber + KakaoMyInfo.Instance.myInfo.inviteCount;
		
				historyUserInfo = Managers.UserData.UserInfor;
				UserDataManager.UserInfo newInfo = Managers.UserData.UserInfor;
				newInfo.InviteNumber = InviteNumber;
				newInfo.Ticket += KakaoMyInfo.Instance.myInfo.inviteCount;
				Managers.UserData.UserInfor = newInfo;
				
				inviteSum.text = InviteNumber.ToString();
			
				setConnectDelegate(Managers.ConnectData);
				Managers.ConnectData.setUserData(string.Format("inviteManager_{0}", response));
				Managers.ConnectData.SendLog("inviteManager", response);
			}
			
			setPopUpDelegate(Managers.Popup);
			Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.inviteCount);
		}
	}
	
	/// <summary>
	/// Disables the invite button of the list entry last picked in OnSendMessage, if there is one,
	/// and shows the message for the error code.
	/// </summary>
	protected override void CallBackResponseError(eKakaoActionType type, int errorCode, string response)
	{
		loadingPanel.SetActive(false);
		
		if(Managers.Popup != null)
		{
			if(_inviteData != null)
			{
				_inviteData.btnFriendInvite.isEnabled = false;
			}
			setPopUpDelegate(Managers.Popup);
			Managers.Popup.ShowPopupKakaoErrorMessage(errorCode);
		}
	}
	
	private void OnClickClose()
	{
		blackCheck.SetActive(false);
		
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		
		// Tells the owner through onCompleteDelegate that the popup closed.
		if(this.onCompleteDelegate != null)
		{
			this.onCompleteDelegate(this);
		}
	}
	
	private void OnClickInviteFriends()
	{
		Managers.KaKao.ActionSendGameInviteMessage();
	}
	
	/// <summary>
	/// Remembers the chosen list entry so CallBackResponseError can disable its button later.
	/// </summary>
	private void OnSendMessage(GameObject _obj)
	{
		_inviteData = _obj.GetComponent<InviteListData>();
		setPopUpDelegate(Managers.Popup);
		Managers.Popup.ShowPopupCommonOkCancel_Invite(_inviteData);
	}
	
	void SendMessage()
	{
		// The loading panel is shown only below maxInviteLimit; at or above it, error code -33 is
		// shown instead.
		if(InviteNumber < maxInviteLimit)
		{
			loadingPanel.SetActive(true);
		}
		else
		{
			if(Managers.Popup != null)
			{
				setPopUpDelegate(Managers.Popup);
				Managers.Popup.ShowPopupKakaoErrorMessage(-33);
			}
		}
	}
	
	protected override void OnOk(PopupDelegate obj)
	{
		if(obj.popupType == PopupDelegate.type.CommonOkCanel)
		{
			PopupCommonOkCancel popup = obj.GetComponent<PopupCommonOkCancel>();
			
			// A confirmed invite goes on to SendMessage and the popup is hidden; a confirmed
			// RetryNetwork repeats the user-data save with the current count.
			if(popup.commonType == PopupCommonOkCancel.CommonType.Invite)
			{
				SendMessage();
				obj.gameObject.SetActive(false);
			}
			
			else if(popup.commonType == PopupCommonOkCancel.CommonType.RetryNetwork)
			{
				setConnectDelegate(Managers.ConnectData);
				Managers.ConnectData.setUserData(string.Format("inviteManager_{0}", InviteNumber.ToString()));
				Managers.ConnectData.SendLog("inviteManager", InviteNumber.ToString());
			}
		}
	}
	
	protected override void OnCancel(PopupDelegate obj)
	{
		if(obj.popupType == PopupDelegate.type.CommonOkCanel)
		{
			PopupCommonOkCancel popup = obj.GetComponent<PopupCommonOkCancel>();
			
			if(popup.commonType == PopupCommonOkCancel.CommonType.Invite)
			{
				obj.gameObject.SetActive(false);
			}
			
			else if(popup.commonType == PopupCommonOkCancel.CommonType.RetryNetwork)
			{
				// Declining the retry puts back the snapshot, so the unsaved change is dropped
				// locally as well.
				UserDataManager.UserInfo newInfo = historyUserInfo;
				Managers.UserData.UserInfor = newInfo;
			}
		}
	}
	
	protected override void DataStreamManagerEventMethod(string sendMode, int state)
	{
		// Results for SaveInvite40Event are ignored here.
		if(sendMode == "SaveInvite40Event")
		{
		}
		else if(sendMode == "SaveUserData")
		{
			// A successful save grants any tiers now reached and then redraws.
			SetRewardData();
			UISetting();
		}
	}
	
	protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)
	{
		if(sendMode == "SaveInvite40Event")
		{
		}
		else if(sendMode == "SaveUserData")
		{
			// A failed save undoes the local change before offering a retry, which OnOk and
			// OnCancel then handle.
			Managers.UserData.UserInfor = historyUserInfo;
			
			setPopUpDelegate(Managers.Popup);
			Managers.Popup.ShowPopupCommonOkCancel(PopupCommonOkCancel.CommonType.RetryNetwork);
		}
		else if(sendMode == "GetInviteCount")
		{
			setPopUpDelegate(Managers.Popup);
			Managers.Popup.ShowPopupCommonOkCancel(PopupCommonOkCancel.CommonType.RetryNetwork);
		}
	}
	
	public UILabel localization_subTitle;
	public UILabel localization_mentInfo;
	public UILabel localization_btnLabel;
	public UISprite[] localization_presentComplete;
}
