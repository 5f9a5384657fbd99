/*
 * Shows one friend in an invite list and reports taps on its invite button. SetFriendsData fills
 * the row: the friend nickname replaces the plain one when non-empty, a non-empty photo URL starts
 * a download into userImg, and the last-sent time decides whether the invite button is enabled.
 * Limits are read from Managers.Balance in Awake, before any data is set. A tap raises
 * OnSendMessage with the row's GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InviteListData : MonoBehaviour
{
	public delegate void DelegateParam1(GameObject _obj);
	private DelegateParam1 onSendMessage;
	/// <summary>
	/// Keeps at most one subscriber: while one is attached, further adds are ignored, so a new
	/// listener must remove the old one first.
	/// </summary>
	public event DelegateParam1 OnSendMessage{
		add{
			if(onSendMessage == null){
				onSendMessage += value;
			}
		}
		remove{
			onSendMessage -= value;
		}
	}
    
    public UIButton btnFriendInvite;
	public UITexture userImg;
	public UILabel lblNickname;
	
	private int index;
	
	#region property
	public int Index {
		set {
			index = value;
		}
		get {
			return index;
		}
	}
	
	private string user_id = string.Empty;
	public string User_id {
		set {
			user_id = value;
		}
		get {
			return user_id;
		}
	}
	
	private string profile_image_url = string.Empty;
    public string Profile_image_url {
        set {
            profile_image_url = value;
            if(profile_image_url.Length > 0) {
                StartCoroutine(UserImageLoading());
            }
        }
        get {
            return profile_image_url;
        }
    }
    
    private string nickname = string.Empty;
    public string Nickname {
        set {
            nickname = value;
            lblNickname.text = nickname;
        }
        get {
            return nickname;
        }
    }
	
	private string friend_nickname = string.Empty;
	public string Friend_nickname {
		set {
			friend_nickname = value;
		}
		get {
			return friend_nickname;
		}
	}
	
	private int last_message_sent_at;
	public int Last_message_sent_at {
		set {
			last_message_sent_at = value;
			// The button is disabled only for a positive timestamp within inviteDayLimits days of
			// the server time. With 30 days the window is 2,592,000 seconds, so a message sent
			// 864,000 seconds (10 days) ago disables it; 0 means never sent.
			if(last_message_sent_at > 0 && (KakaoLeaderBoard.Instance.gameMe.server_time - last_message_sent_at < (86400 * inviteDayLimits))) {
                btnFriendInvite.isEnabled = false;
			} else {
                btnFriendInvite.isEnabled = true;
			}
		}
		get {
			return last_message_sent_at;
		}
	}
	
	#endregion
	
	Texture2D mTexPro;
	
	
	private int inviteNumber;
	private int inviteNumberDailyLimit = 20;
	private int inviteDayLimits = 30;
	private int maxInviteLimit = 40;	
	#region Temp Data
	
	int[] weaponList = new int[]{2,0,0,0,0,0,0};
	#endregion
	
	void Awake()
	{
		syncReciveData();
		// Created before any photo loads; UserImageLoading replaces it.
		mTexPro = new Texture2D(44, 44);
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
    
    private void syncReciveData() {
		if(Managers.UserData != null) {
			inviteNumber = Managers.UserData.InviteNumber;
		}
		
		if(Managers.Balance != null) {
			inviteNumberDailyLimit = Managers.Balance.KakaoInfo.InviteNumberDailyLimit;
			inviteDayLimits = Managers.Balance.KakaoInfo.InviteDayLimit;
			maxInviteLimit = Managers.Balance.KakaoInfo.MaxInviteLimit;
		}
	}
	
	public void SetFriendsData(int _index, string user_id, string _profile_image_url, string nickname, string friend_nickname, int last_message_sent_at, UIDraggableCamera _dragCamera)
	{
		Index = _index;
        User_id = user_id;
        Nickname = nickname;
		
		if(friend_nickname.Length > 0) {
			Nickname = friend_nickname;
		}
		Friend_nickname = friend_nickname;
		Last_message_sent_at = last_message_sent_at;
		btnFriendInvite.GetComponent<UIDragCamera>().draggableCamera = _dragCamera;
		userImg.gameObject.GetComponent<UIDragCamera>().draggableCamera = _dragCamera;
		lblNickname.gameObject.GetComponent<UIDragCamera>().draggableCamera = _dragCamera;
		
		// Setting Profile_image_url starts the download only for a non-empty URL; an empty one
		// keeps the current texture.
		if(_profile_image_url.Length > 0) {
			Profile_image_url = _profile_image_url;
			profile_image_url = _profile_image_url;
		} else {
			Profile_image_url = string.Empty;
			profile_image_url = string.Empty;
		}
	}
	
	/// <summary>
	/// Waits for the download and, if it succeeded, shows its texture in place of the one before, which it destroys;
	/// mTexPro keeps the texture so OnDestroy can destroy it.
	/// </summary>
	public IEnumerator UserImageLoading()
    {
        WWW www = new WWW(profile_image_url);
        yield return www;
		if(string.IsNullOrEmpty(www.error)) {
			if(mTexPro != null) Destroy(mTexPro);
			mTexPro = www.texture;
			if(mTexPro != null) userImg.mainTexture = mTexPro;
		}
		www.Dispose();
    }
	
	/// <summary>
	/// Destroys whatever texture mTexPro holds when the row is destroyed.
	/// </summary>
	void OnDestroy() {
		if(mTexPro != null) {
			Destroy(mTexPro);
		}
	}
	
	
	#region UI Function
	/// <summary>
	/// Passes this row's GameObject so the subscriber can tell which friend was tapped.
	/// </summary>
	private void OnClickSendInviteMessage() {
		if(Managers.Audio != null) 
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		
		if(onSendMessage != null){
			onSendMessage(this.gameObject);
		}
	}
	#endregion
}
