/*
 * Shows a character's current and next-level stats and buys the next level with coins.
 * setInitDisplay stores the character number and draws the panel. An upgrade click deducts the
 * price, raises the level in the user data and sends the change through Managers.ConnectData. On
 * server success the success popup runs, and its completion calls OnComplete, which replays the
 * level-up tween, redraws the stats and fires onRefreshDelegate. On failure the level and coins
 * are rolled back and a network error is shown.
 */
using UnityEngine;
using System.Collections;
public class PopupCharacterUpgrade : PopupDelegate
{
    public UISprite characterSprite;
    public UISprite LevelUpSprite;
    public UILabel characterLevel;
    public UISprite upgradeSprite;
    public UILabel currentLevel;
    public UILabel currentHealth;
    public UILabel currentBuff;
    public UILabel nextLevel;
    public UILabel nextHealth;
    public UILabel nextBuff;
    public UISprite nextMax;
    public UILabel levelUpButtonLabel1;
    public UILabel levelUpButtonLabel2;
    public UILabel maxHealth;
    public UILabel maxBuff;
    public UILabel upgradePrice;
    public UILabel localization_characterName;

    public UIPanel maxPanel;
    public UIPanel normalPanel;

    public PopupCharacterUpgradeSuccess upgradeSuccessScript;

    UIPlayTween tween;

    string localization_buffString = string.Empty;

    #region

    private string characterNum = string.Empty;
    /// <summary>
    /// Stored as a string through LoadingWindows.NextE and read back with NextDint. Every stats
    /// lookup and the name index use this value.
    /// </summary>
    public int CharacterNum
    {
        set
        {
            characterNum = LoadingWindows.NextE(value, Constants.DefalutAppName);
        }
        get
        {
            return this.characterNum.NextDint(Constants.DefalutAppName);
        }
    }

    #endregion var change

    Vector3 initPosition = new Vector3(-150, 20, -1f);


    /// <summary>
    /// Caches the tween and subscribes to the success popup's completion before any upgrade can
    /// run.
    /// </summary>
    void Awake()
    {
        tween = GetComponent<UIPlayTween>();
        upgradeSuccessScript.OnCompleteDelegate += OnComplete;
    }

    protected virtual void OnOk(PopupDelegate pd)
    {
        upgradeSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs when the success popup completes. The tween is reset and replayed so the effect starts
    /// from the beginning each time, and then the labels show the new level.
    /// </summary>
    protected override void OnComplete(PopupDelegate obj)
    {
        upgradeSprite.gameObject.SetActive(true);
        LevelUpSprite.gameObject.SetActive(true);
        tween.resetOnPlay = true;
        tween.Play(true);
        
        setDisplay(CharacterNum);

        if (onRefreshDelegate != null)
            onRefreshDelegate();
    }

    /// <summary>
    /// Hides LevelUpSprite half a second after being called, through the coroutine below.
    /// </summary>
    void SetLevelupSpriteDisable()
    {
        StartCoroutine(LevelupSpriteDisable());
    }
    IEnumerator LevelupSpriteDisable()
    {
        yield return new WaitForSeconds(0.5f);
        LevelUpSprite.gameObject.SetActive(false);
    }

    public void setInitDisplay(int _characterNum)
    {
        CharacterNum = _characterNum;

        characterSprite.spriteName = string.Format("upgrade_character{0}", _characterNum.ToString());
        LevelUpSprite.gameObject.SetActive(false);

        setDisplay(CharacterNum);
       
    }

    /// <summary>
    /// Fills the labels from the stored CharacterNum, not from the argument. The name is the
    /// CharacterNum-th entry (counting from zero) of the '|'-separated name list, so the list order
    /// has to match character numbers.
    /// </summary>
    public void setDisplay(int _characterNum)
    {
        int maxLevel = Managers.Balance.MaxLevel;
        string[] tempName = Managers.Language.GetTextValue("CharacterUI.characterNameList").Split('|');
        localization_characterName.text = tempName[CharacterNum];
        localization_buffString = Managers.Language.GetTextValue("CharacterUI.buffString");

        int nowLevel = Managers.UserData.UserInfor.CharacterLevelList[CharacterNum];

        // At the maximum level only the max panel is shown and the header level is cleared. A
        // level above the maximum matches neither branch, so both panels stay as they were.
        if (maxLevel == nowLevel)
        {
            normalPanel.gameObject.SetActive(false);
            maxPanel.gameObject.SetActive(true);
            maxHealth.text = Managers.UserData.CheckHealth(CharacterNum).ToString();
            maxBuff.text = localization_buffString + Managers.UserData.CheckItemBuff(CharacterNum).ToString() + "%";

            characterLevel.text = string.Empty;

        }
        else if (maxLevel > nowLevel)
        {
            normalPanel.gameObject.SetActive(true);
            maxPanel.gameObject.SetActive(false);

            characterLevel.text = "Lv." + nowLevel.ToString();

            currentLevel.text = "Lv." + nowLevel.ToString();
            currentHealth.text = Managers.UserData.CheckHealth(CharacterNum).ToString();
            currentBuff.text = localization_buffString+ Managers.UserData.CheckItemBuff(CharacterNum).ToString() + "%";

            // One level below the maximum, the next level shows the max marker instead of a
            // number. With MaxLevel 10 and level 9, nextLevel is a blank and nextMax is visible.
            if (nowLevel == (maxLevel - 1))
            {
                nextLevel.text = " ";
                nextMax.gameObject.SetActive(true);
            }
            else
            {
                nextLevel.text = "Lv." + (nowLevel + 1).ToString();
                nextMax.gameObject.SetActive(false);
            }

            nextHealth.text = Managers.UserData.CheckNextHealth(CharacterNum).ToString();
            nextBuff.text = localization_buffString + Managers.UserData.CheckNextItemBuff(CharacterNum).ToString() + "%";

            // The price uses "#,#" grouping, so a price of 0 appears empty.
            upgradePrice.text = Managers.UserData.CheckUpgradePrice(CharacterNum).ToString("#,#");
        }

        
         
    }

    void OnClickClose()
    {
        if (Managers.Audio != null)
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);

        if (onCompleteDelegate != null)
            onCompleteDelegate(this);

    }

