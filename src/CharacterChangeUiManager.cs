/*
 * Drives the character selection screen. It copies the player's character states, levels, coins
 * and jewels from Managers.UserData, and upgrade prices from Managers.Balance, into local fields,
 * then redraws card backgrounds, level-up buttons, buy/select buttons and info labels from them.
 * Card, button and label arrays are indexed in parallel by character number. Generated buttons
 * call back by name as OnClickButtonN, OnClickBgButtonN or OnClickLevelUpButtonN, and each family
 * feeds one shared handler. Selecting an owned character saves it to UserData and sends it through
 * Managers.ConnectData, while buying and upgrading go through PopupManager, whose OnComplete
 * callback triggers a full resync and redraw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterChangeUiManager : PopupDelegate {
	
	private RankingManager rankingManager = null;
	private PopupManager popupManager;
	public GameObject CharacterChangeUI;
	public UILabel coinLabel;
	public UILabel jewelLabel;
	public GameObject ItemListRoot;
	
	/// <summary>
	/// One animated character per card, indexed like the card arrays; playSelectedCharacterBoneAni
	/// keeps at most one of them running.
	/// </summary>
	public SelectedCharacter[] characterBoneAniList;
	
	public GameObject[] cardList;
	public UISprite[] card_bgList;
	public GameObject[] ButtonList;
	public UISprite[] selected_bgList;
	public UILabel[] characterLevelLabelList;
	public UISprite[] lockList;
	public UIButton[] levelUpButtonList;
	public UILabel[] characterHealthLabelList;
	public UILabel[] characterItemBuffLabelList;
	
	public UILabel[] localization_characterNameList;
	public UILabel[] localization_levelupLabelList;
	public UISprite localization_title;
	public UILabel[] localization_specialAbilityLabelList;
	
	private SelectedCharacter characterBoneAni;
	public Camera camera;
	
	/// <summary>
	/// The cameras start off and only SetDisplay turns them on. When no UI_common_pop_up object
	/// exists, the popup manager comes from rankingManager.Popup, so a Ranking_UI object must then
	/// be present.
	/// </summary>
	void Awake () {
		uiMainCamera.SetActive(false);
		uiListCamera.SetActive(false);
		uiCharacterListCamera.SetActive(false);
		if(GameObject.Find("Ranking_UI") != null)
			rankingManager = GameObject.Find("Ranking_UI").GetComponent<RankingManager>();
		
		if(GameObject.Find("UI_common_pop_up") != null) {
			popupManager =  GameObject.Find("UI_common_pop_up").GetComponent<PopupManager>();
			setPopUpDelegate(popupManager);
		}
		else {
			popupManager = rankingManager.Popup;
			setPopUpDelegate(popupManager);
		}
		
		syncReciveData();
		Localization_text();
	}
	
	// Use this for initialization
	void Start () {
		// Repeats Awake's sync, then refreshTotal writes the local values to UserData, reads them
		// back and redraws every card.
		syncReciveData(); 
		refreshTotal();
	}

	/// <summary>
	/// Prefix for each item-buff label; filled by Localization_text in Awake, before setInfoText
	/// first uses it.
	/// </summary>
	private string localization_buffString = string.Empty;

	
	#region property
	/// <summary>
	/// Backing strings for the array properties below. Each setter stores
	/// value.NextE(Constants.DefalutAppName) and each getter returns NextDintArray of it, so a list
	/// is changed by assigning a whole array through its setter.
	/// </summary>
	private string[] characterList;
	private string[] characterLevelList;
	private string[] characterSpecialAbilityPercentList;
	private string[] characterUpgradeInitPrice;
	private string[] characterUpgradeIncreasePrice;
	
	public int[] CharacterList {
		set {
			characterList = value.NextE(Constants.DefalutAppName);
		}
		get {
			return characterList.NextDintArray(Constants.DefalutAppName);
		}
	}
	
	public int[] CharacterLevelList {
		set {
			characterLevelList = value.NextE(Constants.DefalutAppName);
		}
		get {
			return characterLevelList.NextDintArray(Constants.DefalutAppName);
		}
	}
	
	public int[] CharacterSpecialAbilityPercentList {
		set {
			characterSpecialAbilityPercentList = value.NextE(Constants.DefalutAppName);
		}
		get {
			return characterSpecialAbilityPercentList.NextDintArray(Constants.DefalutAppName);
		}
	}
	
	public int[] CharacterUpgradeInitPrice {
		set {
			characterUpgradeInitPrice = value.NextE(Constants.DefalutAppName);
		}
		get {
			return characterUpgradeInitPrice.NextDintArray(Constants.DefalutAppName);
		}
	}
	
	public int[] CharacterUpgradeIncreasePrice {
		set {
			characterUpgradeIncreasePrice = value.NextE(Constants.DefalutAppName);
		}
		get {
			return characterUpgradeIncreasePrice.NextDintArray(Constants.DefalutAppName);
		}
	}
	
	
	private string coin = string.Empty;
	/// <summary>
	/// Stores the value, updates coinLabel and calls refreshData, which writes everything to
	/// UserData and reads it back. Zero is handled separately because the "#,#" format turns 0 into
	/// an empty string, while 12345 shows as 12,345.
	/// </summary>
	public int Coin {
		set {
			coin = value.NextE(Constants.DefalutAppName);
			if(Coin == 0)
				coinLabel.text = Coin.ToString();
			else
				coinLabel.text = Coin.ToString("#,#");
			refreshData();
		}
		get {
			return coin.NextDint(Constants.DefalutAppName);
		}
	}
	
	private string jewel = string.Empty;
	/// <summary>
	/// Same as Coin, for jewelLabel.
	/// </summary>
	public int Jewel {
		set {
			jewel = value.NextE(Constants.DefalutAppName);
			if(Jewel == 0)
				jewelLabel.text = Jewel.ToString();
			else
				jewelLabel.text = Jewel.ToString("#,#");
			refreshData();
		}
		get {
			return jewel.NextDint(Constants.DefalutAppName);
		}
	}
	
	private string characterNum = string.Empty;
	public int CharacterNum {
		set {
			characterNum = value.NextE(Constants.DefalutAppName);
		}
		get {
			return characterNum.NextDint(Constants.DefalutAppName);
		}
	}
	
	private string currentHealth = string.Empty;
	public int CurrentHealth {
		set {
			currentHealth = value.NextE(Constants.DefalutAppName);
		}
		get {
			return currentHealth.NextDint(Constants.DefalutAppName);
		}
	}
	
	private string currentItemBuff = string.Empty;
	public float CurrentItemBuff {
		set {
			currentItemBuff = value.NextE(Constants.DefalutAppName);
		}
		get {
			return currentItemBuff.NextDfloat(Constants.DefalutAppName);
		}
	}
	
	/// <summary>
	/// Read from Managers.Balance.MaxLevel once, when the component is created, so Managers.Balance
	/// must exist by then; CheckUpgradeButton compares levels against it.
	/// </summary>
	private string maxLevel = global::LoadingWindows.NextE(Managers.Balance.MaxLevel, Constants.DefalutAppName);
	public int MaxLevel {
		set {
			maxLevel = value.NextE(Constants.DefalutAppName);
		}
		get {
			return maxLevel.NextDint(Constants.DefalutAppName);
		}
	}
	#endregion
	
	public GameObject uiMainCamera;
	public GameObject uiListCamera;
	public GameObject uiCharacterListCamera;
	
	/// <summary>
	/// Card index of the last click, set by every OnClick handler below before it calls its shared
	/// handler.
	/// </summary>
	private int buttonCharacterNum = 10;
	
	/// <summary>
	/// Buttons created by setButton, kept so the next setButton call can destroy them; without this
	/// each refresh would stack another button on every card.
	/// </summary>
	private Queue<GameObject> newButtonList = new Queue<GameObject>();
	
	/// <summary>
	/// Shows the screen: turns on the three cameras Awake turned off, re-reads data without
	/// sending, redraws everything and starts the current character's animation.
	/// </summary>
	public void SetDisplay() {
		uiMainCamera.SetActive(true);
		uiListCamera.SetActive(true);
		uiCharacterListCamera.SetActive(true);
		syncReciveData();
		setCard_bgList();
		CheckUpgradeButton();
		setButton();
		refreshCoinJewel();
		setInfoText();
        playSelectedCharacterBoneAni(CharacterNum);
	}
	
	
	
	/// <summary>
	/// Unlike SetDisplay and OnRefresh, this starts with refreshData, so local values are written
	/// to UserData first; ButtonFunction relies on that to save a new CharacterNum.
	/// </summary>
	private void refreshTotal() {
		refreshData();
		setCard_bgList();
		CheckUpgradeButton();
		setButton();
		refreshCoinJewel();
		setInfoText();
	}
	
	/// <summary>
	/// The name and ability strings are '|'-separated and need at least as many entries as there
	/// are labels, otherwise the index goes out of range.
	/// </summary>
	private void Localization_text() {
		localization_title.spriteName = Managers.Language.GetTextValue("CharacterUI.title");
		localization_title.MakePixelPerfect();
		string[] characterNames = Managers.Language.GetTextValue("CharacterUI.characterNameList").Split('|');
		for(int i = 0; i < localization_characterNameList.Length; i++) {
			localization_characterNameList[i].text = characterNames[i];
		}
		
		localization_buffString = Managers.Language.GetTextValue("CharacterUI.buffString");
		
		for(int i = 0; i < localization_levelupLabelList.Length; i++) {
			localization_levelupLabelList[i].text = Managers.Language.GetTextValue("CharacterUI.levelupLabelList");
		}
		
		string[] behaviours = Managers.Language.GetTextValue("CharacterUI.specialAbilityLabelList").Split('|');
		string resultText = string.Empty;
		// Label 0 is never written. Labels 2 and 3 also get the balance percentage: with a percent
		// of 15 the text ends in " +15%".
		for(int i = 0; i < localization_specialAbilityLabelList.Length; i++) {
			resultText = string.Empty;
			if(i != 0) {
				resultText += behaviours[i];
				if(i == 2 || i == 3) {
					resultText += " +";
					resultText += Managers.Balance.GameManagerInfo.CharacterSpecialAbilityPercentList[i].ToString();
					resultText += "%";
				}
				localization_specialAbilityLabelList[i].text = resultText;
			}
		}
	}
	
	/// <summary>
	/// Owned characters (Active or Selected) below MaxLevel get an enabled level-up button, and
	/// those at MaxLevel have it hidden; unowned characters keep a disabled one.
	/// </summary>
	private void CheckUpgradeButton() {
		
		for(int i = 0; i < Constants.MAX_CHARACTER_NUMBER; i++) {
			int num = CharacterList[i];
			
			if(num == (int)Constants.CHARACTER_STATE.Active || num == (int)Constants.CHARACTER_STATE.Selected) {
				if(CharacterLevelList[i] >= MaxLevel) {
					levelUpButtonList[i].gameObject.SetActive(false);
				} else {
					levelUpButtonList[i].isEnabled = true;
				}
			} else {
				levelUpButtonList[i].isEnabled = false;
			}
		}
	}
	
	/// <summary>
	/// Assigning each property to itself reruns its setter, which redraws the label and runs
	/// refreshData.
	/// </summary>
	private void refreshCoinJewel() {
		Coin = Coin;
		Jewel = Jewel;
	}
	
	/// <summary>
	/// Unowned cards get the card_bg2 background and a lock icon; owned ones, selected or not, get
	/// card_bg with the lock hidden. MakePixelPerfect resizes each sprite to its new image.
	/// </summary>
	private void setCard_bgList() {
		for(int i = 0; i < Constants.MAX_CHARACTER_NUMBER; i++) {
			int num = CharacterList[i];
			
			if(num == (int)Constants.CHARACTER_STATE.NotHave) {
				card_bgList[i].spriteName = "card_bg2";
				card_bgList[i].MakePixelPerfect();
				lockList[i].gameObject.SetActive(true);
			} else if(num == (int)Constants.CHARACTER_STATE.Active) {
				card_bgList[i].spriteName = "card_bg";
				card_bgList[i].MakePixelPerfect();
				lockList[i].gameObject.SetActive(false);
			} else if(num == (int)Constants.CHARACTER_STATE.Selected) {
				card_bgList[i].spriteName = "card_bg";
				card_bgList[i].MakePixelPerfect();
				lockList[i].gameObject.SetActive(false);
			}
		}
	}
	
	private void setButton() {
		
		// DestroyImmediate removes the old buttons within this frame, before replacements are
		// parented to the same cards.
		while(newButtonList.Count > 0){
			var obj = newButtonList.Dequeue();
			DestroyImmediate(obj);
		}
		
		
		
		// Each card gets one button cloned from ButtonList according to its state. Unowned cards
		// get NotHaveCoin or NotHave depending on whether the price is in coins, and get no button
		// when Managers.Balance is null. SYButton receives the card index and, for purchase
		// buttons, the price to show.
		for(int i = 0; i < Constants.MAX_CHARACTER_NUMBER; i++) {
			Vector3 tagetPos = new Vector3(0f, -140f, -1f);
			int num = CharacterList[i];
			GameObject newButton = null;
			
			if(num == (int)Constants.CHARACTER_STATE.NotHave) {
				if(Managers.Balance != null) {
					if(Managers.Balance.Pricedata.CharacterPriceList[i].IsCoin) {
						newButton = NGUITools.AddChild(cardList[i], ButtonList[(int)Constants.CHARACTER_BUTTON.NotHaveCoin]);
						newButton.transform.localPosition = tagetPos;
						SYButton btn = newButton.GetComponent<SYButton>();
						btn.Index = i;
						btn.updateLabel(Managers.Balance.Pricedata.CharacterPriceList[i]);
					}
					else {
						newButton = NGUITools.AddChild(cardList[i], ButtonList[(int)Constants.CHARACTER_BUTTON.NotHave]);
						newButton.transform.localPosition = tagetPos;
						SYButton btn = newButton.GetComponent<SYButton>();
						btn.Index = i;
						btn.updateLabel(Managers.Balance.Pricedata.CharacterPriceList[i]);
					}
				}
			} else if(num == (int)Constants.CHARACTER_STATE.Active) {
				newButton = NGUITools.AddChild(cardList[i], ButtonList[(int)Constants.CHARACTER_BUTTON.Active]);
				newButton.transform.localPosition = tagetPos;
				SYButton btn = newButton.GetComponent<SYButton>();
				btn.Index = i;
			} else if(num == (int)Constants.CHARACTER_STATE.Selected) {
				newButton = NGUITools.AddChild(cardList[i], ButtonList[(int)Constants.CHARACTER_BUTTON.Selected]);
				newButton.transform.localPosition = tagetPos;
				SYButton btn = newButton.GetComponent<SYButton>();
				btn.Index = i;
			}
			
			// UIButtonMessage calls a method on this object by name, so card 3 calls
			// OnClickButton3; handlers exist only for 0 to 5.
			if(newButton != null) {
				
				UIButtonMessage buttonMessage = newButton.GetComponent<UIButtonMessage>();
				buttonMessage.target = gameObject;
				buttonMessage.functionName = "OnClickButton" + i.ToString();
				buttonMessage.trigger = UIButtonMessage.Trigger.OnClick;
				newButtonList.Enqueue(newButton);				
			}
		}
	}
	
	/// <summary>
	/// Health and item buff come from Managers.UserData through CheckHealth and CheckItemBuff, not
	/// from local fields.
	/// </summary>
	private void setInfoText() {
		
		for(int i = 0; i < Constants.MAX_CHARACTER_NUMBER; i++) {
			characterLevelLabelList[i].text = CharacterLevelList[i].ToString();
		}
		
		for(int i = 0; i < Constants.MAX_CHARACTER_NUMBER; i++) {
			characterHealthLabelList[i].text = CheckHealth(i).ToString("#,#");
		}
		
		for(int i = 0; i < Constants.MAX_CHARACTER_NUMBER; i++) {
			characterItemBuffLabelList[i].text = localization_buffString + CheckItemBuff(i).ToString() + "%";
		}
	}
	
	/// <summary>
	/// Last animated index, or -1 for none. OnClickClose resets it to -1 so that reopening the
	/// screen restarts the animation even for the same character.
	/// </summary>
	private int SelectedCharacterHistoryNum = -1;
	
	/// <summary>
	/// Does nothing when _num was the last animated index. Otherwise it stops every animation,
	/// moves the selection highlight to card _num and starts that card's animation.
	/// </summary>
	private void playSelectedCharacterBoneAni(int _num) {
		if(SelectedCharacterHistoryNum != _num) {
			SelectedCharacterHistoryNum = _num;
			for(int i =0; i < characterBoneAniList.Length; i++) {
				characterBoneAniList[i].Stop();
			}
			for(int i = 0; i < selected_bgList.Length; i++) {
				selected_bgList[i].gameObject.SetActive(false);
			}
			selected_bgList[_num].gameObject.SetActive(true);
	        
			characterBoneAni = characterBoneAniList[_num];
			characterBoneAni.StartAnimation();
		}
	}
	
	
	
	#region UI function
	
	/// <summary>
	/// Notifies rankingManager and the refresh delegate, then hides this screen, the item list and
	/// the character-list camera; the other two cameras are left unchanged.
	/// </summary>
	private void OnClickClose() {
		
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		rankingManager.OnClickCloseCharacterChangeUI();
		if(onRefreshDelegate != null) {
			onRefreshDelegate();
		}
        
		SelectedCharacterHistoryNum = -1;
		ItemListRoot.SetActive(false);
		gameObject.SetActive(false);
		uiCharacterListCamera.SetActive(false);
	}
	
	private void OnClickJewelPurchase() {
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		
		if(onBuyJewelDelegate != null) {
			onBuyJewelDelegate(this);
		}
	}
	
	private void OnClickCoinPurchase() {
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		
		if(onBuyCoinDelegate != null) {
			onBuyCoinDelegate(this);
		}
	}
	
	private void OnClickSelect() {
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		
	}
	
	/// <summary>
	/// Each handler records its card index and calls ButtonFunction.
	/// </summary>
	private void OnClickButton0() {
		buttonCharacterNum = 0;
		ButtonFunction(buttonCharacterNum);
	}
	private void OnClickButton1() {
		buttonCharacterNum = 1;
		ButtonFunction(buttonCharacterNum);
	}
	private void OnClickButton2() {
		buttonCharacterNum = 2;
		ButtonFunction(buttonCharacterNum);
	}
	private void OnClickButton3() {
		buttonCharacterNum = 3;
		ButtonFunction(buttonCharacterNum);
	}
	private void OnClickButton4() {
		buttonCharacterNum = 4;
		ButtonFunction(buttonCharacterNum);
	}
	private void OnClickButton5() {
		buttonCharacterNum = 5;
		ButtonFunction(buttonCharacterNum);
	}
	
	#region ButtonFunction
	/// <summary>
	/// CharacterNum as it was before the last selection change; DataStreamManagerErrorEventMethod
	/// restores it.
	/// </summary>
	private int historycharacterNum;
	/// <summary>
	/// Does nothing for the already selected card. For an owned card, it makes that card current,
	/// saves through refreshTotal and sends the choice with ConnectData; the animation changes only
	/// in DataStreamManagerEventMethod. For an unowned card, it opens the buy popup if the player
	/// can afford it, or otherwise a not-enough popup.
	/// </summary>
	private void ButtonFunction(int _num) {
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		
		if(CharacterList[_num] == (int)Constants.CHARACTER_STATE.Selected) {
			return;
		}
		else if(CharacterList[_num] == (int)Constants.CHARACTER_STATE.Active) {
			historycharacterNum = CharacterNum;
			CharacterNum = _num;
			refreshTotal();
            setConnectDelegate(Managers.ConnectData);
            Managers.ConnectData.setUserData("selectCharacter_" + _num.ToString());
            Managers.ConnectData.SendLog("selectCharacter",_num.ToString());
		} else {
			// Affordability uses Balance.PriceTotal's list, while setButton labels come from
			// Pricedata. When Discount is set, DiscountPrice is compared instead: a discount price
			// of 500 against 400 coins opens the not-enough-coin popup. Each popup is preceded by
			// activating the manager and calling setPopUpDelegate again.
			GameBalanceDataManager.Price _price = Managers.Balance.Balance.PriceTotal.CharacterPriceList[_num];
			if(_price.IsCoin) {
				if(_price.Discount) {
					if(Coin >= _price.DiscountPrice) {
						popupManager.gameObject.SetActive(true);
						setPopUpDelegate(popupManager);
						popupManager.ShowPopupBuyCharacter(_price);
					}
					else {
						popupManager.gameObject.SetActive(true);
						setPopUpDelegate(popupManager);
						popupManager.ShowPopupNotEnoughCoin();
					}
				} else {
					if(Coin >= _price.Coin) {
						popupManager.gameObject.SetActive(true);
						setPopUpDelegate(popupManager);
						popupManager.ShowPopupBuyCharacter(_price);
					}
					else {
						popupManager.gameObject.SetActive(true);
						setPopUpDelegate(popupManager);
						popupManager.ShowPopupNotEnoughCoin();
					}
				}
			} else {
				if(_price.Discount) {
					if(Jewel >= _price.DiscountPrice) {
						popupManager.gameObject.SetActive(true);
						setPopUpDelegate(popupManager);
						popupManager.ShowPopupBuyCharacter(_price);
					}
					else {
						popupManager.gameObject.SetActive(true);
						setPopUpDelegate(popupManager);
						popupManager.ShowPopupNotEnoughJewel();
					}
				} else {
					if(Jewel >= _price.Jewel) {
						popupManager.gameObject.SetActive(true);
						setPopUpDelegate(popupManager);
						popupManager.ShowPopupBuyCharacter(_price);
					}
					else {
						popupManager.gameObject.SetActive(true);
						setPopUpDelegate(popupManager);
						popupManager.ShowPopupNotEnoughJewel();
					}
				}
			}
		}
	}
	#endregion
	
	private void OnClickBgButton0() {
		buttonCharacterNum = 0;
		ButtonBgFunction(buttonCharacterNum);
	}
	private void OnClickBgButton1() {
		buttonCharacterNum = 1;
		ButtonBgFunction(buttonCharacterNum);
	}
	private void OnClickBgButton2() {
		buttonCharacterNum = 2;
		ButtonBgFunction(buttonCharacterNum);
	}
	private void OnClickBgButton3() {
		buttonCharacterNum = 3;
		ButtonBgFunction(buttonCharacterNum);
	}
	private void OnClickBgButton4() {
		buttonCharacterNum = 4;
		ButtonBgFunction(buttonCharacterNum);
	}
	private void OnClickBgButton5() {
		buttonCharacterNum = 5;
		ButtonBgFunction(buttonCharacterNum);
	}
	
	#region ButtonBgFunction
	/// <summary>
	/// Tapping a card background only previews that character's animation; CharacterNum does not
	/// change.
	/// </summary>
	private void ButtonBgFunction(int _num) {
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		
		playSelectedCharacterBoneAni(_num);
	}
	#endregion
	
	
	private void OnClickLevelUpButton0() {
		buttonCharacterNum = 0;
		ButtonLevelUpFunction(buttonCharacterNum);
	}
	private void OnClickLevelUpButton1() {
		buttonCharacterNum = 1;
		ButtonLevelUpFunction(buttonCharacterNum);
	}
	private void OnClickLevelUpButton2() {
		buttonCharacterNum = 2;
		ButtonLevelUpFunction(buttonCharacterNum);
	}
	private void OnClickLevelUpButton3() {
		buttonCharacterNum = 3;
		ButtonLevelUpFunction(buttonCharacterNum);
	}
	private void OnClickLevelUpButton4() {
		buttonCharacterNum = 4;
		ButtonLevelUpFunction(buttonCharacterNum);
	}
	private void OnClickLevelUpButton5() {
		buttonCharacterNum = 5;
		ButtonLevelUpFunction(buttonCharacterNum);
	}
	
	#region ButtonLevelUpFunction
	/// <summary>
	/// An unowned character goes to ButtonFunction's purchase flow instead of upgrading. Otherwise
	/// the upgrade popup opens for _num and that card's animation stops.
	/// </summary>
	private void ButtonLevelUpFunction(int _num) {
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		
		if(CharacterList[_num] == (int)Constants.CHARACTER_STATE.NotHave) {
			ButtonFunction(_num);
			return;
		}
		popupManager.gameObject.SetActive(true);
		setPopUpDelegate(popupManager);
		popupManager.ShowPopupCharacterUpgrade(_num);
		characterBoneAniList[_num].Stop();
	}
	#endregion
	
	#endregion
	
	#region  Popup callback
	/// <summary>
	/// Computed as init + (lv-1)(lv+2)*increase/2, with integer division after the products. With
	/// init 100, increase 10 and lv 3: 2*5*10/2 = 50, giving 150. At lv 1 the price is init alone.
	/// </summary>
	private int CheckUpgradePrice(int index) {
		int lv = CharacterLevelList[index];
		int price = CharacterUpgradeInitPrice[index] + ((lv-1) * (2 + lv) * CharacterUpgradeIncreasePrice[index] / 2);
		
		return price;
	}
	
	/// <summary>
	/// Only the upgrade popup is hidden here, and the shown card's animation starts again; other popup types are left open.
	/// </summary>
	protected override void OnCancel (PopupDelegate pd) {
		if(pd.popupType == PopupDelegate.type.UpgradeCharacter) {
			pd.gameObject.SetActive(false);
			if(SelectedCharacterHistoryNum == buttonCharacterNum)
				characterBoneAni.StartAnimation();
		}
	}
	
	protected override void OnOk (PopupDelegate pd) {
	}
	
	/// <summary>
	/// A popup reporting too few coins reopens the matching warning through the same manager;
	/// OnNotEnoughJewel does the same for jewels.
	/// </summary>
	protected override void OnNotEnoughCoin() {
		popupManager.gameObject.SetActive(true);
		setPopUpDelegate(popupManager);
		popupManager.ShowPopupNotEnoughCoin();
	}
	
	protected override void OnNotEnoughJewel() {
		popupManager.gameObject.SetActive(true);
		setPopUpDelegate(popupManager);
		popupManager.ShowPopupNotEnoughJewel();
	}
	
	/// <summary>
	/// After a purchase, the bought character's index from PopupBuyCharacter starts its animation;
	/// an upgrade popup is hidden and the shown card's animation starts again. Both cases then run OnRefresh.
	/// </summary>
	protected override void OnComplete(PopupDelegate obj) {
		if(obj.PopupType == PopupDelegate.type.BuyCharacter) {
			playSelectedCharacterBoneAni(obj.GetComponent<PopupBuyCharacter>().ThisPrice.Index);
		} else if(obj.PopupType == PopupDelegate.type.UpgradeCharacter) {
			obj.gameObject.SetActive(false);
			if(SelectedCharacterHistoryNum == buttonCharacterNum)
				characterBoneAni.StartAnimation();
		}
		
		OnRefresh();
	}
	
	/// <summary>
	/// Reads from UserData without writing first, so values changed by a popup replace the local
	/// ones. The refresh delegate is called before the read.
	/// </summary>
	protected override void OnRefresh() {
		if(onRefreshDelegate != null) {
			onRefreshDelegate();
		}
		
		syncReciveData();
		setCard_bgList();
		CheckUpgradeButton();
		setButton();
		refreshCoinJewel();
		setInfoText();
	}
	
	/// <summary>
	/// Plays the animation for the new CharacterNum, which ButtonFunction did not change itself.
	/// </summary>
	protected override void DataStreamManagerEventMethod(string sendMode, int state)
    {
        playSelectedCharacterBoneAni(CharacterNum);
    }
	
	protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)
    {
        // Puts back the previous selection; refreshTotal saves it to UserData and redraws before
        // the network error popup appears.
        CharacterNum = historycharacterNum;
		refreshTotal();
        Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
	}
	#endregion
	
	#region item Function
	
	private float CheckItemBuff(int _characterNum) {
		return Managers.UserData.CheckItemBuff(_characterNum);
	}
	
	private int CheckHealth(int _characterNum) {
		return Managers.UserData.CheckHealth(_characterNum);
	}
	#endregion
	
	
	/// <summary>
	/// Coin and jewel go straight into their backing fields. Using the Coin or Jewel setter would
	/// call refreshData, which calls this method again, and the calls would never end. A null
	/// manager is skipped, so the previous local values stay.
	/// </summary>
	private void syncReciveData() {
		if(Managers.UserData != null) {
			
			CharacterList = Managers.UserData.CharacterList;
			CharacterLevelList = Managers.UserData.CharacterLevelList;
			CharacterNum = Managers.UserData.CurrentCharacter;
			CurrentHealth = Managers.UserData.CurrentHealth;
			CurrentItemBuff = Managers.UserData.CurrentItemBuff;
			coin = Managers.UserData.Coin.NextE(Constants.DefalutAppName);
			jewel = Managers.UserData.Jewel.NextE(Constants.DefalutAppName);
		}
		
		if(Managers.Balance != null) {
			CharacterUpgradeInitPrice = Managers.Balance.Pricedata.CharacterUpgradeInitPrice;
			CharacterUpgradeIncreasePrice = Managers.Balance.Pricedata.CharacterUpgradeIncreasePrice;
			CharacterSpecialAbilityPercentList = Managers.Balance.GameManagerInfo.CharacterSpecialAbilityPercentList;
		}
	}
	
	private void syncSendCharacterData() {
		if(Managers.UserData != null) {
			Managers.UserData.Coin = Coin;
			Managers.UserData.Jewel = Jewel;
			Managers.UserData.CharacterList = CharacterList;
			Managers.UserData.CharacterLevelList = CharacterLevelList;
			Managers.UserData.CurrentCharacter = CharacterNum;
			Managers.UserData.CurrentHealth = CurrentHealth;
			Managers.UserData.CurrentItemBuff = CurrentItemBuff;
		}
	}
	
	/// <summary>
	/// Sending must come before receiving; in the reverse order, local changes such as a new
	/// CharacterNum would be overwritten by UserData's old values before they were saved.
	/// </summary>
	private void refreshData() {
		syncSendCharacterData();
		syncReciveData();
	}
}
