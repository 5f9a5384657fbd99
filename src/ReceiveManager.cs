/*
 * Popup that lists received game messages and accepts them. SetKakaoDelegate registers with the
 * Kakao manager, requests the messages and shows a loading indicator. On the LoadGameMessage
 * response, a coroutine destroys the old rows, waits a frame, and builds one ReceiveListData row
 * per entry in KakaoLeaderBoard.Instance.reciveGameMessages. Accepting one row or all rows sends a
 * Kakao request. Its response grants the rewards through UserData and sends a log through
 * ConnectData. When the data stream reports "SaveUserData", the messages are reloaded and the list
 * is rebuilt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReceiveManager : PopupDelegate {
	public UIGrid receiveRoot;
	public GameObject receiveData;
	/// <summary>
	/// The row whose accept request is pending. OnReceiveMessage sets it and the AcceptMessage
	/// response reads it.
	/// </summary>
	ReceiveListData _receiveData;


	bool isOK = false;
	
	List<ReceiveListData> _receiveList;
	
	public UIButton allReceiveButton;
	
	// Use this for initialization
	void Awake () {
		// The list is created in Awake so it exists before any response arrives.
		_receiveList = new List<ReceiveListData>();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetKakaoDelegate() {
		setKaKaoManagerDelegate(Managers.KaKao);
		
		LoadUserData();
	}
	
	void LoadUserData() {
		Managers.KaKao.ActionLoadGameMessage();
		Managers.Popup.ShowLoading(true);
	}
	
	void SetReceiveData() {
		// The count is updated before the refresh delegate runs, so listeners see the new number.
		KakaoMyInfo.Instance.myInfo.messageCount = KakaoLeaderBoard.Instance.reciveGameMessages.Count;


		if( onRefreshDelegate != null ) {
			onRefreshDelegate();
		}
		
		for(int i=0; i<KakaoLeaderBoard.Instance.reciveGameMessages.Count; i++) {
			GameObject go = NGUITools.AddChild( receiveRoot.gameObject, receiveData);
			
			ReceiveListData rd = go.GetComponent<ReceiveListData>();
			
			rd.SetReceiveData( i, KakaoLeaderBoard.Instance.reciveGameMessages[i].msg_seq, KakaoLeaderBoard.Instance.reciveGameMessages[i].userkey, KakaoLeaderBoard.Instance.reciveGameMessages[i].remained_sec, 
			                   KakaoLeaderBoard.Instance.reciveGameMessages[i].item_type, KakaoLeaderBoard.Instance.reciveGameMessages[i].item_index, KakaoLeaderBoard.Instance.reciveGameMessages[i].item_count, 
			                   KakaoLeaderBoard.Instance.reciveGameMessages[i].msg_img, KakaoLeaderBoard.Instance.reciveGameMessages[i].msg_title, KakaoLeaderBoard.Instance.reciveGameMessages[i].msg_body );

			// Each new row has no handler yet, so this subscription is accepted by the row's
			// first-only add accessor.
			rd.OnReceiveMessage += OnReceiveMessage;

			_receiveList.Add( rd );
		}

		// Accept-all is disabled when there are no messages to accept.
		if(KakaoLeaderBoard.Instance.reciveGameMessages.Count == 0)
		{
			allReceiveButton.isEnabled = false;
		}
		else
		{
			allReceiveButton.isEnabled = true;
		}

		receiveRoot.repositionNow = true;
	}

	/// <summary>
	/// GameObject.Destroy takes effect after the current frame. Waiting one frame lets the old rows
	/// disappear before new ones are added and the grid is repositioned.
	/// </summary>
	IEnumerator ClearReceiveData () {
		if(_receiveList.Count > 0) {

			for (int i=0; i<_receiveList.Count; i++) {
				_receiveList[i].DestroyItem();
			}
		}

		receiveRoot.Reposition ();
		_receiveList.Clear ();

		yield return null;


		SetReceiveData ();
	}
	
	protected override void CallResponseComplete( eKakaoActionType type, string response) {
		if( type == eKakaoActionType.LoadGameMessage ) {
			StartCoroutine(ClearReceiveData());
			
			// Loading is hidden here, even though the rows are built on the next frame.
			Managers.Popup.ShowLoading(false);
		}
		else if( type == eKakaoActionType.AcceptMessage ) {
			// Uses the row saved by the last click. The reward is applied locally, then reported.
			Managers.UserData.SetRewardItem(_receiveData.Item_type, _receiveData.Item_index, _receiveData.Item_count );
			setConnectDelegate(Managers.ConnectData);
			Managers.ConnectData.setUserData(string.Format("ReceiveMessage_type={0}_index={1}_amount={2}", _receiveData.Item_type.ToString(),_receiveData.Item_index.ToString(), _receiveData.Item_count.ToString()));
			Managers.ConnectData.SendLog("ReceiveMessage", _receiveData.Item_type.ToString(), _receiveData.Item_index.ToString(), _receiveData.Item_count.ToString());
		}
		else if( type == eKakaoActionType.AcceptAllMessages ) {
			// Rewards every listed row. With an empty list no log is sent, so loading is hidden
			// here directly. Otherwise it is hidden in DataStreamManagerEventMethod.
			if(_receiveList.Count > 0) {
				for(int i=0; i<_receiveList.Count; i++) {
					Managers.UserData.SetRewardItem(_receiveList[i].Item_type, _receiveList[i].Item_index, _receiveList[i].Item_count );
				}
				setConnectDelegate(Managers.ConnectData);
				Managers.ConnectData.setUserData(string.Format("ReceiveMessageAll_itemCount={0}", _receiveList.Count.ToString()));
				Managers.ConnectData.SendLog("ReceiveMessageAll", _receiveList.Count.ToString());
			}
			else
			{
				Managers.Popup.ShowLoading(false);
			}
		}
	}
	
	/// <summary>
	/// Hides loading and shows a popup for the Kakao error code.
	/// </summary>
	protected override void CallBackResponseError( eKakaoActionType type, int errorCode, string response ) {
		Managers.Popup.ShowLoading(false);
		
		if (Managers.Popup != null) {
			setPopUpDelegate(Managers.Popup);
			Managers.Popup.ShowPopupKakaoErrorMessage(errorCode);
		}
	}
	
	/// <summary>
	/// Plays the button sound, then passes this popup to the completion delegate so the owner can
	/// close it.
	/// </summary>
	void OnClickClose() {
		if( Managers.Audio != null )
		{
			Managers.Audio.PlayFXSound( AudioManager.FX_SOUND.FX_BUTTONDOWN );
		}
		if( onCompleteDelegate != null ) {
			onCompleteDelegate(this);
		}
	}
	
	void OnClickReceiveAllMessages() {
		if( Managers.Audio != null )
		{
			Managers.Audio.PlayFXSound( AudioManager.FX_SOUND.FX_BUTTONDOWN );
		}
		
		Managers.Popup.ShowLoading(true);
		Managers.KaKao.ActionAcceptAllMessages();
		
	}
	
	/// <summary>
	/// Handler for a row click. It shows loading and sends the row's message sequence and user key.
	/// </summary>
	void OnReceiveMessage( GameObject _obj ) {
		Managers.Popup.ShowLoading(true);
		
		_receiveData = _obj.GetComponent<ReceiveListData>();
		Managers.KaKao.ActionAcceptMessage(_receiveData.Msg_seq, _receiveData.Userkey);
	}


	#region DataStreamManager Implements

	/// <summary>
	/// After the "SaveUserData" result, the messages are reloaded, which rebuilds the list through
	/// CallResponseComplete.
	/// </summary>
	protected override void DataStreamManagerEventMethod( string sendMode, int state ) {
		Managers.Popup.ShowLoading(false);

		if( sendMode == "SaveUserData" ) {
			Managers.KaKao.ActionLoadGameMessage();
		}
	}

	protected override void DataStreamManagerErrorEventMethod( string sendMode, int state ) {
		Managers.Popup.ShowLoading(false);
		Managers.Popup.ShowPopupCommonOk( PopupCommonOk.CommonType.DataNetworkError );
	}
	
	#endregion

}
