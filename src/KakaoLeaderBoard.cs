/*
 * Parses JSON responses from the game's social and ranking backend into the public fields and
 * lists of one persistent singleton, and holds the outgoing request payloads its nested classes
 * build. Each set method takes raw JSON text, parses it with SimpleJSON and overwrites the
 * matching shared state. List fillers clear their lists first, but single objects such as gameMe
 * and worldRankingMyData are reused, so a field whose assignment is skipped keeps its earlier
 * value. status and page_next are written by several parsers and reflect whichever response came
 * last; appGameFriends is rebuilt by both setGameFriends and setFriendsRankingData.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using SimpleJSON;


/// <summary>
/// Component kept alive across scene loads; other code reaches it through Instance rather than
/// holding its own reference.
/// </summary>
public class KakaoLeaderBoard : MonoBehaviour {

	private static KakaoLeaderBoard _instance;

	#region Response
	/// <summary>
	/// Status code of the last parsed ranking, friends or message response, -1 from Awake until one
	/// arrives; setReciveMessages fills it from the result key instead of status.
	/// </summary>
	public int status;

	public GameInfo gameInfo = new GameInfo();
	public GameMe gameMe = new GameMe();

	public List<AppGameFriend> appGameFriends = new List<AppGameFriend>();
	public List<GameFriend> gameFriends = new List<GameFriend>();
	
	public GameResult gameResult = new GameResult();
	public UpdateGameMe updateGameMe = new UpdateGameMe();

	public DataSendGameMessage dataSendGameMessage = new DataSendGameMessage();
	public List<ReciveGameMessage> reciveGameMessages = new List<ReciveGameMessage>();

	public DataSendGameInviteMessage dataSendGameInviteMessage = new DataSendGameInviteMessage();
	public DataSendLinkInviteMessage dataSendLinkInviteMessage = new DataSendLinkInviteMessage();

	public WorldRankingMyData worldRankingMyData = new WorldRankingMyData();
	public List<WorldRankingListData> worldRankingListData = new List<WorldRankingListData>();

	public List<FriendsRankingListData> friendsRankingListData = new List<FriendsRankingListData>();
	#endregion
	/// <summary>
	/// Written only by setGameFriends, so it stays 0 until a friends response is parsed.
	/// </summary>
	public int friends_count;
	
	/// <summary>
	/// Whether another page exists, taken from whichever world or friends ranking response was
	/// parsed last.
	/// </summary>
	public bool page_next;


	#region Singleton
	/// <summary>
	/// Looks for an existing component in the scene first and only creates a new GameObject named
	/// KakaoLeaderBoard when none is found, so a copy placed in a scene is reused; the search runs
	/// only while the cached field is null.
	/// </summary>
	public static KakaoLeaderBoard Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(KakaoLeaderBoard)) as KakaoLeaderBoard;
				if (_instance == null) {
					GameObject go = new GameObject("KakaoLeaderBoard");
					_instance = go.AddComponent<KakaoLeaderBoard>();
				}
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Unity runs Awake when the component is added, including from Instance, so status is -1
	/// before any parser runs; DontDestroyOnLoad keeps the parsed data across scene changes.
	/// </summary>
	void Awake() {
		status = -1;

		friends_count = 0;

		DontDestroyOnLoad(this);
	}
	#endregion

	#region GameInfo
	/// <summary>
	/// Copies game configuration into the reused gameInfo object. SimpleJSON's AsInt yields 0 for a
	/// missing or non-numeric value, so an absent number reads as 0 instead of failing.
	/// </summary>
	public void setGameInfo(string json) {
		var N = JSON.Parse(json);

		gameInfo.status			= N["status"].AsInt;
		gameInfo.invitation_interval = N["invitation_interval"].AsInt;
		gameInfo.message_expire_day = N["message_expire_day"].AsInt;
		gameInfo.score_reset_hour = N["score_reset_hour"].AsInt;
		gameInfo.last_score_reset_timestamp = N["last_score_reset_timestamp"].AsInt;
		gameInfo.message_limit = N["message_limit"].AsInt;
		gameInfo.last_score_reset_time = N["last_score_reset_time"];
		gameInfo.min_version_for_android = N["min_version_for_android"];
		gameInfo.heart_regen_interval = N["heart_regen_interval"].AsInt;
		gameInfo.min_version_for_ios = N["min_version_for_ios"];
		gameInfo.rechargeable_heart = N["rechargeable_heart"].AsInt;
		gameInfo.game_message_interval = N["game_message_interval"].AsInt;
		gameInfo.current_version_for_ios = N["current_version_for_ios"];
		gameInfo.score_reset_wday = N["score_reset_wday"].AsInt;
		gameInfo.next_score_reset_timestamp = N["next_score_reset_timestamp"].AsInt;
		gameInfo.season_type 	= N["season_type"];
		gameInfo.next_score_reset_time = N["next_score_reset_time"];
		gameInfo.name			= N["name"];
		gameInfo.current_version_for_android = N["current_version_for_android"];
		gameInfo.notice	        = N["notice"];
		gameInfo.max_heart = N["max_heart"].AsInt;
		// Only the first entry of the leaderboards array is read; any further leaderboards are
		// ignored.
		JSONNode leaderboards	= N["leaderboards"][0];
		gameInfo.leaderboards_key	= leaderboards["key"];
		gameInfo.leaderboards_name	= leaderboards["name"];

	}
	
	public class GameInfo {
		public int status { get; set; }

		public int invitation_interval { get; set; }

		public int message_expire_day { get; set; }

		public int score_reset_hour { get; set; }

		public int last_score_reset_timestamp { get; set; }
				
		public int message_limit { get; set; }
		
		public string last_score_reset_time { get; set; }
		
		public string min_version_for_android { get; set; }
		
		public int heart_regen_interval { get; set; }
		
		public string min_version_for_ios { get; set; }
		
		public int rechargeable_heart { get; set; }
		
		public int game_message_interval { get; set; }
		
		public string current_version_for_ios { get; set; }
		
		public int score_reset_wday { get; set; }
		
		public int next_score_reset_timestamp { get; set; }
		
		public string season_type { get; set; }
		
		public string next_score_reset_time { get; set; }
		
		public string name { get; set; }
		
		public string current_version_for_android { get; set; }
		
		public string notice { get; set; }
		
		public int max_heart { get; set; }
		
		public string leaderboards_key { get; set; }
		
		public string leaderboards_name { get; set; }

	}

	#endregion

	#region GameMe

	/// <summary>
	/// Fills the reused gameMe object from a profile response; fields are assigned in order, so an
	/// exception partway leaves the earlier ones updated and the later ones as they were.
	/// </summary>
	public void setGameMe(string json) {
		var N = JSON.Parse(json);
		
		gameMe.exp 			= N["exp"].AsInt;
		gameMe.heart		= N["heart"].AsInt;
		gameMe.nickname		= N["nickname"];
		gameMe.message_blocked = N["message_blocked"].AsBool;

		// private_data and public_data arrive Base64-encoded and are decoded to UTF-8 only when
		// non-empty; invalid Base64 makes Convert.FromBase64String throw a FormatException, which
		// ends the method before the remaining fields are set.
		gameMe.private_data	= N["private_data"].Value.ToString();
		if(!gameMe.private_data.Equals(string.Empty)) {
			gameMe.private_data = decodeBase64(gameMe.private_data);
		}
		gameMe.heart_regen_starts_at = N["heart_regen_starts_at"].AsInt;
		gameMe.public_data	= N["public_data"].Value.ToString();
		if(!gameMe.public_data.Equals(string.Empty)) {
			gameMe.public_data = decodeBase64(gameMe.public_data);
		}

		gameMe.server_time	= N["server_time"].AsInt;
		gameMe.user_id		= N["user_id"];
		gameMe.message_count= N["message_count"].AsInt;
		gameMe.profile_image_url = N["profile_image_url"].Value.ToString();
		// Only the first score entry is read, and only when the array has members; otherwise the
		// scores_ fields keep the previous call's values because gameMe is reused.
		if (N["scores"].Count > 0) {
			JSONNode scores	= N["scores"][0];
			
			gameMe.scores_leaderboard_key = scores["leaderboard_key"];
			gameMe.scores_season_score = scores["season_score"].AsInt;
			gameMe.scores_last_season_score = scores["last_season_score"].AsInt;
			gameMe.scores_best_score = scores["best_score"].AsInt;
		}

	}

	public class GameMe {
		public int status { get; set; }
		
		public int exp { get; set; }
		
		public int heart { get; set; }
		
		public string scores_leaderboard_key { get; set; }
		
		public int scores_season_score { get; set; }
		
		public int scores_last_season_score { get; set; }
		
		public int scores_best_score { get; set; }
		
		public string nickname { get; set; }
		
		public bool message_blocked { get; set; }
		
		public string private_data { get; set; }
		
		public int heart_regen_starts_at { get; set; }
		
		public string public_data { get; set; }
		
		public int server_time { get; set; }
		
		public string user_id { get; set; }
		
		public int message_count { get; set; }

		public string profile_image_url { get; set; }

	}
	#endregion

	#region WorldRanking

	/// <summary>
	/// Rebuilds worldRankingListData from top_rank and updates status, page_next and the player's
	/// own rank. The list is cleared first, so an empty or missing top_rank leaves it empty.
	/// </summary>
	public void setWorldRankingData(string json) {
		worldRankingListData.Clear();

		var N = JSON.Parse(json);
		
		status				= N["status"].AsInt;
        page_next           = N["page_next"].AsBool;

        // my_rank is copied only when it has members; otherwise worldRankingMyData keeps the
        // previous response's values.
        if (N["my_rank"].Count > 0)
		{
			JSONNode myRank = N["my_rank"];
			
			worldRankingMyData.max_rank = myRank["max_rank"].AsInt;
			worldRankingMyData.rank = myRank["rank"].AsInt;
			worldRankingMyData.best_score = myRank["best_score"].AsInt;
			
		}
		
	    JSONArray top_rank = N["top_rank"].AsArray;
		
		for (int i =0;i< top_rank.Count; ++i)
		{
			JSONNode topRank		= top_rank[i];
			
			WorldRankingListData topRankListData = new WorldRankingListData();
			
			
			topRankListData.rank = topRank["rank"].AsInt;
			topRankListData.user_id = topRank["user_id"];
			topRankListData.best_score = topRank["best_score"].AsInt;
			topRankListData.nickname = topRank["nickname"];
			// public_data is stored exactly as received here, without the Base64 decoding that
			// setGameFriends applies.
			topRankListData.public_data = topRank["public_data"].Value.ToString();
			topRankListData.country = topRank["country"].Value.ToString();
			
			// Rows with an empty user_id are dropped, so a row's list index can differ from its
			// rank; read the rank field rather than the position.
			if(!topRankListData.user_id.Equals(string.Empty)) {
				worldRankingListData.Add(topRankListData);
			}
			
		}

	}

	/// <summary>
	/// The player's own standing, copied from the my_rank object.
	/// </summary>
	public class WorldRankingMyData {
		public int max_rank { get; set; }
		
		public int rank { get; set; }
		
		public int best_score { get; set; }
	}

	public class WorldRankingListData {
		public int rank { get; set; }
		
		public string user_id { get; set; }
		
		public int best_score { get; set; }
		
		public string nickname { get; set; }
		
		public string public_data { get; set; }
		
		public string country { get; set; }
		
	}
	#endregion

	#region FriendsRanking

	/// <summary>
	/// Builds friendsRankingListData and also appGameFriends from the same top_rank rows, so
	/// afterwards appGameFriends holds ranking rows, not the result of setGameFriends. Both lists
	/// are cleared before parsing.
	/// </summary>
	public void setFriendsRankingData(string json) {
		friendsRankingListData.Clear();
		appGameFriends.Clear();
		
		var N = JSON.Parse(json);
		
		status				= N["status"].AsInt;
		page_next = N["page_next"].AsBool;

		JSONArray top_rank = N["top_rank"].AsArray;

		for (int i =0;i< top_rank.Count; ++i)
		{
			JSONNode topRank		= top_rank[i];
			
			FriendsRankingListData topRankListData = new FriendsRankingListData();
			
			
			topRankListData.rank = topRank["rank"].AsInt;
			topRankListData.user_id = topRank["user_id"];
			topRankListData.best_score = topRank["best_score"].AsInt;
			topRankListData.nickname = topRank["nickname"];
			topRankListData.public_data = topRank["public_data"].Value.ToString();
			topRankListData.country = topRank["country"].Value.ToString();

			// Every kept row is added to both lists, so they stay the same length and order.
			if(!topRankListData.user_id.Equals(string.Empty)) {
				friendsRankingListData.Add(topRankListData);

				AppGameFriend f			= new AppGameFriend();
				f.user_id				= topRankListData.user_id;
				f.nickname				= topRankListData.nickname;
				// profile_image_url and friend_nickname go only into the AppGameFriend copy, since
				// FriendsRankingListData has no field for them.
				f.profile_image_url		= topRank["profile_image_url"].Value.ToString();
				f.friend_nickname		= topRank["friend_nickname"].Value.ToString();
				// best_score is stored as season_score here; message_blocked,
				// last_message_sent_at, last_season_score, best_score and exp stay at their
				// defaults on these entries.
				f.season_score			= topRankListData.best_score;
				f.rank					= topRankListData.rank;
				// public_data is copied undecoded, unlike the app_friends path in setGameFriends.
				f.public_data			= topRankListData.public_data;
				appGameFriends.Add(f);
			}
			
		}
		
	}

	public class FriendsRankingListData {
		public int rank { get; set; }
		
		public string user_id { get; set; }
		
		public int best_score { get; set; }
		
		public string nickname { get; set; }
		
		public string public_data { get; set; }
		
		public string country { get; set; }
		
	}
	#endregion

	#region GameFriends
	/// <summary>
	/// Rebuilds appGameFriends from app_friends and gameFriends from friends, and sets status and
	/// friends_count. Both lists are cleared first, which replaces whatever setFriendsRankingData
	/// left in appGameFriends.
	/// </summary>
	public void setGameFriends(string json) {
		appGameFriends.Clear();
		gameFriends.Clear();

		var N = JSON.Parse(json);
		
		status				= N["status"].AsInt;
		friends_count		= N["friends_count"].AsInt;

		// A missing app_friends array has Count 0 in SimpleJSON, so the loop simply does not run.
		for (int i = 0; i < N["app_friends"].Count; i++) {
			JSONNode appGameFriend = N["app_friends"][i];
			
			AppGameFriend f			= new AppGameFriend();
			
			f.user_id				= appGameFriend["user_id"];
			f.nickname				= appGameFriend["nickname"];
			f.profile_image_url		= appGameFriend["profile_image_url"].Value.ToString();
			f.friend_nickname		= appGameFriend["friend_nickname"].Value.ToString();
			f.message_blocked		= appGameFriend["message_blocked"].AsBool;
			f.last_message_sent_at	= appGameFriend["last_message_sent_at"].AsInt;
			f.season_score			= appGameFriend["season_score"].AsInt;
			f.last_season_score		= appGameFriend["last_season_score"].AsInt;
			f.best_score			= appGameFriend["best_score"].AsInt;
			f.exp					= appGameFriend["exp"].AsInt;
			f.rank					= appGameFriend["rank"].AsInt;

			// Only app friends carry public_data, decoded from Base64 when non-empty; invalid
			// Base64 throws and stops parsing with the lists partly filled.
			f.public_data			= appGameFriend["public_data"].Value.ToString();
			if(!f.public_data.Equals(string.Empty)){
				f.public_data = decodeBase64(f.public_data);
			}

			// An entry without user_id is fully parsed and then discarded.
			if(!f.user_id.Equals(string.Empty)) {
				appGameFriends.Add(f);
			}

		}

		for (int i = 0; i < N["friends"].Count; i++) {
			JSONNode gameFriend = N["friends"][i];

			GameFriend f			= new GameFriend();

			f.user_id				= gameFriend["user_id"];
			f.nickname				= gameFriend["nickname"];
			f.profile_image_url		= gameFriend["profile_image_url"].Value.ToString();
			f.friend_nickname		= gameFriend["friend_nickname"].Value.ToString();
			f.message_blocked		= gameFriend["message_blocked"].AsBool;
			f.supported_device		= gameFriend["supported_device"].AsBool;
			f.last_message_sent_at	= gameFriend["last_message_sent_at"].AsInt;

			// message_sent is not read from the response; each freshly parsed friend starts with
			// false.
			f.message_sent			= false;
			
			if(!f.user_id.Equals(string.Empty)) {
				gameFriends.Add(f);
			}
		}
	}

	/// <summary>
	/// Entry from the friends array; message_sent is local state that the response never sets.
	/// </summary>
	public class GameFriend {
		public string user_id { get; set; }

		public string nickname { get; set; }
		
		public string profile_image_url { get; set; }
	
		public string friend_nickname { get; set; }
	
		public bool message_blocked { get; set; }
	
		public bool supported_device { get; set; }
	
		public int last_message_sent_at { get; set; }

		public bool message_sent { get; set;}

	}

	public class AppGameFriend {
		public string user_id { get; set; }
		
		public string nickname { get; set; }
		
		public string profile_image_url { get; set; }
		
		public string friend_nickname { get; set; }
		
		public bool message_blocked { get; set; }
				
		public int last_message_sent_at { get; set; }
		
		public int season_score { get; set; }
		
		public int last_season_score { get; set; }
		
		public int best_score { get; set; }
		
		public int exp { get; set; }

		public int rank {get; set;}
		
		public string public_data { get; set; }

	}

	#endregion

	#region GameResult & UpdateGameMe 

	/// <summary>
	/// Outgoing game result; setResult overwrites all four fields together.
	/// </summary>
	public class GameResult {
		public int score { get; set; }
		
		public int exp { get; set; }
		
		public string public_data { get; set; }
		
		public string private_data { get; set; }

		public void setResult(int s, int e, string pub, string pri){
			score = s;
			exp = e;
			public_data = pub;
			private_data = pri;
		}
		
	}

	public class UpdateGameMe {
		public int heart { get; set; }

		public int currentHeart { get; set;}
		
		public string public_data { get; set; }
		
		public string private_data { get; set; }

		/// <summary>
		/// currentHeart is read through Instance when this runs, so it holds gameMe.heart from the
		/// last setGameMe call, not the new value h.
		/// </summary>
		public void setResult(int h, string pub, string pri){
			heart = h;
			currentHeart = KakaoLeaderBoard.Instance.gameMe.heart;
			public_data = pub;
			private_data = pri;
		}
	}

	#endregion

	#region SendGameMessage
	/// <summary>
	/// Outgoing game message; setMessage assigns all five fields in parameter order u, m, gm, h,
	/// dt.
	/// </summary>
	public class DataSendGameMessage {

		public string userId { get; set; }

		public string message { get; set; }

		public string gameMessage { get; set; }

		public int heart { get; set;}

		public string data { get; set; }

		public void setMessage(string u, string m, string gm, int h, string dt){
			userId = u;
			message = m;
			gameMessage = gm;
			heart = h;
			data = dt;
		}
	}
	#endregion
	
	#region ReciveGameMessage
	public class ReciveGameMessage {
		public int msg_seq { get; set; }
		
		public int userkey { get; set; }
		
		public int remained_sec { get; set; }
		
		public int item_type { get; set; }
		
		public int item_index { get; set; }
		
		public int item_count { get; set; }
		
		public string msg_img { get; set; }
		
		public string msg_title { get; set; }
		
		public string msg_body { get; set; }

	}

	/// <summary>
	/// Takes the envelope status from result, then reads the messages from a second parse of data.
	/// reciveGameMessages is cleared first and every message is added, with no filtering on empty
	/// fields.
	/// </summary>
	public void setReciveMessages(string json) {
        reciveGameMessages.Clear();
        var N = JSON.Parse(json);

		status = N["result"].AsInt;
		// data is parsed again as its own JSON text, so it is expected to hold JSON encoded inside
		// a string; messages are read from D, not N.
		var D = JSON.Parse(N["data"]);

		for(int i = 0; i < D["messages"].Count; i++) {
			JSONNode recive = D["messages"][i];
			ReciveGameMessage rgm = new ReciveGameMessage();
			
			rgm.msg_seq = recive["msg_seq"].AsInt;
			rgm.userkey = recive["userkey"].AsInt;
			rgm.remained_sec = recive["remained_sec"].AsInt;
			rgm.item_type = recive["item_type"].AsInt;
			rgm.item_index = recive["item_index"].AsInt;
			rgm.item_count = recive["item_count"].AsInt;
			rgm.msg_img = recive["msg_img"];
			rgm.msg_title = recive["msg_title"];
			rgm.msg_body = recive["msg_body"];

			reciveGameMessages.Add(rgm);
		}

	}
	#endregion

	#region DataSendGameInviteMessage
	/// <summary>
	/// Outgoing invite of recipient id and text, both set by setMessage.
	/// </summary>
	public class DataSendGameInviteMessage {

		public string userId { get; set; }
		
		public string message { get; set; }

		public void setMessage(string u, string m){
			userId = u;
			message = m;
		}
	}

	#endregion

	#region DataSendLinkInviteMessage
	/// <summary>
	/// Outgoing link invite; setMessage assigns its five fields in parameter order u, m, t, s, e.
	/// </summary>
	public class DataSendLinkInviteMessage {
		
		public string userId { get; set; }
		
		public string message { get; set; }

		public string templeteId { get; set; }

		public string senderNick { get; set; }

		public string executeurl { get; set; }

		public void setMessage(string u, string m, string t, string s, string e){
			userId = u;
			message = m;
			templeteId = t;
			senderNick = s;
			executeurl = e;
		}
	}
	
	#endregion

	/// <summary>
	/// Decodes Base64 text and reads the bytes as UTF-8; for example "aGk=" becomes "hi". Invalid
	/// input throws FormatException from Convert.FromBase64String, and the parsers here skip the
	/// call for empty strings.
	/// </summary>
	public string decodeBase64(string enc) {
		byte[] b1 = System.Convert.FromBase64String(enc);
		return Encoding.UTF8.GetString(b1);
	}

}
