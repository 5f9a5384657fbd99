/*
 * Routes game requests to the Facebook SDK or to NativeHelper and reports the results under an
 * eKakaoActionType. Each Action method records the request in currentState and starts it; the
 * matching callback passes the action type and response text to rn. Failures become JSON text with
 * status and txt and go through CallBackResponseError, which pulls out the status number. Loading
 * the profile also fills KakaoMyInfo and KakaoLeaderBoard, and loading friends stores the raw text
 * in KakaoMyInfo. Public static fields keep request parameters such as the message recipient and
 * the accepted message key.
 */
using UnityEngine;
using Facebook;
using System;
using SimpleJSON;

public class KakaoManager : KaKaoManagerDelegate {

	#region StatusProperty
	/// <summary>
	/// Last action started; each Action method sets it and no callback clears it.
	/// </summary>
	private eKakaoActionType currentState = eKakaoActionType.None;
	/// <summary>
	/// Text status, changed only when parsing an invite filter fails.
	/// </summary>
	private string status = "Ready";
	#endregion

	/// <summary>
	/// Filled in Start with the enum values 0 through 10, in order.
	/// </summary>
	private eKakaoActionType[] actions;

	#region Hub

	public static string sendMessageUserId = string.Empty;
	public static string sendMessageString = string.Empty;

	public static string inviteMessageStringFormat = string.Empty;
	public static string inviteMessageString = string.Empty;
	/// <summary>
	/// Message key from the latest ActionAcceptMessage call, stored before its request starts.
	/// </summary>
	public static int accept_msg_seq;
	public static int accept_msg_userkey;

	/// <summary>
	/// Copies the invite text template from the balance data when Managers.Balance exists;
	/// otherwise the empty default remains.
	/// </summary>
	private void syncReciveData()
	{ if (Managers.Balance != null) {inviteMessageStringFormat = Managers.Balance.KakaoInfo.InviteMessage; } }
    #endregion
	
	#region Unity Methods

	// Use this for initialization
	void Start() {
		Application.runInBackground = true;

		actions = new eKakaoActionType[11];
		for(int i = 0; i < 11; i++){
			actions[i] = (eKakaoActionType)i;
		}

        syncReciveData();
    }
	#endregion



	#region LocalMethod
	public void printScreen(string msg) {
	}
	#endregion
	

	#region Facebook
	public static bool isFacebookInit;

	/// <summary>
	/// isFacebookInit is static, so a second call, even from another instance, skips FB.Init and
	/// immediately reports the same status 0 success JSON.
	/// </summary>
	public void FacebookInit()
    {
        currentState = eKakaoActionType.Initialize;
        if(KakaoManager.isFacebookInit== false)
			this.CallFBInit();
		else
		{
			string str = "{\"status\":0,\"txt\":\"Init OK\"}";
			this.rn.Invoke(eKakaoActionType.Initialize, str);
		}
	}

	private void CallFBInit()	
	{
		FB.Init(OnInitComplete, OnHideUnity);
	}

	void OnInitComplete()	
	{
		// The flag is set before reporting, so a FacebookInit call made from the handler does not
		// start FB.Init again.
		isFacebookInit = true;
		string str = "{\"status\":0,\"txt\":\"Init OK\"}";
		this.rn.Invoke(eKakaoActionType.Initialize, str);
	}
	void OnHideUnity(bool isGameShown)	{}

	#endregion

	#region Login
	/// <summary>
	/// Returns FB.IsLoggedIn unchanged.
	/// </summary>
	public bool isUserLogin() {
        if (FB.IsLoggedIn )
        {
            
            return true;
        }
		else
			return false;

	}

	public void ActionLogin() {

		// Asks for the email and publish_actions permissions; the outcome arrives in
		// LoginCallback.
		FB.Login("email,publish_actions", LoginCallback);
		currentState = eKakaoActionType.Login;
	}

	private void CallFBLogin()	{
		FB.Login("email,publish_actions", LoginCallback);
	}


