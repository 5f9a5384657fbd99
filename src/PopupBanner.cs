/*
 * Shows a downloaded image banner that slides in from the top and handles taps on it. SetDisplay
 * clears ImageBannerEnable in the connect data, then loads the image from ImageBannerURL and
 * starts the open tween half a second after it arrives. A tap opens the banner link at once, or
 * for banner type 2 first sends a user-data request whose reply, through the PopupDelegate
 * callbacks, shows a special reward notice if flagged and then opens the link. isOpen records the
 * toggle direction, and the open button stays disabled during a tween until tweenEnd re-enables
 * it.
 */
using UnityEngine;
using System.Collections;

public class PopupBanner : PopupDelegate {
	
	public UIButton bannerButton;
	public UIButton openButton;
	
	public UISprite openButtonBg;
	
	public UITexture bannerTexture;
	
	private Texture2D mTex;

	public Camera cam;
	
	public TweenPosition openTween;
	public TweenPosition closeTween;
	
	private bool isOpen;
	
	public void SetDisplay() {
		CheckReposition();
		// The flag is changed on a local copy and assigned back to InitConnect so that the cleared
		// value is stored.
		ConnectDataManager.InitConnectData initConnect = Managers.ConnectData.InitConnect;
		
		// 끄기..
		initConnect.ImageBannerEnable = false;
		
		Managers.ConnectData.InitConnect = initConnect;
		
		if(mTex != null) {
			Destroy(mTex);
		}
		// This temporary texture is destroyed and replaced once the download finishes.
		mTex = new Texture2D(640, 100);
		
		StartCoroutine(UserImageLoading(Managers.ConnectData.InitConnect.ImageBannerURL));
	}
	
	void CheckReposition() {
		// This is an exact float comparison: only a size of exactly 1.1 sets the tween path to
		// 296→196; any other size keeps the positions already set on the tweens.
		if(cam.orthographicSize == 1.1f) {
			openTween.from = new Vector3(0f, 296f, 0f);
			openTween.to = new Vector3(0f, 196f, 0f);
			
			closeTween.from = new Vector3(0f, 196f, 0f);
			closeTween.to = new Vector3(0f, 296f, 0f);
		}
	}
	
	IEnumerator UserImageLoading(string _url) {
		WWW www = new WWW(_url);
		yield return www;
		
		if(mTex != null) {
			Destroy(mTex);
		}
		mTex = www.texture;
		
		if(mTex != null) {
			bannerTexture.mainTexture = mTex;
		}
		
		www.Dispose();
		
		// The 0.5 s pause delays the slide-in after the image is set; isOpen becomes true so the
		// next toggle closes the banner.
		yield return new WaitForSeconds(0.5f);
		isOpen = true;
		openTween.enabled = true;
		openButtonBg.spriteName = "banner_close_img";
		openButton.isEnabled = false;
	}
	
	void OnDestroy() {
		if(mTex != null) {
			Destroy(mTex);
		}
	}
	
	public void OnClickBanner() {
		if(Managers.Audio != null) {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}

		if(Managers.ConnectData.InitConnect.ImageBannerLinkEnable) {
			// Type 2 waits for the user-data reply before opening the link; every other type
			// toggles the banner and opens the link immediately.
			if(Managers.ConnectData.InitConnect.ImageBannerType == 2) {
				
				Managers.ConnectData.SendLog("banner_event_click");
				setConnectDelegate(Managers.ConnectData);
				Managers.ConnectData.setEventBannerUserData();
			}else {
				OnClickOpenButton();
				
				Application.OpenURL(Managers.ConnectData.InitConnect.ImageBannerLink);
				Managers.ConnectData.SendLog("banner_normal_click");
			}
		}
	}
	
	void OnClickOpenButton() {
		if(Managers.Audio != null) {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		// Both branches disable the open button; only tweenEnd turns it back on.
		isOpen = !isOpen;
		if(isOpen) {
			openTween.enabled = true;
			openTween.ResetToBeginning();
			openButtonBg.spriteName = "banner_close_img";
			openButton.isEnabled = false;
		}else {
			closeTween.enabled = true;
			closeTween.ResetToBeginning();
			openButtonBg.spriteName = "banner_open_img";
			openButton.isEnabled = false;
		}
	}
	
	void tweenEnd() {
		openTween.enabled = false;
		closeTween.enabled = false;
		openButton.isEnabled = true;
	}
	
	protected override void DataStreamManagerEventMethod(string sendMode, int state) {
		Managers.Popup.ShowLoading(false);
		if(sendMode == "CheckAndUpdateUser") {
			
			// The reward flag is cleared on a copy of UserInfor and written back before the notice
			// appears, and only the first message in the list is shown.
			if(Managers.UserData.UserInfor.SpecialReward_flag) {
                UserDataManager.UserInfo userInfo = Managers.UserData.UserInfor;
                userInfo.SpecialReward_flag = false;

                Managers.UserData.UserInfor = userInfo;

                if(Managers.UserData.UserInfor.SpecialRewardMessageList.Count > 0) {
                setPopUpDelegate(Managers.Popup);
				Managers.Popup.ShowPopupNotice_Special(Managers.UserData.UserInfor.SpecialRewardMessageList[0]);
				}
			}
			
			OnClickOpenButton();
			
			Application.OpenURL(Managers.ConnectData.InitConnect.ImageBannerLink);
		}
	}
	
	protected override void DataStreamManagerErrorEventMethod(string sendMode, int state) {
		Managers.Popup.ShowLoading(false);
		if(sendMode == "CheckAndUpdateUser") {
			// State 444 opens the link like a success but skips the reward check; any other error
			// shows the network-error popup instead.
			if(state == 444) {
				OnClickOpenButton();
				
				Application.OpenURL(Managers.ConnectData.InitConnect.ImageBannerLink);
			}else {
				Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
			}
		}
	}
}
