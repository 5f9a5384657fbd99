/*
 * Runs the shop popup with jewel, coin and box tabs. It copies coin, jewel and ticket counts from
 * Managers.UserData, fills price and bonus labels from fixed tables, and wires each tab's purchase
 * event to a handler here. Box and coin buys spend jewels locally, push the totals to UserData and
 * ask Managers.ConnectData to save. Jewel buys go through the store plugin and are credited only
 * when a matching product identifier comes back. The last buy's amounts are kept in the History
 * properties so the save-error callback can undo them, choosing the branch by typeNum.
 */
using UnityEngine;
using Facebook.MiniJSON;
using GameBalanceDataManager;

public class ShopMainManager : PopupDelegate {
	
	public UIAnchor shopAnchor;
	
	//탭2 버튼
	public GameObject[] tap3TopButtonSelectedList;
	public GameObject[] tap3TopButtonList;
	
	/// <summary>
	/// Tab content roots: index 0 must carry ShopJewelManager, 1 ShopCoinManager and 2
	/// ShopBoxManager, because SetPurchaseInterface fetches them by those positions.
	/// </summary>
	public GameObject[] shopRootList;
	
	public UILabel[] topLabelSelectedList;
	public UILabel[] topLabelButtonList;
	
	public UILabel coinLabel;
	public UILabel jewelLabel;
	
	public UISprite localization_ShopTitleSprite;
	public UILabel[] localization_onoffTabLabelList;					//0:보석; 1:코인; 2:무료충전
	public UILabel[] localization_JewelBonusLabelList;
	public UILabel[] localization_CoinBonusLabelList;
	
	public UILabel[] localization_coinLabelList;
	public UILabel[] localization_JewelLabelList;
	
	public GameObject uiCamera;
	
	/// <summary>
	/// Pending store purchase handed over by the error event for states 111 and 112; RetryPurchase
	/// resubmits it.
	/// </summary>
	private GooglePurchase transaction;
	
	/// <summary>
	/// Pack tables are stored as NextE strings and read back through NextDintArray; entries at the
	/// same index in the base, bonus and price tables describe one pack.
	/// </summary>
	private string[] jewelBaseList = LoadingWindows.NextE(new int[]{10, 55, 120, 390, 700, 1500}, Constants.DefalutAppName);	
	private string[] jewelBonusList  = LoadingWindows.NextE(new int[]{1, 6, 11, 30, 50, 100}, Constants.DefalutAppName);	//* localization_JewelBonusLabelList
	/// <summary>
	/// Display-only price text; the won strings stay when the system language is Korean or the
	/// market is 3, otherwise Awake swaps in dollar strings.
	/// </summary>
	private string[] jewelPriceList  = new string[]{"\\1,100", "\\5,500", "\\11,000", "\\33,000", "\\55,000", "\\110,000"};
	
	private string[] coinBaseList  = LoadingWindows.NextE(new int[]{5000, 27500, 60000, 175500, 315000, 450000}, Constants.DefalutAppName);
	private string[] coinBonusList  = LoadingWindows.NextE(new int[]{0, 2500, 10000, 40500, 90000, 150000}, Constants.DefalutAppName);	//* localization_CoinBonusLabelList
	/// <summary>
	/// Coin packs are priced in jewels: OnPurchaseCoin compares Jewel against this table.
	/// </summary>
	private string[] coinPriceList  = LoadingWindows.NextE(new int[]{10, 50, 100, 270, 450, 600}, Constants.DefalutAppName);
	
	private string[] boxBaseList  = LoadingWindows.NextE(new int[]{1, 5, 10, 30, 50, 100}, Constants.DefalutAppName);	// boxes: draw tickets
	/// <summary>
	/// Jewel cost per box pack, read by index in OnPurchaseBox; with the initializer tables, entry
	/// 2 costs 50 for the 10 boxes in boxBaseList.
	/// </summary>
	private string[] boxPriceList  = LoadingWindows.NextE(new int[]{5, 25, 50, 150, 250, 500}, Constants.DefalutAppName);
	
	public UILabel[] jewelBaseLabelList;
	public UILabel[] jewelBonusLabelList;
	public UILabel[] jewelPriceLabelList;
	public UILabel[] coinBaseLabelList;
	public UILabel[] coinBonusLabelList;
	public UILabel[] coinPriceLabelList;
		
