/*
 * Run builds a JSON body for the action type, calls Listen, then sends the matching
 * ConnectDataManager request. The answer comes back through OnComplete or OnError, matched by
 * sendMode. A sendMode found in the replies table becomes a fixed status JSON for KakaoManager,
 * and any other sendMode goes to the subscriber that Listen saved. Listen reads the current
 * subscribers by reflection, so once this helper is subscribed, the saved ones stay as they were
 * when it first took over.
 */
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using SimpleJSON;

/// <summary>
/// The platform bridge of KakaoManager: carries its ranking, message, server-time and invite-count requests to the
/// game's server through ConnectDataManager and reports each answer to Managers.KaKao. ConnectDataManager keeps one
/// subscriber per event, so while a request runs this helper holds the subscription and hands every answer that is
/// not its own on to the subscriber it replaced.
/// </summary>
public class NativeHelper {

	private static NativeHelper _instance;

	// sendMode of each request -> the KakaoManager report of its answer
	private Dictionary<string, System.Action<string>> replies;

	private ConnectDelegate.DataStreamManagerDelegate otherComplete;
	private ConnectDelegate.DataStreamManagerDelegate otherError;

	/// <summary>
	/// The helper is created on first use, and its constructor builds the reply table once.
	/// </summary>
	public static NativeHelper Instance {
		get {
			if(_instance == null) {
				_instance = new NativeHelper();
			}
			return _instance;
		}
	}

	private NativeHelper() {
		replies = new Dictionary<string, System.Action<string>>();
		// The keys must equal the sendMode strings ConnectDataManager reports; any sendMode not
		// listed here is passed on to the saved subscriber.
		replies.Add("SetWorldRankingGameResult", r => Managers.KaKao.CallResponseCompleteWorldRankingUpdateResult(r));
		replies.Add("SetWorldRankingData", r => Managers.KaKao.CallResponseCompleteWorldRankingData(r));
		replies.Add("SetFriendsRankingData", r => Managers.KaKao.CallResponseCompleteFriendsRankingData(r));
		replies.Add("SetServerTimeData", r => Managers.KaKao.CallResponseCompleteServerTimeData(r));
		replies.Add("GetMessageList", r => Managers.KaKao.CallResponseCompleteLoadGameMessage(r));
		replies.Add("OpenMessage", r => Managers.KaKao.CallResponseCompleteAcceptMessage(r));
		replies.Add("OpenAllMessage", r => Managers.KaKao.CallResponseCompleteAcceptAllMessages(r));
		replies.Add("GetTimeAndMessageCount", r => Managers.KaKao.CallResponseCompleteGetTimeAndMessageCount(r));
		// The server's answer text is ignored; the report carries the invite count held in
		// KakaoMyInfo, as a string.
		replies.Add("GetInviteCount", r => Managers.KaKao.CallResponseCompleteGetInviteCount(KakaoMyInfo.Instance.myInfo.inviteCount.ToString()));
	}

	public void Request(eKakaoActionType type) {
		Run(type, string.Empty);
	}

	public void RequestWorldRanking(eKakaoActionType type) {
		Run(type, string.Empty);
	}

	/// <summary>
	/// The response string is used only by GetInviteCount; for any other type it is dropped.
	/// </summary>
	public void RequestInviteCount(eKakaoActionType type, string response) {
		Run(type, response);
	}

