/*
 * Shows full-screen image banners one at a time. Server notices come first, from the connect
 * data's FullNoticeList, then cross banners from the user data's PopupItemList. Each list is
 * consumed from the front as entries are shown or skipped. An entry is skipped when PlayerPrefs
 * holds today's date under its NoticeFull_ or CrossFull_ key, which OnClickClose writes when the
 * "don't show again" box is ticked. Closing re-enters the same SetDisplay method, so notices fall
 * through to cross banners, and an empty cross list fires onCompleteDelegate.
 */
using UnityEngine;
using System.Collections;

//----------------------------------------------------------------------------------
// 팝업 : Notice 팝업 Fullimage
//----------------------------------------------------------------------------------
public class PopupNoticeFullImage : PopupDelegate
{
	public enum NoticeType
	{
		None = 0,
		Notice,		//Notice
		EventNotice,	//이벤트 배너
		Cross,	//교차 배너 Setting의 Notice 아이템에 들어가는 이미지들
	}

	/// <summary>
	/// Decides which list OnClickClose advances and whether OnClickBanner waits for a server reply;
	/// it is set again for each entry shown.
	/// </summary>
	public NoticeType noticeType;
	
	public UITexture _mainTexture;
	public UISprite bottomSprite;
	public UIToggle noSeeCheckbox;		///다시는 보지 않기 체크 박스.
	public Transform bottomSet;

	public UIButtonMessage linkButton;

	/// <summary>
	/// Texture downloaded for the current banner; destroyed before each replacement and in
	/// OnDestroy.
	/// </summary>
	private Texture2D mTex;
	/// <summary>
	/// Notice entry currently on screen, already removed from FullNoticeList; the banner click and
	/// the data-stream handlers read its link and event index.
	/// </summary>
	private ConnectDataManager.NoticeInfo currentNoticeInfo;
	/// <summary>
	/// Cross-banner entry currently on screen, already removed from PopupItemList; its PopUpIndex
	/// keys the CrossFull_ preference.
	/// </summary>
	private GameBalanceDataManager.PopupItem currentPopupItem;
	
	/// <summary>
	/// UI-space screen size set by CalculateSize; the image area uses height minus 60 so the bottom
	/// strip fits below it.
	/// </summary>
	private float width;
	private float height;
	
	public void SetDisplay_Notice()
	{
		CalculateSize();

		noSeeCheckbox.isChecked = false;
		noticeType = NoticeType.Notice;
		
		linkButton.functionName = "OnClickBanner";
		
		// Places the bottom strip at the lower screen edge, e.g. a height of 720 puts it at y =
		// -360.
		bottomSprite.transform.localPosition = new Vector3(0, -height/2.0f, 0);
		
		ConnectDataManager.InitConnectData temp = Managers.ConnectData.InitConnect;
		bool isNoticePopup = false;
		
		// Each pass removes the head entry whether it is skipped or shown, so the loop stops at
		// the first showable notice or when the list is empty.
		while(0 < temp.FullNoticeList.Count)
		{		
			currentNoticeInfo = new ConnectDataManager.NoticeInfo();
			
			currentNoticeInfo = temp.FullNoticeList[0];
			// The default "0" never equals a date string, so a notice with no saved dismissal is
			// always considered.
			string nowDate = PlayerPrefs.GetString( string.Format("NoticeFull_{0}", currentNoticeInfo.EventIndex ) , "0" );
			
			// Dismissed today, so it is dropped; on a later day the stored date string no longer
			// matches and the notice shows again.
			if( nowDate.CompareTo( System.DateTime.Today.ToString() ) == 0 )
			{
				temp.FullNoticeList.RemoveAt(0);
				continue;
			}
			
			// Entries not flagged as initialized are discarded without display.
			if (currentNoticeInfo.IsInitailize)
			{
				if (mTex != null) GameObject.Destroy (mTex);
				mTex = new Texture2D( (int)width , (int)(height-60));
				
				// Type 1 and 2 select plain or event behaviour; any other value keeps the Notice
				// type set above.
				if( currentNoticeInfo.Type == 1 )
				{
					noticeType = NoticeType.Notice;
				}
				else if( currentNoticeInfo.Type == 2 )
				{
					noticeType = NoticeType.EventNotice;
				}
				
				temp.FullNoticeList.RemoveAt(0);

				StartCoroutine (UserImageLoading (currentNoticeInfo.ImageURL));
				isNoticePopup = true;
				break;
			}
			else 
			{
				temp.FullNoticeList.RemoveAt(0);
				continue;
			}
		}

		// Writes the shortened list back so removed notices are not offered again.
		Managers.ConnectData.InitConnect = temp;

		// With no notice left, the same popup moves on to cross banners.
		if( !isNoticePopup )
		{
			SetDisplay_Cross();
		}
	}