	/// <summary>
	/// Reads convert with NextDintArray and writes store with NextE, so the field never holds plain
	/// ints; assign the whole property to change a table.
	/// </summary>
	public int[] JewelBaseList{
		get 
		{ 
			return LoadingWindows.NextDintArray(jewelBaseList, Constants.DefalutAppName); 
		}
		set
		{
			jewelBaseList = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}
	}
	
	public int[] JewelBonusList{
		get { return LoadingWindows.NextDintArray(jewelBonusList, Constants.DefalutAppName); }
		set { jewelBonusList = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	public int[] CoinBaseList{
		get { return LoadingWindows.NextDintArray(coinBaseList, Constants.DefalutAppName); }
		set { coinBaseList = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}
	
	public int[] CoinBonusList{
		get { return LoadingWindows.NextDintArray(coinBonusList, Constants.DefalutAppName); }
		set { coinBonusList = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	public int[] CoinPriceList{
		get { return LoadingWindows.NextDintArray(coinPriceList, Constants.DefalutAppName); }
		set { coinPriceList = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	private string coin = string.Empty;
	/// <summary>
	/// The setter stores the value and redraws coinLabel; zero uses plain ToString because "#,#"
	/// renders 0 as an empty string, while 12345 becomes "12,345".
	/// </summary>
	public	int Coin{
		get { return LoadingWindows.NextDint(coin, Constants.DefalutAppName); }
		set{ 
			coin = LoadingWindows.NextE(value, Constants.DefalutAppName);
			if(Coin == 0){
				coinLabel.text = string.Format("{0}", Coin.ToString());		
			}
			else{
				coinLabel.text = string.Format("{0}", Coin.ToString("#,#"));		
			}
		}
	}

	private string jewel = string.Empty;
	/// <summary>
	/// Same label rule as Coin, applied to jewelLabel.
	/// </summary>
	public	int Jewel{
		get { return LoadingWindows.NextDint(jewel, Constants.DefalutAppName); }
		set{ 
			jewel = LoadingWindows.NextE(value, Constants.DefalutAppName);
			if(Jewel == 0){
				jewelLabel.text = string.Format("{0}", Jewel.ToString());		
			}
			else{
				jewelLabel.text = string.Format("{0}", Jewel.ToString("#,#"));		
			}
		}
	}
	
	private string box = string.Empty;

	private string ticket = string.Empty;
	/// <summary>
	/// Ticket has no label; it is only synced with UserData and changed by box buys, jewel bonuses
	/// and rollbacks.
	/// </summary>
	public int Ticket{
		get { return LoadingWindows.NextDint(ticket, Constants.DefalutAppName); }
		set { ticket = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	private PopupManager popupManager;

	public PopupManager Popup{
		get { return popupManager; }
		set { popupManager = value; }
	}

	/// <summary>
	/// Index of the open tab: it drives SetUI and picks which branch the save callbacks refresh or
	/// roll back (0 jewel, 1 coin, 2 box).
	/// </summary>
	private int typeNum;
	
	public int TypeNum{
		get { return typeNum; }
		set{ typeNum = value; }
	}

	/// <summary>
	/// Keeps the camera off until SetDisplay opens the shop, then loads balances and localized text
	/// before Start fills in the rest.
	/// </summary>
	void Awake () {
		uiCamera.SetActive(false);

		syncReciveData();
		
		Localization_text();
	
		// Only the price strings change here; the pack tables and product identifiers do not
		// depend on language.
		if(!Managers.Language.GetSystemLanguage().Equals("ko") && Constants.CURRENT_MARKET != 3){
			 jewelPriceList = new string[]{"$0.99", "$4.99", "$9.99", "$29.99", "$49.99", "$99.99"};
		}
	}
	
	private bool isOK = false;
	void Start () {
		refreshTotal();	
	}
	
	/// <summary>
	/// Order matters: refreshData pushes and then reloads balances, refreshCoinJewel redraws from
	/// them, and only then are labels, tabs and purchase hooks set.
	/// </summary>
	void refreshTotal(){
		refreshData();	
		refreshCoinJewel();
		
		SetDisplayLabel();
		SetUI();

		SetPurchaseInterface();
	}
	
	public void RefreshDelegateMethod(){
		if(onRefreshDelegate != null){
			onRefreshDelegate ();
		} 
	}
	
	void Localization_text(){
		localization_ShopTitleSprite.spriteName = Managers.Language.GetTextValue("Shop.ShopTitleSprite");
		localization_ShopTitleSprite.MakePixelPerfect();
		
		// The text must hold at least three '|'-separated parts (jewel, coin, free charge); each
		// part goes to two tab labels in both the first and the second group of six.
		string[] tempList = Managers.Language.GetTextValue("Shop.onoffTabLabelList").Split('|');
		localization_onoffTabLabelList[0].text = tempList[0];
		localization_onoffTabLabelList[1].text = tempList[0];
		localization_onoffTabLabelList[2].text = tempList[1];
		localization_onoffTabLabelList[3].text = tempList[1];
		localization_onoffTabLabelList[4].text = tempList[2];
		localization_onoffTabLabelList[5].text = tempList[2];
		
		localization_onoffTabLabelList[6].text = tempList[0];
		localization_onoffTabLabelList[7].text = tempList[0];
		localization_onoffTabLabelList[8].text = tempList[1];
		localization_onoffTabLabelList[9].text = tempList[1];
		localization_onoffTabLabelList[10].text = tempList[2];
		localization_onoffTabLabelList[11].text = tempList[2];
		
		for(int i=0;i<localization_JewelBonusLabelList.Length;i++){
			localization_JewelBonusLabelList[i].text = "x"+JewelBonusList[i].ToString("#,#");	
		}
		
		for(int j=0;j<localization_CoinBonusLabelList.Length;j++){
			// "#,0" keeps a zero coin bonus visible as "+ 0", where "#,#" would print nothing.
			localization_CoinBonusLabelList[j].text = "+ "+CoinBonusList[j].ToString("#,0");	
		}
		
		string lables = tempList[0];
		for(int j=0;j<localization_JewelLabelList.Length;j++){
			localization_JewelLabelList[j].text = lables;		
		}
		
		lables = tempList[1];
		for(int j=0;j<localization_coinLabelList.Length;j++){
			localization_coinLabelList[j].text = lables;		
		}
	}
	
	void SetDisplayLabel(){		
		// These loops run over the label arrays, so each table needs at least as many entries as
		// its label list.
		for(int j=0;j<jewelBaseLabelList.Length;j++){
       		jewelBaseLabelList[j].text = JewelBaseList[j].ToString("#,#");
		}
		
		for(int j=0;j<jewelPriceLabelList.Length;j++){
       		jewelPriceLabelList[j].text = jewelPriceList[j];
		}
		
		for(int j=0;j<coinBaseLabelList.Length;j++){
       		coinBaseLabelList[j].text = CoinBaseList[j].ToString("#,#");
		}
		
		for(int j=0;j<coinPriceLabelList.Length;j++){
       		coinPriceLabelList[j].text = CoinPriceList[j].ToString("#,#");
		}
	}
	
	void refreshCoinJewel(){
		// Self-assignment re-runs each setter only to redraw the balance labels.
		Coin = Coin;		
		Jewel = Jewel; 
	}
	
	void syncReciveData () {	
		// Without UserData the local balances stay as they are.
		if(Managers.UserData != null){
			Coin = Managers.UserData.Coin;
			Jewel = Managers.UserData.Jewel;
			Ticket = Managers.UserData.Ticket;
		}
	}

	void syncSendCharacterData () {
		if(Managers.UserData != null){
			Managers.UserData.Coin = Coin;
			Managers.UserData.Jewel = Jewel;
			Managers.UserData.Ticket = Ticket;
		}
	}
	
	void refreshData(){
		syncSendCharacterData();	//그전꺼를 보냄...
		syncReciveData();
	}
	
	/// <summary>
	/// Reopens the shop after Awake: turns on the camera, reloads balances from UserData and
	/// redraws. Unlike refreshTotal it neither pushes local values first nor redoes the pack
	/// labels.
	/// </summary>
	public void SetDisplay(){
		
		uiCamera.SetActive(true);
		
		syncReciveData();
			
		refreshCoinJewel();
		SetUI();
		
		SetPurchaseInterface();
	}
	
	void SetUI(){
		for(int i=0;i<tap3TopButtonSelectedList.Length;i++){
			
			// The shop object itself is activated on every pass so the tab roots beneath it can
			// show.
			this.gameObject.SetActive(true);
			
			// Example: typeNum 1 shows the coin root and the selected coin button, and hides the
			// other tabs' roots.
			if(typeNum == i){
				tap3TopButtonSelectedList[i].SetActive(true);
				tap3TopButtonList[i].SetActive(false);					
				
				shopRootList[i].SetActive(true);	
			}
			else{
				tap3TopButtonSelectedList[i].SetActive(false);
				tap3TopButtonList[i].SetActive(true);	
				
				shopRootList[i].SetActive(false);		
			}
		}
	}

	void SetPurchaseInterface(){
		// The tab managers raise these events with a pack index, which the handlers use against
		// the tables above.
		ShopJewelManager shopMgr0 = shopRootList[0].GetComponent<ShopJewelManager>();
		shopMgr0.OnPurchaseJewel += OnPurchaseJewel;
		
		ShopCoinManager shopMgr1 = shopRootList[1].GetComponent<ShopCoinManager>();
		shopMgr1.OnPurchaseCoin += OnPurchaseCoin;
		
		ShopBoxManager shopMgr2 = shopRootList[2].GetComponent<ShopBoxManager>();
		shopMgr2.OnPurchaseBox += OnPurchaseBox;
	}
	
	void OnPurchaseBox(int _index){
		int price = LoadingWindows.NextDintArray(boxPriceList, Constants.DefalutAppName)[_index];
		// With enough jewels the confirm popup gets the box count, price and index; otherwise
		// onNotEnoughJewelDelegate fires if it is set.
		if(Jewel >= price){
			popupManager.ShowPopupBuyInfoBox(LoadingWindows.NextDintArray(boxBaseList, Constants.DefalutAppName)[_index], price, _index);
		}
		else if(onNotEnoughJewelDelegate != null){
			onNotEnoughJewelDelegate();
		}
	}
	
	/// <summary>
	/// Applies a confirmed box buy: adds tickets, spends jewels and records both amounts for
	/// rollback. It then asks ConnectData to save with a ShopBuyBox_index_item_price tag and logs
	/// the buy; the save result comes back through the DataStream callbacks below.
	/// </summary>
	public void OnConnectBuyBox(int _item, int _price, int _index){
		Ticket += _item;
		Jewel -= _price;
		
		HistoryItem = _item;
		HistoryPrice = _price;
		
		// The local change is applied before the save, so a failed save relies on the error
		// callback to undo it.
		syncSendCharacterData();
		syncReciveData();
		
		setConnectDelegate(Managers.ConnectData);
		Managers.ConnectData.setUserData(string.Format("ShopBuyBox_{0}_{1}_{2}", _index.ToString(), _item.ToString(), _price.ToString()));
		Managers.ConnectData.SendLog("ShopBuyBox", _index.ToString(), _item.ToString(), _price.ToString());
	}
	
	void OnPurchaseJewel(int _index){
		// No jewel check here, because these packs are paid through the store; the popup gets base
		// count, bonus and 0 for price.
		popupManager.ShowPopupBuyInfoJewel(JewelBaseList[_index], JewelBonusList[_index], 0, _index);
	}
	
	void OnPurchaseCoin(int _index){
		// Example: index 1 needs Jewel of at least entry 1 of CoinPriceList (50 in the
		// initializer) before the popup offers entry 1 of CoinBaseList (27,500 coins).
		if(Jewel >= CoinPriceList[_index]){
			popupManager.ShowPopupBuyInfoCoin(CoinBaseList[_index], CoinPriceList[_index], _index);
		}
		else{
			if(onNotEnoughJewelDelegate != null){
				onNotEnoughJewelDelegate();	
			}
		}
	}
	
	void OnClickClose () {
		if(Managers.Audio != null) Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		
			// Close only notifies onCompleteDelegate with this popup; nothing here hides the UI
			// itself.
			if(onCompleteDelegate != null){
				onCompleteDelegate(this);		
			}	
	}
	
	void OnClickJewelPurchase(){
		if(Managers.Audio != null) Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
	}
	
	void OnClickCoinPurchase(){
		if(Managers.Audio != null) Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
	}
	
	void OnClickSelect () {
		if(Managers.Audio != null) Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
	}
	
	void OnClickJewelTab () {
		if(Managers.Audio != null) Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		
		typeNum = 0;
		
		SetUI();
	}
	
	void OnClickCoinTab () {
		if(Managers.Audio != null) Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		
		typeNum = 1;
		
		SetUI();
	}
	
	void OnClickFreeChargeTab () {
		if(Managers.Audio != null) Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		
		typeNum = 3;
		
		SetUI();
	}
	
	
	
	void OnClickTab3Jewel () {
		if(Managers.Audio != null) Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		
		typeNum = 0;
		
		SetUI();
	}
	
	void OnClickTab3Coin () {
		if(Managers.Audio != null) Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		
		typeNum = 1;
		
		SetUI();
	}

	
	void ButtonFunction (int _type) {
		if(Managers.Audio != null) Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
	}

	/// <summary>
	/// History values start at -1 and hold the last buy's item count, price and bonus tickets until
	/// the next buy overwrites them.
	/// </summary>
	private string historyItem = LoadingWindows.NextE(-1, Constants.DefalutAppName);
	public int HistoryItem{
		get { return LoadingWindows.NextDint(historyItem, Constants.DefalutAppName); }
		set { historyItem = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	private string historyPrice = LoadingWindows.NextE(-1, Constants.DefalutAppName);
	public int HistoryPrice{
		get { return LoadingWindows.NextDint(historyPrice, Constants.DefalutAppName); }
		set { historyPrice = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}
	
	private string historyTicket = LoadingWindows.NextE(-1, Constants.DefalutAppName);
	public int HistoryTicket{
		get { return LoadingWindows.NextDint(historyTicket, Constants.DefalutAppName); }
		set { historyTicket = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}
	
	/// <summary>
	/// Example: _item 27500 and _price 50 add 27,500 coins and take 50 jewels; if the save then
	/// fails while typeNum is 1, the error callback reverses both.
	/// </summary>
	public void OnConnectBuyCoin(int _item, int _price, int _index){
		Coin += _item;
		Jewel -= _price;

		HistoryItem = _item;
		HistoryPrice = _price;
		
		syncSendCharacterData();
		syncReciveData();
		
		setConnectDelegate(Managers.ConnectData);
		Managers.ConnectData.setUserData(string.Format("ShopBuyCoin_{0}_{1}_{2}", _index.ToString(), _item.ToString(), _price.ToString()));
		Managers.ConnectData.SendLog("ShopBuyCoin", _index.ToString(), _item.ToString(), _price.ToString());
	}
	
	/// <summary>
	/// Jewels are not added here; Plugin_Purchase credits HistoryItem only after the store reports
	/// success.
	/// </summary>
	public void OnConnectBuyJewel(int _item, int _price, int _index){
		HistoryItem = _item;
		HistoryPrice = _price;
		
		Plugin_Purchase(_index);
	}

	public void OnConnectBuyJewel(int _item, int _bonus, int _price, int _index){
		HistoryItem = _item;
		HistoryPrice = _price;
		HistoryTicket = _bonus;
		
		Plugin_Purchase(_index);
	}
	
	/// <summary>
	/// The index picks the product identifier from the table for the current market (market 3 or
	/// any other), so _index must stay within the six jewel packs.
	/// </summary>
	void Plugin_Purchase(int _index){
		string productIdentifier = string.Empty;
		
		if(Constants.CURRENT_MARKET == 3){
			string[] tempList = new string[]{"0910010237", "0910010238", "0910010239", "0910010240", "0910010241", "0910010242"};
			productIdentifier = tempList[_index];
		}
		else{
			string[] tempList = new string[]{"com.paperrush.jewels.10", "com.paperrush.jewels.55", "com.paperrush.jewels.120", "com.paperrush.jewels.390", "com.paperrush.jewels.700", "com.paperrush.jewels.1500"};
			productIdentifier = tempList[_index];
		}
		
		// On success, a matching identifier credits HistoryItem jewels and HistoryTicket tickets
		// and saves through setUserData, whose result arrives in the DataStream callbacks below.
		// Any other identifier shows IapDataError, and onRefreshDelegate fires either way.
		Managers.ConnectData.DataStreamIAPOkManagerEvent += delegate(string returnProductIdentifier, int state) {
			if(productIdentifier.Equals(returnProductIdentifier)){
				Jewel += HistoryItem;
				Ticket += HistoryTicket;
				
				syncSendCharacterData();
				syncReciveData();
				
				setConnectDelegate(Managers.ConnectData);
				Managers.ConnectData.setUserData();
				Managers.ConnectData.SendLog("ShopBuyJewel", _index.ToString(), HistoryItem.ToString(), productIdentifier);
			}
			else{
				Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.IapDataError);	//구매정보에 문제가 생겼습니다. 구글마켓으로 문의주세요.
			}
			
			if(onRefreshDelegate != null) onRefreshDelegate();
		};
		
		//Error 확인시 처리...
		Managers.ConnectData.DataStreamIAPErrorManagerEvent += delegate(string errorMessage, int state, GooglePurchase dataObject) {	
			Managers.Popup.ShowLoading(false);
		
			if(state == 1){
				Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.IapNetworkError);		 	//네트워크 에러 발생
			}
			else if(state == 2){
				Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.IapCancel);				//구매 취소하셨습니다.	
			}
			else if(state == 3){
				Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.IapDataError);			//구매정보에 문제가 생겼습니다. 구글 마켓유으로 문의해주세요.
			}
			else if(state == 111){ // 상위 레벨 트랜잭션 재처리
				transaction = dataObject;
				Managers.Popup.ShowPopupCommonOkCancel(PopupCommonOkCancel.CommonType.RetryPurchase);
			}
			else if(state == 112){ // 보통 레벨 트랜잭션 재처리
				transaction = dataObject;
				Managers.Popup.ShowPopupCommonOkCancel(PopupCommonOkCancel.CommonType.RetryPurchase);
			}
		};
		
		// The handlers are attached before the request so they are already in place when the store
		// answers.
		if(Constants.CURRENT_MARKET == 3){
			Managers.TstorePayment.CallPaymentRequest(productIdentifier);
		}
		else{
			Managers.Payment.PurchaseProduct(productIdentifier, 1);
		}
	}
	/// <summary>
	/// Resubmits the stored transaction through the market's success path; it has something to send
	/// only after state 111 or 112 has set transaction.
	/// </summary>
	public void RetryPurchase() {
		if(Constants.CURRENT_MARKET == 3){
			Managers.ConnectData.Payment_Tstore_purchaseSuccessful(transaction);
		}
		else{
			Managers.ConnectData.Payment_purchaseSuccessful(transaction);
		}
	}
	
	//callback
	protected override void DataStreamManagerEventMethod(string sendMode, int state){		//callback에 대한 처리...
		// A successful save rebuilds the whole shop for tabs 0 to 2 and tells the owner to
		// refresh; any other typeNum does nothing.
		if(sendMode == "SaveUserData"){
			if(typeNum == 0){
				refreshTotal();	
				if(onRefreshDelegate != null) onRefreshDelegate();
			}
			else if(typeNum == 1 || typeNum == 2){
				refreshTotal();
				if(onRefreshDelegate != null) onRefreshDelegate();
			}
		}
	}
	
	//Error 확인시 처리...
	protected override void DataStreamManagerErrorEventMethod(string sendMode, int state){		//callback에 대한 처리...
		// The rollback branch is chosen by typeNum: 0 takes back jewels and tickets, 1 removes
		// coins and returns jewels, 2 removes tickets and returns jewels; the error popup shows
		// for any tab.
		if(sendMode == "SaveUserData"){
			if(typeNum == 0){
				Jewel -= HistoryItem;
				Ticket -= HistoryTicket;
				
				syncSendCharacterData();
				syncReciveData();
			}
			else if(typeNum == 1){
				Coin -= HistoryItem;
				Jewel += HistoryPrice;
				
				syncSendCharacterData();
				syncReciveData();
			}
			else if(typeNum == 2){
				Ticket -= HistoryItem;
				Jewel += HistoryPrice;
				
				syncSendCharacterData();
				syncReciveData();
			}

			Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
		}
	}
}
