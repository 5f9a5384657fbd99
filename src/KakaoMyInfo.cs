/*
 * Keeps the signed-in player's profile, friend list text, score and message counters in one MyInfo
 * object on a persistent singleton. The setters overwrite fields from raw JSON or plain values,
 * and Awake seeds defaults so the strings start empty rather than null.
 */
using UnityEngine;
using SimpleJSON;

public class KakaoMyInfo : MonoBehaviour {
	
	private static KakaoMyInfo _instance;



	#region Response
	public int status;

	public MyInfo myInfo = new MyInfo();

	#endregion

	#region MyInfo
	public void setFacebook(string json) {
		var N = JSON.Parse(json);

		// In SimpleJSON a missing key compares equal to null, so an absent name becomes "Unknown"
		// and an absent id an empty string.
		if (N["name"] == null)
			myInfo.facebookNickname = "Unknown";
		else
			myInfo.facebookNickname	= N["name"];

		if (N["id"] == null)
			myInfo.facebook_id = string.Empty;
		else
			myInfo.facebook_id = N["id"];

	}

	public void setHub(string id, string pwd, string nickname) {

	    myInfo.hub_id = id;
		myInfo.hub_pwd = pwd;
		myInfo.hubNickname = nickname;
	}

	public void setFacebookFriends(string json) {
		myInfo.facebook_Friends = json;
	}
	public void setCountry(string json) {
		myInfo.country = json;
	}

	/// <summary>
	/// score is a float here, unlike the int scores parsed in KakaoLeaderBoard.
	/// </summary>
	public void setGameResult(float score, string public_data){
		myInfo.score = score;
		myInfo.public_data = public_data;
	}

    /// <summary>
    /// Reads the message counts and times from a server time response; current_time and reset_time
    /// are kept as double, and any missing value becomes 0.
    /// </summary>
    public void setServerTimeData(string json)
    {
        var N = JSON.Parse(json);

        myInfo.messageCount_new = N["count_new"].AsInt;

        myInfo.messageCount = N["count_total"].AsInt;

        myInfo.current_time = N["current_time"].AsDouble;
        myInfo.reset_time = N["reset_time"].AsDouble;
        myInfo.remained = N["remained"].AsInt;
    }

	public void setInviteCount(string json) {
        var N = JSON.Parse(json);

       // A missing invite key yields 0.
       myInfo.inviteCount = N["invite"].AsInt;
	}

	public class MyInfo {
		public string facebookNickname { get; set; }
		
		public string facebook_id { get; set; }

		public string hubNickname { get; set; }

		public string hub_id { get; set; }

		public string hub_pwd { get; set; }
		
		public string facebook_Friends { get; set; }

		public string country { get; set; }

		public float score { get; set; }

		public string public_data { get; set; }

		public double current_time { get; set; }

		public double reset_time { get; set; }
		
		public int remained { get; set; }

		public int inviteCount { get; set; }

		public int messageCount { get; set; }

        public int messageCount_new { get; set; }
    }

    #endregion

	#region Singleton
	/// <summary>
	/// Reuses a component already in the scene when there is one; only otherwise does it create a
	/// GameObject named KakaoMyInfo.
	/// </summary>
	public static KakaoMyInfo Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(KakaoMyInfo)) as KakaoMyInfo;
				if (_instance == null) {
					GameObject go = new GameObject("KakaoMyInfo");
					_instance = go.AddComponent<KakaoMyInfo>();
				}
			}
			
			return _instance;
		}
	}

	void Awake() {
		status = -1;

		DontDestroyOnLoad(this);


		myInfo.hub_id = string.Empty;
		myInfo.hub_pwd = string.Empty;
		myInfo.hubNickname = string.Empty;

		myInfo.facebookNickname = string.Empty;
		myInfo.facebook_id = string.Empty;
		myInfo.facebook_Friends = string.Empty;
		myInfo.country = string.Empty;
		myInfo.score = 0;
        // public_data starts as the text "0", not as an empty string.
        myInfo.public_data = "0";

		myInfo.current_time = 0;
		myInfo.reset_time = 0;
		myInfo.remained = 0;
		myInfo.inviteCount = 0;
		myInfo.messageCount = 0;


    }
	#endregion
}
