/*
 * Wraps one DataStream and turns game actions into server requests: each request method sets
 * ds.ChangeMsgHeaderSyncTime to CurrentSyncTime, often shows the loading popup, and starts the
 * matching DataStream coroutine on this MonoBehaviour. Results come back through the four handler
 * overrides, which hide the popup and forward to the one delegate attached through each
 * ConnectDelegate event. ds is created by SetConnect, which Start calls, so a request made before
 * Start would find ds null. Start also hooks the payment objects so their results flow through the
 * same handlers. Init response values are kept in InitConnectData, and SyncGapTime is an offset
 * added to local Unix time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConnectDataManager : ConnectDelegate {
    /**
	* init 요청 시 반환하는 값 중 현재 클라이언트가 활용하는 값들.
	*/
    public struct InitConnectData {
        /// <summary>
        /// Holds the init response values the client uses. Because this is a struct, InitConnect
        /// hands out a copy, so to change a value read it into a local, set the property there and
        /// assign the whole struct back to InitConnect.
        /// </summary>
        private string currentVersion;
        /// <summary>
        /// The setter stores LoadingWindows.NextE(value, DefalutAppName) in the field and the
        /// getter returns NextD of the field with the same key, so callers should use the property
        /// rather than the raw field.
        /// </summary>
        public string CurrentVersion {
            get {
                return LoadingWindows.NextD(currentVersion, Constants.DefalutAppName);
            }
            set {
                currentVersion = LoadingWindows.NextE(value, Constants.DefalutAppName);
            }
        }

        private string currentTstoreVersion;
        /// <summary>
        /// Uses the same NextE/NextD pairing with DefalutAppName as CurrentVersion.
        /// </summary>
        public string CurrentTstoreVersion {
            get {
                return LoadingWindows.NextD(currentTstoreVersion, Constants.DefalutAppName);
            }
            set {
                currentTstoreVersion = LoadingWindows.NextE(value, Constants.DefalutAppName);
            }
        }

        private bool tstoreUpdateEnable;
        public bool TstoreUpdateEnable {
            get { return tstoreUpdateEnable; }
            set { tstoreUpdateEnable = value; }
        }

        private string downloadURL;
        public string DownloadURL {
            get { return downloadURL; }
            set { downloadURL = value; }
        }

        private bool noticeEnable;
        public bool NoticeEnable {
            get { return noticeEnable; }
            set { noticeEnable = value; }
        }

        private string noticeURL;
        public string NoticeURL {
            get { return noticeURL; }
            set { noticeURL = value; }
        }

        private string noticeImageURL;
        public string NoticeImageURL {
            get { return noticeImageURL; }
            set { noticeImageURL = value; }
        }

        private bool noticeMoreButtonEnable;
        public bool NoticeMoreButtonEnable {
            get { return noticeMoreButtonEnable; }
            set { noticeMoreButtonEnable = value; }
        }

        private string noticeLink;
        public string NoticeLink {
            get { return noticeLink; }
            set { noticeLink = value; }
        }

        private bool eventNoticeEnable;
        public bool EventNoticeEnable {
            get { return eventNoticeEnable; }
            set { eventNoticeEnable = value; }
        }

        private string eventNoticeURL;
        public string EventNoticeURL {
            get { return eventNoticeURL; }
            set { eventNoticeURL = value; }
        }

        private string eventNoticeImageURL;
        public string EventNoticeImageURL {
            get { return eventNoticeImageURL; }
            set { eventNoticeImageURL = value; }
        }

        private bool eventNoticeMoreButtonEnable;
        public bool EventNoticeMoreButtonEnable {
            get { return eventNoticeMoreButtonEnable; }
            set { eventNoticeMoreButtonEnable = value; }
        }

        private string eventNoticeLink;
        public string EventNoticeLink {
            get { return eventNoticeLink; }
            set { eventNoticeLink = value; }
        }

        private bool imageBannerEnable;
        public bool ImageBannerEnable {
            get { return imageBannerEnable; }
            set { imageBannerEnable = value; }
        }

        private string imageBannerURL;
        public string ImageBannerURL {
            get { return imageBannerURL; }
            set { imageBannerURL = value; }
        }

        private string imageBannerLink;
        public string ImageBannerLink {
            get { return imageBannerLink; }
            set { imageBannerLink = value; }
        }

        private bool imageBannerLinkEnable;
        public bool ImageBannerLinkEnable {
            get { return imageBannerLinkEnable; }
            set { imageBannerLinkEnable = value; }
        }

        private int imageBannerType;
        public int ImageBannerType {
            get { return imageBannerType; }
            set { imageBannerType = value; }
        }

        /// <summary>
        /// Read by the no-argument setEventBannerUserData, which sends this index with the user
        /// data.
        /// </summary>
        private int imageBannerEventIndex;
        public int ImageBannerEventIndex {
            get { return imageBannerEventIndex; }
            set { imageBannerEventIndex = value; }
        }

        /// <summary>
        /// Null in a freshly created struct, so it stays null until something assigns a list.
        /// </summary>
        private List<NoticeInfo> fullNoticeList;
        public List<NoticeInfo> FullNoticeList {
            get { return fullNoticeList; }
            set { fullNoticeList = value; }
        }

        private double serverStamp;
        public double ServerStamp {
            get { return serverStamp; }
            set { serverStamp = value; }
        }

        private bool isInitailize;
        public bool IsInitailize {
            get { return isInitailize; }
            set { isInitailize = value; }
        }
    }

    /**
	* 전체공지 데이터들.
	*/
    public struct NoticeInfo {
        /// <summary>
        /// Describes one entry of FullNoticeList: its event index, type, image and optional link.
        /// Like InitConnectData it is a struct, so entries read from the list are copies.
        /// </summary>
        private int eventIndex;
        public int EventIndex {
            get { return eventIndex; }
            set { eventIndex = value; }
        }

        private int type;
        public int Type {
            get { return type; }
            set { type = value; }
        }

        private string imageURL;
        public string ImageURL {
            get { return imageURL; }
            set { imageURL = value; }
        }

        private bool linkEnable;
        public bool LinkEnable {
            get { return linkEnable; }
            set { linkEnable = value; }
        }

        private string linkURL;
        public string LinkURL {
            get { return linkURL; }
            set { linkURL = value; }
        }

        private bool isInitailize;
        public bool IsInitailize {
            get { return isInitailize; }
            set { isInitailize = value; }
        }
    }

    /// <summary>
    /// InitializeLocal replaces this with a default struct, so strings and the notice list start
    /// null, bools false and numbers zero.
    /// </summary>
    private InitConnectData initConnectData;
    public InitConnectData InitConnect {
        get { return this.initConnectData; }
        set { this.initConnectData = value; }
    }

    /// <summary>
    /// Offset in seconds that CurrentSyncTime adds to the local clock. It is zero until SyncGapTime
    /// is set.
    /// </summary>
    private double syncGapTime;
    public double SyncGapTime {
        get { return syncGapTime; }
        set { syncGapTime = value; }
    }

    public double CurrentSyncTime {
        get { 
            // Computed fresh on every read as seconds since the Unix epoch from the local UTC
            // clock, plus syncGapTime. For example, a clock reading of 1000.0 seconds with a gap
            // of 5.5 gives 1005.5, and a negative gap moves the result back.
            System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            double cur_time = (System.DateTime.UtcNow - epochStart).TotalSeconds;
            return cur_time + this.syncGapTime;
        }
    }

    /// <summary>
    /// Every request method dereferences this, so it must be created by SetConnect first.
    /// </summary>
    private DataStream ds;

    // Use this for initialization
    void Start() {
        // Runs before anything else so ds exists, built with an empty id and hubid.
        SetConnect();
        InitializeLocal();

        // Subscribes this object's handlers to Managers.Payment's events so payment results reach
        // the same handlers as stream results. Because ConnectDelegate's add accessors replace the
        // stored handler, this object becomes the sole receiver on those events.
        setConnectDelegate(Managers.Payment);

        // With CURRENT_MARKET set to 2 in Constants, this branch is skipped and TstorePayment is
        // not hooked.
        if(Constants.CURRENT_MARKET == 3) {
            setConnectDelegate(Managers.TstorePayment);
        }
    }

    /**
	* DataStream을 생성하고 각 Event들과 로컬 변수를 초기화한다.
	*/
    public void SetConnect() {
        // Uses empty strings for both id and hubid.
        SetConnect(string.Empty, string.Empty);
    }

    public void SetConnect(string id) {
        SetConnect(id, string.Empty);
    }

    /*
     * HubId가 없을 경우
     */
    public void SetConnect(string id, string hubid) {
        // A null id or hubid is turned into an empty string, so DataStream never receives null for
        // these two.
        if(id == null)    id = string.Empty;
        if ( hubid == null) hubid = string.Empty;
        // The version is "0.0.0" while Managers.Balance is null. Otherwise GetCurrentVersion
        // supplies it, which is "1.0.0" for market 2.
        string version = "0.0.0";
        if(Managers.Balance != null) {
            version = GetCurrentVersion();
        }

        // Dereferences KakaoMyInfo.Instance.myInfo, so both must be non-null when this runs.
        string country = KakaoMyInfo.Instance.myInfo.country;

        // Each call builds a new DataStream and replaces ds, so later requests go through the new
        // stream and its own subscriptions.
        this.ds = new DataStream(id, version, hubid, country);
        // Sends the stream's four result events into this object's handler overrides.
        this.ds.DataStreamIAPManagerEvent += this.DataStreamIAPManagerEventMethod;
        this.ds.DataStreamIAPManagerErrorEvent += this.DataStreamIAPManageErrorEventMethod;
        this.ds.DataStreamManagerEvent += this.DataStreamManagerEventMethod;
        this.ds.DataStreamManagerErrorEvent += this.DataStreamManagerErrorEventMethod;
    }

    /// <summary>
    /// Resets the cached init data to default values.
    /// </summary>
    private void InitializeLocal() {
        this.initConnectData = new InitConnectData();
    }

    /// <summary>
    /// Shows the pattern most request methods share: show the loading popup, stamp the stream with
    /// the current adjusted time, then run the DataStream coroutine. The popup is hidden again by
    /// the response handlers.
    /// </summary>
    public void setHubAutoLogin() {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.setHubAutoLogin());
    }

    /**
	* Server에게 init 요청을 보낸 후 서버의 응답을 받아온다.
	*/
    public void getInitConnectData() {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        // Results arrive later through DataStreamManagerEventMethod or the error handler, not as a
        // return value.
        this.StartCoroutine(this.ds.getInitConnectData());
    }

    /**
	* Server에게 자신의 balance를 업로드 하여 게임데이터와 결제내역을 저장한다.
	*/
    public void setBalanceData() {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        // Sends whatever Managers.Balance.Balance holds at the moment of the call.
        this.StartCoroutine(this.ds.makeBalanceData(Managers.Balance.Balance));
    }

    /**
	* Server에 등록된 balance 데이터를 받아온다
	*/
    public void getBalanceData() {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.getBalanceData());
    }

    public void getUserData(string facebookNick, string hubNick) {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        // Builds a JSON object keyed FacebookNick and HubNick, with null nicknames sent as empty
        // strings. For example, ("a", null) gives {"FacebookNick":"a","HubNick":""}.
        string nicknameInfo = LitJson.JsonMapper.ToJson(new Dictionary<string, string> { { "FacebookNick", facebookNick ?? string.Empty }, { "HubNick", hubNick ?? string.Empty } });

        this.StartCoroutine(this.ds.getUserData(nicknameInfo));
    }

    public void setUserData() {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        // The putUserData calls differ only in the mode string (SaveUserData,
        // SaveUserDataTutorial, SaveUserDataGameResult) and the extra string. This one sends an
        // empty extra string.
        this.StartCoroutine(this.ds.putUserData(Managers.UserData.UserInfor , "SaveUserData" , string.Empty));
    }

    public void setUserData(string extendString) {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.putUserData(Managers.UserData.UserInfor , "SaveUserData" , extendString));
    }

    public void setUserDataTutorial() {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.putUserData(Managers.UserData.UserInfor , "SaveUserDataTutorial" , string.Empty));
    }

    public void setUserDataGameResult(string extendString) {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.putUserData(Managers.UserData.UserInfor , "SaveUserDataGameResult" , extendString));
    }

    public void setEventBannerUserData() {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        // Takes the banner event index from the stored init data, while the overload lets the
        // caller pass the index.
        this.StartCoroutine(this.ds.setEventBannerUserData(Managers.UserData.UserInfor , Managers.ConnectData.InitConnect.ImageBannerEventIndex));
    }

    public void setEventBannerUserData(int index) {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.setEventBannerUserData(Managers.UserData.UserInfor , index));
    }

    public void SetDeleteUserData()
    {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = CurrentSyncTime;

        StartCoroutine(ds.SetDeleteUserData(Managers.UserData.UserInfor));
    }

    /**
	* Server에 등록된 Balance Log 데이터를 받아온다
	*/
    public void getBalanceSubData() {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.getBalanceSubData());
    }

    public void SetEventBoss3(string str) {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        // Passes str through to the stream unchanged.
        this.StartCoroutine(this.ds.EventBoss3(str));
    }

    public void SetEventInvite40(string str) {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.EventInvite40(str));
    }

    /// <summary>
    /// This and the following requests do not call ShowLoading(true). Any response reaching
    /// DataStreamManagerEventMethod still calls ShowLoading(false), unless its mode is
    /// SetServerTimeData.
    /// </summary>
    public void SetPushToken() {
        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.SetPushToken());
    }

    public void SetWorldRankingGameResult(string str) {
        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.SetWorldRankingGameResult(str));
    }

    public void SetWorldRankingData(string str) {
        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.SetWorldRankingData(str));
    }

    public void SetFriendsRankingData(string str) {
        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.SetFriendsRankingData(str));
    }

    public void SetServerTimeData() {
        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        // Sent without the popup. SetServerTimeData is the one mode for which
        // DataStreamManagerEventMethod leaves the popup untouched.
        this.StartCoroutine(this.ds.SetServerTimeData());
    }

    public void GetInviteCount(string str) {
        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.GetInviteCount(str));
    }

    public void GetMessageList() {
        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.GetMessageList());
    }

    public void OpenMessage(string str) {
        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.OpenMessage(str));
    }

    public void OpenAllMessage() {
        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.OpenAllMessage());
    }

    public void PostMessage(string mode, string str) {
        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        // Both mode and str are passed to the stream as given.
        this.StartCoroutine(this.ds.PostMessage(mode, str));
    }

    public void GetTimeAndMessageCount() {
        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.GetTimeAndMessageCount());
    }

    public void GetPopup_info() {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.GetPopup_info());
    }

    public void SendLog(string tag) {
        // The convenience overloads pack zero to four arguments into the array form.
        this.SendLog(tag, new string[]{});
    }
    public void SendLog(string tag, string arg1) {
        this.SendLog(tag, new string[]{arg1});
    }
    public void SendLog(string tag, string arg1, string arg2) {
        this.SendLog(tag, new string[]{arg1, arg2});
    }
    public void SendLog(string tag, string arg1, string arg2, string arg3) {
        this.SendLog(tag, new string[]{arg1, arg2, arg3});
    }
    public void SendLog(string tag, string arg1, string arg2, string arg3, string arg4) {
        this.SendLog(tag, new string[]{arg1, arg2, arg3, arg4});
    }

	public void SendLog(string tag, string[] ags) {
        // Builds a one-line JSON object from the tag, tag-specific fields taken from ags, and a
        // TIME field of CurrentSyncTime. Arguments are inserted without quotes, except the Login
        // mode, so they must already be valid JSON literals such as numbers. Braces are doubled
        // because string.Format reads single braces as placeholders.
        string log = string.Empty;
        // These tags read ags[0], so ags needs at least one element. Calling SendLog(tag) with one
        // of them throws IndexOutOfRangeException.
        if(tag.Equals("ReviveOK") || tag.Equals("ReviveCancel") || tag.Equals("ReceiveMessageAll")) {
            log = string.Format("{{\"TAG\":\"{0}\" ,\"Count\":{1} ,\"TIME\":{2} }}", tag, ags[0], this.CurrentSyncTime);
        }
        else if(tag.Equals("HardGame") || tag.Equals("MainGame")) {
            log = string.Format("{{\"TAG\":\"{0}\" ,\"result\":{1} ,\"TIME\":{2}}}", tag, ags[0], this.CurrentSyncTime);
        }
        else if(tag.Equals("FreeCharge_Tnk")) {
            log = string.Format("{{\"TAG\":\"{0}\" ,\"point\":{1},\"TIME\":{2}}}", tag, ags[0], this.CurrentSyncTime);
        }
        else if(tag.Equals("PurchaseCharacter") || tag.Equals("PurchaseWeapon") || tag.Equals("selectCharacter") || tag.Equals("selectWeapon") ||
                tag.Equals("cross_click") || tag.Equals("fullnotice_event_click") || tag.Equals("fullnotice_nomal_click")) {
            log = string.Format("{{\"TAG\":\"{0}\" ,\"index\":{1},\"TIME\":{2}}}", tag, ags[0], this.CurrentSyncTime);
        }
        else if(tag.Equals("Login")) {
            // The only branch that quotes its argument. For example, ("Login", "guest") yields
            // {"TAG":"Login" ,"mode":"guest","TIME":...}.
            log = string.Format("{{\"TAG\":\"{0}\" ,\"mode\":\"{1}\",\"TIME\":{2}}}", tag, ags[0], this.CurrentSyncTime);
        }
        else if(tag.Equals("RankingItemShop")) {
            // Needs two arguments: index first, then mode.
            log = string.Format("{{\"TAG\":\"{0}\" ,\"index\":{1},\"mode\":{2},\"TIME\":{3}}}", 
                                tag, ags[0], ags[1], this.CurrentSyncTime);
        }
        else if(tag.Equals("upgradePrimeumWeaponOK") || tag.Equals("upgradePrimeumWeaponFail") || 
                tag.Equals("upgradeNormalWeaponOK") || tag.Equals("upgradeNormalWeaponFail") || tag.Equals("upgradeCharacter")) {
            log = string.Format("{{\"TAG\":\"{0}\" ,\"type\":{1} ,\"currentLevel\":{2},\"TIME\":{3}}}", 
                                tag, ags[0], ags[1], this.CurrentSyncTime);
        }
        else if(tag.Equals("BestScoreReward") || tag.Equals("ReceiveMessage")) {
            // Needs three arguments, mapped in order to type, index and amount.
            log = string.Format("{{\"TAG\":\"{0}\" ,\"type\":{1} ,\"index\":{2} ,\"amount\":{3},\"TIME\":{4}}}", 
                                tag, ags[0], ags[1], ags[2], this.CurrentSyncTime);
        }
        else if(tag.Equals("ShopBuyCoin") || tag.Equals("ShopBuyJewel")) {
            log = string.Format("{{\"TAG\":\"{0}\" ,\"index\":{1} ,\"item\":{2} ,\"price\":{3},\"TIME\":{4}}}", 
                                tag, ags[0], ags[1], ags[2], this.CurrentSyncTime);
        }
        else if(tag.Equals("inviteManager_reset")) {
            log = string.Format("{{\"TAG\":\"{0}\" ,\"resetTime\":{1},\"TIME\":{2}}}", tag, ags[0], this.CurrentSyncTime);
        }
        else if(tag.Equals("inviteManagerReward") || tag.Equals("inviteManager")) {
            log = string.Format("{{\"TAG\":\"{0}\" ,\"inviteNumber\":{1},\"TIME\":{2}}}", tag, ags[0], this.CurrentSyncTime);
        }
        else if(tag.Equals("NormalPick") || tag.Equals("PremiumPick") || tag.Equals("PremiumPickRetry") || tag.Equals("NormalPickRetry")) {
            // Pick tags take either no arguments, which gives only TAG and TIME, or at least
            // three. One or two arguments fail on the missing index.
            if(ags.Length == 0) {
                log = string.Format("{{\"TAG\":\"{0}\" ,\"TIME\":{1}}}", tag, this.CurrentSyncTime);
            }
            else {
                log = string.Format("{{\"TAG\":\"{0}\" ,\"type\":{1} ,\"index\":{2} ,\"amount\":{3},\"TIME\":{4}}}", 
                                    tag, ags[0], ags[1], ags[2], this.CurrentSyncTime);
            }
        }
        else if(tag.Equals("selectSummoner") || tag.Equals("openSummonerCoin_New") || tag.Equals("openSummonerJewe_New") || tag.Equals("openSummonerCoin_Overlap") || tag.Equals("openSummonerJewel_Overlap")) {
            log = string.Format("{{\"TAG\":\"{0}\" ,\"type\":{1} ,\"grade\":{2},\"TIME\":{3}}}", tag, ags[0], ags[1], this.CurrentSyncTime);
        }
        else if(tag.Equals("WeaponSpecial_7") || tag.Equals("attendanceComplete") || tag.Equals("RankingManagerStartHardGame") || 
                tag.Equals("RankingManagerStartGame") || tag.Equals("Summon_25") || tag.Equals("Login") || tag.Equals("Tutorial") ||
                tag.Equals("banner_event_click") || tag.Equals("banner_normal_click") || tag.Equals("notice_normal_click") || 
                tag.Equals("notice_event_click")) {
            // Both these tags and any unrecognised tag produce only TAG and TIME.
            log = string.Format("{{\"TAG\":\"{0}\" ,\"TIME\":{1}}}", tag, this.CurrentSyncTime);
        }
        else {
            log = string.Format("{{\"TAG\":\"{0}\" ,\"TIME\":{1}}}", tag, this.CurrentSyncTime);
        }

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.SendLog(log));
	}

    /// <summary>
    /// Returns "1.0.0" for markets 0 to 6 and 99, and an empty string for any other CURRENT_MARKET
    /// value.
    /// </summary>
    public string GetCurrentVersion() {
        string version = string.Empty;
        if(Constants.CURRENT_MARKET == 0) {
            version = "1.0.0";
        }
        else if(Constants.CURRENT_MARKET == 1) {
            version = "1.0.0";
        }
        else if(Constants.CURRENT_MARKET == 2) {
            version = "1.0.0";
        }
        else if(Constants.CURRENT_MARKET == 3) {
            version = "1.0.0";
        }
        else if(Constants.CURRENT_MARKET == 4) {
            version = "1.0.0";
        }
        else if(Constants.CURRENT_MARKET == 5) {
            version = "1.0.0";
        }
        else if(Constants.CURRENT_MARKET == 6) {
            version = "1.0.0";
        }
        else if(Constants.CURRENT_MARKET == 99) {
            version = "1.0.0";
        }
        return version;
    }

    public void Payment_purchaseSuccessful(GooglePurchase purchase) {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        // Sends the purchase for server receipt validation. The outcome comes back through the IAP
        // handlers.
        this.StartCoroutine(this.ds.SendIABValidateReceipt(purchase));
    }

    public void Payment_Tstore_purchaseSuccessful(string receiptData) {
        Managers.Popup.ShowLoading(true);

        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;

        this.StartCoroutine(this.ds.SendTstoreValidateReceipt(receiptData));
    }

    public void Payment_Tstore_purchaseSuccessful(GooglePurchase purchase) {
        // Joins the purchase's signature, productId and orderId under the Signdata, ProductId and
        // Txid keys, then follows the same path as the string overload.
        string receiptData = "{\"Signdata\":" + purchase.signature + ",\"ProductId\":" + purchase.productId + ",\"Txid\":" + purchase.orderId + "}";

        Managers.Popup.ShowLoading(true);
        this.ds.ChangeMsgHeaderSyncTime = this.CurrentSyncTime;
        this.StartCoroutine(this.ds.SendTstoreValidateReceipt(receiptData));
    }

    /**
     * DataStreamManager에서 IAP와 관련된 응답 결과이면 전달받는 Event Method
     * @param state 응답 코드
     */
    protected override void DataStreamIAPManagerEventMethod(string sendMode, int state) {
        // Hides the popup shown by the payment request, then forwards to the one handler attached
        // through DataStreamIAPOkManagerEvent, if there is one.
        Managers.Popup.ShowLoading(false);

        if(this._dataStreamIAPOkManagerDelegate != null) {
            this._dataStreamIAPOkManagerDelegate(sendMode, state);
        }
    }

    /**
     * DataStreamManager에서 IAP 에러가 발생했을 때 전달받는 Event Method
     * 서버에 검증을 하기 위해 대기중인 상점 구매내역이 존재할 경우 이에 대한 FallBack을 보내주어야 한다.
     * @param state 실패 코드
     */
    protected override void DataStreamIAPManageErrorEventMethod(string productIdentifier, int state, GooglePurchase purchase) {
        // Passes the purchase along so the attached handler can deal with the pending store
        // purchase named by productIdentifier.
        Managers.Popup.ShowLoading(false);

        if(this._dataStreamIAPErrorManagerDelegate != null) {
            this._dataStreamIAPErrorManagerDelegate(productIdentifier, state, purchase);
        }
    }

    /**
     * DataStreamManager에서 각각의 새로운 요청에 대한 응답 결과를 전달받는 Event Method
     * @param sendMode 
     */
    protected override void DataStreamManagerEventMethod(string sendMode, int state) {
        // SetServerTimeData responses leave the loading popup as it is, so repeated time
        // handshakes do not flash it. Every other mode hides it.
        if(sendMode == "SetServerTimeData") {
            // 끊임없는 Handshake 처리를 위해 popup 처리를 제외한다.
        }
        else {
            Managers.Popup.ShowLoading(false);
        }

        if(this._dataStreamManagerDelegate != null) {
            this._dataStreamManagerDelegate(sendMode, state);
        }
    }

    protected override void DataStreamManagerErrorEventMethod(string sendMode, int state) {
        Managers.Popup.ShowLoading(false);

        // Code 111 is forwarded as ("Error", 3) and 112 as ("Error", 1). Any other code passes
        // through with its own sendMode, so a handler sees ("Error", 3) rather than 111.
        if(state.Equals(111)) {
            if(this._dataStreamManagerErrorDelegate != null) {
                this._dataStreamManagerErrorDelegate("Error", 3);
            }
        }
        else if(state.Equals(112)) {
            if(this._dataStreamManagerErrorDelegate != null) {
                this._dataStreamManagerErrorDelegate("Error", 1);
            }
        }
        else {
            if(this._dataStreamManagerErrorDelegate != null) {
                this._dataStreamManagerErrorDelegate(sendMode, state);
            }
        }
    }
}
