/*
 * Drives the weapon card screen, where each slot's WeaponList state is 0 for not bought (lock
 * shown), 1 for owned, or 2 for selected (highlight shown). Coin, jewel, current weapon and the
 * lists are held as strings made by LoadingWindows.NextE and converted back on every property
 * read. syncReciveData pulls these from Managers.UserData and the balance tables, and
 * syncSendCharacterData pushes them back. Card clicks go through OnClickButtonN to ButtonFunction,
 * which selects an owned weapon or opens a buy or not-enough popup, then refreshTotal redraws
 * every card. Popup callbacks and save results from the PopupDelegate base trigger redraws. Once
 * slots 0 to 6 are bought and at max level, slot 7 is opened with a special popup.
 */
using UnityEngine;
using System.Collections.Generic;
using DataStreamManager;


public class WeaponChangeUiManager : PopupDelegate
{
    public GameObject WeaponChangeUi;

	private RankingManager rankingManager;
	
	public UILabel coinLabel;
	public UILabel jewelLabel;
	
	public GameObject[] ButtonList;
	public GameObject[] cardList;
	public UISprite[] card_bgList;			//카드 배경
	public UISprite[] selected_bgList;      //선택된 카드 배경
    public UISprite[] lockList;
	public UILabel[] weaponLevelLabelList;
	public UILabel[] weaponDamageLabelList;
	public UIButton[] upgradeButtonList;
	/// <summary>
	/// Defaults that apply only until syncReciveData copies the damage tables from
	/// Managers.Balance.
	/// </summary>
	int[] weaponInitDamageList = new int[7] { 30, 40, 40, 65, 45, 50, 50 };
	int[] weaponIncreaseDamageList = new int[7] { 10, 8, 5, 4, 5, 5, 5 };

	/// <summary>
	/// Weapon that was selected before the last change; DataStreamManagerErrorEventMethod restores
	/// it if the save fails.
	/// </summary>
	int historyWeaponNum = 0;

	public UISprite[] weaponSpriteList;
	
	public UILabel[] localization_weaponNameList;
	public UILabel[] localization_upgradeLabelList;
	public UILabel[] localization_weaponInfoList;
	private string localization_DamageString = string.Empty;

	public UISprite localization_TitleSprite;

	public UILabel[] localization_specialAbilityLabelList;
	
	/// <summary>
	/// Slot index of the last card click, which is 10 until the first click.
	/// </summary>
	int buttonNum = 10;
	
	/// <summary>
	/// Buttons spawned by setButton, which destroys them at the start of each redraw.
	/// </summary>
	List<GameObject> newButtonList = new List<GameObject>();
    public GameObject cardListCamera;
    public GameObject weaponUI;
	
	string[] weaponList;		
	/// <summary>
	/// This field initializer reads Managers.Balance when the component is created, so
	/// Managers.Balance must already exist by then.
	/// </summary>
	string maxLevel = LoadingWindows.NextE(Managers.Balance.MaxWeaponLevel, Constants.DefalutAppName);

	public int MaxLevel
	{
		get { return LoadingWindows.NextDint(maxLevel, Constants.DefalutAppName); }
		set
		{
			maxLevel = LoadingWindows.NextE(value, Constants.DefalutAppName);

		}
	}
	/// <summary>
	/// Kept in encoded form and read only through the Coin and Jewel properties.
	/// </summary>
	string coin = string.Empty;
	string jewel = string.Empty;

	string weaponNum = string.Empty;	

	string[] weaponLevelList;
	
	GameBalanceDataManager.Price[] weaponPrice;
	
	PopupManager popupManager;
	
