using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainTitleUIManager : PopupDelegate
{
	// Loading Panel
	public GameObject loadingPanel;
	public UILabel loadingText;
	
	// information
	public GameObject userInfomation;

	// Game Title
	public GameObject playButton;	
	public GameObject connectButton;
	public AttendanceUI attendanceUI;
	
	// Popup
	public PopupNoticeImage popupNoticeImage;	
	public PopupBanner popupBanner;
	public PopupNoticeFullImage popupNoticeFullImage;
	
    public UIToggle info1;
    public UIToggle info2;
	
	public Animation titleAni;
	public GameObject hubButton;

	bool isLoginOK;
	bool tokenSent = false;
	bool firstLogin = false;

    //Title
	#region Unity Params
	#endregion

	#region Components
	WebViewForGameHub _webViewForGameHub;
	#endregion
	
	#region Members
	#endregion

	#region Properties
	#endregion
	
	bool isFacebookHubNetwork = false;
	String[] SENDER_IDS = { "YOUR_GCM_SENDER_ID" };
	
	#region UnityInspector Method

	protected override void ClearMemory()
	{	
		_webViewForGameHub = null;
		attendanceUI = null;
		popupNoticeImage = null;
		popupBanner = null;
		popupNoticeFullImage = null;
		loadingPanel = null;
		loadingText = null;
		userInfomation = null;
		info1 = null;
		info2 = null;
		titleAni = null;
		hubButton = null;
		playButton = null;
		connectButton = null;
		
		base.ClearMemory();
	}

	// Use this for initialization
	void Awake()
	{
		_webViewForGameHub = GetComponent<WebViewForGameHub>();
		playButton.SetActive( false );
		connectButton.SetActive( false );
		
		Managers.Popup.popupNotice = popupNoticeImage;
		Managers.Popup.popupBanner = popupBanner;
		Managers.Popup.popupFullNotice = popupNoticeFullImage;
		
		KakaoMyInfo.Instance.setHub( PlayerPrefs.GetString( "hubUserId", string.Empty ), PlayerPrefs.GetString( "hubUserPw", string.Empty ), PlayerPrefs.GetString( "hubNickName", string.Empty ) );		
		
		loadingPanel.SetActive( false );
		PlayerPrefs.SetInt( "isGameRetry", 0 );
		Managers.UserData.IsGameLoad = true;

		Managers.Popup.ShowLoading( false);

		Time.timeScale = 1f;
	}

	// Use this for initialization
	void Start()
	{
		PushTokenAndGCM();

		if ( Managers.Audio != null )
		{			
			Managers.Audio.PlayBGMSound( AudioManager.BGM_SOUND.BGM_UI, true );
		}
		
	    #if UNITY_ANDROID	
		AndroidJavaClass player = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
        AndroidJavaObject currentActivity_Normal = player.GetStatic< AndroidJavaObject >( "currentActivity" );
        string country_NormalCode = currentActivity_Normal.Call< string >( "GetNativeCountryCode" );		
		KakaoMyInfo.Instance.setCountry( country_NormalCode );
		#endif
		
		Managers.UserData.InitializeLocal();
		Managers.ConnectData.SetConnect( KakaoMyInfo.Instance.myInfo.facebook_id, KakaoMyInfo.Instance.myInfo.hub_id );
		setConnectDelegate( Managers.ConnectData );
		
		Managers.ConnectData.getInitConnectData();
	}

	void PushTokenAndGCM()
	{	
		GCM.Initialize();
	
		GCM.SetErrorCallback( ( string errorId ) =>
		{
		} );
		
		GCM.SetMessageCallback( ( Dictionary< string, object > table ) =>
		{
		} );
		
		GCM.SetRegisteredCallback( ( string registrationId ) =>
		{						
		} );

		GCM.SetUnregisteredCallback( ( string registrationId ) =>
		{
		} );

		GCM.SetDeleteMessagesCallback( ( int total ) =>
		{
		} );
		
		GCM.Register( SENDER_IDS );
	}
	
    void Update()
    {
	}
	
	void UserInfomationCheck()
	{		
		#if UNITY_ANDROID
		Managers.ConnectData.SetConnect();

		#endif

		setConnectDelegate( Managers.ConnectData );
		Managers.ConnectData.getBalanceData();
	}
	
	IEnumerator LoginStart()
	{
		yield return new WaitForSeconds( 0.5f );
		
		loadingPanel.SetActive( true );
		loadingText.text = Managers.Language.GetTextValue( "MainTitle.Connecting" );
		Managers.KaKao.FacebookInit();
	}
	
	IEnumerator UserInfomationOK()
	{
		yield return new WaitForSeconds( 0.5f );
		userInfomation.SetActive( false );
			
		UserInfomationCheck();
	}
	
	void OnClickLogin()
	{
		if ( Managers.Audio != null )
		{			
			Managers.Audio.PlayFXSound( AudioManager.FX_SOUND.FX_BUTTONDOWN, false );
		}
				
		Managers.KaKao.ActionLogin();
	}
	
	void OnClickFacebookLogin()
	{
		if ( Managers.Audio != null )
		{			
			Managers.Audio.PlayFXSound( AudioManager.FX_SOUND.FX_BUTTONDOWN, false );
		}
			
		firstLogin = true;			
		setKaKaoManagerDelegate( Managers.KaKao );
		Managers.KaKao.FacebookInit();
	}
	
	void OnClickHubLogin()
	{
		if ( Managers.Audio != null )
		{			
			Managers.Audio.PlayFXSound( AudioManager.FX_SOUND.FX_BUTTONDOWN, false );
		}

		firstLogin = true;
		_webViewForGameHub.hubDelegateEvent += hubDelegateEvent;
		_webViewForGameHub.Login();
	}
	
    void OnClickClose()
	{
		if ( Managers.Audio != null )
		{			
			Managers.Audio.PlayFXSound( AudioManager.FX_SOUND.FX_BUTTONDOWN, false );
		}

		Managers.ConnectData.SetConnect( KakaoMyInfo.Instance.myInfo.facebook_id, KakaoMyInfo.Instance.myInfo.hub_id );
		Managers.ConnectData.getUserData( KakaoMyInfo.Instance.myInfo.facebookNickname, KakaoMyInfo.Instance.myInfo.hubNickname );
	}
	
	void OnClickGuestLogin()
	{
		if ( Managers.Audio != null )
		{			
			Managers.Audio.PlayFXSound( AudioManager.FX_SOUND.FX_BUTTONDOWN, false );
		}
		
		PlayerPrefs.SetInt( "isLoginMode", 0 );	
		StartCoroutine( StartLoad( "Loading" ) );
	}
	
	void OnClickCheck1()
	{
		if ( Managers.Audio != null )
		{			
			Managers.Audio.PlayFXSound( AudioManager.FX_SOUND.FX_BUTTONDOWN, false );
		}
		
		info1.isChecked = true;
	
        if( info1.isChecked && info2.isChecked )
		{
			PlayerPrefs.SetInt( "UserInfomation", 1 );
			userInfomation.SetActive( false );
			
			StartCoroutine( UserInfomationOK() );
		}

    }

	void OnClickCheck2()
	{
		if ( Managers.Audio != null )
		{			
			Managers.Audio.PlayFXSound( AudioManager.FX_SOUND.FX_BUTTONDOWN, false );
		}

		info2.isChecked = true;

        if( info1.isChecked && info2.isChecked )
		{
			PlayerPrefs.SetInt( "UserInfomation", 1 );
			
			StartCoroutine( UserInfomationOK() );
		}
    }

	void OnClickGoRanking()
	{	
		Managers.Popup.HidePopupBanner();
	
		if ( isLoginOK == true )
		{	
			PlayerPrefs.SetInt( "isLoginMode", 1 );	
			StartCoroutine( StartLoad( "Ranking" ) );
		}
	}
		
	IEnumerator StartLoad( string strSceneName )
	{			
		loadingText.text = Managers.Language.GetTextValue( "MainTitle.GameStart" );
		loadingPanel.SetActive( true );
		
		AsyncOperation asyncSceneLoad = Application.LoadLevelAsync( strSceneName );
		
		ClearMemory();
		yield return asyncSceneLoad;
		
		loadingPanel.SetActive( false );
	}

	#endregion

	#region PopupDelegate
	
	protected override void CallResponseComplete( eKakaoActionType type, string response )
	{
		if ( type == eKakaoActionType.GameUserCount )
		{
			if ( Managers.KaKao.isUserLogin() )
			{				
				connectButton.SetActive( false );
				loadingPanel.SetActive( true );
				
				Managers.KaKao.ActionLoadGameMe();
				
				loadingText.text = Managers.Language.GetTextValue( "MainTitle.Login" );
			}
			else if ( firstLogin == true )
			{
				connectButton.SetActive( false );
				Managers.KaKao.ActionLogin(); 
			}
			else
			{
				connectButton.SetActive( true );				
				Managers.ConnectData.SetConnect( KakaoMyInfo.Instance.myInfo.facebook_id, KakaoMyInfo.Instance.myInfo.hub_id );
				Managers.ConnectData.getUserData( KakaoMyInfo.Instance.myInfo.facebookNickname, KakaoMyInfo.Instance.myInfo.hubNickname );
			}
		}
		else if ( type == eKakaoActionType.Login )
		{
			if ( response.Equals( "True" ) )
			{
				loadingPanel.SetActive( true );
				loadingText.text = Managers.Language.GetTextValue( "MainTitle.UserData" );
				Managers.KaKao.ActionLoadGameMe();
			}
			else
			{
				Managers.ConnectData.SetConnect( KakaoMyInfo.Instance.myInfo.facebook_id, KakaoMyInfo.Instance.myInfo.hub_id );
				Managers.ConnectData.getUserData( KakaoMyInfo.Instance.myInfo.facebookNickname, KakaoMyInfo.Instance.myInfo.hubNickname );
			}
		}
		else if ( type == eKakaoActionType.LoadGameMe )
		{
			Managers.KaKao.ActionLoadGameFriends();
			loadingText.text = Managers.Language.GetTextValue( "MainTitle.Friend" );
		}
		else if ( type == eKakaoActionType.LoadGameFriends )
		{
			Managers.ConnectData.SetConnect( KakaoMyInfo.Instance.myInfo.facebook_id, KakaoMyInfo.Instance.myInfo.hub_id );
			Managers.ConnectData.getUserData( KakaoMyInfo.Instance.myInfo.facebookNickname, KakaoMyInfo.Instance.myInfo.hubNickname );
		}
		else if ( type == eKakaoActionType.FriendsRankingData )
		{		
			Managers.KaKao.ActionWorldRankingData();
		}
		else if ( type == eKakaoActionType.WorldRankingData )
		{			

			SetUI( true );
		}
	}
	
	void SetUI( bool _isLogin )
	{
		if ( _isLogin == true )
		{				
			playButton.SetActive( true );
			
			
			if ( KakaoMyInfo.Instance.myInfo.facebook_id.Length > 0 )
			{
				Managers.ConnectData.SendLog( "Login", "facebook" ); 
			}
			else
			{				
				Managers.ConnectData.SendLog( "Login", string.Empty ); 
			}
			
			// 받은 선물이 있는지 체크
			if ( Managers.Balance.UserDataExtend.ReceiveMessageData.isInitialize )
			{
				if ( Managers.Balance.UserDataExtend.ReceiveMessageData.ReceiveMessageItemList.Count > 0 )
				{
					Managers.Popup.ShowPopupReceiveMessage();
				}			
			}
			
			if ( Managers.UserData.UserInfor.DailyReward_flag == true )
			{
				UserDataManager.UserInfo userInfo = Managers.UserData.UserInfor;
				userInfo.DailyReward_flag = false;
				Managers.UserData.UserInfor = userInfo;
				
				setPopUpDelegate( Managers.Popup );
				Managers.Popup.ShowPopupNotice_Daily( Managers.UserData.UserInfor.DailyRewardMessage );
			}	

			// Notice
			if ( _isLogin == true && Managers.ConnectData.InitConnect.FullNoticeList.Count > 0 )
			{
				setPopUpDelegate( Managers.Popup );
				Managers.Popup.ShowPopupFullNotice();
			}
			else if ( _isLogin == true && Managers.UserData.PopupItemList.Count > 0 )
			{
				setPopUpDelegate( Managers.Popup );
				Managers.Popup.ShowPopupFullNotice();
			}
			else if (_isLogin == true)
			{
				if( Managers.ConnectData.InitConnect.NoticeEnable )
				{
					setPopUpDelegate( Managers.Popup );
					Managers.Popup.ShowPopupNotice();
				}			
			}
			
			if ( Managers.Balance.UserDataExtend.AttendanceData.IsInitialize )
			{
				attendanceUI.SetDisplay();
			}
		}
		else
		{			
			connectButton.SetActive( true );			
		}
		
		loadingPanel.SetActive( false );
		isLoginOK = _isLogin;
		
		if (_isLogin == true)
		{
			if( Managers.ConnectData.InitConnect.ImageBannerEnable )
			{
				setPopUpDelegate( Managers.Popup );
				Managers.Popup.ShowPopupBanner();
			}		
		}
	}
	
	protected override void CallBackResponseError( eKakaoActionType type, int errorCode, string response )
	{
		SetUI( false );
		
		// 로그인 취소
		if ( errorCode == 2 )
		{
			return;
		}
		
		if ( Managers.Popup != null )
		{
			setPopUpDelegate( Managers.Popup );
			Managers.Popup.ShowPopupKakaoErrorMessage( errorCode );
		}
	}
	
	protected override void DataStreamManagerEventMethod( string sendMode, int state )
	{		
		if ( sendMode == "ReadBalanceDataDebug" || sendMode == "ReadBalanceData" )
		{		
			Managers.ConnectData.getBalanceSubData();
		}
		else if ( sendMode == "ReadUserData" )
		{		
			PlayerPrefs.SetInt( "initGamePlay", 1 );
			
			if ( KakaoMyInfo.Instance.myInfo.facebook_id.Length > 0 )
			{
				Managers.KaKao.ActionFriendsRankingData();
			}
			else
			{
				KakaoMyInfo.Instance.myInfo.facebook_id = string.Empty;
				KakaoMyInfo.Instance.myInfo.facebookNickname = string.Empty;			
				KakaoMyInfo.Instance.myInfo.hub_id = string.Empty;
				KakaoMyInfo.Instance.myInfo.hubNickname = string.Empty;
				SetUI( true );
			}

		}
		else if ( sendMode == "GetConData" )
		{
			System.DateTime March_31_1970 = new System.DateTime( 1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc );			
			double secondsSince1970 = ( System.DateTime.UtcNow - March_31_1970 ).TotalSeconds;
			Managers.ConnectData.SyncGapTime = Managers.ConnectData.InitConnect.ServerStamp - secondsSince1970;
			
			// 30분
			double gapTime = 1800.0f;
			double apkCurrentTime = Managers.ConnectData.CurrentSyncTime;

			if ( Managers.ConnectData.InitConnect.ServerStamp - gapTime > secondsSince1970 || secondsSince1970 > Managers.ConnectData.InitConnect.ServerStamp + gapTime )
			{			
				Managers.Popup.ShowPopupCommonOk( PopupCommonOk.CommonType.TimeSyncError );
				return;
			}			
			
			if ( GCM.GetRegistrationId() != null && !GCM.GetRegistrationId().Equals( string.Empty ) )
			{			
				Managers.ConnectData.SetPushToken();
			}
						
			string version;
			version = Managers.ConnectData.GetCurrentVersion();
			
			bool bTstoreUpdater = false;
			string initVersion = Managers.ConnectData.InitConnect.CurrentVersion;
			
#if UNITY_ANDROID 
		    if (Constants.CURRENT_MARKET != 1 && Constants.CURRENT_MARKET != 3)
		    {
		        if (Managers.ConnectData.InitConnect.TstoreUpdateEnable && bTstoreUpdater)
		        {
		            setPopUpDelegate(Managers.Popup);
		            Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.TstoreUpdate);
		            return;
		        }
		    }
		    if (CompareVersion(version, initVersion) >= 0)
		    {
			    titleAni.Play();
			    
			    // 공지 이벤트
			    Managers.ConnectData.GetPopup_info();
		    }
		    else
		    {
		        setPopUpDelegate(Managers.Popup);
		        Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.Update);

		    }
#endif
			
		}	
		else if ( sendMode == "ReadBalanceDataSub" )
		{	
			preLoginStart();
		}
		else if ( sendMode == "setHubAutoLogin" )
		{			
			if ( firstLogin == true )
			{				
				Managers.ConnectData.SetConnect( KakaoMyInfo.Instance.myInfo.facebook_id, KakaoMyInfo.Instance.myInfo.hub_id );
				Managers.ConnectData.getUserData( KakaoMyInfo.Instance.myInfo.facebookNickname, KakaoMyInfo.Instance.myInfo.hubNickname );
			}
			else
			{				
				preLoginStart();
			}
		}		
		else if ( sendMode == "GetPopup_info" )
		{	
			Managers.ConnectData.getBalanceData();
		}
	}

	protected override void DataStreamManagerErrorEventMethod( string sendMode, int state )
	{
		if ( sendMode == "GetPopup_info" )
		{	
			Managers.ConnectData.getBalanceData();
			return;
		}
		
		Managers.Popup.ShowLoading( false);
		Managers.Popup.ShowPopupCommonOk( PopupCommonOk.CommonType.DataNetworkError );
	}
	
	static int CompareVersion( string a, string b )
	{
		string[] pa = a.Split( '.' );
		string[] pb = b.Split( '.' );
		int n = Math.Max( pa.Length, pb.Length );
		for ( int i = 0; i < n; i++ )
		{
			string sa = i < pa.Length ? pa[i] : "0";
			string sb = i < pb.Length ? pb[i] : "0";
			int x, y;
			int c = ( int.TryParse( sa, out x ) && int.TryParse( sb, out y ) ) ? x.CompareTo( y ) : string.CompareOrdinal( sa, sb );
			if ( c != 0 )
			{
				return c;
			}
		}
		return 0;
	}
	
	void preLoginStart()
	{
		isFacebookHubNetwork = true;
		setKaKaoManagerDelegate( Managers.KaKao );
		StartCoroutine( LoginStart() );
	}
	
	protected override void OnComplete( PopupDelegate obj )
	{
		if ( obj.PopupType == PopupDelegate.type.PopupReward )
		{
		}
		if ( obj.PopupType == PopupDelegate.type.Notice )
		{
		}
		else if ( obj.PopupType == PopupDelegate.type.KakaoErrorMessage )
		{			
			loadingPanel.SetActive( false );
			
			Managers.Popup.ShowLoading( false);
			
			Time.timeScale = 1f;
						
			setConnectDelegate( Managers.ConnectData );
			Managers.ConnectData.getInitConnectData();
			
			obj.gameObject.SetActive( false );
		}
		else if ( obj.PopupType == PopupDelegate.type.NoticeFull )
		{
			obj.gameObject.SetActive( false );
			
			if( !Managers.ConnectData.InitConnect.NoticeEnable )
			{
				if( Managers.ConnectData.InitConnect.EventNoticeEnable )
				{
					setPopUpDelegate( Managers.Popup );
					Managers.Popup.ShowPopupEventNotice();				
				}			
			}
			
			if( Managers.ConnectData.InitConnect.NoticeEnable )
			{
				setPopUpDelegate( Managers.Popup );
				Managers.Popup.ShowPopupNotice();
			}			
		}
	}
	
	void hubDelegateEvent( string action )
	{
		if ( action.Equals( "saveAccountInfo" ) || action.Equals( "saveAccountInfoAndClose" ) )
		{	
			KakaoMyInfo.Instance.setHub( PlayerPrefs.GetString( "hubUserId", string.Empty ), PlayerPrefs.GetString( "hubUserPw", string.Empty ), PlayerPrefs.GetString( "hubNickName", string.Empty ) );		
			Managers.ConnectData.SetConnect( KakaoMyInfo.Instance.myInfo.facebook_id, KakaoMyInfo.Instance.myInfo.hub_id );
			setConnectDelegate( Managers.ConnectData );
			Managers.ConnectData.setHubAutoLogin();
		}
	}
	
    void Terms()
    {   
		Application.OpenURL( string.Format("http://gamehub.example/etc/agree.php?service=R100K&language={0}", Managers.Language.GetSystemLanguage() ) );
    }

	#endregion
	
}
