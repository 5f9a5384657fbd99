/*
 * Fills a popup that compares the player with the leaderboard entry listed directly after them,
 * animates the rank change, and lets the player send a message to that friend. SetBoastUI copies
 * KakaoLeaderBoard data into the my/friend fields, writes the labels and sprites, starts the
 * profile image downloads and plays boastAni. OnChangeAnimation is subscribed in Awake and later
 * switches both rank badges to the current ranks. Sending goes through a confirm popup whose OnOk
 * calls the Kakao manager, and the Kakao response callbacks then close this popup or show an
 * error.
 */
using UnityEngine;
using System.Collections;

public class BoastChangeManager : PopupDelegate {
	
	public UIButton				btnBoast;						// 자랑 하기
	
	public UILabel				lblMyRank;						// 내 랭킹 텍스트
	public UILabel				lblMyName;						// 내 이름
	public UILabel				lblMyScore;						// 내 시즌 점수
	public UISprite 			imgMyRankBg;					// 내 랭킹 배경
	public UISprite 			imgMyChar;						// 내 캐릭터
	public UITexture			imgMyImg;						// 내 이미지
	
	public UILabel				lblFriendRank;					// 친구 랭킹 텍스트
	public UILabel				lblFriendName;					// 친구 이름
	public UILabel				lblFriendScore;					// 친구 시즌 점수
	public UISprite 			imgFriendRankBg;				// 친구 랭킹 배경
	public UISprite 			imgFriendChar;					// 친구 캐릭터
	public UITexture			imgFriendImg;					// 친구 이미지
	
	Texture2D					mTex;	
	/// <summary>
	/// mMyTex and mFriendTex hold the last downloaded profile textures, so they can be destroyed
	/// when replaced or in OnDestroy.
	/// </summary>
	Texture2D					mMyTex;
	Texture2D					mFriendTex;
	
	/// <summary>
	/// Rank shown on the player's badge until OnChangeAnimation replaces it with myRank.
	/// </summary>
	int beforeRank;
	
	bool isOK;
	
	string myId = string.Empty;									// 내 아이디
	string myName = string.Empty;								// 내 이름
	string myChar = string.Empty;								// 내 캐릭터
	int myRank;													// 내 랭킹
	int myScore;												// 내 시즌 스코어
	string myImgUrl = string.Empty;								// 내 이미지
	
	/// <summary>
	/// If no leaderboard entry follows the player, the friend fields keep their previous values:
	/// empty strings and 0 on first use.
	/// </summary>
	string friendId = string.Empty;								// 친구 아이디
	string friendName = string.Empty;							// 친구 이름
	string friendChar = string.Empty;							// 친구 캐릭터
	int friendRank;												// 친구 랭킹
	int friendScore;											// 친구 시즌 스코어
	string friendImgUrl = string.Empty;							// 친구 이미지
	
	public string FriendName{
		get { return friendName;}
		set { friendName = value;}
	}
	
	public BoastChangeAnimation		boastChangeAnimation;
	public Animation				boastAni;
	
	
	// Use this for initialization
	void Awake () {
		
		btnBoast.isEnabled = true;
		
		// OnChangeAnimation is what moves the badges from the starting ranks to the current ones,
		// so it must be hooked up before boastAni plays in SetBoastUI.
		boastChangeAnimation.OnChangeAnimation += OnChangeAnimation;
		
		mTex = new Texture2D (57, 57);
	}
	
	void Start () {

		
	}
	
	// Update is called once per frame
	void Update () {

	} 
	