	public void SetDisplay_Cross()
	{
		CalculateSize();
		
		noticeType = NoticeType.Cross;

		linkButton.functionName = "OnClickCrossBanner";
		noSeeCheckbox.isChecked = false;
		
		bool isCrossPopup = false;

		// Same front-consuming walk as the notice loop, this time over PopupItemList.
		while(0 < Managers.UserData.PopupItemList.Count) 
		{
			currentPopupItem = new GameBalanceDataManager.PopupItem();

			currentPopupItem = Managers.UserData.PopupItemList[0];
			
			string nowDate = PlayerPrefs.GetString( string.Format("CrossFull_{0}", currentPopupItem.PopUpIndex) , "0" );
			
			if( nowDate.CompareTo( System.DateTime.Today.ToString() ) == 0 )
			{
				Managers.UserData.PopupItemList.RemoveAt(0);
				continue;
			}

			// An entry needs both an index, which is its preference key, and an image URL;
			// otherwise it is discarded.
			if (currentPopupItem.PopUpIndex.Equals(string.Empty) != true 
			    && currentPopupItem.ImageURL.Equals(string.Empty) != true) 
			{
				if (mTex != null) GameObject.Destroy (mTex);
				mTex = new Texture2D( (int)width , (int)(height-60));
				
				Managers.UserData.PopupItemList.RemoveAt(0);
				
				StartCoroutine (UserImageLoading (currentPopupItem.ImageURL));
				isCrossPopup = true;
				break;
			}
			else 
			{
				Managers.UserData.PopupItemList.RemoveAt(0);
				continue;
			}
		}
		
		// When neither list has anything left to show, the completion callback ends the popup
		// sequence.
		if( !isCrossPopup && onCompleteDelegate != null )
		{
			onCompleteDelegate(this);
		}
	}
	
	/// <summary>
	/// Shows the loading indicator while the image downloads, then sizes the texture widget to the
	/// computed screen area. It is raised 30 units so the 60-unit strip below stays clear, e.g. 480
	/// by 660 on a 480 by 720 screen.
	/// </summary>
	IEnumerator UserImageLoading(string _url)
	{
		Managers.Popup.ShowLoading(true);

		WWW www = new WWW (_url);
		
		yield return www;
		
		if (mTex != null) GameObject.Destroy (mTex);
		mTex = www.texture;
		
		_mainTexture.transform.localPosition = new Vector3( 0, 30, 0);
		_mainTexture.width = (int)width; 
		_mainTexture.height = (int)(height-60); 
		
		// If the download yields no texture, the widget keeps its previous texture.
		if (mTex != null)
		{
			_mainTexture.mainTexture = mTex;
		}
		
		www.Dispose();
		
		Managers.Popup.ShowLoading(false);
		
		yield return new WaitForSeconds( 0.5f );
	}
	
	void OnDestroy()
	{
		if (mTex != null)
		{
			GameObject.Destroy (mTex);
		}
	}
	