	private void Run(eKakaoActionType type, string response) {
		ConnectDataManager connect = Managers.ConnectData;
		KakaoMyInfo.MyInfo my = KakaoMyInfo.Instance.myInfo;
		Dictionary<string, object> body = new Dictionary<string, object>();
		// The Facebook id is used when it is non-empty, otherwise the hub id; the nickname below
		// follows the same choice.
		body.Add("user_id", my.facebook_id.Length > 0 ? my.facebook_id : my.hub_id);

		// An action type without a case sends nothing and leaves the subscriptions as they are.
		switch(type) {
		case eKakaoActionType.WorldRankingUpdateResult:
			body.Add("nickname", my.facebook_id.Length > 0 ? my.facebookNickname : my.hubNickname);
			body.Add("score", (int)my.score);
			body.Add("public_data", my.public_data);
			body.Add("country", my.country);
			Listen(connect);
			connect.SetWorldRankingGameResult(JsonMapper.ToJson(body));
			break;
		case eKakaoActionType.WorldRankingData:
			Listen(connect);
			connect.SetWorldRankingData(JsonMapper.ToJson(body));
			break;
		case eKakaoActionType.FriendsRankingData:
			List<string> friends = new List<string>();
			if(!string.IsNullOrEmpty(my.facebook_Friends)) {
				// Each friend id is read from data[i].user.id; a null or empty friends string
				// sends an empty list.
				JSONNode data = JSON.Parse(my.facebook_Friends)["data"];
				for(int i = 0; i < data.Count; i++) {
					friends.Add(data[i]["user"]["id"]);
				}
			}
			body.Add("friends", friends);
			Listen(connect);
			connect.SetFriendsRankingData(JsonMapper.ToJson(body));
			break;
		case eKakaoActionType.ServerTimeData:
			Listen(connect);
			connect.SetServerTimeData();
			break;
		case eKakaoActionType.LoadGameMessage:
			Listen(connect);
			connect.GetMessageList();
			break;
		case eKakaoActionType.AcceptMessage:
			// The message request carries only msg_seq and userkey, so the user_id added above is
			// removed.
			body.Clear();
			body.Add("msg_seq", KakaoManager.accept_msg_seq);
			body.Add("userkey", KakaoManager.accept_msg_userkey);
			Listen(connect);
			connect.OpenMessage(JsonMapper.ToJson(body));
			break;
		case eKakaoActionType.AcceptAllMessages:
			Listen(connect);
			connect.OpenAllMessage();
			break;
		case eKakaoActionType.GetTimeAndMessageCount:
			Listen(connect);
			connect.GetTimeAndMessageCount();
			break;
		case eKakaoActionType.GetInviteCount:
			Listen(connect);
			connect.GetInviteCount(response);
			break;
		}
	}

	// Takes ConnectDataManager's subscription, keeping the one it replaces to hand its answers on.
	private void Listen(ConnectDataManager connect) {
		ConnectDelegate.DataStreamManagerDelegate current = Subscriber(connect, "_dataStreamManagerDelegate");
		// If the subscriber already belongs to this helper, it returns here. Saving the helper as
		// the other subscriber would make OnComplete hand answers back to itself.
		if(current != null && current.Target == this) {
			return;
		}

		otherComplete = current;
		otherError = Subscriber(connect, "_dataStreamManagerErrorDelegate");
		connect.DataStreamManagerEvent += OnComplete;
		connect.DataStreamManagerErrorEvent += OnError;
	}

	private static ConnectDelegate.DataStreamManagerDelegate Subscriber(ConnectDataManager connect, string field) {
		// The private delegate fields of ConnectDelegate are read by name, so these strings must
		// match that class's field names.
		FieldInfo info = typeof(ConnectDelegate).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
		return info.GetValue(connect) as ConnectDelegate.DataStreamManagerDelegate;
	}

	private void OnComplete(string sendMode, int state) {
		System.Action<string> reply;
		if(replies.TryGetValue(sendMode, out reply)) {
			// The server's payload is not forwarded. For sendMode OpenMessage the report is
			// {"status":0,"txt":"OpenMessage OK"}.
			reply("{\"status\":0,\"txt\":\"" + sendMode + " OK\"}");
		}
		else if(otherComplete != null) {
			otherComplete(sendMode, state);
		}
	}

	private void OnError(string sendMode, int state) {
		if(replies.ContainsKey(sendMode)) {
			// The state becomes the status. State 500 on GetMessageList gives
			// {"status":500,"txt":"GetMessageList Error"}.
			Managers.KaKao.CallBackResponseError("{\"status\":" + state.ToString() + ",\"txt\":\"" + sendMode + " Error\"}");
		}
		else if(otherError != null) {
			otherError(sendMode, state);
		}
	}
}