    /// <summary>
    /// Spends the coins and raises the level before the server answers; the error callback reverses
    /// both.
    /// </summary>
    void OnClickUpgrade()
    {
        if (Managers.Audio != null)
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);

        int upgradePrice =  Managers.UserData.CheckUpgradePrice(CharacterNum);
                               

        if (Managers.UserData.Coin >= upgradePrice)
        {
            Managers.UserData.Coin -= upgradePrice;
            
            // The changed array is assigned back so that the CharacterLevelList setter runs.
            int[] levelList = Managers.UserData.CharacterLevelList;
            levelList[CharacterNum] += 1;
            Managers.UserData.CharacterLevelList = levelList;

            setConnectDelegate(Managers.ConnectData);
            // The logged level is the new one; for example, character 2 going from level 4 to 5
            // logs upgradeCharacter_2_5.
            Managers.ConnectData.setUserData(string.Format("upgradeCharacter_{0}_{1}", CharacterNum.ToString(), levelList[CharacterNum].ToString()));
            Managers.ConnectData.SendLog("upgradeCharacter", CharacterNum.ToString(),levelList[CharacterNum].ToString());
        }
        else
        {
            // Without enough coins nothing changes; the cancel and shortage delegates fire
            // instead.
            if (onCancelDelegate != null)
                onCancelDelegate(this);

            if (onNotEnoughCoinDelegate != null)
                onNotEnoughCoinDelegate();
        }
    }

    /// <summary>
    /// The server accepted the upgrade. The button label switches and the success popup starts, and
    /// its completion leads to OnComplete.
    /// </summary>
    protected override void DataStreamManagerEventMethod(string sendMode, int state)
    {
        this.levelUpButtonLabel1.gameObject.SetActive(false);
        this.levelUpButtonLabel2.gameObject.SetActive(true);
        upgradeSuccessScript.SetInitDisplay(CharacterNum);
        upgradeSuccessScript.OnCompleteDelegate += OnComplete;
    }

    protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)
    {
        // The level is lowered first, so the price is read for the same level OnClickUpgrade used
        // before its increment, and that amount is refunded.
        int[] levelList = Managers.UserData.CharacterLevelList;
        levelList[CharacterNum] -= 1;
        Managers.UserData.CharacterLevelList = levelList;

        int upgradePrice = Managers.UserData.CheckUpgradePrice(CharacterNum);
        Managers.UserData.Coin += upgradePrice;

        Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
    }
}