	void OnClickClose()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		
		// Ticking the box stores today's date for this notice, so SetDisplay_Notice skips it for
		// the rest of the day; either way the next notice is shown.
		if( noticeType == NoticeType.Notice ) 																	///노티스 Fullimage 는 한번만 보여주고 끝낸다.
		{
			if( noSeeCheckbox.isChecked ) 																		///다시는 보지 않기 체크 박스 Checked 인경우에 처리.
			{
				PlayerPrefs.SetString( string.Format("NoticeFull_{0}", currentNoticeInfo.EventIndex ) , System.DateTime.Today.ToString() );
			}
			else
			{
			}
			
			SetDisplay_Notice();
		}
		else if( noticeType == NoticeType.EventNotice )
		{
			SetDisplay_Notice();
		}
		else if( noticeType == NoticeType.Cross )																		///교차 배너는 매일 보여준다.
		{
			if( noSeeCheckbox.isChecked ) 																		///다시는 보지 않기 체크 박스 Checked 인경우에 처리.
			{
				PlayerPrefs.SetString( string.Format("CrossFull_{0}", currentPopupItem.PopUpIndex) , System.DateTime.Today.ToString() );
			}
			else
			{
			}
			
			// Moves to the next cross banner, or completes when none remain.
			SetDisplay_Cross();
		}
	}
	
	public void OnClickBanner()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		
		// Taps on notices with links disabled are ignored.
		if( currentNoticeInfo.LinkEnable )
		{
			// Event banners send a server request and open the link only in
			// DataStreamManagerEventMethod, after a CheckAndUpdateUser result; plain notices open
			// the link at once and close.
			if( noticeType == NoticeType.EventNotice )
			{
				setConnectDelegate(Managers.ConnectData);
				
				Managers.ConnectData.setEventBannerUserData ( currentNoticeInfo.EventIndex );
				
				//컨넥보낸다.
				Managers.ConnectData.SendLog("fullnotice_event_click", currentNoticeInfo.EventIndex.ToString() );
			}
			else
			{
				Application.OpenURL(currentNoticeInfo.LinkURL);
				Managers.ConnectData.SendLog("fullnotice_nomal_click", currentNoticeInfo.EventIndex.ToString() );
				OnClickClose();
			}
		}
	}
	
	public void OnClickCrossBanner()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		
		// Taps on cross banners without a link URL are ignored.
		if (currentPopupItem.LinkURL.Equals(string.Empty) != true) 
		{
			Managers.ConnectData.SendLog("cross_click", currentPopupItem.PopUpIndex.ToString() );
			Application.OpenURL (currentPopupItem.LinkURL);
			OnClickClose ();
		}
	}
	
	public void onClickNoSeeCheck()
	{
		
	}

	//----------------------------------------------------------------------------------
	// Event Hanler
	//----------------------------------------------------------------------------------
	protected override void DataStreamManagerEventMethod(string sendMode, int state) //BaseUserDataEvent
	{
		// Only the CheckAndUpdateUser result is acted on; other send modes just hide the loading
		// indicator.
		Managers.Popup.ShowLoading( false );
		
		if( sendMode == "CheckAndUpdateUser" )
		{
			// A pending special reward is shown before leaving: the flag is cleared and written
			// back through the property, and the first queued message is displayed.
			if( Managers.UserData.UserInfor.SpecialReward_flag == true )
			{
				UserDataManager.UserInfo temp = Managers.UserData.UserInfor;
				
				temp.SpecialReward_flag = false;
				
				Managers.UserData.UserInfor = temp;
				
				Managers.Popup.ShowPopupNotice_Special( Managers.UserData.UserInfor.SpecialRewardMessageList[0] );
			}
			
			Application.OpenURL( currentNoticeInfo.LinkURL );
			OnClickClose();
		}
	}
	
	protected override void DataStreamManagerErrorEventMethod(string sendMode, int state) 	//BaseUserDataEvent
	{
		Managers.Popup.ShowLoading( false );
		
		if( sendMode == "CheckAndUpdateUser" )
		{
			// State 444 takes the same path as success, opening the link and moving on; any other
			// error shows the network error popup and leaves this banner up.
			if ( state == 444 ) 
			{
				Application.OpenURL( currentNoticeInfo.LinkURL );
				OnClickClose();
			}
			else
			{
				Managers.Popup.ShowPopupCommonOk (PopupCommonOk.CommonType.DataNetworkError);
			}
		}
	}	

	/// <summary>
	/// Converts screen pixels to UIRoot units using activeHeight divided by Screen.height. Example:
	/// activeHeight 720 on a 960 by 1440 pixel screen gives ratio 0.5, width 480 and height 720;
	/// iPhone mode scales these by 1.1 and 1.12 to 528 and 806.4.
	/// </summary>
	void CalculateSize()
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float ratio = (float)root.activeHeight / (float)Screen.height;
		float scale = 1.0f;

		if( CamaraIphoneMode.IsIphoneMode() )
		{
			scale = 1.1f;
			width = Mathf.Ceil(Screen.width * ratio) * scale;
			height = Mathf.Ceil(Screen.height * ratio) * (scale + 0.02f);
		}
		else
		{
			width = Mathf.Ceil(Screen.width * ratio);
			height = Mathf.Ceil(Screen.height * ratio);
		}
	}
}
