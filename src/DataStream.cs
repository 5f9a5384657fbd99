/*
 * Sends the game's requests to its servers as signed form posts through Unity WWW coroutines and
 * reports each outcome as a numeric status code. Most requests serialize the shared msgHeader into
 * a head field beside a body string, and send an MD5 checksum of those strings joined with a fixed
 * seed. Replies are parsed into the shared clsReturn or a SimpleJSON tree, and their data is
 * checked with the same checksum. Where a reply carries a server stamp, it is compared with
 * Managers.ConnectData.CurrentSyncTime. Accepted data goes into the Managers objects and
 * singletons, then one of four single-handler events fires, so handlers must be added before a
 * reply arrives.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;
using SimpleJSON;

public class DataStream
{
	public static readonly string networkType = "R";

	private const bool BALANCE_TEST_MODE = false;
	private const bool OUT_DEBUG_MESSAGE = false;
	private const bool IAP_TEST_MODE = false;
	
	/// <summary>
	/// Appended to every string before hashing in getParameterCheckSum. Changing it changes every
	/// outgoing check value and every expected reply check, so replies signed with a different seed
	/// fall into the mismatch branches (codes such as 231, 431 and 531).
	/// </summary>
	private const string PARAMETER_CHECKSUM_SEED = "CHECKSUM_SEED_PLACEHOLDER";
	/// <summary>
	/// Form-post endpoints. The balance, connect, balance-sub and user URLs are chosen by mode name
	/// in makeBalanceData, getBalanceData, getBalanceSubData and sendToServer. The rest are named
	/// directly in the coroutines that use them. The ranking, time and hub auto-login endpoints use
	/// HTTPS.
	/// </summary>
	private const string URL_BALANCE_DATA = "http://game.service.example/r110p/balance_data.php";
	private const string URL_USER_DATA = "http://game.service.example/r110p/user_data.php";
	private const string URL_INITCONNECT_DATA = "http://game.service.example/r110p/connect.php";
	private const string URL_BALANCESUB_DATA = "http://game.service.example/r110p/balance_sub.php";
	private const string URL_EVENT_DATA = "http://game.service.example/r110p/event_log.php";
	private const string URL_IAP_CHECK = "http://game.service.example/r110p/appcharge.php";
	private const string URL_PUSH_DATA = "http://game.service.example/r110p/token.php";
	private const string URL_EVENTBANNER_DATA = "http://game.service.example/r110p/banner_touch.php";
	private const string URL_GETINVITE_DATA = "http://game.service.example/r110p/invite.php";
	private const string URL_GETMESSAGE_DATA = "http://game.service.example/r110p/message.php";
	private const string URL_WORLDRANKING_GAMERESULT = "https://rank.service.example/r110p/update_result.php";
	private const string URL_WORLDRANKING_DATA = "https://rank.service.example/r110p/get_ranking.php";
	private const string URL_FRIENDSRANKING_DATA = "https://rank.service.example/r110p/get_ranking_friends.php";
	private const string URL_SERVERTIME_DATA = "https://rank.service.example/r110p/get_time.php";
	private const string URL_HUB_AUTOLOGIN = "https://hub.service.example/auto_login_check.php";
	private const string URL_POPUP_INFO = "http://hub.service.example/cross_popup/popup_info.php";
	private const string URL_LOG = "http://log.service.example/glog/put.php";
	
	/// <summary>
	/// General status callback. sendMode is the request's mode name, or the method's own label for
	/// the ranking and time calls, and state is a numeric code. Most success codes end in 01.
	/// Errors use codes such as 111, 211, 431 and 1133, and USER_NOT_FOUND is reported through the
	/// success handler as 40.
	/// </summary>
	public delegate void DataStreamManagerDelegate(string sendMode, int state);
	/// <summary>
	/// IAP success callback. The receipt coroutines pass the product id returned by the server as
	/// the first argument instead of a mode name, with state 101.
	/// </summary>
	public delegate void DataStreamIAPManagerDelegate (string sendMode, int state);
	/// <summary>
	/// IAP failure callback. It also receives the GooglePurchase that was being checked; for raw
	/// store receipts this object is rebuilt from the receipt fields.
	/// </summary>
	public delegate void DataStreamIAPErrorManagerDelegate(string sendMode, int state, GooglePurchase purchase);

	
	/// <summary>
	/// Backing fields of the four events below. Each coroutine reads them only when its reply
	/// arrives, so the handler present at that moment is the one called, and a null field means the
	/// outcome is dropped.
	/// </summary>
	[HideInInspector] DataStreamManagerDelegate _dataStreamManagerDelegate;
	[HideInInspector] DataStreamManagerDelegate _dataStreamManagerErrorDelegate;

	[HideInInspector] DataStreamIAPManagerDelegate _dataStreamIAPManagerDelegate;
	[HideInInspector] DataStreamIAPErrorManagerDelegate _dataStreamIAPManagerErrorDelegate;
	
	/// <summary>
	/// Adding a handler first sets the backing delegate to null, so this event holds at most one
	/// handler: the one added last. Earlier subscribers are dropped without notice. The three
	/// events below follow the same pattern. Removing behaves as for an ordinary multicast
	/// delegate.
	/// </summary>
	public event DataStreamManagerDelegate DataStreamManagerEvent
	{
		add
		{
			_dataStreamManagerDelegate = null;
			if(_dataStreamManagerDelegate == null)
			{
				_dataStreamManagerDelegate += value;
			}
		}
		remove
		{
			_dataStreamManagerDelegate -= value;
		}
	}
	
	public event DataStreamManagerDelegate DataStreamManagerErrorEvent
	{
		add
		{
			_dataStreamManagerErrorDelegate = null;
			if(_dataStreamManagerErrorDelegate == null)
			{
				_dataStreamManagerErrorDelegate += value;
			}
		}
		remove
		{
			_dataStreamManagerErrorDelegate -= value;
		}
	}
	
	public event DataStreamIAPManagerDelegate DataStreamIAPManagerEvent
	{
		add
		{
			_dataStreamIAPManagerDelegate = null;
			if(_dataStreamIAPManagerDelegate == null)
			{
				_dataStreamIAPManagerDelegate += value;
			}
		}
		remove
		{
			_dataStreamIAPManagerDelegate -= value;
		}
	}
	
	public event DataStreamIAPErrorManagerDelegate DataStreamIAPManagerErrorEvent
	{
		add
		{
			_dataStreamIAPManagerErrorDelegate = null;
			if(_dataStreamIAPManagerErrorDelegate == null)
			{
				_dataStreamIAPManagerErrorDelegate += value;
			}
		}
		remove
		{
			_dataStreamIAPManagerErrorDelegate -= value;
		}
	}
	
	/// <summary>
	/// Request header sent as the head field and included in the request checksum. LitJson
	/// serializes its public properties, so the JSON keys are the property names, such as Deviceid,
	/// ct and Country, not the private field names.
	/// </summary>
	public struct MsgHeader
	{
		private string deviceid;
		private string ostype;
		private string service;
		private string mtype;
		private string loginid;
		private string os;
		private string language;
		private string model;
		private string appversion;
		private double clientTime;
		private string hubid;
		private string dountry;
		private string adid;

		public string Deviceid
		{
			get
			{
				return deviceid;
			}
			set
			{
				deviceid = value;
			}
		}

		public string Ostype
		{
			get
			{
				return ostype;
			}
			set
			{
				ostype = value;
			}
		}

		public string Service
		{
			get
			{
				return service;
			}
			set
			{
				service = value;
			}
		}

		public string Mtype
		{
			get
			{
				return mtype;
			}
			set
			{
				mtype = value;
			}
		}

		public string Loginid
		{
			get
			{
				return loginid;
			}
			set
			{
				loginid = value;
			}
		}

		public string Os
		{
			get
			{
				return os;
			}
			set
			{
				os = value;
			}
		}

		public string Language
		{
			get
			{
				return language;
			}
			set
			{
				language = value;
			}
		}

		public string Model
		{
			get
			{
				return model;
			}
			set
			{
				model = value;
			}
		}

		public string AppVersion
		{
			get
			{
				return appversion;
			}
			set
			{
				appversion = value;
			}
		}
		
		/// <summary>
		/// Client time carried in the header. It is set through ChangeMsgHeaderSyncTime, and only
		/// requests that serialize msgHeader after that call include the new value.
		/// </summary>
		public double ct
		{
			get
			{
				return clientTime;
			}
			set
			{
				clientTime = value;
			}
		}

		public string Hubid
		{
			get
			{
				return hubid;
			}
			set
			{
				hubid = value;
			}
		}

		public string Country
		{
			get
			{
				return dountry;
			}
			set
			{
				dountry = value;
			}
		}

		public string ADID
		{
			get
			{
				return adid;
			}
			set
			{
				adid = value;
			}
		}

	}

	/// <summary>
	/// Reply envelope that LitJson fills from the server's JSON by matching names. The property
	/// names must therefore equal the reply keys result, error_msg, data, check and extend.
	/// </summary>
	public class ClsReturn
	{
		public ClsReturn() { }	
		public bool result { get; set; }							// 응답결과
		public string error_msg { get; set; }						// 에러메세지
		public string data { get; set; }							// 표준 data
		public string check { get; set; }							// data 체크섬
		public string extend { get; set; }							// 확장 data
		
		/// <summary>
		/// Resets every field to false or empty. Callers then run JsonMapper.ToObject, which
		/// assigns a new object, so after a successful parse the reset values are gone. If parsing
		/// throws, clsReturn is left in this reset state.
		/// </summary>
		public void init()
		{
			result = false;
			error_msg = string.Empty;
			data = string.Empty;
			check = string.Empty;
			extend = string.Empty;
		}
	}
	
	/// <summary>
	/// Receipt holder whose string fields keep whatever LoadingWindows.NextE returns, and every
	/// read goes back through LoadingWindows.NextDstring; both calls are keyed with
	/// Constants.DefalutAppName. LitJson serialization reads the getters, so the JSON holds what
	/// NextDstring returns.
	/// </summary>
	public struct IAPTransactionStruct
	{
		private string _productIdentifier;
		private string _transactionIdentifier;
		private string _base64EncodedTransactionReceipt;
		private string _quantity;
	
		public string ProductIdentifier
		{
			get
			{
				return LoadingWindows.NextDstring(_productIdentifier, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_productIdentifier = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);
			}
		}
		
		public string TransactionIdentifier
		{
			get
			{
				return LoadingWindows.NextDstring(_transactionIdentifier, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_transactionIdentifier = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}
		
		public string Base64EncodedTransactionReceipt
		{
			get
			{
				return LoadingWindows.NextDstring(_base64EncodedTransactionReceipt, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_base64EncodedTransactionReceipt = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}
		
		/// <summary>
		/// Quantity keeps no int field. The value is stored as the string NextE returns for an int
		/// and is read back with NextDint.
		/// </summary>
		public int Quantity
		{
			get
			{
				return LoadingWindows.NextDint(_quantity, Constants.DefalutAppName);
			}
			set
			{
				_quantity = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
	}
		
	/// <summary>
	/// Purchase fields copied from a GooglePurchase in SendIABValidateReceipt. Each property stores
	/// through NextE and reads through NextDstring, like the struct above, and JsonMapper.ToJson
	/// reads these getters to build the request body.
	/// </summary>
	public struct IABTransactionStruct
	{
		private string _packageName;
		private string _orderId;
		private string _productId;
		private string _developerPayload;
		private string _type;
		private string _purchaseToken;
		private string _signature;
		private string _originalJson;

		public string PackageName
		{
			get
			{
				return LoadingWindows.NextDstring(_packageName, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_packageName = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}
		
		public string OrderId
		{
			get
			{
				return LoadingWindows.NextDstring(_orderId, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_orderId = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}
		
		public string ProductId
		{
			get
			{
				return LoadingWindows.NextDstring(_productId, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_productId = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}

		public string DeveloperPayload
		{
			get
			{
				return LoadingWindows.NextDstring(_developerPayload, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_developerPayload = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}

		public string Type
		{
			get
			{
				return LoadingWindows.NextDstring(_type, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_type = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}

		public string PurchaseToken
		{
			get
			{
				return LoadingWindows.NextDstring(_purchaseToken, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_purchaseToken = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}

		public string Signature
		{
			get
			{
				return LoadingWindows.NextDstring(_signature, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_signature = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}

		public string OriginalJson
		{
			get
			{
				return LoadingWindows.NextDstring(_originalJson, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_originalJson = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}
	}
	
	/// <summary>
	/// Reply shape holding a product id, a transaction id and a server stamp. ServerStamp is a
	/// plain double, unlike the string properties, which pass through NextE and NextDstring.
	/// </summary>
	public struct IAPReturnTransactionStruct
	{
		private string _productIdentifier;
		private string _transactionIdentifier;
		private double serverStamp;
	
		public string ProductIdentifier
		{
			get
			{
				return LoadingWindows.NextDstring(_productIdentifier, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_productIdentifier = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);
			}
		}
		
		public string TransactionIdentifier
		{
			get
			{
				return LoadingWindows.NextDstring(_transactionIdentifier, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_transactionIdentifier = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}
		
		public double ServerStamp
		{
			get
			{
				return serverStamp;
			}
			set
			{
				serverStamp = value;
			}
		}
	}

	/// <summary>
	/// Reply data for SendIABValidateReceipt. JsonMapper.ToObject fills it from clsReturn.data
	/// through the setters, so the reply keys must be ProductId, OrderId and ServerStamp; the stamp
	/// then goes to getTimeCheck.
	/// </summary>
	public struct IABReturnTransactionStruct
	{
		private string _productId;
		private string _orderId;
		private double serverStamp;
		
		public string ProductId
		{
			get
			{
				return LoadingWindows.NextDstring(_productId, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_productId = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}
		
		public string OrderId
		{
			get
			{
				return LoadingWindows.NextDstring(_orderId, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_orderId = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}

		public double ServerStamp
		{
			get
			{
				return serverStamp;
			}
			set
			{
				serverStamp = value;
			}
		}
	}
	
	/// <summary>
	/// Reply data for SendTstoreValidateReceipt, filled the same way, with Txid in place of
	/// OrderId.
	/// </summary>
	public struct TstoreReturnTransactionStruct
	{
		private string _productId;
		private string _txid;
		private double serverStamp;
		
		public string ProductId
		{
			get
			{
				return LoadingWindows.NextDstring(_productId, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_productId = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}
		
		public string Txid
		{
			get
			{
				return LoadingWindows.NextDstring(_txid, Constants.DefalutAppName, string.Empty);
			}
			set
			{
				_txid = LoadingWindows.NextE(value, Constants.DefalutAppName, string.Empty);;
			}
		}

		public double ServerStamp
		{
			get
			{
				return serverStamp;
			}
			set
			{
				serverStamp = value;
			}
		}
	}
	
	// ########## 13.07.24 추가
	string osType = "2";
	/// <summary>
	/// Market number from Constants.CURRENT_MARKET written as a decimal string. The constructor
	/// copies it into the Mtype header field, osType into Ostype and gameCode into Service.
	/// </summary>
	string mType = ((int)Constants.CURRENT_MARKET).ToString();
	string gameCode = "R110P";
	// ###################
		
	MsgHeader msgHeader;
	/// <summary>
	/// Write-only. It copies the header struct, sets its ct and stores the copy back. Coroutines
	/// that have already built their header string keep the old time; only later serializations see
	/// the new one.
	/// </summary>
	public double ChangeMsgHeaderSyncTime
	{
		set
		{
			var header = msgHeader;
			header.ct = value;
			msgHeader = header;
		}
	}
	
	/// <summary>
	/// Reply envelope shared by every coroutine that parses with LitJson. Each parse replaces the
	/// object, so its contents belong to the most recently parsed reply.
	/// </summary>
	ClsReturn clsReturn;
	/// <summary>
	/// Last raw reply text or error stored by sendToServer or sendToServerGET. The coroutines only
	/// clear it at their start.
	/// </summary>
	string msgResult;
	string msgBuffer;
	
	/// <summary>
	/// Read-and-drain: returns the buffered text and empties the buffer. Two reads in a row
	/// therefore give the text and then an empty string.
	/// </summary>
	public string MsgBuffer
	{
		get
		{
			string temp = msgBuffer;
			msgBuffer = string.Empty;
			return temp;
		}
	}

	/// <summary>
	/// Fills the header once, from SystemInfo, the language manager and the arguments, and ADID
	/// starts empty. The same header is reused for every later request, and afterwards only ct can
	/// change, through ChangeMsgHeaderSyncTime.
	/// </summary>
	public DataStream(string loginid, string ver, string hubid, string country)
	{
		msgBuffer = string.Empty;
		msgHeader = new MsgHeader();
		
		msgHeader.Deviceid = SystemInfo.deviceUniqueIdentifier;
		msgHeader.Ostype = osType;
		msgHeader.Service = gameCode;
		msgHeader.Mtype = mType;
		msgHeader.Loginid = loginid;
		msgHeader.Os = SystemInfo.operatingSystem;
		msgHeader.Language = Managers.Language.GetSystemLanguage();
		msgHeader.Model = SystemInfo.deviceModel;
		msgHeader.AppVersion = ver;
		msgHeader.Hubid = hubid;
		msgHeader.Country = country;
		msgHeader.ADID = string.Empty;

		addMessageBuffer("DataStream Init. OK...");
		
		clsReturn = new ClsReturn();
	}
	
	/// <summary>
	/// Hub auto-login. The credentials travel in the query string, taken from the stored hub info.
	/// The form still carries mode, head, an empty body and a checksum of head alone.
	/// </summary>
	public IEnumerator setHubAutoLogin()
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = string.Empty;
		string check = getParameterCheckSum(header + body);
		
		clsReturn.init();
		string sendMode = "setHubAutoLogin";

		string url = string.Format("{0}?loginid={1}&loginpw={2}", URL_HUB_AUTOLOGIN, WWW.EscapeURL(KakaoMyInfo.Instance.myInfo.hub_id), WWW.EscapeURL(KakaoMyInfo.Instance.myInfo.hub_pwd));
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(url, form);
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			clsReturn.init();
			clsReturn = JsonMapper.ToObject<ClsReturn>(www.text);
			
			// The same text is parsed again with SimpleJSON, because the branches below read
			// status and nickname, which ClsReturn has no properties for.
			var root = JSON.Parse(www.text);
			
			// Status 1: the nickname is saved to PlayerPrefs. setHub then receives the id,
			// password and nickname read back from PlayerPrefs, with empty strings for missing
			// keys, and 6601 is reported.
			if(root["status"].AsInt == 1)
			{
				PlayerPrefs.SetString("hubNickName", root["nickname"]);
				KakaoMyInfo.Instance.setHub(PlayerPrefs.GetString("hubUserId", string.Empty), PlayerPrefs.GetString("hubUserPw", string.Empty), PlayerPrefs.GetString("hubNickName", string.Empty));
				
				if(_dataStreamManagerDelegate != null)
					_dataStreamManagerDelegate(sendMode, 6601);
			}
			else if(root["status"].AsInt == 0)
			{
				string error_msg = root["error_msg"].Value;
				// Only the exact text Login failed clears the three stored hub keys, pushes the
				// empty values into setHub and reports 6602 through the success handler. Any other
				// message with status 0 reports error 6613.
				if(error_msg.Equals("Login failed"))
				{
					PlayerPrefs.SetString("hubUserId", string.Empty);
					PlayerPrefs.SetString("hubUserPw", string.Empty);
					PlayerPrefs.SetString("hubNickName", string.Empty);
					
					KakaoMyInfo.Instance.setHub(PlayerPrefs.GetString("hubUserId", string.Empty), PlayerPrefs.GetString("hubUserPw", string.Empty), PlayerPrefs.GetString("hubNickName", string.Empty));
					
					if(_dataStreamManagerDelegate != null)
						_dataStreamManagerDelegate(sendMode, 6602);
				}
				else
				{
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 6613);
				}
			}
			else
			{
				// A status other than 0 or 1 reports 6612. A transport error reports 6611.
				if(_dataStreamManagerErrorDelegate != null)
					_dataStreamManagerErrorDelegate(sendMode, 6612);
			}
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 6611);
		}
	}
	
	/// <summary>
	/// Sends obj, serialized with LitJson, as the body under mode MakeBalanceData. The mode is
	/// fixed, so the branch below always picks the balance endpoint. The reply is not parsed: any
	/// reply without a transport error reports 101, and a transport error reports 111.
	/// </summary>
	public IEnumerator makeBalanceData(object obj)
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = JsonMapper.ToJson(obj);
		string check = getParameterCheckSum(header + body);
		
		clsReturn.init();
		string sendMode = "MakeBalanceData";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);

		WWWForm form = new WWWForm();

		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www;
		
		if(sendMode.Equals("ReadBalanceData") || sendMode.Equals("ReadBalanceDataDebug") || sendMode.Equals("MakeBalanceData"))
		{
			www = new WWW(URL_BALANCE_DATA, form);
		}
		else if(sendMode.Equals("GetConData"))
		{
			www = new WWW(URL_INITCONNECT_DATA, form);
		}
		else
		{
			www = new WWW(URL_USER_DATA, form);
		}
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			if(_dataStreamManagerDelegate != null)
				_dataStreamManagerDelegate(sendMode, 101);
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 111);
		}
	}
	
	/// <summary>
	/// Fetches balance data with mode ReadBalanceData and body N/A, so the checksum covers head
	/// followed by N/A. A reply is accepted only when result is true and check equals the checksum
	/// of data.
	/// </summary>
	public IEnumerator getBalanceData()
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = "N/A";
		string check = getParameterCheckSum(header + body);
		
		string sendMode = string.Empty;

		sendMode = "ReadBalanceData";		
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www;
		
		if(sendMode.Equals("ReadBalanceData") || sendMode.Equals("ReadBalanceDataDebug") || sendMode.Equals("MakeBalanceData"))
		{
			www = new WWW(URL_BALANCE_DATA, form);
		}
		else if(sendMode.Equals("GetConData"))
		{
			www = new WWW(URL_INITCONNECT_DATA, form);
		}
		else
		{
			www = new WWW(URL_USER_DATA, form);
		}
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			
			clsReturn.init();
			clsReturn = JsonMapper.ToObject<ClsReturn>(www.text);
			
			if(clsReturn.result)
			{
				// The data string alone is hashed here, not head or body. A mismatch reports 231.
				if(clsReturn.check.Equals(getParameterCheckSum(clsReturn.data)))
				{
					if(Managers.Balance != null)
					{
						// The balance data is applied before the time check. It therefore stays in
						// Managers.Balance even when the stamp check below fails and 1133 is
						// reported.
						Managers.Balance.SetBalanceData(clsReturn.data.ToString());
						
						// The stamp inside the new balance data is compared with the synced client
						// time. Outside ±60 seconds a popup is shown and 1133 is sent instead of
						// 201.
						if(getTimeCheck(Managers.Balance.Balance.ServerStamp))
						{
							if(_dataStreamManagerDelegate != null)
								_dataStreamManagerDelegate(sendMode, 201);
						}
						else
						{
							//분석결과:	서버의 시간과 많이 차이 나는 경우(비정상 클라이언트)
							
							Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
							
							if(_dataStreamManagerErrorDelegate != null)
								_dataStreamManagerErrorDelegate(sendMode, 1133);
						}						
					}
					else
					{
						// A missing Managers.Balance reports 221, and the reply data is left
						// unused.
						if(_dataStreamManagerErrorDelegate != null)
							_dataStreamManagerErrorDelegate(sendMode, 221);
					}
				}
				else
				{
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 231);
				}
			}
			else
			{
				// 실패..
				if(clsReturn.error_msg == "TIME_ERROR")
				{
					// A server-side TIME_ERROR shows the same popup and sends the same 1133 as a
					// failed local time check. Every other refusal reports 211, as does a
					// transport error.
					Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
					
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 1133);
				}
				else
				{
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 211);
				}
			}
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 211);
		}
	}
	
	/// <summary>
	/// Same flow as getBalanceData for mode ReadBalanceDataSub, which the mode switch sends to the
	/// balance-sub endpoint. The codes are 601 for success, 621 for a missing manager, 631 for a
	/// checksum mismatch, 611 for other failures and 1133 for time errors.
	/// </summary>
	public IEnumerator getBalanceSubData()
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = "N/A";
		string check = getParameterCheckSum(header + body);
		
		string sendMode = string.Empty;

		sendMode = "ReadBalanceDataSub";		
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www;
		
		if(sendMode.Equals("ReadBalanceData") || sendMode.Equals("ReadBalanceDataDebug") || sendMode.Equals("MakeBalanceData"))
		{
			www = new WWW(URL_BALANCE_DATA, form);
		}
		else if(sendMode.Equals("GetConData"))
		{
			www = new WWW(URL_INITCONNECT_DATA, form);
		}
		else if(sendMode.Equals("ReadBalanceDataSub"))
		{
			www = new WWW(URL_BALANCESUB_DATA, form);
		}
		else
		{
			www = new WWW(URL_USER_DATA, form);
		}
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			
			clsReturn.init();
			clsReturn = JsonMapper.ToObject<ClsReturn>(www.text);
			
			if(clsReturn.result)
			{
				if(clsReturn.check.Equals(getParameterCheckSum(clsReturn.data)))
				{
					if(Managers.Balance != null)
					{
						Managers.Balance.SetBalanceSubData(clsReturn.data.ToString());
						
						if(getTimeCheck(Managers.Balance.BalanceSub.ServerStamp))
						{
							if(_dataStreamManagerDelegate != null)
								_dataStreamManagerDelegate(sendMode, 601);
						}
						else
						{
							// Unlike the main balance path, a failed time check replaces
							// BalanceSub with a fresh default object, discarding the data applied
							// just above.
							GameBalanceDataManager.BalanceSubData newBalance = new GameBalanceDataManager.BalanceSubData();
							Managers.Balance.BalanceSub = newBalance;
							
							Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
							
							if(_dataStreamManagerErrorDelegate != null)
								_dataStreamManagerErrorDelegate(sendMode, 1133);
						}						
					}
					else
					{
						if(_dataStreamManagerErrorDelegate != null)
							_dataStreamManagerErrorDelegate(sendMode, 621);
					}
				}
				else
				{
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 631);
				}
			}
			else
			{
				// 실패..
				if(!clsReturn.result && clsReturn.error_msg == "TIME_ERROR")
				{
					//분석결과:	서버의 시간과 많이 차이 나는 경우(비정상 클라이언트)
					
					Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
					
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 1133);
				}
				else if(_dataStreamManagerErrorDelegate != null)
					_dataStreamManagerErrorDelegate(sendMode, 611);
			
			}
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 611);
		}
	}

	

	/// <summary>
	/// Generic save. The caller picks the mode and may add an extend string, where null becomes
	/// empty. The checksum covers head, body and extend in that order; with extend null it is the
	/// MD5 of head + body + seed. The reply data checksum is not verified here.
	/// </summary>
	public IEnumerator putUserData(object obj, string strSendmode, string extendString)
	{
		addMessageBuffer("putUserData");
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = JsonMapper.ToJson(obj);
		string extend = extendString;
		if(extendString == null)
		{
			extend = string.Empty;
		}
		string check = getParameterCheckSum(header + body + extend);
		string sendMode = strSendmode;
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("extend", extend);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_USER_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			
			clsReturn.init();
			clsReturn = JsonMapper.ToObject<ClsReturn>(www.text);
			
			if(clsReturn.result)
			{
				// 성공.
				// 게임 결과 savedata들의 extend정보 추가
				if(sendMode.Equals("SaveUserDataGameResult"))
				{
					// Only SaveUserDataGameResult with a non-empty extend pushes that extend into
					// Managers.Balance before 301 is reported. Every other mode reports 301
					// directly.
					if(clsReturn.extend != null && !clsReturn.extend.Equals(string.Empty))
					{
						Managers.Balance.SetUserDataExtendGameResult(clsReturn.extend);
					}
				}
				
				if(_dataStreamManagerDelegate != null)
					_dataStreamManagerDelegate(sendMode, 301);
			}
			else if(!clsReturn.result)
			{
				// 실패..
				if(clsReturn.error_msg == "TIME_ERROR")
				{
					//분석결과:	서버의 시간과 많이 차이 나는 경우(비정상 클라이언트)
					
					Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
					
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 1133);
				}
				else if(clsReturn.error_msg == "USER_NOT_FOUND")
				{
					//분석결과:	새로운 USER로 인식되어야 하는 경우 대응
					if(_dataStreamManagerDelegate != null)
						_dataStreamManagerDelegate(sendMode,40);
				}
				else if(clsReturn.error_msg == "MEM_RESET_ERROR")
				{
					//분석결과:	리더보드의 뽀록성 체크에 걸리는 경우 대응
					Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.invalidGame);
					
					// MEM_RESET_ERROR shows the invalid-game popup and reports 44444, and
					// USER_NOT_FOUND above goes to the success handler as 40. Any other error_msg
					// raises no event, so a caller waiting on this mode hears nothing back.
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 44444);
				}				
			}
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 311);
		}
	}
	
	/// <summary>
	/// Loads the user record with mode ReadUserData and the caller's body. Header and checksum are
	/// computed before the one-frame yield, so a sync-time change during that frame is not part of
	/// this request.
	/// </summary>
	public IEnumerator getUserData(string _body)
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = _body;
		string check = getParameterCheckSum(header + body);
		
		yield return null;
		
		string sendMode = "ReadUserData";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_USER_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			
			clsReturn.init();
			clsReturn = JsonMapper.ToObject<ClsReturn>(www.text);
			
			if(clsReturn.result)
			{
				// The checksum here covers data followed by extend, whereas the other readers hash
				// data alone. A null or empty extend adds nothing to the hashed text.
				if(clsReturn.check.Equals(getParameterCheckSum(clsReturn.data + clsReturn.extend)))
				{
					if(Managers.UserData != null)
					{
						// The parsed UserInfo is staged in newUserInfo and written to
						// Managers.UserData only when the time check passes, so a rejected reply
						// leaves the current user data in place.
						UserDataManager.UserInfo newUserInfo = Managers.UserData.UserInfor;
						newUserInfo = JsonMapper.ToObject<UserDataManager.UserInfo>(clsReturn.data);
						
						// Null collections from the reply are replaced: RewardPresentList becomes
						// four zeroed ints and SpecialRewardMessageList an empty list. Readers of
						// the stored record therefore find non-null collections.
						if(newUserInfo.RewardPresentList == null)
						{
							newUserInfo.RewardPresentList = new int[4];
						}
						
						if(newUserInfo.SpecialRewardMessageList == null)
							newUserInfo.SpecialRewardMessageList = new List<string>();
						
						// ########## 13.06.22 알파 버전에서의 null 체크
						if(newUserInfo.NewInviteTime.Equals(string.Empty))
						{
							newUserInfo.NewInviteTime = 0;
						}
						// ########## 13.06.22 알파 버전에서의 null 체크
						
						if(clsReturn.extend != null && !clsReturn.extend.Equals(string.Empty))
						{
							// Extend data is applied to Managers.Balance before the time check, so
							// it is kept even when the user record itself is rejected with 1133.
							Managers.Balance.SetUserDataExtend(clsReturn.extend);
						}

						//---------------------------------------------------
						// 13.06.21 추가된 기능
						// 접속 시간체크, 정상적인 경우 유저정보 GET,
						// 비 정상적인 경우 클라이언트의 시간 동기화
						//---------------------------------------------------
						if(getTimeCheck(newUserInfo.ServerStamp))
						{
							Managers.UserData.UserInfor = newUserInfo;
							
							if(_dataStreamManagerDelegate != null)
								_dataStreamManagerDelegate(sendMode, 401);
						}
						else
						{
							//분석결과:	서버의 시간과 많이 차이 나는 경우(비정상 클라이언트)
							
							Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
							
							if(_dataStreamManagerErrorDelegate != null)
							{
								_dataStreamManagerErrorDelegate(sendMode, 1133);
							}
						}
					}
					else
					{
						if(_dataStreamManagerErrorDelegate != null)
							_dataStreamManagerErrorDelegate(sendMode, 421);
					}
				}
				else
				{
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 431);
				}
			}
			else
			{
				// 실패..
				if(!clsReturn.result && clsReturn.error_msg == "TIME_ERROR")
				{
					//분석결과:	서버의 시간과 많이 차이 나는 경우(비정상 클라이언트)
					
					Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
					
					// TIME_ERROR shows the popup and reports 1133, and USER_NOT_FOUND goes to the
					// success handler as 40. Any other refusal raises no event, and a transport
					// error reports 411.
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 1133);
				}
				else if(!clsReturn.result && clsReturn.error_msg == "USER_NOT_FOUND")
				{
					//분석결과:	새로운 USER로 인식되어야 하는 경우 대응					
					if(_dataStreamManagerDelegate != null)
						_dataStreamManagerDelegate(sendMode,40);
				}
			}
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 411);
		}
	}
	
	/// <summary>
	/// Posts the caller's string as body with a checksum of that body alone; no mode or head is
	/// sent. The reply is not read: a reply without a transport error reports 401, and a transport
	/// error reports 1133.
	/// </summary>
	public IEnumerator SetWorldRankingGameResult(string str)
	{
		string body = str;
		string check = getParameterCheckSum(body);
		
		string sendMode = "SetWorldRankingGameResult";
		
		yield return null;
		
		WWWForm form = new WWWForm();
		
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_WORLDRANKING_GAMERESULT, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			if(_dataStreamManagerDelegate != null)
				_dataStreamManagerDelegate(sendMode, 401);
		}
		else
		{
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 1133);
		}
	}
	
	/// <summary>
	/// Signed the same way as SetWorldRankingGameResult. The raw reply text goes to
	/// KakaoLeaderBoard.Instance.setWorldRankingData before 401 is reported, with no check on its
	/// content.
	/// </summary>
	public IEnumerator SetWorldRankingData(string str)
	{
		string body = str;
		string check = getParameterCheckSum(body);
		
		string sendMode = "SetWorldRankingData";
		
		yield return null;
		
		WWWForm form = new WWWForm();
		
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_WORLDRANKING_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			KakaoLeaderBoard.Instance.setWorldRankingData(www.text);
			
			if(_dataStreamManagerDelegate != null)
				_dataStreamManagerDelegate(sendMode, 401);
		}
		else
		{
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 1133);
		}
	}
	
	/// <summary>
	/// Friends-ranking counterpart with the same request shape; the raw reply goes to
	/// setFriendsRankingData.
	/// </summary>
	public IEnumerator SetFriendsRankingData(string str)
	{
		string body = str;
		string check = getParameterCheckSum(body);
		
		string sendMode = "SetFriendsRankingData";
		
		yield return null;
		
		WWWForm form = new WWWForm();
		
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_FRIENDSRANKING_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			KakaoLeaderBoard.Instance.setFriendsRankingData(www.text);
			
			if(_dataStreamManagerDelegate != null)
				_dataStreamManagerDelegate(sendMode, 401);
		}
		else
		{
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 1133);
		}
	}
	
	// ########## 13.07.24 추가
	public IEnumerator GetInviteCount(string _body)
	{
		// Queries the invite endpoint with mode GetInviteCount and reads the reply with
		// SimpleJSON. When result is true, the data string goes to
		// KakaoMyInfo.Instance.setInviteCount and 401 is reported. result false reports 431, and a
		// transport error 1133.
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = _body;
		string check = getParameterCheckSum(header + body);
		
		yield return null;

		string sendMode = "GetInviteCount";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_GETINVITE_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			var root = JSON.Parse(www.text);
			string strData = root["data"];
			string strcheck = root["check"];
			bool result = root["result"].AsBool;
			
			if(result)
			{
				KakaoMyInfo.Instance.setInviteCount(strData);
				
				
				if(_dataStreamManagerDelegate != null)
					_dataStreamManagerDelegate(sendMode, 401);
			}
			else
			{
				if(_dataStreamManagerErrorDelegate != null)
					_dataStreamManagerErrorDelegate(sendMode, 431);
			}
		}
		else
		{
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 1133);
		}
	}
	
	//---------------------------------------------------
	// 13.06.21 추가된 기능
	// 서버 타임 체크
	//---------------------------------------------------
	public IEnumerator SetServerTimeData()
	{
		// Posts an empty form to the server-time endpoint and passes the whole reply text to
		// setServerTimeData. GetTimeAndMessageCount, by contrast, passes only the verified data
		// field.
		string sendMode = "SetServerTimeData";
		yield return null;
		
		WWWForm form = new WWWForm();
		
		WWW www = new WWW(URL_SERVERTIME_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			KakaoMyInfo.Instance.setServerTimeData(www.text);
			
			if(_dataStreamManagerDelegate != null)
				_dataStreamManagerDelegate(sendMode, 401);
		}
		else
		{
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 1133);
		}
	}
	
	/// <summary>
	/// Lists messages with mode GetMessageList and body N/A. When result is true, the whole reply
	/// text, not just data, goes to KakaoLeaderBoard.Instance.setReciveMessages.
	/// </summary>
	public IEnumerator GetMessageList()
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = "N/A";
		string check = getParameterCheckSum(header + body);
		
		yield return null;

		string sendMode = "GetMessageList";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_GETMESSAGE_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			var root = JSON.Parse(www.text);
			string strData = root["data"];
			string strcheck = root["check"];
			bool result = root["result"].AsBool;
			
			if(result)
			{
				KakaoLeaderBoard.Instance.setReciveMessages(www.text);
				
				if(_dataStreamManagerDelegate != null)
					_dataStreamManagerDelegate(sendMode, 401);
			}
			else
			{
				if(_dataStreamManagerErrorDelegate != null)
					_dataStreamManagerErrorDelegate(sendMode, 431);
			}
		}
		else
		{
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 1133);
		}
	}
	
	/// <summary>
	/// Marks one message as opened using the caller's body. Only the result flag of the reply
	/// decides between 401 and 431.
	/// </summary>
	public IEnumerator OpenMessage(string _body)
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = _body;
		string check = getParameterCheckSum(header + body);
		
		yield return null;
		
		string sendMode = "OpenMessage";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_GETMESSAGE_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			var root = JSON.Parse(www.text);
			string strData = root["data"];
			string strcheck = root["check"];
			bool result = root["result"].AsBool;
			
			if(result)
			{
				if(_dataStreamManagerDelegate != null)
					_dataStreamManagerDelegate(sendMode, 401);
			}
			else
			{
				if(_dataStreamManagerErrorDelegate != null)
					_dataStreamManagerErrorDelegate(sendMode, 431);
			}
		}
		else
		{
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 1133);
		}
	}
	
	/// <summary>
	/// Same request and reply handling as OpenMessage, with mode OpenAllMessage and body N/A.
	/// </summary>
	public IEnumerator OpenAllMessage()
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = "N/A";
		string check = getParameterCheckSum(header + body);
		
		yield return null;
		
		string sendMode = "OpenAllMessage";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_GETMESSAGE_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			var root = JSON.Parse(www.text);
			string strData = root["data"];
			string strcheck = root["check"];
			bool result = root["result"].AsBool;
			
			if(result)
			{
				if(_dataStreamManagerDelegate != null)
					_dataStreamManagerDelegate(sendMode, 401);
			}
			else
			{
				if(_dataStreamManagerErrorDelegate != null)
					_dataStreamManagerErrorDelegate(sendMode, 431);
			}
		}
		else
		{
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 1133);
		}
	}
	
	// A gift to a friend (mode SendMessage) or blocking/unblocking a friend's gifts (mode BlockMessage): answered as OpenMessage.
	public IEnumerator PostMessage(string sendMode, string _body)
	{
		// The mode comes from the caller, so every message mode passed here shares the message
		// endpoint, the header signing and the reply rules.
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = _body;
		string check = getParameterCheckSum(header + body);
		
		yield return null;
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_GETMESSAGE_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			var root = JSON.Parse(www.text);
			string strData = root["data"];
			string strcheck = root["check"];
			bool result = root["result"].AsBool;
			
			if(result)
			{
				// Unlike OpenMessage, success also needs check to equal the checksum of data. A
				// mismatch and a false result both report 431.
				if(strcheck.Equals(getParameterCheckSum(strData)))
				{
					if(_dataStreamManagerDelegate != null)
						_dataStreamManagerDelegate(sendMode, 401);
				}
				else
				{
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 431);
				}
			}
			else
			{
				if(_dataStreamManagerErrorDelegate != null)
					_dataStreamManagerErrorDelegate(sendMode, 431);
			}
		}
		else
		{
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 1133);
		}
	}
	
	/// <summary>
	/// Reads server time through the message endpoint. After result and checksum both pass, only
	/// the data field goes to setServerTimeData; a mismatch or false result reports 431, and a
	/// transport error 1133.
	/// </summary>
	public IEnumerator GetTimeAndMessageCount()
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = "N/A";
		string check = getParameterCheckSum(header + body);
		
		yield return null;

		string sendMode = "GetTimeAndMessageCount";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_GETMESSAGE_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			var root = JSON.Parse(www.text);
			string strData = root["data"];
			string strcheck = root["check"];
			bool result = root["result"].AsBool;
			
			if(result)
			{
				if(strcheck.Equals(getParameterCheckSum(strData)))
				{
					KakaoMyInfo.Instance.setServerTimeData(strData);
					
					if(_dataStreamManagerDelegate != null)
						_dataStreamManagerDelegate(sendMode, 401);
				}
				else
				{
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 431);
				}
			}
			else
			{
				if(_dataStreamManagerErrorDelegate != null)
					_dataStreamManagerErrorDelegate(sendMode, 431);
			}
		}
		else
		{
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 1133);
		}
	}
	// ###################
	
	public IEnumerator setEventBannerUserData(object obj, int eventIndex)
	{
		// Reports an event-banner touch with mode CheckAndUpdateUser. The extend JSON is built by
		// hand, so eventIndex 7 gives {"ImageBannerEventIndex":7}, and the checksum covers head,
		// body and that extend.
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = JsonMapper.ToJson(obj);
		string extend = "{\"ImageBannerEventIndex\":" + eventIndex.ToString() + "}";
		string check = getParameterCheckSum(header + body + extend);
		
		yield return null;

		string sendMode = "CheckAndUpdateUser";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("extend", extend);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_EVENTBANNER_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			
			clsReturn.init();
			clsReturn = JsonMapper.ToObject<ClsReturn>(www.text);
			
			if(clsReturn.result)
			{
				// The reply check covers data only. The updated user record is stored only when
				// its ServerStamp passes getTimeCheck; otherwise the popup shows and 1133 is sent.
				if(clsReturn.check.Equals(getParameterCheckSum(clsReturn.data)))
				{
					if(Managers.UserData != null)
					{
						UserDataManager.UserInfo newUserInfo = Managers.UserData.UserInfor;
						newUserInfo = JsonMapper.ToObject<UserDataManager.UserInfo>(clsReturn.data);
						
						//---------------------------------------------------
						// 13.06.21 추가된 기능
						// 접속 시간체크, 정상적인 경우 유저정보 GET,
						// 비 정상적인 경우 클라이언트의 시간 동기화
						//---------------------------------------------------
						if(getTimeCheck(newUserInfo.ServerStamp))
						{
							Managers.UserData.UserInfor = newUserInfo;
							
							if(_dataStreamManagerDelegate != null)
								_dataStreamManagerDelegate(sendMode, 401);
						}
						else
						{							
							//분석결과:	서버의 시간과 많이 차이 나는 경우(비정상 클라이언트)
							
							Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
							
							if(_dataStreamManagerErrorDelegate != null)
							{
								_dataStreamManagerErrorDelegate(sendMode, 1133);
							}
						}
					}
					else
					{
						if(_dataStreamManagerErrorDelegate != null)
							_dataStreamManagerErrorDelegate(sendMode, 421);
					}
				}
				else
				{
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 431);
				}
			}
			else
			{
				// 실패..
				if(!clsReturn.result && clsReturn.error_msg == "TIME_ERROR")
				{
					//분석결과:	서버의 시간과 많이 차이 나는 경우(비정상 클라이언트)
					
					Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
					
					// Failure messages map to codes: TIME_ERROR gives 1133 with the popup,
					// USER_NOT_FOUND goes to the success handler as 40 and ALREADY_REWARDED gives
					// error 444. Other messages raise nothing, and a transport error reports 411.
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 1133);
				}
				else if(!clsReturn.result && clsReturn.error_msg == "USER_NOT_FOUND")
				{
					//분석결과:	새로운 USER로 인식되어야 하는 경우 대응					
					if(_dataStreamManagerDelegate != null)
						_dataStreamManagerDelegate(sendMode,40);
				}
				else if(!clsReturn.result && clsReturn.error_msg == "ALREADY_REWARDED")
				{
					//분석결과:	똑같은 이벤트에 연타에 대한 대비... 이미 보상을 받은 경우..
					
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 444);
				}
			}
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 411);
		}
	}
	
	/// <summary>
	/// Fetches start-up connect data with mode GetConData. After result and checksum pass, the
	/// parsed InitConnectData replaces Managers.ConnectData.InitConnect and 501 is reported; this
	/// path has no time check.
	/// </summary>
	public IEnumerator getInitConnectData()
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = "N/A";
		string check = getParameterCheckSum(header + body);
		
		yield return null;
		
		string sendMode = "GetConData";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_INITCONNECT_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			
			clsReturn.init();
			clsReturn = JsonMapper.ToObject<ClsReturn>(www.text);
			
			if(clsReturn.result)
			{
				if(clsReturn.check.Equals(getParameterCheckSum(clsReturn.data)))
				{
					if(Managers.ConnectData != null)
					{
						ConnectDataManager.InitConnectData newConnent = Managers.ConnectData.InitConnect;
						newConnent.FullNoticeList = new List<ConnectDataManager.NoticeInfo>();
						newConnent = JsonMapper.ToObject<ConnectDataManager.InitConnectData>(clsReturn.data);
						
						// JsonMapper.ToObject replaces the list assigned two lines up, so this
						// check is what keeps FullNoticeList non-null when the reply lacks it.
						if(newConnent.FullNoticeList == null)
							newConnent.FullNoticeList = new List<ConnectDataManager.NoticeInfo>();
						
						Managers.ConnectData.InitConnect = newConnent;						
						
						if(_dataStreamManagerDelegate != null)
							_dataStreamManagerDelegate(sendMode, 501);
					}
					else
					{
						if(_dataStreamManagerErrorDelegate != null)
							_dataStreamManagerErrorDelegate(sendMode, 521);
					}
				}
				else
				{
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 531);
				}
			}
			else
			{
				// 실패..
				if(!clsReturn.result && clsReturn.error_msg == "TIME_ERROR")
				{
					//분석결과:	서버의 시간과 많이 차이 나는 경우(비정상 클라이언트)
					
					Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
					
					// Apart from TIME_ERROR (1133), a false result raises no event. A transport
					// error reports 511, a missing manager 521 and a checksum mismatch 531.
					if(_dataStreamManagerErrorDelegate != null)
						_dataStreamManagerErrorDelegate(sendMode, 1133);
				}
			}
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 511);
		}
	}
	
	/// <summary>
	/// Sends mode DeleteUserData with the fixed body N/A. The reply is not parsed, so any reply
	/// without a transport error reports 32601, and a transport error reports 32611.
	/// </summary>
	public IEnumerator SetDeleteUserData(object obj)
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = "N/A";
		string check = getParameterCheckSum(header + body);
		
		string sendMode = "DeleteUserData";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_USER_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			
			if(_dataStreamManagerDelegate != null)
				_dataStreamManagerDelegate(sendMode, 32601);
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 32611);
		}
	}
	
	/// <summary>
	/// Posts a prebuilt JSON string to the event-log endpoint under mode SaveBoss3Event. Success
	/// means only that the transport succeeded (5101); otherwise 5111 is reported.
	/// </summary>
	public IEnumerator EventBoss3(string obj)
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = obj;
		string check = getParameterCheckSum(header + body);
		
		clsReturn.init();
		string sendMode = "SaveBoss3Event";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_EVENT_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			if(_dataStreamManagerDelegate != null)
				_dataStreamManagerDelegate(sendMode, 5101);
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 5111);
		}
	}
	
	/// <summary>
	/// Same as EventBoss3, with mode SaveInvite40Event and codes 5102 and 5112.
	/// </summary>
	public IEnumerator EventInvite40(string obj)
	{
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = obj;
		string check = getParameterCheckSum(header + body);
		
		clsReturn.init();
		string sendMode = "SaveInvite40Event";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_EVENT_DATA, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			if(_dataStreamManagerDelegate != null)
				_dataStreamManagerDelegate(sendMode, 5102);
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			if(_dataStreamManagerErrorDelegate != null)
				_dataStreamManagerErrorDelegate(sendMode, 5112);
		}
	}
	
	/// <summary>
	/// Registers the push token with a GET whose query carries the market number, the device id and
	/// the registration id from GCM.GetRegistrationId. It raises none of the events.
	/// </summary>
	public IEnumerator SetPushToken()
	{
		yield return null;
		
		string str = string.Empty;
		string token = GCM.GetRegistrationId();
		
		if(token != null)
		{
			str = "http://game.service.example/r110p/token.php?mode=SaveToken&service=R110P&ostype=2&mtype=" 
				+ ((int)Constants.CURRENT_MARKET).ToString()
				+ "&udid=" + SystemInfo.deviceUniqueIdentifier
				+ "&token=" + token;
			
		}
		
		string sendMode = "SetPushToken";
		
		WWW www = new WWW(str);
		
		yield return www;
		
		if(www.text.Equals("0"))
		{
		}
		else if(www.text.Equals("1"))
		{
		}
	}
	
	/// <summary>
	/// Requests popup entries. The serialized header goes in a field named data, not head, and the
	/// checksum covers it alone. On status 1 a PopupItem list is built and assigned to
	/// Managers.UserData.PopupItemList, even when empty, before 8601. Any other status, or a
	/// transport error, reports 8611.
	/// </summary>
	public IEnumerator GetPopup_info()
	{
		msgResult = string.Empty;
		string body = JsonMapper.ToJson(msgHeader);
		string check = getParameterCheckSum(body);
		
		string sendMode = string.Empty;
		sendMode = "GetPopup_info";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("data", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_POPUP_INFO, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			
			var root = JSON.Parse(www.text);
			
			if(root["status"].AsInt == 1)
			{
				List<GameBalanceDataManager.PopupItem> popupItemList = new List<GameBalanceDataManager.PopupItem>();
				
				// SimpleJSON's ToString of a string node includes the quotes, so a PopUpList sent
				// as the string null matches the quoted "null" here and leaves the list empty.
				if(!root["PopUpList"].ToString().Equals("\"null\""))
				{
					JSONArray tempList = root["PopUpList"].AsArray;
					
					for(int i = 0; i < tempList.Count; i ++)
					{
						GameBalanceDataManager.PopupItem item = new GameBalanceDataManager.PopupItem();
						
						// Each entry copies PopUpIndex as an int and ImageURL and LinkURL as
						// strings, in the order the array gives them.
						item.PopUpIndex = tempList[i]["PopUpIndex"].AsInt;
						item.ImageURL = tempList[i]["ImageURL"].Value;
						item.LinkURL = tempList[i]["LinkURL"].Value;
						
	 					popupItemList.Add(item);
					}
				}
				Managers.UserData.PopupItemList = popupItemList;
				if(_dataStreamManagerDelegate != null)
				{
					_dataStreamManagerDelegate(sendMode, 8601);
				}
			}
			else
			{
				if(_dataStreamManagerErrorDelegate != null)
				{
					_dataStreamManagerErrorDelegate(sendMode, 8611);
				}
			}
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			
			if(_dataStreamManagerErrorDelegate != null)
			{
				 _dataStreamManagerErrorDelegate(sendMode, 8611);
			}
		}
	}

	/// <summary>
	/// 로그 전송
	/// </summary>
	/// <param name='_body'>
	/// Body.
	/// </param>
	public IEnumerator SendLog(string _body)
	{
		// Posts mode SendLog with head, body and checksum to the log endpoint. It ends once the
		// reply arrives, without reading it or raising any event.
		msgResult = string.Empty;
		string header = JsonMapper.ToJson(msgHeader);
		string body = _body;
		string check = getParameterCheckSum(header + body);
		
		string sendMode = string.Empty;
		sendMode = "SendLog";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_LOG, form);
		
		yield return www;
	}
	

	/// <summary>
	/// Blocking send. It routes by mode like makeBalanceData, waits in a loop until isDone, then
	/// stores the reply text or the error in msgResult and returns true or false.
	/// </summary>
	bool sendToServer(string mode, string header, string body, string checksum)
	{
		addMessageBuffer("REQUEST MODE : " + mode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", mode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", checksum);
		
		WWW www;
		
		if(mode.Equals("ReadBalanceData") || mode.Equals("ReadBalanceDataDebug") || mode.Equals("MakeBalanceData"))
		{
			www = new WWW(URL_BALANCE_DATA, form);
		}
		else if(mode.Equals("GetConData"))
		{
			www = new WWW(URL_INITCONNECT_DATA, form);
		}
		else
		{
			www = new WWW(URL_USER_DATA, form);
		}

		while(!www.isDone)
		{
			// wait until done.
		}
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			msgResult = www.text;
			return true;
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			msgResult = www.error;
			return false;
		}
    	
	}
	
	/// <summary>
	/// GET counterpart of sendToServer: it stores the reply text and returns true, or stores the
	/// error and returns false.
	/// </summary>
	bool sendToServerGET(string str)
	{
		WWW www = new WWW(str);
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			msgResult = www.text;
			return true;
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			msgResult = www.error;
			return false;
		}
	}

	/// <summary>
	/// Stores body and checksum under two keys built from prefKey; for example, prefKey USER gives
	/// USER_DATA and USER_CHECK. It returns false only when PlayerPrefs throws
	/// PlayerPrefsException.
	/// </summary>
	bool saveToLocal(string prefKey, string body, string checksum)
	{
		addMessageBuffer("SAVE LOCAL PlayerPrefs");
		
		try
		{
			PlayerPrefs.SetString(prefKey + "_DATA", body);
			PlayerPrefs.SetString(prefKey + "_CHECK", checksum);
		}
		catch(PlayerPrefsException e)
		{
			addMessageBuffer("SAVE LOCAL PlayerPrefs Error : " + e.Message);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// 서버 타임 체크
	/// </summary>
	/// <param name='servertime'>
	/// Server time.
	/// </param>
	bool getTimeCheck(double servertime)
	{
		// 서버에서 받은 시간과 클라이언트의 시간 체크
		// 60초까지 서버시간과 시간차이가 인정딤
		if(((servertime - Managers.ConnectData.CurrentSyncTime) <= 60.0d && (servertime - Managers.ConnectData.CurrentSyncTime) >= -60.0d))
		{
			// Accepts a difference of up to 60 seconds either way, both ends included. With
			// CurrentSyncTime 1000, stamps 940 through 1060 pass and 1061 fails. Every caller
			// treats false as a time error, shows the popup and reports 1133.
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Checksum used in both directions: the MD5 of the input followed by PARAMETER_CHECKSUM_SEED.
	/// Most requests hash head + body (+ extend), and replies are checked by hashing data (plus
	/// extend in getUserData).
	/// </summary>
	string getParameterCheckSum(string str)
	{
		return Md5Sum(str + PARAMETER_CHECKSUM_SEED);
	}
	
	/// <summary>
	/// Hashes the UTF-8 bytes with MD5 and writes each of the 16 result bytes as two lowercase hex
	/// digits, padding single digits: byte 10 becomes 0a and byte 255 becomes ff. The string is
	/// already 32 characters, so the final PadLeft leaves it unchanged.
	/// </summary>
	string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = string.Empty;

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
	
	public void addMessageBuffer(string msg)
	{
	}

	// ############################################# 결제 정보 검사
	public IEnumerator SendIABValidateReceipt(GooglePurchase transaction)
	{
		// Copies the purchase into IABTransactionStruct and posts its JSON under mode
		// SaveChargeData, signed over head + body. A reply passes when result is true, check
		// matches data and the returned ServerStamp passes getTimeCheck. The error event always
		// gets the original purchase: 1133 for time errors, 111 for a mismatch or any other
		// refusal, 112 for transport errors.
		IABTransactionStruct transactionStruct = new IABTransactionStruct();
		transactionStruct.PackageName = transaction.packageName;
		transactionStruct.OrderId = transaction.orderId;
		transactionStruct.ProductId = transaction.productId;
		transactionStruct.DeveloperPayload = transaction.developerPayload;
		transactionStruct.Type = transaction.type;
		transactionStruct.PurchaseToken = transaction.purchaseToken;
		
		transactionStruct.Signature = transaction.signature;
		transactionStruct.OriginalJson = transaction.originalJson;
		
		string header = JsonMapper.ToJson(msgHeader);
		string body = JsonMapper.ToJson(transactionStruct);
		string check = getParameterCheckSum(header + body);
		
		string sendMode = string.Empty;
		
		sendMode = "SaveChargeData";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_IAP_CHECK, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			
			clsReturn.init();
			clsReturn = JsonMapper.ToObject<ClsReturn>(www.text);
			
			if(clsReturn.result)
			{
				if(clsReturn.check.Equals(getParameterCheckSum(clsReturn.data)))
				{
					IABReturnTransactionStruct returnTransactionStruct = new IABReturnTransactionStruct();

					// The reply data is parsed through the struct's setters. The ProductId handed
					// to the success event is therefore the server's value, read back through its
					// getter.
					returnTransactionStruct = JsonMapper.ToObject<IABReturnTransactionStruct>(clsReturn.data);
					
					//---------------------------------------------------
					// 13.06.21 추가된 기능
					// 접속 시간체크, 정상적인 경우 유저정보 GET,
					// 비 정상적인 경우 클라이언트의 시간 동기화
					//---------------------------------------------------
					if(getTimeCheck(returnTransactionStruct.ServerStamp))
					{
						if(_dataStreamIAPManagerDelegate != null)
							_dataStreamIAPManagerDelegate(returnTransactionStruct.ProductId, 101);
					}
					else
					{
						//분석결과:	서버의 시간과 많이 차이 나는 경우(비정상 클라이언트)
						
						Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
						
						if(_dataStreamIAPManagerErrorDelegate != null)
							_dataStreamIAPManagerErrorDelegate(sendMode, 1133, transaction);
					}
				}
				else
				{
					if(_dataStreamIAPManagerErrorDelegate != null)
						_dataStreamIAPManagerErrorDelegate(sendMode, 111, transaction);
				}
			}
			else if(!clsReturn.result)
			{
				if(clsReturn.error_msg == "TIME_ERROR")
				{
					//분석결과:	서버의 시간과 많이 차이 나는 경우(비정상 클라이언트)
					
					Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
					if(_dataStreamIAPManagerErrorDelegate != null)
						_dataStreamIAPManagerErrorDelegate(sendMode, 1133, transaction);
				}
				else
				{					
					if(_dataStreamIAPManagerErrorDelegate != null)
						_dataStreamIAPManagerErrorDelegate(sendMode, 111, transaction);
				}
			}
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			
			if(_dataStreamIAPManagerErrorDelegate != null)
				_dataStreamIAPManagerErrorDelegate(sendMode, 112, transaction);
		}
	}
	
	/// <summary>
	/// Variant for a raw store receipt: the receipt JSON itself is the body. A GooglePurchase is
	/// built from its Signdata, ProductId and Txid fields and passed to every error event. Codes
	/// and checks match SendIABValidateReceipt.
	/// </summary>
	public IEnumerator SendTstoreValidateReceipt(string receiptData)
	{
		string header = JsonMapper.ToJson(msgHeader);
		string body = receiptData;
		string check = getParameterCheckSum(header + body);
		
		var root = JSON.Parse(receiptData);
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("signature", root["Signdata"]);
		dict.Add("productId", root["ProductId"]);
		dict.Add("orderId", root["Txid"]);
		
		GooglePurchase transaction = new GooglePurchase(dict);
		
		string sendMode = string.Empty;
		
		sendMode = "SaveChargeData";
		
		addMessageBuffer("REQUEST MODE : " + sendMode);
		addMessageBuffer("REQUEST HEADER : " + header);
		addMessageBuffer("REQUEST BODY : " + body);
		
		WWWForm form = new WWWForm();
		
		form.AddField("mode", sendMode);
		form.AddField("head", header);
		form.AddField("body", body);
		form.AddField("check", check);
		
		WWW www = new WWW(URL_IAP_CHECK, form);
		
		yield return www;
		
		if(www.error == null || www.error.Equals(string.Empty))
		{
			addMessageBuffer("RESPONSE OK: " + www.text);
			
			clsReturn.init();
			clsReturn = JsonMapper.ToObject<ClsReturn>(www.text);
			
			if(clsReturn.result)
			{
				if(clsReturn.check.Equals(getParameterCheckSum(clsReturn.data)))
				{
					TstoreReturnTransactionStruct returnTransactionStruct = new TstoreReturnTransactionStruct();

					// Parsed into TstoreReturnTransactionStruct, whose ProductId goes to the
					// success event once the time check passes.
					returnTransactionStruct = JsonMapper.ToObject<TstoreReturnTransactionStruct>(clsReturn.data);
					
					//---------------------------------------------------
					// 13.06.21 추가된 기능
					// 접속 시간체크, 정상적인 경우 유저정보 GET,
					// 비 정상적인 경우 클라이언트의 시간 동기화
					//---------------------------------------------------
					if(getTimeCheck(returnTransactionStruct.ServerStamp))
					{
						if(_dataStreamIAPManagerDelegate != null)
							_dataStreamIAPManagerDelegate(returnTransactionStruct.ProductId, 101);
					}
					else
					{							
						//분석결과:	서버의 시간과 많이 차이 나는 경우(비정상 클라이언트)
						
						Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
						
						if(_dataStreamIAPManagerErrorDelegate != null)
							_dataStreamIAPManagerErrorDelegate(sendMode, 1133, transaction);
					}
				}
				else
				{
					if(_dataStreamIAPManagerErrorDelegate != null)
						_dataStreamIAPManagerErrorDelegate(sendMode, 111, transaction);
				}
			}
			else if(!clsReturn.result)
			{
				if(clsReturn.error_msg == "TIME_ERROR")
				{
					//분석결과:	서버의 시간과 많이 차이 나는 경우(비정상 클라이언트)
					
					Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NetworkTimeError);
					
					if(_dataStreamIAPManagerErrorDelegate != null)
						_dataStreamIAPManagerErrorDelegate(sendMode, 1133, transaction);
				}
				else
				{
					
					if(_dataStreamIAPManagerErrorDelegate != null)
						_dataStreamIAPManagerErrorDelegate(sendMode, 111, transaction);
				}
			}
		}
		else
		{
			addMessageBuffer("RESPONSE ERROR: " + www.error);
			
			if(_dataStreamIAPManagerErrorDelegate != null)
				_dataStreamIAPManagerErrorDelegate(sendMode, 112, transaction);
		}
	}
}