	/// <summary>
	/// 자랑하기 화면
	/// </summary>
	public void SetBoastUI(int _beforeRank){
		
		// Registers this popup with the Kakao manager so that CallResponseComplete and
		// CallBackResponseError receive the result of the message sent in OnOk.
		setKaKaoManagerDelegate(Managers.KaKao);		
		
		beforeRank = _beforeRank;
		
		// Set when an entry is the player, so the next entry becomes the friend. Example: for
		// entries [A, Me, B], the friend is B.
		bool next = false;	
		
		for (int i = 0; i < KakaoLeaderBoard.Instance.appGameFriends.Count; i ++){
			
			// This check comes before the player check, so the entry that matches the player in
			// the same iteration is not also taken as the friend.
			if (next){
				next = false;
				friendId 		= KakaoLeaderBoard.Instance.appGameFriends[i].user_id;
				// A non-empty friend_nickname takes priority over nickname.
				if (KakaoLeaderBoard.Instance.appGameFriends[i].friend_nickname.Length > 0 ){
					friendName 		= KakaoLeaderBoard.Instance.appGameFriends[i].friend_nickname;
				}else{
					friendName 		= KakaoLeaderBoard.Instance.appGameFriends[i].nickname;
				}
				friendScore		= KakaoLeaderBoard.Instance.appGameFriends[i].season_score;
				
				// Empty or null public_data falls back to "0", giving the sprite name
				// "icon_car_char0".
				if (KakaoLeaderBoard.Instance.appGameFriends[i].public_data == null || 
					KakaoLeaderBoard.Instance.appGameFriends[i].public_data.Equals(string.Empty)){	
					friendChar	= "0";			
				}else{
					friendChar	= KakaoLeaderBoard.Instance.appGameFriends[i].public_data;
				}							
				friendRank		= KakaoLeaderBoard.Instance.appGameFriends[i].rank;	
				friendImgUrl 	= KakaoLeaderBoard.Instance.appGameFriends[i].profile_image_url;
			}
			
			if (KakaoLeaderBoard.Instance.appGameFriends[i].user_id.Equals(KakaoLeaderBoard.Instance.gameMe.user_id)){
				next		= true;
				myId 		= KakaoLeaderBoard.Instance.appGameFriends[i].user_id;
				if (KakaoLeaderBoard.Instance.appGameFriends[i].friend_nickname.Length > 0 ){
					myName 	= KakaoLeaderBoard.Instance.appGameFriends[i].friend_nickname;
				}else{
					myName 	= KakaoLeaderBoard.Instance.appGameFriends[i].nickname;
				}
				myScore		= KakaoLeaderBoard.Instance.appGameFriends[i].season_score;
				if (KakaoLeaderBoard.Instance.appGameFriends[i].public_data == null || 
					KakaoLeaderBoard.Instance.appGameFriends[i].public_data.Equals(string.Empty)){	
					myChar	= "0";			
				}else{
					myChar	= KakaoLeaderBoard.Instance.appGameFriends[i].public_data;
				}								
				myRank		= KakaoLeaderBoard.Instance.appGameFriends[i].rank;	
				myImgUrl 	= KakaoLeaderBoard.Instance.appGameFriends[i].profile_image_url;
			}
		}
		
		
		lblMyName.text 			= myName;		
		lblFriendName.text 		= friendName;		
		
		
		// The "#,#" format turns 0 into an empty string, so zero uses plain ToString. Example:
		// 12345 becomes "12,345".
		if (myScore == 0){
			lblMyScore.text 	= myScore.ToString();
		}else{
			lblMyScore.text 	= myScore.ToString("#,#");	
		}
		
		
		if (friendScore == 0){
			lblFriendScore.text = friendScore.ToString();
		}else{			
			lblFriendScore.text = friendScore.ToString("#,#");
		}
		
		
		imgMyChar.spriteName 	= "icon_car_char" + myChar;					// 내 캐릭터
		imgFriendChar.spriteName = "icon_car_char" + friendChar;			// 친구 캐릭터
		
		
		// Ranks below 4 use a sprite named after the rank plus "st" (2 gives "2st") and hide the
		// label. Other ranks use "medal_metal" with a label, for example 1234 shown as "1,234".
		if (beforeRank < 4){
			imgMyRankBg.spriteName 	= beforeRank.ToString() + "st";	
			lblMyRank.gameObject.SetActive (false);
		}else{
			imgMyRankBg.spriteName 	= "medal_metal";
			lblMyRank.gameObject.SetActive (true);
			lblMyRank.text 			= beforeRank.ToString("#,#");
		}			
		// Badge sprites differ in size, so the widget is resized to the newly assigned sprite.
		imgMyRankBg.MakePixelPerfect ();	
		
		
		
		// The friend badge starts out showing the player's current rank, and OnChangeAnimation
		// later replaces it with friendRank.
		if (myRank < 4){
			imgFriendRankBg.spriteName = myRank.ToString() + "st";	
			lblFriendRank.gameObject.SetActive (false);
		}else{
			imgFriendRankBg.spriteName 	= "medal_metal";
			lblFriendRank.gameObject.SetActive (true);
			lblFriendRank.text 			= myRank.ToString("#,#");
		}			
		imgFriendRankBg.MakePixelPerfect ();
		
		
		
		// Downloads run only when a URL exists. Each coroutine writes only its own texture and
		// field.
		if (myImgUrl.Length > 0){			
			StartCoroutine (MyImageLoading());			
		}
		if( friendImgUrl.Length > 0){			
			StartCoroutine (FriendImageLoading());			
		}			
		
		// boastChangeAnimation is expected to raise OnChangeAnimation during this animation, which
		// switches the badges.
		boastAni.Play ();
		
	}	
	
	
	/// <summary>
	/// 랭킹 애니메이션
	/// </summary>
	public void OnChangeAnimation () {
		
		
		// Same badge rules as SetBoastUI, but using the current ranks: myRank for the player and
		// friendRank for the friend.
		if (myRank < 4){
			imgMyRankBg.spriteName 	= myRank.ToString() + "st";	
			lblMyRank.gameObject.SetActive (false);
		}else{
			imgMyRankBg.spriteName 	= "medal_metal";
			lblMyRank.gameObject.SetActive (true);
			lblMyRank.text 			= myRank.ToString("#,#");
		}			
		imgMyRankBg.MakePixelPerfect ();
		
		
		
		if (friendRank < 4){
			imgFriendRankBg.spriteName = friendRank.ToString() + "st";	
			lblFriendRank.gameObject.SetActive (false);
		}else{
			imgFriendRankBg.spriteName 	= "medal_metal";
			lblFriendRank.gameObject.SetActive (true);
			lblFriendRank.text 			= friendRank.ToString("#,#");
		}			
		imgFriendRankBg.MakePixelPerfect ();
		
		
		
	}
	