	public void CallBackLogin(bool loginok) {
		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.Login, loginok.ToString());

		} else {
		}
	}

	/// <summary>
	/// An SDK error reports status 500; a callback without an error but still logged out counts as
	/// a cancel with status 2; otherwise rn gets "True", the same text CallBackLogin(true) produces
	/// through bool.ToString().
	/// </summary>
	void LoginCallback(FBResult result) {
		string txt = string.Empty;
		if (result.Error != null) {
			txt = "{\"status\":500,\"txt\":\"Login Error\"}";
			CallBackResponseError(txt);
		} else if (!FB.IsLoggedIn) {
			txt = "{\"status\":2,\"txt\":\"Login Cancel\"}";
			CallBackResponseError(txt);
		} else {
			this.rn.Invoke(eKakaoActionType.Login, "True");
		}
	}
	#endregion

	#region Logout
	public void ActionLogout() {
		currentState = eKakaoActionType.Logout;
		
		FB.Logout();
		// Completion is reported as soon as FB.Logout returns, without waiting for any callback.
		CallResponseCompleteLogout("Logout OK");
		
	}
	
	public void CallResponseCompleteLogout(string response) {

		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.Logout, response);
		} else {
		}
	}
	#endregion

	#region LoadGameMe
	public void ActionLoadGameMe() {
		currentState = eKakaoActionType.LoadGameMe;
		// Requests only the id, name, link, gender, first and last name of the current user.
		FB.API("/me?fields=id,name,link,gender,first_name,last_name", HttpMethod.GET, CallResponseCompleteLoadGameMe);
	}

	public void CallResponseCompleteLoadGameMe(FBResult result) {

		string txt = string.Empty;
		// A null result or an SDK error is reported only when onErrorDelegate is set, and the
		// parsers below are skipped either way.
		if (result == null || result.Error != null) {
			if (this.onErrorDelegate != null) {
				txt = "{\"status\":500,\"txt\":\"Login Error\"}";
				CallBackResponseError(txt);
			}
			return;
		}

		// Both parsers get the same response text: KakaoMyInfo keeps name and id, and setGameMe
		// reads its own keys, which fall back to defaults when absent.
		KakaoMyInfo.Instance.setFacebook(result.Text);
		KakaoLeaderBoard.Instance.setGameMe(result.Text);
  
        if (this.rn != null) {
		    this.rn.Invoke(eKakaoActionType.LoadGameMe, result.Text);
		} else {
		}
        
	}
	#endregion
	
	#region Called when the user response.
	public void CallResponseComplete(string response) {
		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.Friends, response);
		} else {
		}
	}
	
	public void CallBackResponseError(string response) {
		if (this.onErrorDelegate != null) {
			this.onErrorDelegate.Invoke(eKakaoActionType.Error, getStatusCode(response), response);
		} else {
		}
	}

	/// <summary>
	/// Reads status from error JSON; for example {"status":2,"txt":"Login Cancel"} gives 2, and a
	/// missing status gives 0.
	/// </summary>
	private int getStatusCode(string json) {
		var N = JSON.Parse(json);
		int status	= N["status"].AsInt;
		return status;
	}
	#endregion

 	#region LoadGameFriends
	public void ActionLoadGameFriends() {
		currentState = eKakaoActionType.LoadGameFriends;
		// Two requests start here: the app scores call, limited to 300 users and answered in
		// CallBackLoadGameFriends, and a NativeHelper request tagged with the same action.
		FB.API("/app/scores?fields=user.limit(300)", HttpMethod.GET, CallBackLoadGameFriends);

		NativeHelper.Instance.Request(currentState);
	}

	public void CallBackLoadGameFriends(FBResult result) {

		string txt = string.Empty;
		if (result.Error != null) {
			txt = "{\"status\":500,\"txt\":\"Login Error\"}";
			CallBackResponseError(txt);
			return;
		}
		// The raw response is stored unparsed before rn is invoked.
		KakaoMyInfo.Instance.myInfo.facebook_Friends = result.Text;
		this.rn.Invoke(eKakaoActionType.LoadGameFriends, result.Text);
	}
	#endregion

	#region SendGameInviteMessage
	public void ActionSendGameInviteMessage() {
		currentState = eKakaoActionType.SendGameInviteMessage;

		string title = "Paper Rush";
		string message = "message 123";
		string users = "[\"all\",\"app_users\",\"app_non_users\"]";
		string data = "{}";
        
		string to = string.Empty;
		string filters = string.Empty;
		// to and filters are empty, so excludeIds and toArray stay null; the parse branch runs
		// only for a non-empty filter and writes any failure message to status instead of
		// throwing.
		int? excludeIds = null;
		if (filters != string.Empty) {
			try {
				excludeIds = int.Parse(filters); // must be between 0 - 20
			} catch (Exception ex) {
				status = ex.Message;
				
			}
		}
		
		string[] toArray = to == string.Empty ? null : to.Split(',');
		
		string filter = users;

		FB.AppRequest(
			message,
			null,
			filter,
			toArray,
			excludeIds,
			data,
			title,
			CallBackSendGameInviteMessage
			);

	}
	
	public void CallBackSendGameInviteMessage(FBResult result) {
		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.SendGameInviteMessage, result.Text);
		} else {
		}
	}
	#endregion

	#region WorldRankingUpdateResult
	public void ActionWorldRankingUpdateResult() {
		currentState = eKakaoActionType.WorldRankingUpdateResult;

        // The following ranking and message actions also use this NativeHelper entry point; only
        // the action value passed in tells them apart.
        NativeHelper.Instance.RequestWorldRanking(currentState);

      

    }
	
	public void CallResponseCompleteWorldRankingUpdateResult(string response) {

		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.WorldRankingUpdateResult, response);

		} else {
		}
	}
	#endregion

	#region WorldRankingData
	public void ActionWorldRankingData() {
		currentState = eKakaoActionType.WorldRankingData;
        NativeHelper.Instance.RequestWorldRanking(currentState);

    }
	
	public void CallResponseCompleteWorldRankingData(string response) {

		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.WorldRankingData, response);
		} else {
		}
	}
	#endregion
	
	#region FriendsRankingData
	public void ActionFriendsRankingData() {
		currentState = eKakaoActionType.FriendsRankingData;
        NativeHelper.Instance.RequestWorldRanking(currentState);

    }
	
	public void CallResponseCompleteFriendsRankingData(string response) {

		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.FriendsRankingData, response);
		} else {
		}
	}
	#endregion

	#region ServerTimeData
	public void ActionServerTimeData() {
		currentState = eKakaoActionType.ServerTimeData;
        NativeHelper.Instance.RequestWorldRanking(currentState);

    }
	
	public void CallResponseCompleteServerTimeData(string response) {

		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.ServerTimeData, response);
		} else {
		}
	}
	#endregion

	#region LoadGameMessage
	public void ActionLoadGameMessage() {
		currentState = eKakaoActionType.LoadGameMessage;
        NativeHelper.Instance.RequestWorldRanking(currentState);

    }
	
	public void CallResponseCompleteLoadGameMessage(string response) {

		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.LoadGameMessage, response);
		} else {
		}
	}
	#endregion

	#region AcceptMessage
	public void ActionAcceptMessage(int msg_seq, int userkey) {
		// The message keys go into the statics before the request starts.
		accept_msg_seq = msg_seq;
		accept_msg_userkey = userkey;
		currentState = eKakaoActionType.AcceptMessage;

        NativeHelper.Instance.RequestWorldRanking(currentState);

    }
	
	public void CallResponseCompleteAcceptMessage(string response) {

		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.AcceptMessage, response);
		} else {
		}
	}
	#endregion

	#region AcceptAllMessages
	public void ActionAcceptAllMessages() {
		currentState = eKakaoActionType.AcceptAllMessages;
        NativeHelper.Instance.RequestWorldRanking(currentState);
    }
	
	public void CallResponseCompleteAcceptAllMessages(string response) {
		
		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.AcceptAllMessages, response);
		} else {
		}
	}
	#endregion
	#region GetTimeAndMessageCount
	public void ActionGetTimeAndMessageCount() {
		currentState = eKakaoActionType.GetTimeAndMessageCount;
        NativeHelper.Instance.RequestWorldRanking(currentState);

    }
	
	public void CallResponseCompleteGetTimeAndMessageCount(string response) {
		
		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.GetTimeAndMessageCount, response);
		} else {
		}
	}
	#endregion

	#region GetInviteCount
	public void ActionGetInviteCount(string reponse) {
		currentState = eKakaoActionType.GetInviteCount;
        // reponse is handed to NativeHelper unchanged, together with the action.
        NativeHelper.Instance.RequestInviteCount(currentState, reponse);
    }
	
	public void CallResponseCompleteGetInviteCount(string response) {
		
		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.GetInviteCount, response);
		} else {
		}
	}
	#endregion

	#region SendMessage
	public void ActionSendMessage(string userId) {
		currentState = eKakaoActionType.SendMessage;
		sendMessageUserId = userId;
		// Sends sendMessageString to the one given user, with "{}" as data and an empty title;
		// sendMessageString stays empty unless it was set beforehand.
		FB.AppRequest(sendMessageString, new string[] { userId }, null, null, null, "{}", "", CallBackSendMessage);
	}

	public void CallBackSendMessage(FBResult result) {
		string txt = string.Empty;
		// A send failure is reported as status 500 and rn is not invoked.
		if (result.Error != null) {
			txt = "{\"status\":500,\"txt\":\"Send Error\"}";
			CallBackResponseError(txt);
			return;
		}
		if (this.rn != null) {
			this.rn.Invoke(eKakaoActionType.SendMessage, result.Text);
		} else {
		}
	}
	#endregion

}