	void Awake()
	{
		// If Ranking_UI is absent, the else branch still reads rankingManager.Popup, so at least
		// one of the two scene objects must be present.
		if (GameObject.Find("Ranking_UI") != null)
			rankingManager = GameObject.Find("Ranking_UI").GetComponent<RankingManager>();
		if (GameObject.Find("UI_common_pop_up") != null)
		{
			popupManager = GameObject.Find("UI_common_pop_up").GetComponent<PopupManager>();
			setPopUpDelegate(popupManager);
		}
		else
		{
			popupManager = rankingManager.Popup;
			setPopUpDelegate(popupManager);
		}
        // Data is loaded before the labels are localized, and the card UI stays hidden until
        // SetDisplay shows it.
        syncReciveData();
		Localization_text();
        weaponUI.SetActive(false);
        cardListCamera.SetActive(false);
	}
	
	/// <summary>
	/// The setter stores the value, updates the label, then calls refeshData, which writes
	/// everything to UserData and reads it back. A value of zero uses plain ToString because "#,#"
	/// formats zero as an empty string.
	/// </summary>
	public int Coin
	{
		get { return LoadingWindows.NextDint(coin, Constants.DefalutAppName); }
		set
		{
			coin = LoadingWindows.NextE(value, Constants.DefalutAppName);

			if (Coin == 0)
				coinLabel.text = Coin.ToString();
            else
                coinLabel.text = Coin.ToString("#,#");
			refeshData();
		}
	}
	public int Jewel
	{
		get { return LoadingWindows.NextDint(jewel, Constants.DefalutAppName); }
		set
		{
			jewel = LoadingWindows.NextE(value, Constants.DefalutAppName);
			if (Jewel == 0)
				jewelLabel.text = Jewel.ToString();
            else
                jewelLabel.text = Jewel.ToString("#,#");
			refeshData();
		}
	}
	public int WeaponNum
	{
		get { return LoadingWindows.NextDint(weaponNum, Constants.DefalutAppName); }
		set { weaponNum = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}
	/// <summary>
	/// Every read converts the whole array again, so each WeaponList[i] inside a loop repeats that
	/// conversion.
	/// </summary>
	public int[] WeaponList
	{
		get { return LoadingWindows.NextDintArray(weaponList, Constants.DefalutAppName); }
		set { weaponList = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}
	public int[] WeaponLevelList
	{
		get { return LoadingWindows.NextDintArray(weaponLevelList, Constants.DefalutAppName); }
		set { weaponLevelList = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}
	
	/// <summary>
	/// Coin and jewel are written to the backing fields directly, so the property setters' label
	/// update and write-back do not run during a pull.
	/// </summary>
	void syncReciveData()
	{
		if (Managers.UserData != null)
		{
			this.WeaponList = Managers.UserData.WeaponList;
			this.WeaponNum = Managers.UserData.CurrentWeapon;
			this.WeaponLevelList = Managers.UserData.WeaponLevelList;
			coin = LoadingWindows.NextE(Managers.UserData.Coin, Constants.DefalutAppName);
			jewel = LoadingWindows.NextE(Managers.UserData.Jewel, Constants.DefalutAppName);        
		}
		if (Managers.Balance != null)
		{
			weaponInitDamageList = Managers.Balance.WeaponDamage.WeaponInitDamageList;
			weaponIncreaseDamageList = Managers.Balance.WeaponDamage.WeaponIncreaseDamageList;
			weaponPrice = Managers.Balance.Pricedata.WeaponPriceList;
		}
	}
	
	/// <summary>
	/// Pushes the local values into UserData; nothing happens when UserData is null.
	/// </summary>
	void syncSendCharacterData()
	{
		if (Managers.UserData != null)
		{
			Managers.UserData.Coin = this.Coin;
			Managers.UserData.Jewel = this.Jewel;

			Managers.UserData.WeaponList = this.WeaponList;
			Managers.UserData.WeaponLevelList = this.WeaponLevelList;
			Managers.UserData.CurrentWeapon = this.WeaponNum;
		}
	}
	/// <summary>
	/// Writes first and then reads, so the local copies end up equal to what UserData holds after
	/// the assignment.
	/// </summary>
	void refeshData()
	{
		syncSendCharacterData();
		syncReciveData();
	}
	
	// Use this for initialization
	void Start()
	{
        refreshTotal();
	}

	/// <summary>
	/// Runs a full write-then-read round trip and then the redraw steps. SetDisplay repeats the
	/// same steps but only pulls, and it also shows the camera and weapon UI.
	/// </summary>
	void refreshTotal()
	{
		syncSendCharacterData();
		syncReciveData();

		//weaponList를 보고 버튼을 그리기
		setButton();

		//weaponList를 보고 라벨 같은 각 무기의 밝기 조절 표시
		setCard_bgList();

		//업그레이드 버튼 활성화나 비활성화 결정
		CheckUpgradeButton();

		//무기 레벨과 공격력 라벨 표시
		setWeaponLevelLabel();

		//코인과 쥬얼 새로고침
		refreshCoinJewel();
		setWeaponSprite();
	}
	/// <summary>
	/// Reads UserData directly and skips slot 7 in both checks. Slot 7 opens only when every other
	/// slot is non-zero, every other level equals MaxLevel, and slot 7 is still 0.
	/// </summary>
	void CheckAllPurchaseWeapon()
	{
		bool isAllPurchase = true;
        int[] wList = Managers.UserData.WeaponList;
        for (int i = 0; i < wList.Length; i++)
		{
            if (i == 7)
            {
                continue;
            }

			if (wList[i] == 0)
			{
				isAllPurchase = false;
			}
		}

		bool isAllMaxLeve = true;
        int[] wLevleList = Managers.UserData.WeaponLevelList;
        for (int i = 0; i < wLevleList.Length; i++)
		{
            if (i == 7)
            {
                continue;
            }
			if (wLevleList[i] != MaxLevel)
			{
				isAllMaxLeve = false;
			}
		}

        if (isAllMaxLeve && isAllPurchase && wList[7] == 0)
		{
			Managers.UserData.SetOpenWeapon(7);

            // The special slot's level is set straight to MaxLevel once it opens.
            int[] wList2 = Managers.UserData.WeaponLevelList;
            wList2[7] = MaxLevel;
			Managers.UserData.WeaponLevelList = wList2;

			SetDisplay();

			// The delegate is switched to Managers.Popup so that popup's results come back to this
			// object.
			setPopUpDelegate(Managers.Popup);
			Managers.Popup.ShowPopupWeaponSpecial();
		}
	}
	
	public void SetDisplay()
	{
        cardListCamera.SetActive(true);
        weaponUI.SetActive(true);
		syncReciveData();
		//무기 리스트를 보고 버튼을 그리기
		setButton();
		
		//무기 리스트를 보고 라벨같은 각 무기의 밝기 조절 표시
		setCard_bgList();
		
		//업그레이드 버튼 활성화나 비활성화 결정
		CheckUpgradeButton();
		
		//무기 레벨과 공격력 라벨 표시
		setWeaponLevelLabel();
		
		//코인과 쥬얼 새로고침
		refreshCoinJewel();
		setWeaponSprite();
	}

	/// <summary>
	/// Damage for each slot comes from UserData.CheckDamage. Slot 7's level label shows the balance
	/// max level instead of its stored level.
	/// </summary>
	private void setWeaponLevelLabel()
	{
		for (int i = 0; i < WeaponLevelList.Length; i++)
		{
			int tempInt = WeaponLevelList[i];
			float damage = Managers.UserData.CheckDamage(i);
			// A damage value of 0 formats as an empty string with "#,#".
			weaponDamageLabelList[i].text = localization_DamageString + damage.ToString("#,#");
			if (i == 7)
			{
				weaponLevelLabelList[i].text = Managers.Balance.MaxWeaponLevel.ToString();
			}
			else
			{
                weaponLevelLabelList[i].text = tempInt.ToString();
			}
		}
	}

	private void Localization_text()
	{
		for (int i = 0; i < localization_weaponNameList.Length; i++)
		{
			// The key suffix is the slot index, for example WeaponScene.WeaponName0 for the first
			// label.
			localization_weaponNameList[i].text = Managers.Language.GetTextValue("WeaponScene.WeaponName" + i);
		}
		localization_DamageString = Managers.Language.GetTextValue("WeaponScene.WeaponAttack");
		for (int i = 0; i < localization_weaponInfoList.Length; i++)
		{
			localization_weaponInfoList[i].text = Managers.Language.GetTextValue("WeaponScene.WeaponInfo" + i);
		}
		foreach (UILabel label in localization_upgradeLabelList)
		{
			label.text = Managers.Language.GetTextValue("WeaponScene.WeaponUpgrade");
		}
		localization_TitleSprite.spriteName = Managers.Language.GetTextValue("WeaponScene.TitleSprite");
		localization_TitleSprite.MakePixelPerfect();

		// Entry 0 of the split list is never used; label i takes entry i for i from 1 upward.
		string[] specialAbilityLabelList = Managers.Language.GetTextValue("WeaponScene.specialAbilityLabelList").Split('|');
		for (int i = 0; i < localization_specialAbilityLabelList.Length; i++)
		{
			if (i != 0)
			{
				localization_specialAbilityLabelList[i].text = specialAbilityLabelList[i];
			}
		}
	}
	/// <summary>
	/// Assigning each property to itself re-runs its setter to refresh the label, and each setter
	/// also triggers a refeshData round trip.
	/// </summary>
	private void refreshCoinJewel()
	{
		Coin = Coin;
		Jewel = Jewel;
	}
	/// <summary>
	/// State 0 gives the dim background with the lock, 1 the normal background, and 2 the normal
	/// background plus the selected highlight. Any other value leaves the card as it was.
	/// </summary>
	private void setCard_bgList()
	{
		for (int i = 0; i < WeaponList.Length; i++)
		{
			int tempInt = WeaponList[i];
			if (tempInt == 0)
			{
				card_bgList[i].spriteName = "card_bg2";
				card_bgList[i].MakePixelPerfect();
				selected_bgList[i].gameObject.SetActive(false);
				lockList[i].gameObject.SetActive(true);
			}
			else if (tempInt == 1)
			{
				card_bgList[i].spriteName = "card_bg";
				card_bgList[i].MakePixelPerfect();
				selected_bgList[i].gameObject.SetActive(false);
				lockList[i].gameObject.SetActive(false);
			}
			else if (tempInt == 2)
			{
				card_bgList[i].spriteName = "card_bg";
				card_bgList[i].MakePixelPerfect();
				selected_bgList[i].gameObject.SetActive(true);
				lockList[i].gameObject.SetActive(false);
			}
		}
	}
	
	void setButton()
	{
		// Clears the previous redraw's buttons before spawning new ones for the current states.
		foreach (GameObject go in newButtonList)
		{
			DestroyObject(go);
		}
		
		//무기 리스트에 따른 버튼 그리기
		for (int i = 0; i < WeaponList.Length; i++)
		{
			int tempInt = WeaponList[i];
			Vector3 buttonPosition = new Vector3(0f, -140f, -2f);
			GameObject temp = null;
			// A locked slot gets prefab 3 for a jewel price or prefab 2 for a coin price. Slot 7
			// gets no button while it is locked.
			if (tempInt == 0)
			{
                if (i == 7)
                {
                    continue;
                }

				int price = 0;
				if (!weaponPrice[i].IsCoin)
				{				
					temp = NGUITools.AddChild(cardList[i], ButtonList[3]);
					price = weaponPrice[i].Jewel;
				}
				else
				{
					price = weaponPrice[i].Coin;					
					temp = NGUITools.AddChild(cardList[i], ButtonList[2]);
				}
				temp.transform.localPosition = buttonPosition;
				SYButton temp_SYButton = temp.GetComponent<SYButton>();
				temp_SYButton.Index = i;
				temp_SYButton.updateLabel(weaponPrice[i]);
				UIButtonMessage btm = temp.GetComponent<UIButtonMessage>();                
				btm.target = gameObject;
				// UIButtonMessage sends OnClickButtonN to this object on click, which passes slot
				// N to ButtonFunction.
				btm.functionName = "OnClickButton" + i.ToString();
				btm.trigger = UIButtonMessage.Trigger.OnClick;
			}
			else if (tempInt == 1)
			{
				temp = NGUITools.AddChild(cardList[i], ButtonList[0]);
				temp.transform.localPosition = buttonPosition;
				SYButton temp_SYButton = temp.GetComponent<SYButton>();
				temp_SYButton.Index = i;
				UIButtonMessage btm = temp.GetComponent<UIButtonMessage>();
				btm.target = gameObject;
				btm.functionName = "OnClickButton" + i.ToString();
				btm.trigger = UIButtonMessage.Trigger.OnClick;
			}
			else if (tempInt == 2)
			{
				// The selected slot gets prefab 1 with no click message attached.
				temp = NGUITools.AddChild(cardList[i], ButtonList[1]);
				temp.transform.localPosition = buttonPosition;
				SYButton temp_SYButton = temp.GetComponent<SYButton>();
				temp_SYButton.Index = i;
			}
			if (temp != null)
				newButtonList.Add(temp);
		}
	}

	/// <summary>
	/// Slot 7's upgrade button is always hidden. Owned or selected slots are hidden at max level
	/// and enabled below it. Locked slots stay visible but disabled.
	/// </summary>
	private void CheckUpgradeButton()
	{
		for (int i = 0; i < WeaponList.Length; i++)
		{
            if (i == 7)
            {
				upgradeButtonList[i].gameObject.SetActive(false);
                continue;
            }


			int selected = WeaponList[i];
			if (selected == 1 || selected == 2)
			{
				if (WeaponLevelList[i] >= MaxLevel)
				{
					upgradeButtonList[i].gameObject.SetActive(false);
				}
				else
				{
					upgradeButtonList[i].isEnabled = true;
				}
			}
			else
			{
				upgradeButtonList[i].isEnabled = false;
			}
		}

	}

	void Update()
	{

	}
	private void OnClickJewelPurchase()
	{
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);

		if (onBuyJewelDelegate != null)
		{
			onBuyJewelDelegate(this);
		}
	}

	private void OnClickCoinPurchase()
	{
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		
		if (onBuyCoinDelegate != null)
		{
			onBuyCoinDelegate(this);
		}
	}

	void OnClickClose()
	{
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		
		this.rankingManager.OnClickCloseWeaponChangeUI();

		if (onRefreshDelegate != null)
		{
			onRefreshDelegate();
		}
        cardListCamera.SetActive(false);
		gameObject.SetActive(false);
	}
	void OnClickButton0()
	{
		buttonNum = 0;
		ButtonFunction(buttonNum);
	}
	void OnClickButton1()
	{
		buttonNum = 1;
		ButtonFunction(buttonNum);
	}
	void OnClickButton2()
	{
		buttonNum = 2;
		ButtonFunction(buttonNum);
	}
	void OnClickButton3()
	{
		buttonNum = 3;
		ButtonFunction(buttonNum);
	}
	void OnClickButton4()
	{
		buttonNum = 4;
		ButtonFunction(buttonNum);
	}
	void OnClickButton5()
	{
		buttonNum = 5;
		ButtonFunction(buttonNum);
	}
	void OnClickButton6()
	{
		buttonNum = 6;
		ButtonFunction(buttonNum);
	}
    void OnClickButton7()
    {
        buttonNum = 7;
        ButtonFunction(buttonNum);
    }

	/// <summary>
	/// A selected slot returns at once without a redraw. An owned slot records the previous weapon,
	/// selects the new one, syncs, and saves through ConnectData; the save result arrives in the
	/// data stream handlers. A locked slot compares the balance with its price and opens either the
	/// buy popup or a not-enough popup.
	/// </summary>
	void ButtonFunction(int _num)
	{
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);

		int tempInt = WeaponList[_num];
		if (tempInt == 2)
		{
			return;
		}
		else if (tempInt == 1)
		{
			historyWeaponNum = WeaponNum;
			WeaponNum = _num;//무기 UI 버튼 클릭시 WeaponNum에 값 넣어줌		
			syncSendCharacterData();
			syncReciveData();

			setConnectDelegate(Managers.ConnectData);
			Managers.ConnectData.setUserData(string.Format("selectWeapon_{0}", WeaponNum.ToString()));
			Managers.ConnectData.SendLog("selectWeapon", WeaponNum.ToString());
		}
		else if (tempInt == 0)
		{
            // The price is read from Managers.Balance.Balance.PriceTotal, not from the weaponPrice
            // copy used to draw the buttons.
            GameBalanceDataManager.Price tempWeaponPrice = Managers.Balance.Balance.PriceTotal.WeaponPriceList[_num];//해당 무기의 가격을 가져옴
			if (tempWeaponPrice.IsCoin == true)
			{
                // With a discount, DiscountPrice is compared instead. Example: with Coin 850, a
                // price of 1000 discounted to 800 opens the buy popup, while the same price
                // without a discount opens not-enough-coin.
                if (tempWeaponPrice.Discount == true)
                {
                    if (Coin >= tempWeaponPrice.DiscountPrice)
                    {
                        popupManager.gameObject.SetActive(true);
                        setPopUpDelegate(popupManager);
                        popupManager.ShowPopupBuyWeapon(tempWeaponPrice);
                    }
                    else
                    {
                        popupManager.gameObject.SetActive(true);
                        setPopUpDelegate(popupManager);
                        popupManager.ShowPopupNotEnoughCoin();
                    }
                }
                else if (Coin >= tempWeaponPrice.Coin)
                {
                    popupManager.gameObject.SetActive(true);
                    setPopUpDelegate(popupManager);
                    popupManager.ShowPopupBuyWeapon(tempWeaponPrice);
                }
                else
                {
                    popupManager.gameObject.SetActive(true);
                    setPopUpDelegate(popupManager);
                    popupManager.ShowPopupNotEnoughCoin();
                }

			}
			else
			{
                if (tempWeaponPrice.Discount == true)
                {
                    if (Jewel >= tempWeaponPrice.DiscountPrice)
                    {
                        popupManager.gameObject.SetActive(true);
                        setPopUpDelegate(popupManager);
                        popupManager.ShowPopupBuyWeapon(tempWeaponPrice);
                    }
                    else
                    {
                        popupManager.gameObject.SetActive(true);
                        setPopUpDelegate(popupManager);
                        popupManager.ShowPopupNotEnoughJewel();
                    }
                }
                else if (Jewel >= tempWeaponPrice.Jewel)
                {
                    popupManager.gameObject.SetActive(true);
                    setPopUpDelegate(popupManager);
                    popupManager.ShowPopupBuyWeapon(tempWeaponPrice);
                }
                else
                {
                    popupManager.gameObject.SetActive(true);
                    setPopUpDelegate(popupManager);
                    popupManager.ShowPopupNotEnoughJewel();
                }
			}
		}
        
		// Reached only from the owned and locked branches.
		refreshTotal();	        
	}
	void OnClickUpgradeButton0()
	{
		UpgradeFunction(0);
	}
	void OnClickUpgradeButton1()
	{
		UpgradeFunction(1);
	}
	void OnClickUpgradeButton2()
	{
		UpgradeFunction(2);
	}
	void OnClickUpgradeButton3()
	{
		UpgradeFunction(3);
	}
	void OnClickUpgradeButton4()
	{
		UpgradeFunction(4);
	}
	void OnClickUpgradeButton5()
	{
		UpgradeFunction(5);
	}
	void OnClickUpgradeButton6()
	{
		UpgradeFunction(6);
	}

	/// <summary>
	/// A locked slot falls through to the purchase flow, a slot at max level does nothing, and any
	/// other slot opens the upgrade popup.
	/// </summary>
	void UpgradeFunction(int _num)
	{
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);

		int tempInt = WeaponList[_num];
		if(tempInt == 0)
		{
			ButtonFunction(_num);
		}
		else
		{
			if (WeaponLevelList[_num] >= MaxLevel)//무기 최대레벨 적용자리
			{
				return;
			}
			popupManager.gameObject.SetActive(true);
			setPopUpDelegate(popupManager);
			popupManager.ShowPopupWeaponUpgrade(_num);
		}
	}
	
