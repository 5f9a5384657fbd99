/*
 * Shows a reward message and updates the user's reward flags: a daily reward clears its flag, and
 * a special reward consumes the first queued message. Pressing OK only plays the sound and calls
 * onCompleteDelegate.
 */
using UnityEngine;

public class PopupReward : PopupDelegate
{
	[HideInInspector]
	public enum RewardType
	{
		None = 0,
		Daily,
		Special,
	}

	public UILabel contentsLabel;
	
	private TweenScale tweenScale;
	
	public RewardType rewardType;
	
	//-------------------------------------------------------------------
	//
	//-------------------------------------------------------------------
	void Awake()
	{
		tweenScale = gameObject.GetComponent<TweenScale>();
	}
	
	void Start()
	{
	}
	
	public void SetDisplay_Daily( string msg )
	{
		rewardType = RewardType.Daily;
		
		contentsLabel.text = msg;
		
		UserDataManager.UserInfo temp = Managers.UserData.UserInfor;
		
		temp.DailyReward_flag = false;
		
		Managers.UserData.UserInfor = temp;
	}
	
	public void SetDisplay_Special( string msg )
	{
		rewardType = RewardType.Special;
		
		contentsLabel.text = msg;

		UserDataManager.UserInfo temp = Managers.UserData.UserInfor;
		
		// The queue must hold at least one message. Afterwards the flag records whether more
		// remain, e.g. two queued messages leave one and keep the flag true.
		temp.SpecialRewardMessageList.RemoveAt(0);
		
		if( temp.SpecialRewardMessageList.Count == 0 )
		{
			temp.SpecialReward_flag = false;
		}
		else
		{
			temp.SpecialReward_flag = true;
		}
		
		Managers.UserData.UserInfor = temp;
	}
	
	private void OnClickOK()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		
		if (onCompleteDelegate != null) {
			onCompleteDelegate (this);	
		}
	}
}
