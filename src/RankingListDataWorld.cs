/*
 * Fills one row of the world ranking list and passes button presses on it to one listener per
 * event, like the friend ranking row but without a profile picture. SetRankData pushes values
 * through property setters whose side effects redraw the widgets: background, nickname, score,
 * medal and podium tier, country flag and character icon. The player's own row is recognised by
 * comparing the user id with the stored world ranking key.
 */
using UnityEngine;

public class RankingListDataWorld : MonoBehaviour
{
	public delegate void DelegateParam1( GameObject _obj );
	private DelegateParam1 onSendMessage;
	/// <summary>
	/// The add accessor keeps only the first handler; further subscriptions are ignored until it is
	/// removed. All three events behave this way.
	/// </summary>
	public event DelegateParam1 OnSendMessage
	{
		add { if( onSendMessage == null ) onSendMessage += value; }
		remove { if( onSendMessage != null ) onSendMessage -= value; }
	}
	
	private DelegateParam1 onMessageReceiveOn;
	public event DelegateParam1 OnMessageReceiveOn
	{
		add { if( onMessageReceiveOn == null ) onMessageReceiveOn += value; }
		remove { if( onMessageReceiveOn != null ) onMessageReceiveOn -= value; }
	}
	private DelegateParam1 onMessageReceiveOff;
	public event DelegateParam1 OnMessageReceiveOff
	{
		add { if( onMessageReceiveOff == null ) onMessageReceiveOff += value; }
		remove { if( onMessageReceiveOff != null ) onMessageReceiveOff -= value; }
	}
	
	public UISprite itemBg;
	public UISprite rankBg;
	public UISprite imgMedal;
	public UISprite charImg;
	public UISprite imgFlag;
	public UILabel lblNickname;
	public UILabel lblRank;
	public UILabel lblScore;
	
	int index = 0;
	bool message_blocked = false;
	
	string user_id = string.Empty;
	string country = string.Empty;
	string nickname = string.Empty;
	string friend_nickname = string.Empty;
	int last_message_sent_at = 0;
	int season_score = 0;
	int rank = 0;
	string public_data = string.Empty;

	public int Index
	{
		get { return index;}
		set { index = value;}
	}
	public string User_id
	{
		get { return user_id;}
		set { user_id = value;
			
			// user_id must be non-null here, since Equals is called on it. A match with the local
			// user's key selects the highlighted background.
			if (user_id.Equals(Managers.UserData.UserInfor.WrankUserKey))
			{
				itemBg.spriteName = "list_bg_my";
			}
			else
			{
				itemBg.spriteName = "list_bg";
			}
		}
	}
	public string Nickname
	{
		get { return nickname;}
		set { nickname = value;
			lblNickname.text = nickname;
		}
	}
	public string Friend_nickname
	{
		get { return friend_nickname;}
		set { friend_nickname = value;}
	}
	public bool Message_blocked
	{
		get { return message_blocked;}
		set { message_blocked = value;}
	}
	public int Last_message_sent_at
	{
		get { return last_message_sent_at;}
		set { last_message_sent_at = value;}
	}
	
	public int Season_score
	{
		get { return season_score;}
		set { season_score = value;
			
			// Zero is formatted plainly because "#,#" would turn it into an empty string. 98765
			// shows as "98,765".
			if( season_score == 0 )
			{
				lblScore.text = season_score.ToString();
			}
			else
			{
				lblScore.text = season_score.ToString("#,#");
			}
		}
	}
	public int Rank
	{
		get { return rank;}
		set { rank = value;
			
			// Two independent tiers apply. Ranks below 4 show a medal sprite such as "1st" instead
			// of the number. The podium background is gold below 6, silver from 6 to 20,
			// "podium_cupper" from 21 to 100, and hidden above 100. Rank 15 therefore shows label
			// "15" on a silver podium.
			if( rank < 4 )
			{
				imgMedal.gameObject.SetActive(true);
				imgMedal.spriteName = rank.ToString() + "st";
				lblRank.gameObject.SetActive(false);
			}
			else
			{
				imgMedal.gameObject.SetActive(false);
				lblRank.gameObject.SetActive(true);
				lblRank.text = rank.ToString("#,#");
			}
			
			if( rank < 6 )
			{
				rankBg.gameObject.SetActive (true);
				rankBg.spriteName = "podium_gold";
			}
			else if( rank < 21 )
			{
				rankBg.gameObject.SetActive (true);
				rankBg.spriteName = "podium_silver";
			}
			else if( rank < 101 )
			{
				rankBg.gameObject.SetActive (true);
				rankBg.spriteName = "podium_cupper";
			}
			else
			{
				rankBg.gameObject.SetActive (false);
			}
			
			imgMedal.MakePixelPerfect();
		}
	}
	public string Public_data
	{
		get { return public_data;}
		// The value is appended to the sprite name, so "2" selects "icon_car_char2".
		set { public_data = value;
			charImg.spriteName = "icon_car_char" + public_data;}
	}
	public string Country
	{
		get { return country;}
		// Codes are upper-cased before the lookup, so "us" shows flag "US". A code outside the
		// list leaves imgFlag on its previous sprite, and a null value throws on ToUpper.
		set { country = value.ToUpper();
			if( IsCountryFlag(country) )
			{
				imgFlag.spriteName = country.ToUpper();
			}
		}
	}
	private bool IsCountryFlag(string _country)
	{
		bool _ret = false;
		
		string[] __country ={
			"AUS","CAN","CN","CZ","DE","DK","ES","FR","GB","HK","IE","IL","IN","IT","JP","KR","MX","PH","PR","RU","SE","SG","TH","UA","US","VI","VN"
		};
		
		// A case-sensitive linear scan that keeps looping after a match. The result is true if any
		// listed code equals the argument.
		for(int i=0; i<__country.Length; i++)
		{
			if( __country[i].Equals(_country) )
			{
				_ret = true;
			}		
		}
		return _ret;
	}


	#region MONOBEHAVIOUR METHODS
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
	#endregion
	
	/// <summary>
	/// Every value goes through its setter, so the row redraws as it is filled. Country is assigned
	/// last and must be non-null, and empty public_data is stored as "0".
	/// </summary>
	public void SetRankData( int _index, string user_id, string country, string nickname, int season_score, int rank, string public_data )
	{
		this.Index = _index;
		this.User_id = user_id;
		this.Nickname = nickname;
		this.Season_score = season_score;
		this.Rank = rank;
		this.Country = country;
		if( string.IsNullOrEmpty(public_data) )
		{
			this.Public_data = "0";
		}
		else
		{
			this.Public_data = public_data;
		}
	}
	
	void OnClickSendGameMessage()
	{
		if( Managers.Audio != null )
		{
			(Managers.Audio as AudioManager).PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
	
		// Plays the button sound if an audio manager exists, then passes this row's GameObject to
		// the single subscriber, if one is set. The two handlers below follow the same pattern.
		if( onSendMessage != null )
			onSendMessage(gameObject);
	}
	void OnClickMessageReceiveOn()
	{
		if( Managers.Audio != null )
		{
			(Managers.Audio as AudioManager).PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
	
		if( onMessageReceiveOn != null )
			onMessageReceiveOn(gameObject);
	}
	
	void OnClickMessageReceiveOff()
	{
		if( Managers.Audio != null )
		{
			(Managers.Audio as AudioManager).PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}
	
		if( onMessageReceiveOff != null )
			onMessageReceiveOff(gameObject);
	}
}
