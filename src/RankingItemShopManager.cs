using UnityEngine;

//-------------------------------------------------------------------------------
//  Title : RankingItemShopManager
//  Work  : 랭킹아이템 구매처리 
//-------------------------------------------------------------------------------
public class RankingItemShopManager : PopupDelegate 
{
	public UILabel 			localization_shopItemTitleLabel;
	public UILabel 			localization_shopItemName;
	public UILabel 			localization_shopItemInfo;
	public UILabel 			coinLabel;
	public UILabel[] 		itemNameLabelList;
	
	public UISprite[]		itemSelectBgList;

	public GameObject[] 	badgeList;
	public UILabel[] 		badgeLabelList;
	
	public UILabel			localization_gameStartLabel;
		
	string[] 							localization_shopItemNameList;
	string[] 							localization_shopItemInfoList;
	GameBalanceDataManager.Price[]		shopItemPriceList;
	
	private int currentItemIndex;
	
	private int historyCoin = -1;
	private int historyIndex = -1;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		syncReciveData();
		Localization_text();
	}
	/// <summary>
	/// Syncs the recive data.
	/// </summary>
	void syncReciveData()
	{
		if(Managers.Balance != null) {
			shopItemPriceList						= Managers.Balance.Pricedata.ShopItemPriceList;
		}
	}
	/// <summary>
	/// Localizations the text.
	/// </summary>
	void Localization_text()
	{
		localization_shopItemNameList			= Managers
            .Language
            .GetTextValue("Ranking.shopItemNameList")
            .Split(new char[] {'|'});
		localization_shopItemInfoList			= Managers
            .Language
            .GetTextValue("Ranking.shopItemInfoList")
            .Split(new char[] {'|'});
		
		localization_shopItemTitleLabel.text	= Managers.Language.GetTextValue("Ranking.ShopItemTitle");
		localization_gameStartLabel.text		= Managers.Language.GetTextValue("Ranking.shopItemGameStart");
		
		for(int i = 0; i < localization_shopItemNameList.Length; i++) {
			itemNameLabelList[i].text			= localization_shopItemNameList[i];
		}
	}
	/// <summary>
	/// Sets the display.
	/// </summary>
	public void SetDisplay()
	{
		int index								= 0;
		// 선택한 것 배경만 보여주고,
		index									= 0;
		for(; index < itemSelectBgList.Length; index++) {
			if(index == currentItemIndex) {
				itemSelectBgList[index].gameObject.SetActive(true);
			}
			else {
				itemSelectBgList[index].gameObject.SetActive(false);
			}
		}
		// 설명 적용
		localization_shopItemName.text			= localization_shopItemNameList[currentItemIndex];
		localization_shopItemInfo.text			= localization_shopItemInfoList[currentItemIndex];
		
		// 보유수 적용
		if(Managers.UserData.UserInfor.ShopItem.DoubleGold > 0) {
			badgeList[0].SetActive(true);
			badgeLabelList[0].text				= Managers.UserData.UserInfor.ShopItem.DoubleGold.ToString();
		}
		else {
			badgeList[0].SetActive(false);
		}
		if(Managers.UserData.UserInfor.ShopItem.DoubleScore > 0) {
			badgeList[1].SetActive(true);
			badgeLabelList[1].text				= Managers.UserData.UserInfor.ShopItem.DoubleScore.ToString();
		}
		else {
			badgeList[1].SetActive(false);
		}
		if(Managers.UserData.UserInfor.ShopItem.IncreaseHealth > 0) {
			badgeList[2].SetActive(true);
			badgeLabelList[2].text				= Managers.UserData.UserInfor.ShopItem.IncreaseHealth.ToString();
		}
		else {
			badgeList[2].SetActive(false);
		}
		if(Managers.UserData.UserInfor.ShopItem.Shield > 0) {
			badgeList[3].SetActive(true);
			badgeLabelList[3].text				= Managers.UserData.UserInfor.ShopItem.Shield.ToString();
		}
		else {
			badgeList[3].SetActive(false);
		}
		if(Managers.UserData.UserInfor.ShopItem.StartBooster > 0) {
			badgeList[4].SetActive(true);
			badgeLabelList[4].text				= Managers.UserData.UserInfor.ShopItem.StartBooster.ToString();
		}
		else {
			badgeList[4].SetActive(false);
		}
		if(Managers.UserData.UserInfor.ShopItem.LastBooster > 0) {
			badgeList[5].SetActive(true);
			badgeLabelList[5].text				= Managers.UserData.UserInfor.ShopItem.LastBooster.ToString();
		}
		else {
			badgeList[5].SetActive(false);
		}
		
		coinLabel.text							= shopItemPriceList[currentItemIndex].Coin.ToString("#,#");
	}
	/// <summary>
	/// 닫기 이벤트 메소드
	/// </summary>
	void OnClickClose()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		if(onRefreshDelegate != null) {
			onRefreshDelegate();
		}
	}
	/// <summary>
	/// 게임시작 버튼 이벤트 메소드
	/// </summary>
	void OnClickGameStart()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		if(onCompleteDelegate != null) {
			onCompleteDelegate(this);
		}
	}
	/// <summary>
	/// 보유 코인 구매 버튼 이벤트 메소드
	/// </summary>
	void OnClickPurchaseCoin()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		if(onBuyCoinDelegate != null) {
			onBuyCoinDelegate(this);
		}
	}
	/// <summary>
	/// 보유 주얼 구매 버튼 이벤트 메소드
	/// </summary>
	void OnClickPurchaseJewel()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		if(onBuyJewelDelegate != null) {
			onBuyJewelDelegate(this);
		}
	}
	/// <summary>
	/// 상품 선택 버튼 이벤트 메소드
	/// </summary>
	void OnClickItem0()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		if(currentItemIndex == 0)
		{
			return;
		}
		else
		{
			currentItemIndex						= 0;
			SetDisplay();
		}
	}
	/// <summary>
	/// 상품 선택 버튼 이벤트 메소드
	/// </summary>
	void OnClickItem1()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		if(currentItemIndex == 1)
		{
			return;
		}
		else
		{
			currentItemIndex						= 1;
			SetDisplay();
		}
	}
	/// <summary>
	/// 상품 선택 버튼 이벤트 메소드
	/// </summary>
	void OnClickItem2()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		if(currentItemIndex == 2)
		{
			return;
		}
		else
		{
			currentItemIndex						= 2;
			SetDisplay();
		}
	}
	/// <summary>
	/// 상품 선택 버튼 이벤트 메소드
	/// </summary>
	void OnClickItem3()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		if(currentItemIndex == 3)
		{
			return;
		}
		else
		{
			currentItemIndex						= 3;
			SetDisplay();
		}
	}
	/// <summary>
	/// 상품 선택 버튼 이벤트 메소드
	/// </summary>
	void OnClickItem4()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		if(currentItemIndex == 4)
		{
			return;
		}
		else
		{
			currentItemIndex						= 4;
			SetDisplay();
		}
	}
	/// <summary>
	/// 상품 선택 버튼 이벤트 메소드
	/// </summary>
	void OnClickItem5()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		
		if(currentItemIndex == 5)
		{
			return;
		}
		else
		{
			currentItemIndex						= 5;
			SetDisplay();
		}
	}
	/// <summary>
	/// 상품구매 버튼 이벤트 메소드
	/// </summary>
	void OnClickPurchaseItem()
	{
		// 코인 가격보다 보유 코인이 많으면
		if(shopItemPriceList[currentItemIndex].Coin <= Managers.UserData.Coin)
		{
			Managers.UserData.Coin					-= shopItemPriceList[currentItemIndex].Coin;
			Managers.UserData.SetShopItem(currentItemIndex, 1);
			
			// 구매 성공시 적용을 위한 가격, 인덱스 설정
			historyCoin = shopItemPriceList[currentItemIndex].Coin;
			historyIndex = currentItemIndex;
			
			Managers.Popup.ShowLoading(true);
			
			setConnectDelegate(Managers.ConnectData);
			Managers.ConnectData.setUserData(string.Format("RankingItemShop_{0}", currentItemIndex.ToString()));
			
			string gameMode = string.Empty;
			if (PlayerPrefs.GetInt("GameMode", 0) == 0) {
				gameMode = "normal";
			}
			else {
				gameMode = "hard";
			}
			
			Managers.ConnectData.SendLog("RankingItemShop", 
			                             currentItemIndex.ToString(),
			                             gameMode);

			SetDisplay();
		}
		else
		{
			if(onNotEnoughCoinDelegate != null) {
				onNotEnoughCoinDelegate(); // 코인 부족 팝업을 띄운다.
			}
		}
	}
	/// <summary>
	/// 데이터 스트림 매니저 이벤트 메소드
	/// </summary>
	/// <param name="sendMode"></param>
	/// <param name="state"></param>
	protected override void DataStreamManagerEventMethod(string sendMode, int state)
	{
		if(sendMode.Equals("SaveUserData")) // 유저 데이터 보내는 모드 끝났을때
		{
			if(onRefreshDelegate != null) {
				onRefreshDelegate(); // MainMapUI의 Refresh메소드 호출
			}
		}
	}
	/// <summary>
	/// 데이터 스트림 매니저 에러 이벤트 메소드
	/// </summary>
	/// <param name="sendMode"></param>
	/// <param name="state"></param>
	protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)
	{		
		if(sendMode.Equals("SaveUserData")) {
			Managers.UserData.Coin					+= historyCoin;
			Managers.UserData.SetShopItem(historyIndex, -1);
			
			SetDisplay();
            Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
		}
	}
}
