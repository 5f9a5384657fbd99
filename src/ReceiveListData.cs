/*
 * One row in the received-messages list. SetReceiveData stores a message's fields, fills the row's
 * labels and sprites, and formats the remaining time. Start sets the localized "remaining time"
 * caption. A click plays a sound and hands the row's GameObject to the single subscriber, which
 * reads the stored properties. DestroyItem removes the row.
 */
using UnityEngine;

public class ReceiveListData : MonoBehaviour {

	public delegate void DelegateParam1(GameObject _obj);
	DelegateParam1 onReceiveMessage;
	/// <summary>
	/// The add accessor keeps only the first handler. Later subscriptions are ignored while one is
	/// set, so the row notifies at most one listener.
	/// </summary>
	public event DelegateParam1 OnReceiveMessage {
		add {
			if( onReceiveMessage == null ) {
				onReceiveMessage = value;
			}
		}
		remove {
			onReceiveMessage -= value;
		}
	}

	public UISprite imgTitle;
	public UISprite imgItem;

	public UILabel txtMessageTitle;
	public UILabel txtMessageBody;

	public UILabel txtRemainTimeTitle;
	public UILabel txtRemainTime;

	public UILabel localization_remainingTime;

	int index = 0;
	int msg_seq = 0;
	int userkey = 0;
	int remained_sec = 0;
	int item_type = 0;
	int item_index = 0;
	int item_count = 0;

	string msg_img = string.Empty;
	string msg_title = string.Empty;
	string msg_body = string.Empty;

	public int Index {
		get { return index; }
		set { index = value; }
	}

	public int Msg_seq {
		get { return msg_seq; }
		set { msg_seq = value; }
	}

	public int Userkey {
		get { return userkey; }
		set { userkey = value; }
	}

	public int Remained_sec {
		get { return remained_sec; }
		set { remained_sec = value; }
	}

	public int Item_type {
		get { return item_type; }
		set { item_type = value; }
	}

	public int Item_index {
		get { return item_index; }
		set { item_index = value; }
	}

	public int Item_count {
		get { return item_count; }
		set { item_count = value; }
	}

	public string Msg_img {
		get { return msg_img; }
		set { msg_img = value; }
	}

	public string Msg_title {
		get { return msg_title; }
		set { msg_title = value; }
	}

	public string Msg_body {
		get { return msg_body; }
		set { msg_body = value; }
	}

	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
		localization_remainingTime.text = Managers.Language.GetTextValue("ReceiveItem.RemainingTime");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Sprite names come from the arguments. For example, msg_img "3" gives "present_icon_3", and
	/// item_type 2 with item_index 5 gives "item_2_5". The remaining-time text is computed from the
	/// remained_sec stored just above.
	/// </summary>
	public void SetReceiveData( int _index, int msg_seq, int userkey, int remained_sec, int item_type, int item_index, int item_count, string msg_img, string msg_title, string msg_body ) {
		Index = _index;
		Msg_seq = msg_seq;
		Userkey = userkey;
		Remained_sec = remained_sec;
		Item_type = item_type;
		Item_index = item_index;
		Item_count = item_count;
		Msg_img = msg_img;
		Msg_title = msg_title;
		Msg_body = msg_body;

		SetMessageRemainTime();
		imgTitle.spriteName = string.Format("present_icon_{0}", msg_img);
		imgItem.spriteName = string.Format("item_{0}_{1}", item_type.ToString(), item_index.ToString());
		txtMessageTitle.text = msg_title;
		txtMessageBody.text = msg_body;
	}

	/// <summary>
	/// Passes this.gameObject rather than the data, so the listener must call GetComponent to read
	/// the row's fields.
	/// </summary>
	void OnClickReceiveMessage() {
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		if( onReceiveMessage != null ) {
			onReceiveMessage(this.gameObject);
		}
	}
	
	public void DestroyItem() {
		GameObject.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Shows whole days and whole hours, with the minutes dropped. For example, 90000 seconds gives
	/// day 1 and hour (90000-86400)/3600 = 1, which shows as "1 &lt;day&gt; 1 &lt;time&gt;".
	/// </summary>
	void SetMessageRemainTime() {
		int day = 0;
		int hour = 0;
		
		string dayStr = string.Empty;
		string hourStr = string.Empty;
		
		// A value of zero or below leaves the time text empty.
		if( remained_sec > 0 ) {
			day = remained_sec / 60 / 60 / 24;
			hour = (remained_sec - (day * 86400)) / 3600;
			
			if( day > 0 ) {
				dayStr = string.Format("{0} {1}", day.ToString(), Managers.Language.GetTextValue("Ranking.rankingRefreshTimeDay"));
			}
			
			// The leading space separates the hours from the day text only when a day part
			// precedes it.
			if( hour > 0 ) {
				if( day > 0 ) {
					hourStr = string.Format(" {0} {1}", hour.ToString(), Managers.Language.GetTextValue("ReceiveItem.Time"));
				}
				else {
					hourStr = string.Format("{0} {1}", hour.ToString(), Managers.Language.GetTextValue("ReceiveItem.Time"));
				}
			}
			else if( day == 0 && remained_sec - (day * 86400) > 0 ) {
				hourStr = string.Format("1 {0}{1}", Managers.Language.GetTextValue("ReceiveItem.Time"), Managers.Language.GetTextValue("ReceiveItem.Under"));
			}
		}
		else {
			dayStr = string.Empty;
			hourStr = string.Empty;
		}
		
		txtRemainTime.text = string.Format("{0}{1}", dayStr, hourStr);
	}
}