	private void setWeaponSprite()
	{
		for (int i = 0; i < WeaponList.Length; i++)
		{
			int state = WeaponList[i];
			if (state == 2 || state == 1)
			{
				// The sprite encodes slot and level, for example slot 2 at level 4 gives
				// "weapon_weapon_3_4". A locked slot always shows its level-1 look.
				weaponSpriteList[i].spriteName = "weapon_weapon_" + (i + 1).ToString() + "_" + WeaponLevelList[i];
			}
			else
			{
				weaponSpriteList[i].spriteName = "weapon_weapon_" + (i + 1).ToString() + "_1";
			}
			weaponSpriteList[i].MakePixelPerfect();
		}
	}
	
	protected override void OnCancel(PopupDelegate pd)
	{
	}
	protected override void OnOk(PopupDelegate pd)
	{
	}
	protected override void OnNotEnoughCoin()
	{
		popupManager.gameObject.SetActive(true);
		setPopUpDelegate(popupManager);
		popupManager.ShowPopupNotEnoughCoin();
	}
	protected override void OnNotEnoughJewel()
	{
		popupManager.gameObject.SetActive(true);
		setPopUpDelegate(popupManager);
		popupManager.ShowPopupNotEnoughJewel();
	}
	/// <summary>
	/// Completion of the MaxWeaponUI popup hides it and checks the slot 7 unlock before the normal
	/// refresh.
	/// </summary>
	protected override void OnComplete(PopupDelegate obj)
	{
		if (obj.PopupType == PopupDelegate.type.MaxWeaponUI)
		{

			obj.gameObject.SetActive(false);
			CheckAllPurchaseWeapon();


		}
		OnRefresh();
	}
	/// <summary>
	/// Repeats the redraw steps of refreshTotal but only pulls from UserData, without pushing
	/// first.
	/// </summary>
	protected override void OnRefresh()
	{
		if (onRefreshDelegate != null)
		{
			onRefreshDelegate();
		}
		syncReciveData();
		setButton();
		setCard_bgList();
		CheckUpgradeButton();
		setWeaponLevelLabel();
		refreshCoinJewel();
		setWeaponSprite();
	}

    /// <summary>
    /// A successful SaveUserData plays the select sound and redraws everything.
    /// </summary>
    protected override void DataStreamManagerEventMethod(string sendMode, int state)
    {
        if (sendMode == "SaveUserData")
        {
			if(Managers.Audio != null)
				Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_SELECTWEAPON, false);

            refreshTotal();
        }
    }

    /// <summary>
    /// A failed save restores the weapon held in historyWeaponNum, writes it back, and shows the
    /// network error popup.
    /// </summary>
    protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)
    {
        if (sendMode == "SaveUserData")
        {
            WeaponNum = historyWeaponNum;
            syncSendCharacterData();
			syncReciveData();

            Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
        }
    }


}