	/// <summary>
	/// 유저의 이미지를 로딩한다.
	/// </summary>
	/// <returns>The image loading.</returns>
	IEnumerator MyImageLoading () {		
		
		WWW www = new WWW( myImgUrl);	
		
		yield return www;
		
		// On a download error tex is null, and the UITexture keeps whatever texture it already
		// had.
		Texture2D tex = string.IsNullOrEmpty(www.error) ? www.texture : null;			
		
		if (tex != null){
			imgMyImg.mainTexture 	= tex;	
			// Destroys the previously downloaded texture, so calling SetBoastUI again does not
			// keep old textures alive.
			if (mMyTex != null) Destroy(mMyTex);
			mMyTex = tex;
		}
		
		// Releases the request once its texture has been taken.
		www.Dispose();		
	}
	
	/// <summary>
	/// 친구의 이미지를 로딩한다.
	/// </summary>
	/// <returns>The image loading.</returns>
	IEnumerator FriendImageLoading () {		
		
		WWW www = new WWW( friendImgUrl );	
		
		yield return www;
		
		Texture2D tex = string.IsNullOrEmpty(www.error) ? www.texture : null;	
		
		if (tex != null){
			imgFriendImg.mainTexture = tex;	
			if (mFriendTex != null) Destroy(mFriendTex);
			mFriendTex = tex;
		}
		
		www.Dispose();		
	}
	
	
	
	/// <summary>
	/// Frees the texture made in Awake and both downloaded textures.
	/// </summary>
	void OnDestroy () {
		if(mTex != null) Destroy(mTex);
		if(mMyTex != null) Destroy(mMyTex);
		if(mFriendTex != null) Destroy(mFriendTex);
	}	
	
	// 응답 완료
	protected override void CallResponseComplete (eKakaoActionType type, string response)
	{
		// Only a SendMessage response closes the popup. Responses of other action types are
		// ignored.
		if ( type == eKakaoActionType.SendMessage ){
			
			Managers.Popup.ShowLoading (false);
			
			gameObject.SetActive (false);
		}
	}
	

	protected override void CallBackResponseError (eKakaoActionType type, int errorCode, string response)
	{		
		Managers.Popup.ShowLoading (false);

		if (Managers.Popup != null){		
			// Routes the error popup's callbacks to this object before it is shown.
			setPopUpDelegate(Managers.Popup);	
			Managers.Popup.ShowPopupKakaoErrorMessage(errorCode);	
		}
		
	}
	
	// 자랑하기 닫기
	void OnClickClose(){		
		
		if (Managers.Audio != null){		
			Managers.Audio.PlayFXSound( AudioManager.FX_SOUND.FX_BUTTONDOWN, false );
		}
		
		gameObject.SetActive (false);
	}
	
	/// <summary>
	/// 자랑하기 메시지 보내자
	/// </summary>
	void OnClickSendBoast(){
		if (Managers.Audio != null){		
			Managers.Audio.PlayFXSound( AudioManager.FX_SOUND.FX_BUTTONDOWN, false );
		}
		
		// Passes this object to the confirm popup, so its OK button comes back to OnOk.
		setPopUpDelegate(Managers.Popup);	
		Managers.Popup.ShowPopupCommonOkCancel_Boast(this);
		
	}
	
	protected override void OnOk (PopupDelegate obj)
	{

		// Acts only on a common OK/Cancel popup of the Boast kind; OK from any other popup routed
		// here does nothing. The message goes to the friendId set by the last SetBoastUI call.
		if (obj.popupType == type.CommonOkCanel){
			
			PopupCommonOkCancel popupCommon = obj.GetComponent<PopupCommonOkCancel>();
			
			if (popupCommon.commonType == PopupCommonOkCancel.CommonType.Boast){				
				Managers.Popup.ShowLoading(true);	
				obj.gameObject.SetActive(false);
				Managers.KaKao.ActionSendMessage(friendId);
			}
		}
		
	}	
}
