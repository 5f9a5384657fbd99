/*
 * Displays a fixed-layout notice image or event notice image whose URLs and link settings come
 * from the connect data. Each SetDisplay method clears its Enable flag so the notice is not
 * offered again, picks the button set from the matching MoreButtonEnable flag, and starts the
 * shared download coroutine. Closing a plain notice chains to the event notice through the popup
 * manager while EventNoticeEnable is still set; closing an event notice just hides the object.
 */
using UnityEngine;
using System.Collections;

//----------------------------------------------------------------------------------
// 팝업 : Notice
//----------------------------------------------------------------------------------
public class PopupNoticeImage : PopupDelegate
{
	public enum NoticeType
	{
		None = 0,
		Notice,		//Notice
		EventNotice,	//이벤트 배너
	}
	
	public NoticeType noticeType;

	public GameObject buttonSet1_Close;
	public GameObject buttonSet2_MoreClose;
	
	public UITexture _mainTexture;
	public UIScrollView texturePanel;
	public TweenPosition tween;

	private Texture2D mTex;

	//-------------------------------------------------------------------
	//
	//-------------------------------------------------------------------
	public void SetDisplay_EventNotice()
	{
		gameObject.gameObject.SetActive(true);
		
		noticeType = NoticeType.EventNotice;
		

		// With the link enabled, the set containing the extra button replaces the close-only set.
		if( Managers.ConnectData.InitConnect.EventNoticeMoreButtonEnable )
		{
			buttonSet2_MoreClose.SetActive (true);
			buttonSet1_Close.SetActive (false);
		}
		else
		{
			buttonSet2_MoreClose.SetActive (false);
			buttonSet1_Close.SetActive (true);
		}
		
		ConnectDataManager.InitConnectData temp = Managers.ConnectData.InitConnect;
		// Clears the flag through a read-modify-write of InitConnect, so closing a plain notice
		// won't reopen this event notice.
		temp.EventNoticeEnable = false;
		Managers.ConnectData.InitConnect = temp;

		if (mTex != null) GameObject.Destroy (mTex);
		mTex = new Texture2D( 750,350);
		
		StartCoroutine (UserImageLoading (Managers.ConnectData.InitConnect.EventNoticeImageURL));
	}
	
	public void SetDisplay_Notice()
	{
		noticeType = NoticeType.Notice;
		
		if( Managers.ConnectData.InitConnect.NoticeMoreButtonEnable )
		{
			buttonSet2_MoreClose.SetActive (true);
			buttonSet1_Close.SetActive (false);
		}
		else
		{
			buttonSet2_MoreClose.SetActive (false);
			buttonSet1_Close.SetActive (true);
		}
		
		ConnectDataManager.InitConnectData temp = Managers.ConnectData.InitConnect;
		// Once shown, the plain notice is marked as done in the same way.
		temp.NoticeEnable = false;
		Managers.ConnectData.InitConnect = temp;
		
		if (mTex != null) GameObject.Destroy (mTex);
		mTex = new Texture2D( 750,350);
		
		StartCoroutine (UserImageLoading (Managers.ConnectData.InitConnect.NoticeImageURL));
	}
	
	
	//-------------------------------------------------------------------
	//
	//-------------------------------------------------------------------
	IEnumerator UserImageLoading(string _url) //텍스쳐 로드
	{
		// Resets the slide tween, downloads the image, and sizes the texture widget to the image's
		// own pixel size. It then re-centres the scroll view, and the tween starts only half a
		// second after loading ends.
		Managers.Popup.ShowLoading(true);
		
		tween.ResetToBeginning();
		
		WWW www = new WWW (_url);
		
		yield return www;
		
		if (mTex != null) GameObject.Destroy (mTex);
		mTex = www.texture;
		
		_mainTexture.width = mTex.width; 
		_mainTexture.height = mTex.height;
		
		if (mTex != null)
		{
			_mainTexture.mainTexture = mTex;
		}
		
		www.Dispose();
		
		Managers.Popup.ShowLoading(false);
		
		// Runs after the size change so the scroll view measures the new content bounds.
		texturePanel.ResetPosition();
		
		yield return new WaitForSeconds( 0.5f );
		
		tween.enabled = true;
	}
	
	void OnDestroy()
	{
		if (mTex != null)
		{
			GameObject.Destroy (mTex);
		}
	}
	
	public void OnClickMoreButton()
	{
		// The tap is logged even when the link is disabled; the link opens only when the matching
		// MoreButtonEnable flag is true.
		if ( noticeType == NoticeType.Notice) 
		{
			if( Managers.ConnectData.InitConnect.NoticeMoreButtonEnable )
			{
				if (Managers.Audio != null)
				{
					Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
				}
				
				Application.OpenURL(Managers.ConnectData.InitConnect.NoticeLink);
			}
			
			Managers.ConnectData.SendLog( "notice_normal_click" );
		}
		else if( noticeType == NoticeType.EventNotice )
		{
			if( Managers.ConnectData.InitConnect.EventNoticeMoreButtonEnable )
			{				
				if (Managers.Audio != null)
				{
					Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
				}
				Application.OpenURL(Managers.ConnectData.InitConnect.EventNoticeLink);
			}
			
			Managers.ConnectData.SendLog( "notice_event_click" );
		}
	}
	
	void OnClickClose()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
		
		if (noticeType == NoticeType.Notice) 
		{
			//이벤트 배너가 있으면 즉시 보여준다.
			if( Managers.ConnectData.InitConnect.EventNoticeEnable )
			{
				Managers.Popup.ShowPopupEventNotice();
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
		else if (noticeType == NoticeType.EventNotice)
		{
			gameObject.SetActive(false);
		}
	}


	void endOpen()
	{
	}
}
