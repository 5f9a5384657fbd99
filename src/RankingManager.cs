/*
 * Runs the screen shown before a game starts. It keeps the player's coin, jewel and upgrade stone
 * counts, draws the selected character, weapon and summoner, and opens sub-panels and popups.
 * Awake starts LoadRankingSubUI, which adds the Shop, Character_ui, weapon_ui and Summon scenes,
 * finds their managers by object name, registers them with setPopUpDelegate and hides them. Those
 * panels report back through the PopupDelegate overrides (OnComplete, OnBuyCoin, OnRefresh and
 * others), which re-read Managers.UserData and redraw. Starting a game sets the current shop items
 * and saves user data, and the network handlers at the end act on the reply or roll the change
 * back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Subclass of PopupDelegate. The protected overrides below handle events from panels and popups,
/// and most of them branch on the sender's popupType.
/// </summary>
public class RankingManager : PopupDelegate
{
    /*
     * 인게임 진입전 선택 페이지
     */

    //Ani Character prefabs
    public SelectedCharacter[] charAniList;

    //User Data DisPlay
    public UILabel gaugeLevelLabel;
    public UILabel gaugePecentLabel;
    /// <summary>
    /// Gauge sets this sprite's fillAmount to the gauge fraction, so 0 is empty and 1 is full.
    /// </summary>
    public UISprite gaugeSprite;
    public UILabel characterLevelLabel;
    public UILabel characterNameLabel;
    public UILabel characterInfoLabel;
    public UILabel characterHealthLabel;
    public UILabel characterItembuffLabel;
    private int characterLevel = 1;
    /// <summary>
    /// userLevel is overwritten from Managers.UserData by syncReciveData and raised by
    /// AddUserLevelGauge.
    /// </summary>
    private int userLevel = 1;
    /// <summary>
    /// Holds the entry of charAniList at index characterNum and is set by refreshStatus. The button
    /// handlers call Stop on it or hide it, so refreshStatus must have run before any of them.
    /// </summary>
    private SelectedCharacter selectedCharacter;
    public UISprite weaponSprite;
    public UISprite sommonerSprite;

    //Jewel Data Display
    public UILabel coinLabel;
    public UILabel jewelLabel;
    public UILabel upgradeStoneLabel;

    //Animation object
    public UIPlayTween jewelButtonTween;
    public UIPlayTween coinButtonTween;
    public UIPlayTween openItemShopTween;
    public UIPlayTween closeItemShopTween;
    public UIPanel RankingPanel;
    public UIPanel ItemShopPanel;
    public UISprite mainBgImg;

    // New ItemShopAnimation
    private TweenScale openStartRankingScale;
    /// <summary>
    /// These four tweens are found lazily by tweenGroup and cached here. Group 0 in each panel
    /// opens the item shop and group 1 closes it.
    /// </summary>
    private TweenScale openNextItemShopScale;
    private TweenScale closeStartItemShopScale;
    private TweenScale closeNextRankingScale;

    //popup Data
    private PopupManager popupManager;
    /// <summary>
    /// Setting Popup also turns the manager's GameObject on.
    /// </summary>
    public PopupManager Popup
    {
        get { return popupManager; }
        set
        {
            popupManager = value;
            popupManager.gameObject.SetActive(true);
        }
    }

    //Display Character
    private GameObject characterCardUI;
    private CharacterChangeUiManager characterChangeUI;
    /// <summary>
    /// These are defaults only. syncReciveData replaces characterList, characterLevelList,
    /// weaponList and weaponLevelList with the arrays returned by Managers.UserData.
    /// </summary>
    private int[] characterList = { 2, 1, 1, 1, 1 };
    private int[] characterLevelList = { 1, 1, 1, 1, 1 };
    private string[] characterNameList;
    /// <summary>
    /// characterNum and weaponNum are used as indexes into charAniList, characterNameList and the
    /// per-character and per-weapon arrays, so they must stay below every one of those lengths.
    /// </summary>
    private int characterNum = 0;

    //Display Weapon
    private WeaponChangeUiManager weaponChangeUI;
    private int[] weaponList = { 2, 1, 1, 1, 1, 1, 1, 1 };
    private int[] weaponLevelList = { 1, 1, 1, 1, 1, 1, 1 };
    private int weaponNum = 0;

    //Sommon
    private SummonManager summonUI;
    private float userExp = 0;
    /// <summary>
    /// Level gauge as a fraction from 0 to 1, shown through Gauge.
    /// </summary>
    private float gaugePercent = 0;
    public OptionManager optionUI;

    //NextCharacter
    public RankingItemShopManager rankingItemShopManager;

    //Char Info
    private int grade = 0;
    private int health = 1;
    private int currentHealth = 0;

    private int itembuff = 1;
    private float currentItemBuff = 0;

    //서머너
    private GameBalanceDataManager.Summoner summoner;

    public RankingListManager rankingListManager;
    /// <summary>
    /// The currency counts are held only as the strings returned by LoadingWindows.NextE with
    /// Constants.DefalutAppName. The Coin, Jewel and UpgradeStone properties turn them back into
    /// ints with NextDint.
    /// </summary>
    private string coin = string.Empty;
    private string jewel = string.Empty;
    private string upgradeStone = string.Empty;

    public ReceiveManager receiveManager;
    public InviteManager inviteManager;
    public PickUI pickUI;
    public GameObject receiveBadge;
    public UILabel receiveBadgeLabel;
    public GameObject pickBadge;
    public UILabel pickBadgeLabel;

    //Localization
    public UILabel localization_weeklyRankingTitle;
    public UILabel localization_rankingRefreshTimeLabel;
    public UILabel localization_chargeTimeLabel;
    public UILabel localization_summonerChangeTitle;
    public UILabel localization_weaponChangeTitle;
    public UILabel localization_characterChangeTitle;
    public UILabel localization_gameStart;
    public UILabel localization_gameStartHard;
    private string localization_chargeTime = string.Empty;
    private string localization_chargeRemain = string.Empty;
    private string localization_rankingRefreshTime = string.Empty;
    private string localization_rankingRefreshTimeDay = string.Empty;
    /// <summary>
    /// Prefix placed before the item buff percentage in refreshStatus.
    /// </summary>
    private string localization_buffString = string.Empty;

    public int CurrentHealth
    {
        get { return currentHealth; }
        set { currentHealth = value; }
    }

    public float CurrentItemBuff
    {
        get { return currentItemBuff; }
        set { currentItemBuff = value; }
    }

    /// <summary>
    /// The getter converts the stored string with NextDint. The setter stores the NextE result,
    /// redraws coinLabel and then calls refeshData, which pushes the value to Managers.UserData and
    /// reloads all fields.
    /// </summary>
    public int Coin
    {
        get { return LoadingWindows.NextDint(coin, Constants.DefalutAppName); }
        set
        {
            coin = LoadingWindows.NextE(value, Constants.DefalutAppName);
            // The "#,#" format turns zero into an empty string, so zero takes the plain ToString
            // branch and shows "0". Other values are grouped, so 1234567 shows as "1,234,567".
            if (Coin == 0)
            {
                coinLabel.text = Coin.ToString();
            }
            else
            {
                coinLabel.text = Coin.ToString("#,#");
            }
            // refeshData also reloads characterNum, weaponNum and the owned lists from
            // Managers.UserData, so every currency assignment overwrites those local selections
            // too.
            refeshData();
        }
    }

    /// <summary>
    /// Follows the same store, redraw and sync pattern as Coin, for jewels.
    /// </summary>
    public int Jewel
    {
        get { return LoadingWindows.NextDint(jewel, Constants.DefalutAppName); }
        set
        {
            jewel = LoadingWindows.NextE(value, Constants.DefalutAppName);
            if (Jewel == 0)
            {
                jewelLabel.text = Jewel.ToString();
            }
            else
            {
                jewelLabel.text = Jewel.ToString("#,#");
            }
            refeshData();
        }
    }

    /// <summary>
    /// Follows the same store, redraw and sync pattern as Coin, for upgrade stones.
    /// </summary>
    public int UpgradeStone
    {
        get { return LoadingWindows.NextDint(upgradeStone, Constants.DefalutAppName); }
        set
        {
            upgradeStone = LoadingWindows.NextE(value, Constants.DefalutAppName);
            if (UpgradeStone == 0)
            {
                upgradeStoneLabel.text = UpgradeStone.ToString();
            }
            else
            {
                upgradeStoneLabel.text = UpgradeStone.ToString("#,#");
            }
            refeshData();
        }
    }

    // Shop Manager
    public ShopMainManager shopMainManager;

    /// <summary>
    /// Drops the references to labels, tweens, panels and sub-managers, then runs the base version.
    /// It is called when the option UI is cancelled and after the box popup opens. Handlers that
    /// draw through these fields, such as OnRefresh, must not run after it.
    /// </summary>
    protected override void ClearMemory()
    {
        gaugeLevelLabel = null;
        gaugePecentLabel = null;
        gaugeSprite = null;
        characterLevelLabel = null;
        characterNameLabel = null;
        characterInfoLabel = null;
        characterHealthLabel = null;
        characterItembuffLabel = null;
        selectedCharacter = null;
        weaponSprite = null;
        sommonerSprite = null;
        coinLabel = null;
        jewelLabel = null;
        upgradeStoneLabel = null;
        jewelButtonTween = null;
        coinButtonTween = null;
        openItemShopTween = null;
        closeItemShopTween = null;
        RankingPanel = null;
        ItemShopPanel = null;
        mainBgImg = null;
        openStartRankingScale = null;
        openNextItemShopScale = null;
        closeStartItemShopScale = null;
        closeNextRankingScale = null;
        if (popupManager != null)
        {
            popupManager = null;
        }
        if (characterCardUI != null)
        {
            characterCardUI = null;
        }
        if (characterChangeUI != null)
        {
            characterChangeUI = null;
        }
        if (weaponChangeUI != null)
        {
            weaponChangeUI = null;
        }
        if (summonUI != null)
        {
            summonUI = null;
        }
        if (rankingItemShopManager != null)
        {
            rankingItemShopManager = null;
        }
        if (rankingListManager != null)
        {
            rankingListManager = null;
        }
        if (optionUI != null)
        {
            optionUI = null;
        }
        receiveManager = null;
        inviteManager = null;
        pickUI = null;
        receiveBadge = null;
        receiveBadgeLabel = null;
        pickBadge = null;
        pickBadgeLabel = null;

        base.ClearMemory();
    }

    /*
     * Send Data
     */

    // Recive User Data
    private void syncReciveData()
    {
        // Reloads level, experience, currencies, owned lists, the current character and weapon,
        // and the summoner from Managers.UserData. If UserData is null, every field keeps its
        // previous value. The currencies go straight into the backing strings, so no label is
        // redrawn here. refreshJewelCoin does that.
        if (Managers.UserData != null)
        {
            userLevel = Managers.UserData.UserInfor.Level;
            userExp = Managers.UserData.UserInfor.CurrentLevelExp;
            coin = LoadingWindows.NextE(Managers.UserData.Coin, Constants.DefalutAppName);
            jewel = LoadingWindows.NextE(Managers.UserData.Jewel, Constants.DefalutAppName);
            upgradeStone = LoadingWindows.NextE(Managers.UserData.UpgradeStone, Constants.DefalutAppName);
            characterList = Managers.UserData.CharacterList;
            characterLevelList = Managers.UserData.CharacterLevelList;
            weaponList = Managers.UserData.WeaponList;
            characterNum = Managers.UserData.CurrentCharacter;
            weaponNum = Managers.UserData.CurrentWeapon;
            weaponLevelList = Managers.UserData.WeaponLevelList;
            summoner = Managers.UserData.UserInfor.Summoner;
        }
    }

    // Send User Data
    private void syncSendCharacterData()
    {
        // Pushes only the three currencies back to Managers.UserData. Selections and owned lists
        // are not written from here.
        if (Managers.UserData != null)
        {
            Managers.UserData.Coin = Coin;
            Managers.UserData.Jewel = Jewel;
            Managers.UserData.UpgradeStone = UpgradeStone;
        }
    }

    /// <summary>
    /// Sending must come first. syncReciveData overwrites coin, jewel and upgradeStone from
    /// UserData, so reading first would throw away a value just set through a property.
    /// </summary>
    private void refeshData()
    {
        syncSendCharacterData();
        syncReciveData();
    }

    /// <summary>
    /// Each self-assignment runs the property setter, which redraws its label and round-trips the
    /// value through Managers.UserData. This makes three refeshData calls in a row.
    /// </summary>
    private void refreshJewelCoin()
    {
        Coin = Coin;
        Jewel = Jewel;
        UpgradeStone = UpgradeStone;
    }

    // Draw Character, Weapon, status
    private void refreshStatus()
    {
        // Only the character at characterNum stays active. For example, with characterNum 2,
        // charAniList[2] is switched on and every other entry is switched off.
        for (int i = 0; i < charAniList.Length; i++)
        {
            if (i == characterNum)
            {
                charAniList[i].gameObject.SetActive(true);
            }
            else
            {
                charAniList[i].gameObject.SetActive(false);
            }
        }

        selectedCharacter = charAniList[characterNum];
        selectedCharacter.CharacterNum = characterNum;
        characterNameLabel.text = characterNameList[characterNum];
        characterLevelLabel.text = characterLevelList[characterNum].ToString();
        // Buff and health come from Managers.UserData for the current character, not from the
        // local fields. A buff of 15 shows as the localized prefix followed by "15%".
        characterItembuffLabel.text = localization_buffString + Managers.UserData.CheckItemBuff(characterNum).ToString() + "%";
        characterHealthLabel.text = Managers.UserData.CheckHealth(characterNum).ToString();
        // The sprite name is built from the one-based weapon number and that weapon's level, so
        // weaponNum 0 at level 3 gives "ranking_weapon_1_3". MakePixelPerfect then resizes the
        // sprite to match.
        weaponSprite.spriteName = "ranking_weapon_" + (weaponNum + 1) + "_" + weaponLevelList[weaponNum];
        weaponSprite.MakePixelPerfect();
        // The summoner sprite name combines summoner.Type and summoner.Grade from the last sync.
        sommonerSprite.spriteName = "ranking_summoner_" + summoner.Type + "_" + summoner.Grade;
        sommonerSprite.MakePixelPerfect();
    }


    /// <summary>
    /// Setting the gauge fills the sprite with the fraction and writes the fraction times 100 as a
    /// percent, so 0.375 gives "37.5%".
    /// </summary>
    public float Gauge
    {
        get
        {
            return gaugePercent;
        }
        set
        {
            gaugePercent = value;
            gaugeSprite.fillAmount = gaugePercent;
            gaugePecentLabel.text = gaugePercent * 100 + "%";
        }
    }

    /// <summary>
    /// Adds experience as a fraction of a level. For example, 0.8 plus 0.5 is 1.3, so userLevel
    /// rises by one and the gauge keeps 0.3. At most one level is added per call. The result goes
    /// to the field, not through Gauge, so the sprite and label keep their old look until Gauge is
    /// set.
    /// </summary>
    public void AddUserLevelGauge(float ex)
    {
        float tempf = gaugePercent + ex;

        if (tempf >= 1.0f)
        {
            userLevel += 1;
            tempf -= 1;
        }

        gaugePercent = tempf;
    }

    // Localization
    private void Localization_text()
    {
        // Character names arrive as one string separated by '|'. refreshStatus indexes the split
        // array by characterNum, so it needs at least as many entries as there are characters.
        characterNameList = Managers.Language.GetTextValue("CharacterUI.characterNameList").Split('|');

        localization_chargeTime = Managers.Language.GetTextValue("Ranking.chargeTime");
        localization_chargeRemain = Managers.Language.GetTextValue("Ranking.chargeRemain");
        localization_rankingRefreshTime = Managers.Language.GetTextValue("Ranking.rankingRefreshTime");
        localization_rankingRefreshTimeDay = Managers.Language.GetTextValue("Ranking.rankingRefreshTimeDay");

        localization_gameStart.text = Managers.Language.GetTextValue("Ranking.gameStart");
        localization_gameStartHard.text = Managers.Language.GetTextValue("Ranking.gameStartHard");

        localization_summonerChangeTitle.text = Managers.Language.GetTextValue("Ranking.summonerChangeTitle");
        localization_weaponChangeTitle.text = Managers.Language.GetTextValue("Ranking.weaponChangeTitle");
        localization_characterChangeTitle.text = Managers.Language.GetTextValue("Ranking.characterChangeTitle");

        localization_buffString = Managers.Language.GetTextValue("CharacterUI.buffString");
    }

    /// <summary>
    /// StartCoroutine runs LoadRankingSubUI at once up to its first yield. CheckGameRetryPage and
    /// the loading indicator therefore happen before the user data and localized text below are
    /// loaded.
    /// </summary>
    private void Awake()
    {
        StartCoroutine(LoadRankingSubUI());

        syncReciveData();

        Localization_text();
    }

    /// <summary>
    /// GameMode 0 means normal and 1 means hard, as OnClickGameStart reads it. Start resets it to
    /// normal and sets Time.timeScale back to 1, then syncs and draws the whole screen.
    /// </summary>
    void Start()
    {
        PlayerPrefs.SetInt("GameMode", 0);
        Time.timeScale = 1;
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayBGMSound(AudioManager.BGM_SOUND.BGM_UI);
        }
        syncReciveData();
        refreshStatus();
        refreshJewelCoin();
        RefreshBottomMenu();
    }

    /// <summary>
    /// Each scene is added and awaited before the next one starts. The sub-managers are looked up
    /// only after all four have loaded, because GameObject.Find only sees objects that are already
    /// in the loaded scenes.
    /// </summary>
    public IEnumerator LoadRankingSubUI()
    {
        CheckGameRetryPage();

        Managers.Popup.ShowLoading(true);

        AsyncOperation async = Application.LoadLevelAdditiveAsync("Shop");
        yield return async;
        async = Application.LoadLevelAdditiveAsync("Character_ui");
        yield return async;
        async = Application.LoadLevelAdditiveAsync("weapon_ui");
        yield return async;
        async = Application.LoadLevelAdditiveAsync("Summon");
        yield return async;

        // Once the tutorial reward has been granted, both tutorial flags are forced to 1, so the
        // tutorial scene below is not loaded again.
        if (Managers.UserData.UserInfor.TutorialRewarded_flag)
        {
            PlayerPrefs.SetInt("RankingUITutorial", 1);
            PlayerPrefs.SetInt("GameUITutorial", 1);
        }

        // The ranking tutorial scene loads only while RankingUITutorial is still 0.
        if (PlayerPrefs.GetInt("RankingUITutorial", 0) == 0)
        {
            async = Application.LoadLevelAdditiveAsync("Ranking_UI_Tutorial");
            yield return async;
        }

        // Each manager below is looked up by object name. If found, it is registered with
        // setPopUpDelegate and deactivated. If not found, its field stays null.
        if (GameObject.Find("UI_common_pop_up") != null)
        {
            popupManager = GameObject.Find("UI_common_pop_up").GetComponent<PopupManager>();
        }

        if (GameObject.Find("Shop_UI") != null)
        {
            shopMainManager = GameObject.Find("Shop_UI").GetComponent<ShopMainManager>();
            setPopUpDelegate(shopMainManager);
            // The shop shares the common popup manager found just above.
            shopMainManager.Popup = popupManager;
            shopMainManager.gameObject.SetActive(false);
        }

        if (GameObject.Find("CharacterCardUI") != null)
        {
            characterCardUI = GameObject.Find("CharacterCardUI");
            characterCardUI.SetActive(false);
        }

        if (GameObject.Find("CharacterChangeUI") != null)
        {
            characterChangeUI = GameObject.Find("CharacterChangeUI").GetComponent<CharacterChangeUiManager>();
            setPopUpDelegate(characterChangeUI);
            characterChangeUI.gameObject.SetActive(false);
        }

        if (GameObject.Find("WeaponChangeUI") != null)
        {
            weaponChangeUI = GameObject.Find("WeaponChangeUI").GetComponent<WeaponChangeUiManager>();
            setPopUpDelegate(weaponChangeUI);
            weaponChangeUI.gameObject.SetActive(false);
        }

        if (GameObject.Find("SummonUI") != null)
        {
            summonUI = GameObject.Find("SummonUI").GetComponent<SummonManager>();
            setPopUpDelegate(summonUI);
            summonUI.gameObject.SetActive(false);
        }

        // These managers come from the inspector and are registered and hidden directly, so they
        // must be assigned in the scene.
        setPopUpDelegate(inviteManager);
        inviteManager.gameObject.SetActive(false);

        setPopUpDelegate(optionUI);
        optionUI.gameObject.SetActive(false);

        setPopUpDelegate(receiveManager);
        receiveManager.gameObject.SetActive(false);
        // The ranking list gets the shop reference before it loads the server time data.
        rankingListManager.shopMainManager = shopMainManager;
        setPopUpDelegate(rankingListManager);
        rankingListManager.LoadServerTimeData();

        // One frame passes before and one after the loading indicator is hidden, and only then do
        // the reward notices run.
        yield return null;
        Managers.Popup.ShowLoading(false);
        yield return null;

        // A daily reward notice takes precedence, and the special reward notice shows only when no
        // daily one is pending. The flag is cleared on a copy of UserInfor that is written back,
        // so each notice is shown once.
        if (Managers.UserData.UserInfor.DailyReward_flag)
        {
            UserDataManager.UserInfo tempUserInfo = Managers.UserData.UserInfor;
            tempUserInfo.DailyReward_flag = false;
            Managers.UserData.UserInfor = tempUserInfo;

            setPopUpDelegate(popupManager);
            popupManager.ShowPopupNotice_Daily(Managers.UserData.UserInfor.DailyRewardMessage);
        }
        else if (Managers.UserData.UserInfor.SpecialReward_flag)
        {
            UserDataManager.UserInfo tempUserInfo = Managers.UserData.UserInfor;
            tempUserInfo.SpecialReward_flag = false;
            Managers.UserData.UserInfor = tempUserInfo;

            setPopUpDelegate(popupManager);
            // Shows only the first queued special reward message.
            popupManager.ShowPopupNotice_Special(Managers.UserData.UserInfor.SpecialRewardMessageList[0]);
        }

        // The tutorial reward is granted when both tutorials are done and it has not been granted
        // yet. It adds 1000 coins and sets the flag locally, then setUserDataTutorial saves them.
        // The SaveUserDataTutorial handlers below either announce the reward or undo it.
        if (!Managers.UserData.UserInfor.TutorialRewarded_flag)
        {
            if (PlayerPrefs.GetInt("GameUITutorial", 0) == 1 && PlayerPrefs.GetInt("RankingUITutorial", 0) == 1)
            {
                UserDataManager.UserInfo tempUserInfo = Managers.UserData.UserInfor;
                tempUserInfo.Coin += 1000;
                tempUserInfo.TutorialRewarded_flag = true;
                Managers.UserData.UserInfor = tempUserInfo;

                setConnectDelegate(Managers.ConnectData);
                Managers.ConnectData.setUserDataTutorial();
            }
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// When arriving from a retry, the isGameRetry flag is consumed by resetting it to 0, so this
    /// runs once, and the item shop opens directly without the button flow.
    /// </summary>
    private void CheckGameRetryPage()
    {
        if (PlayerPrefs.GetInt("isGameRetry", 0) == 1)
        {
            PlayerPrefs.SetInt("isGameRetry", 0);

            if (openStartRankingScale == null)
            {
                // If several TweenScale components share group 0, the last one found is kept.
                TweenScale[] temp = RankingPanel.GetComponentsInChildren<TweenScale>();
                for (int i = 0; i < temp.Length; i++)
                {
                    if (temp[i].tweenGroup == 0)
                        openStartRankingScale = temp[i];
                }
            }
            if (openNextItemShopScale == null)
            {
                TweenScale[] temp = ItemShopPanel.GetComponentsInChildren<TweenScale>();
                for (int i = 0; i < temp.Length; i++)
                {
                    if (temp[i].tweenGroup == 0)
                        openNextItemShopScale = temp[i];
                }
            }
            // The event receiver is cleared while the tween is enabled and then set back to this
            // object.
            openStartRankingScale.eventReceiver = null;
            openStartRankingScale.enabled = true;
            openStartRankingScale.eventReceiver = gameObject;
            rankingItemShopManager.gameObject.SetActive(true);
			setPopUpDelegate(rankingItemShopManager);
            rankingItemShopManager.SetDisplay();
        }
    }

    /// <summary>
    /// Each badge is shown only for a count above zero, and such counts never format as empty under
    /// "#,#".
    /// </summary>
    public void RefreshBottomMenu()
    {
        if (Managers.UserData.Ticket > 0)
        {
            pickBadge.SetActive(true);
            pickBadgeLabel.text = Managers.UserData.Ticket.ToString("#,#");
        }
        else
        {
            pickBadge.SetActive(false);
        }

        if (KakaoMyInfo.Instance.myInfo.messageCount > 0)
        {
            receiveBadge.SetActive(true);
            receiveBadgeLabel.text = KakaoMyInfo.Instance.myInfo.messageCount.ToString("#,#");
        }
        else
        {
            receiveBadge.SetActive(false);
        }
    }

    /*
     * 버튼 이벤트
     */
    void OnClickWeaponChange()
    {
        // Calls Stop on the selected character before activating the weapon panel, then lets the
        // panel draw itself through SetDisplay.
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        selectedCharacter.Stop();
        weaponChangeUI.gameObject.SetActive(true);
        weaponChangeUI.SetDisplay();
    }

    /// <summary>
    /// Same pattern as the weapon change, but the summon panel is drawn through InitSetDisplay.
    /// </summary>
    void OnClickSummonerChange()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        selectedCharacter.Stop();
        summonUI.gameObject.SetActive(true);
        summonUI.InitSetDisplay();
    }

    /// <summary>
    /// The character panel also needs characterCardUI activated alongside it. OnBuyCoin and
    /// OnBuyJewel turn both off again.
    /// </summary>
    void OnClickCharacterChange()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        selectedCharacter.Stop();
        characterChangeUI.gameObject.SetActive(true);
        characterCardUI.SetActive(true);
        characterChangeUI.SetDisplay();
    }

    void OnClickOption()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        // The option screen hides the character object entirely. OnComplete turns it back on for
        // the option popup types.
        selectedCharacter.gameObject.SetActive(false);
        optionUI.gameObject.SetActive(true);
        optionUI.SetUI();
        optionUI.SetKakaoDelegate();
    }

    void OnClickInvite()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        inviteManager.gameObject.SetActive(true);
        inviteManager.SetKakaoDelegate();
    }

    void OnClickReceive()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        receiveManager.gameObject.SetActive(true);
        receiveManager.SetKakaoDelegate();
    }

    void OnClickPick()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        // pickUI is registered and drawn with SetDisplay, without its GameObject being activated
        // here.
        setPopUpDelegate(pickUI);
        pickUI.SetDisplay();
    }

    /// <summary>
    /// The three close handlers share OnRefresh, which reloads data and redraws any sub-panel that
    /// is still active.
    /// </summary>
    public void OnClickCloseCharacterChangeUI()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        OnRefresh();
    }

    public void OnClickCloseWeaponChangeUI()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        OnRefresh();
    }

    public void OnClickCloseSummonerChangeUI()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        OnRefresh();
    }

    /// <summary>
    /// Hard mode needs CurrentCharacterNum above 1. Otherwise the hardModeDisableInfo popup shows,
    /// and GameMode and the background stay unchanged.
    /// </summary>
    public void OnClickGameHardReady()
    {
        if (Managers.UserData.UserInfor.CurrentCharacterNum > 1)
        {
            PlayerPrefs.SetInt("GameMode", 1);
            mainBgImg.spriteName = "bg_hard";

            if (Managers.Audio != null)
            {
                Managers.Audio.PlayFXCharacterSound(AudioManager.FX_CHARACTER_SOUND.FX_HARDMODE);
            }

            refreshStatus();
            syncSendCharacterData();
            rankingItemShopManager.gameObject.SetActive(true);
            setPopUpDelegate(rankingItemShopManager);
            rankingItemShopManager.SetDisplay();
            // Starts the transition from the ranking panel to the item shop. See OpenItempShop1.
            OpenItempShop1();
        }
        else
        {
            setPopUpDelegate(Managers.Popup);
            Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.hardModeDisableInfo);
        }
    }

    /// <summary>
    /// Normal mode sets GameMode to 0 and the normal background, redraws, pushes currencies,
    /// prepares the item shop popup and starts the transition.
    /// </summary>
    public void OnClickGameReady()
    {
        PlayerPrefs.SetInt("GameMode", 0);
        mainBgImg.spriteName = "bg_normal";

        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        refreshStatus();
        syncSendCharacterData();
        rankingItemShopManager.gameObject.SetActive(true);
        setPopUpDelegate(rankingItemShopManager);
        rankingItemShopManager.SetDisplay();
        OpenItempShop1();
    }

    /// <summary>
    /// Reached from OnComplete when the ranking item shop popup finishes.
    /// </summary>
    void OnClickGameReady2()
    {
        OnClickGameStart();
    }

    /// <summary>
    /// Hard mode is checked again here, because GameMode can still be 1 from an earlier hard start.
    /// SetCurrentShopItem runs before setUserData. On a failed SaveUserData reply, the error
    /// handler calls RecoveryCurrentShopItem.
    /// </summary>
    public void OnClickGameStart()
    {
        if (PlayerPrefs.GetInt("GameMode", 0) == 1)
        {
            if (Managers.UserData.UserInfor.CurrentCharacterNum > 1)
            {
                Managers.UserData.SetCurrentShopItem();
                setConnectDelegate(Managers.ConnectData);
                Managers.ConnectData.setUserData(string.Format("RankingManagerStartHardGame"));
                Managers.ConnectData.SendLog("RankingManagerStartHardGame");
            }
            else
            {
                setPopUpDelegate(Managers.Popup);
                Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.hardModeDisableInfo);
            }
        }
        else
        {
            Managers.UserData.SetCurrentShopItem();
            setConnectDelegate(Managers.ConnectData);
            Managers.ConnectData.setUserData(string.Format("RankingManagerStartGame"));
            Managers.ConnectData.SendLog("RankingManagerStartGame");
        }
    }

    /// <summary>
    /// TypeNum picks the shop tab: 0 for jewels here, 1 for coins, 2 for boxes.
    /// </summary>
    void OnClickPurchaseJewel()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        // Both the common popup manager and the shop are registered before the shop is drawn.
        setPopUpDelegate(popupManager);
        setPopUpDelegate(shopMainManager);
        shopMainManager.TypeNum = 0;
        shopMainManager.SetDisplay();
    }

    void OnClickPurchaseCoin()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        setPopUpDelegate(popupManager);
        setPopUpDelegate(shopMainManager);
        shopMainManager.TypeNum = 1;
        shopMainManager.SetDisplay();
    }

    void OnClickPurchaseBox()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
        }
        setPopUpDelegate(popupManager);
        setPopUpDelegate(shopMainManager);
        shopMainManager.TypeNum = 2;
        shopMainManager.SetDisplay();
    }

    // 팝업을 받았을시 상점으로 가는 이벤트 처리
    protected override void OnNotEnoughJewel()
    {
        // The popup manager is activated before registration and display, because it may have been
        // hidden by an earlier popup.
        popupManager.gameObject.SetActive(true);
        setPopUpDelegate(popupManager);
        popupManager.ShowPopupNotEnoughJewel();
    }

    protected override void OnNotEnoughCoin()
    {
        popupManager.gameObject.SetActive(true);
        setPopUpDelegate(popupManager);
        popupManager.ShowPopupNotEnoughCoin();
    }

    protected override void OnNotEnoughBox()
    {
        popupManager.gameObject.SetActive(true);
        setPopUpDelegate(popupManager);
        popupManager.ShowPopupNotEnoughBox();
    }

    /// <summary>
    /// Opens the coin shop, then hides the popup that asked for it. The character and weapon panels
    /// also have their list cameras switched off, and the character card is hidden as well. A
    /// ranking item shop popup is left as it is.
    /// </summary>
    protected override void OnBuyCoin(PopupDelegate pd)
    {
        OnClickPurchaseCoin();
        if (pd.PopupType == type.CharacterUI)
        {
            pd.gameObject.SetActive(false);
            characterCardUI.SetActive(false);
            characterChangeUI.uiCharacterListCamera.SetActive(false);
        }
        else if (pd.PopupType == type.WeaponUI)
        {
            pd.gameObject.SetActive(false);
            weaponChangeUI.cardListCamera.SetActive(false);
        }
        else if (pd.popupType == type.RankingShopItemUI)
        {

        }
        else
        {
            pd.gameObject.SetActive(false);
        }
    }

    protected override void OnBuyJewel(PopupDelegate pd)
    {
        OnClickPurchaseJewel();
        if (pd.PopupType == type.CharacterUI)
        {
            pd.gameObject.SetActive(false);
            characterCardUI.SetActive(false);
            characterChangeUI.uiCharacterListCamera.SetActive(false);
        }
        else if (pd.PopupType == type.WeaponUI)
        {
            pd.gameObject.SetActive(false);
            weaponChangeUI.cardListCamera.SetActive(false);
        }
        else if (pd.popupType == type.RankingShopItemUI)
        {

        }
        else if (pd.popupType == type.PickUI)
        {
            // For the pick UI, only its intro and main panels are hidden, and its GameObject stays
            // active.
            PickUI tempPage = pd.GetComponent<PickUI>();
            tempPage.introPanel.SetActive(false);
            tempPage.mainPanel.SetActive(false);
        }
        else
        {
            pd.gameObject.SetActive(false);
        }
    }

    protected override void OnBuyBox(PopupDelegate pd)
    {
        OnClickPurchaseBox();
        pd.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the common OK/Cancel popup is handled. RetryPurchase retries through the shop and
    /// closes the popup. RetryNetwork_FreeCharge calls RetryConnect on the TnkManager component of
    /// the shop object and leaves the popup open.
    /// </summary>
    protected override void OnOk(PopupDelegate pd)
    {
        if (pd.popupType == type.CommonOkCanel)
        {
            PopupCommonOkCancel temp = pd.GetComponent<PopupCommonOkCancel>();
            if (temp.commonType == PopupCommonOkCancel.CommonType.RetryPurchase)
            {
                shopMainManager.RetryPurchase();
                pd.gameObject.SetActive(false);
            }
            else if (temp.commonType == PopupCommonOkCancel.CommonType.RetryNetwork_FreeCharge)
            {
                TnkManager temp2 = shopMainManager.GetComponent<TnkManager>();
                temp2.RetryConnect();
            }

        }
    }

    /// <summary>
    /// Cancelling from the option UI clears the ranking list and then this manager's own
    /// references.
    /// </summary>
    protected override void OnCancel(PopupDelegate pd)
    {
        if (pd.PopupType == type.OptionUI)
        {
            rankingListManager.ClearMemory();
            ClearMemory();
        }
    }

    /// <summary>
    /// Data is reloaded before anything is drawn. The checks below read the sub-managers found by
    /// LoadRankingSubUI, so they must already be set.
    /// </summary>
    protected override void OnRefresh()
    {
        syncReciveData();
        refreshStatus();
        refreshJewelCoin();
        RefreshBottomMenu();

        if (weaponChangeUI.gameObject.activeSelf)
        {
            weaponChangeUI.SetDisplay();
        }
        if (characterChangeUI.gameObject.activeSelf)
        {
            characterChangeUI.SetDisplay();
        }
        if (summonUI.gameObject.activeSelf)
        {
            summonUI.SetDisplay();
        }
        if (shopMainManager.gameObject.activeSelf)
        {
            shopMainManager.SetDisplay();
        }
    }

    public void ResetRankingUI()
    {
        OnRefresh();
    }

    /// <summary>
    /// Dispatches on which popup finished. Completing the ranking item shop starts the game. For a
    /// buy info popup, a Coin or Jewel buyType goes to the matching shop call and any other type is
    /// treated as a box.
    /// </summary>
    protected override void OnComplete(PopupDelegate obj)
    {
        if (obj.popupType == type.RankingShopItemUI)
        {
            OnClickGameReady2();
        }
        else if (obj.popupType == type.BuyInfo)
        {
            syncReciveData();
            PopupBuyInfo buyInfo = obj.GetComponent<PopupBuyInfo>();
            if (buyInfo.buyType == PopupBuyInfo.BuyType.Coin)
            {
                shopMainManager.OnConnectBuyCoin(buyInfo.Item, buyInfo.Price, buyInfo.Index);
            }
            else if (buyInfo.buyType == PopupBuyInfo.BuyType.Jewel)
            {
                shopMainManager.OnConnectBuyJewel(buyInfo.Item, buyInfo.Bonus, buyInfo.Price, buyInfo.Index);
            }
            else
            {
                shopMainManager.OnConnectBuyBox(buyInfo.Item, buyInfo.Price, buyInfo.Index);
            }
            buyInfo.gameObject.SetActive(false);
        }
        else if (obj.popupType == type.ShopUI)
        {
            // Closing the shop refreshes the ranking list and reloads the server time before
            // hiding the shop.
            rankingListManager.OnRefreshPage();
            rankingListManager.LoadServerTimeData();
            obj.gameObject.SetActive(false);
        }
        else if (obj.popupType == type.BoxOpen)
        {
            obj.gameObject.SetActive(false);
        }
        else if (obj.PopupType == type.InviteUI)
        {
            rankingListManager.OnRefreshPage();
            obj.gameObject.SetActive(false);
            OnRefresh();
        }
        else if (obj.PopupType == type.OptionUI)
        {
            // The option popup types refocus the ranking list in their own way, show the character
            // again, close themselves and refresh the screen.
            rankingListManager.OnFocusPage();
            selectedCharacter.gameObject.SetActive(true);
            obj.gameObject.SetActive(false);
            OnRefresh();
        }
        else if (obj.PopupType == type.OptionFacebookUI)
        {
            rankingListManager.OnFocusFacebookLogin();
            selectedCharacter.gameObject.SetActive(true);
            obj.gameObject.SetActive(false);
            OnRefresh();
        }
        else if (obj.PopupType == type.OptionHubUI)
        {
            rankingListManager.OnFocusHubLogin();
            selectedCharacter.gameObject.SetActive(true);
            obj.gameObject.SetActive(false);
            OnRefresh();
        }
        else if (obj.PopupType == type.ReceiveUI)
        {
            rankingListManager.OnRefreshPage();
            obj.gameObject.SetActive(false);
            OnRefresh();
        }
        else if (obj.PopupType == type.PopupReward)
        {
            // When no special messages remain, the next SaveUserData reply is marked as this
            // reward save, so the handlers only clear the mark instead of opening the lucky box.
            if (Managers.UserData.UserInfor.SpecialRewardMessageList.Count == 0)
            {
                isRewardPopupNetwork = true;
                setConnectDelegate(Managers.ConnectData);
                Managers.ConnectData.setUserData();
            }
        }
        else
        {
            // Any other popup type pushes currencies, reloads data and redraws.
            refeshData();
            OnRefresh();


        }
    }

    /// <summary>
    /// First step of the ranking-to-item-shop transition. It finds and caches the group 0 tweens of
    /// both panels if needed and restarts the ranking panel's tween. OpenItempShop2 then enables
    /// the item shop's tween, and OpenItempShop3 stops both. Steps 2 and 3 use the tweens cached
    /// here, so this step has to run first.
    /// </summary>
    private void OpenItempShop1()
    {
        if (openStartRankingScale == null)
        {
            TweenScale[] temp = RankingPanel.GetComponentsInChildren<TweenScale>();
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i].tweenGroup == 0)
                    openStartRankingScale = temp[i];
            }
        }
        if (openNextItemShopScale == null)
        {
            TweenScale[] temp = ItemShopPanel.GetComponentsInChildren<TweenScale>();
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i].tweenGroup == 0)
                    openNextItemShopScale = temp[i];
            }
        }

        openStartRankingScale.ResetToBeginning();
        openStartRankingScale.enabled = true;
    }

    private void OpenItempShop2()
    {
        openNextItemShopScale.enabled = true;
    }

    private void OpenItempShop3()
    {
        // A scale of (0, 0, 1) collapses the ranking panel to nothing in X and Y.
        RankingPanel.transform.localScale = new Vector3(0, 0, 1);
        openStartRankingScale.enabled = false;
        openNextItemShopScale.enabled = false;
    }

    /// <summary>
    /// The reverse transition uses the group 1 tweens. This step runs the item shop's close tween,
    /// CloseItempShop2 hides the item shop manager and runs the ranking panel's tween, and
    /// CloseItempShop3 stops it. Steps 2 and 3 rely on the tweens cached here.
    /// </summary>
    private void CloseItempShop1()
    {
        if (closeStartItemShopScale == null)
        {
            TweenScale[] temp = ItemShopPanel.GetComponentsInChildren<TweenScale>();
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i].tweenGroup == 1)
                    closeStartItemShopScale = temp[i];
            }
        }
        if (closeNextRankingScale == null)
        {
            TweenScale[] temp = RankingPanel.GetComponentsInChildren<TweenScale>();
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i].tweenGroup == 1)
                    closeNextRankingScale = temp[i];
            }
        }

        closeStartItemShopScale.ResetToBeginning();
        closeStartItemShopScale.enabled = true;
    }

    private void CloseItempShop2()
    {
        rankingItemShopManager.gameObject.SetActive(false);
        closeNextRankingScale.ResetToBeginning();
        closeNextRankingScale.enabled = true;
    }

    private void CloseItempShop3()
    {
        closeNextRankingScale.enabled = false;
    }

    /// <summary>
    /// Set only by OnComplete for the reward popup. The next SaveUserData reply, success or error,
    /// clears it and skips the usual handling.
    /// </summary>
    bool isRewardPopupNetwork = false;

    #region network handler

    /// <summary>
    /// A SaveUserData success that is not the reward save sets the lucky box, opens its popup and
    /// then calls ClearMemory on this manager.
    /// </summary>
    protected override void DataStreamManagerEventMethod(string sendMode, int state)
    {
        if (sendMode.Equals("SaveUserData"))
        {
            if (isRewardPopupNetwork)
            {
                isRewardPopupNetwork = false;
            }
            else
            {
                Managers.UserData.SetLuckyBox();
                setPopUpDelegate(popupManager);
                popupManager.ShowPopupBoxOpen();
                ClearMemory();
            }
        }
        else if (sendMode.Equals("SaveUserDataTutorial"))
        {
            // The tutorial save succeeded. SpecialReward_flag is cleared, the tutorial reward text
            // is inserted at the front of the special message list, and that front message is
            // shown before the screen refreshes.
            UserDataManager.UserInfo tempUserInfo2 = Managers.UserData.UserInfor;
            tempUserInfo2.SpecialReward_flag = false;
            List<string> temp = new List<string>();
            temp.Add(Managers.Language.GetTextValue("Ranking.tutorialReward"));
            tempUserInfo2.SpecialRewardMessageList.InsertRange(0, temp);
            Managers.UserData.UserInfor = tempUserInfo2;

            setPopUpDelegate(popupManager);
            popupManager.ShowPopupNotice_Special(Managers.UserData.UserInfor.SpecialRewardMessageList[0]);
            OnRefresh();
        }
    }

    /// <summary>
    /// On a SaveUserData failure, the shop items are restored and a network error popup shows. On a
    /// SaveUserDataTutorial failure, the 1000 coins and the rewarded flag added in LoadRankingSubUI
    /// are taken back on a copy of UserInfor that is written back.
    /// </summary>
    protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)
    {
        if (sendMode.Equals("SaveUserData"))
        {
            if (isRewardPopupNetwork)
            {
                isRewardPopupNetwork = false;
            }
            else
            {
                Managers.UserData.RecoveryCurrentShopItem();
                Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
            }
        }
        else if (sendMode.Equals("SaveUserDataTutorial"))
        {
            UserDataManager.UserInfo tempUserInfo2 = Managers.UserData.UserInfor;
            tempUserInfo2.Coin -= 1000;
            tempUserInfo2.TutorialRewarded_flag = false;
            Managers.UserData.UserInfor = tempUserInfo2;
        }
    }
    #endregion
}
