/*
 * Runs the summoner screen: it shows the roster on three pages, runs coin and jewel summons, and
 * sets a chosen summoner as current. Awake caches the prices and localized names, and Start then
 * fills the grid, so the name array is ready before SummonSetting reads it. A summon or a
 * selection changes Managers.UserData, stores what was done in the history fields and sends user
 * data. DataStreamManagerEventMethod finishes the step on success with the result popup, a refresh
 * and a page jump, and DataStreamManagerErrorEventMethod undoes it on failure from the same
 * fields. syncSendCharacterData and syncReciveData copy money and ownership between this object
 * and Managers.UserData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SummonManager : PopupDelegate
{
	public GameObject[] summonerPageForContents;
	public GameObject[] summonerContentsList;

	public SummonPopup summonPopup;

	public GameObject summonNormalFX;
	public GameObject summonPremiumFX;
	public GameObject summonFxBg;

	public UILabel lblCoin = null;
	public UILabel lblJewel = null;

	public UIButton prevButton;
	public UIButton nextButton;

	public SYButton[] priceLabelList;

	private string[] localization_summonerName;
	public UISprite localization_SummonerChangeTitleSprite;

	public UILabel localization_SummonTipLabel;

	public GameObject uiCamera;

	public UILabel localization_primeBasicAbility;
	public UILabel localization_primeSpecialAbility;
	public UILabel localization_primeBaseAbilityContent;
	public UILabel localization_primeSpecialAbilityContent;
	private string[] localization_AbilityNameList;

	private List<GameBalanceDataManager.Summoner> summonerDataList;
	private GameBalanceDataManager.Summoner summoner;
	private float[] summonerProbability;
	private float[] summonerPremiumProbability;

	private RankingManager rankingManager;

	/// <summary>
	/// Index of the last regular summoner. The entry at maxSummonIndex + 1 (25) is the special
	/// summoner that is granted once every regular one is owned, and it has its own description
	/// block in SetPrimeSet.
	/// </summary>
	private int maxSummonIndex = 24;

	// 유저 보유 상태
	private string[] summonList;
	/// <summary>
	/// Ownership flags per summoner index, where 0 means not owned. They are stored as strings from
	/// LoadingWindows.NextE and converted back by NextDintArray on every read, so each read builds
	/// a new array.
	/// </summary>
	public int[] SummonList { get { return LoadingWindows.NextDintArray(summonList,Constants.DefalutAppName); } set { summonList = LoadingWindows.NextE (value,Constants.DefalutAppName); } }

	private string summonCoinPrice = string.Empty;
	/// <summary>
	/// Coin cost of a normal summon, set once in Awake. It is charged in full for a new summoner
	/// and halved with integer division for a duplicate.
	/// </summary>
	public int SummonCoinPrice { get { return LoadingWindows.NextDint (summonCoinPrice,Constants.DefalutAppName); } set { summonCoinPrice = LoadingWindows.NextE (value,Constants.DefalutAppName); } }
	private string summonJewelPrice = string.Empty;
	public int SummonJewelPrice { get { return LoadingWindows.NextDint (summonJewelPrice,Constants.DefalutAppName); } set { summonJewelPrice = LoadingWindows.NextE (value,Constants.DefalutAppName); } }

	private string coin = string.Empty;
	private string jewel = string.Empty;
	/// <summary>
	/// Assigning also refreshes the label. Zero is written without a format because the custom
	/// format "#,#" turns 0 into an empty string; for example, 1234567 shows as "1,234,567" under a
	/// culture whose group separator is a comma.
	/// </summary>
	public int Coin { get { return LoadingWindows.NextDint (coin,Constants.DefalutAppName); } set { coin = LoadingWindows.NextE (value,Constants.DefalutAppName); if(Coin == 0) { lblCoin.text = Coin.ToString(); } else { lblCoin.text = Coin.ToString("#,#"); }} }
	public int Jewel { get { return LoadingWindows.NextDint (jewel,Constants.DefalutAppName); } set { jewel = LoadingWindows.NextE (value,Constants.DefalutAppName); if(Jewel == 0) { lblJewel.text = Jewel.ToString(); } else { lblJewel.text = Jewel.ToString("#,#"); }} }

	/// <summary>
	/// Current roster page, from 1 to 3. PageSetting reads this field rather than its argument, so
	/// callers set it first.
	/// </summary>
	private int page = 1;

	/// <summary>
	/// Hides the UI camera and all summon effects until a display method is called.
	/// </summary>
	void Awake()
	{
		this.uiCamera.SetActive (false);

		// The ranking UI is looked up by object name. OnClickClose calls into it, so it is
		// expected to exist whenever this screen is closed.
		if(GameObject.Find("Ranking_UI") != null)
		{
			this.rankingManager = GameObject.Find("Ranking_UI").GetComponent<RankingManager>();
		}
		else
		{
		}

		this.summonerDataList = new List<GameBalanceDataManager.Summoner> ();

		this.summonPopup.gameObject.SetActive(false);

		this.summonNormalFX.SetActive(false);
		this.summonPremiumFX.SetActive(false);
		this.summonFxBg.SetActive(false);

		this.priceLabelList[0].updateLabel(Managers.Balance.Balance.PriceTotal.SummonPriceList[0]);
		this.priceLabelList[1].updateLabel(Managers.Balance.Balance.PriceTotal.SummonPriceList[1]);
		// For each currency, a discounted price replaces the regular one when its Discount flag is
		// set. Entry 0 prices coin summons and entry 1 prices jewel summons.
		if(Managers.Balance.Balance.PriceTotal.SummonPriceList[0].Discount)
		{
			SummonCoinPrice = Managers.Balance.Balance.PriceTotal.SummonPriceList[0].DiscountPrice;
		}
		else
		{
			SummonCoinPrice = Managers.Balance.Balance.PriceTotal.SummonPriceList[0].Coin;
		}

		if(Managers.Balance.Balance.PriceTotal.SummonPriceList[1].Discount)
		{
			SummonJewelPrice = Managers.Balance.Balance.PriceTotal.SummonPriceList[1].DiscountPrice;
		}
		else
		{
			SummonJewelPrice = Managers.Balance.Balance.PriceTotal.SummonPriceList[1].Jewel;
		}
		

		// Loads user and balance data before Start, so refreshTotal has the data lists and money
		// ready.
		this.syncReciveData ();

		Localization_text();
	}
	
	void Start ()
	{
		refreshTotal ();

		this.SetPrimeSet ();
	}

	/// <summary>
	/// Fills the description of the special summoner at index maxSummonIndex + 1. Only bonuses
	/// above zero are listed, and "  ,  " is put before every bonus after the first. With attack 10
	/// and gold 5 the text reads "&lt;name0&gt;  +10%  ,  &lt;name2&gt; +5%", using names from the
	/// '|'-separated AbilityNameList in the order attack, HP, gold, experience.
	/// </summary>
	private void SetPrimeSet()
	{
		this.localization_primeBasicAbility.text = Managers.Language.GetTextValue ("Summoner.BasicAbility");
		this.localization_primeSpecialAbility.text = Managers.Language.GetTextValue ("Summoner.SpecialAbility");
		this.localization_AbilityNameList=Managers.Language.GetTextValue ("Summoner.AbilityNameList").Split (new char[]{ '|' });

		GameBalanceDataManager.Summoner _summoner=Managers.Balance.Balance.SummonerList [this.maxSummonIndex + 1];
		string _baseAbilityContent=string.Empty;
		bool _isSecond=false;
		if(_summoner.AttackPercent > 0)
		{
			_baseAbilityContent+=this.localization_AbilityNameList [0]+"  +"+_summoner.AttackPercent+"%";
			_isSecond=true;
		}
		if(_summoner.HpPercent > 0)
		{
			if(_isSecond)
			{
				_baseAbilityContent+="  ,  ";
			}
			_baseAbilityContent+=this.localization_AbilityNameList [1]+" +"+_summoner.HpPercent+"%";
			_isSecond=true;
		}
		if(_summoner.GoldPercent > 0)
		{
			if(_isSecond)
			{
				_baseAbilityContent+="  ,  ";
			}
			_baseAbilityContent+=this.localization_AbilityNameList [2]+" +"+_summoner.GoldPercent+"%";
			_isSecond=true;
		}
		if(_summoner.ExpPercent > 0)
		{
			if(_isSecond)
			{
				_baseAbilityContent+="  ,  ";
			}
			_baseAbilityContent+=this.localization_AbilityNameList [3]+" +"+_summoner.ExpPercent+"%";
		}
		this.localization_primeBaseAbilityContent.text = _baseAbilityContent;
		// SpecialAbility is used directly as an index into the '|'-separated localized list.
		this.localization_primeSpecialAbilityContent.text = Managers.Language.GetTextValue ("Summoner.SpecialAbilityList").Split (new char[]{ '|' })[_summoner.SpecialAbility];
	}

	/// <summary>
	/// Sets isAllPurchased when every index except the special one is non-zero. If so and the
	/// special summoner is still unowned, the grant animation starts. isAllPurchased stays set so
	/// the error handler can tell this save apart from the others.
	/// </summary>
	private void CheckAllPurchaseSummon()
	{
		this.isAllPurchased = true;
		int[] _myCurrentSummonList=Managers.UserData.UserInfor.SummonList;
		for(int i = 0; i < _myCurrentSummonList.Length; i++)
		{
			if(i == this.maxSummonIndex + 1)
			{
				continue;
			}
			if(_myCurrentSummonList[i] == 0)
			{
				this.isAllPurchased = false;
			}
		}
		if(this.isAllPurchased)
		{
			if(_myCurrentSummonList[this.maxSummonIndex + 1] == 0)
			{
				this.StartCoroutine (this.ShowSpecialSummonEffect ());
			}
		}
	}

	/// <summary>
	/// Plays the premium effect for about three seconds, adding the smoothed frame time each frame.
	/// It then grants the special summoner and sends user data. historyType 3 is neither 1 nor 2,
	/// and the success handler shows it in the result popup.
	/// </summary>
	private IEnumerator ShowSpecialSummonEffect()
	{
		this.summonFxBg.SetActive (true);
		this.summonPremiumFX.SetActive (true);

		float _time = 0.0f;
		while (_time < 3.0f) {
			_time+=Time.smoothDeltaTime;
			yield return null;
		}
		this.summonPremiumFX.SetActive (false);
		this.summonFxBg.SetActive (false);

		this.isUseSummoner = false;

		this.historyIndex=this.maxSummonIndex + 1;
		this.historyType=3;
		// historyIsOpen receives SetOpenSummoner's result, which the success handler passes to the
		// popup.
		this.historyIsOpen=Managers.UserData.SetOpenSummoner (this.maxSummonIndex + 1);
		this.syncSendCharacterData ();
		this.syncReciveData ();
		setConnectDelegate(Managers.ConnectData);
		Managers.ConnectData.setUserData (string.Format ("Summon_{0}", this.maxSummonIndex+1));
		Managers.ConnectData.SendLog (string.Format ("Summon_{0}", this.maxSummonIndex+1));
	}

	/// <summary>
	/// Opens the screen on the page that holds the current summoner. The slot is (Type - 1) * 5 +
	/// Grade - 1: Type 4, Grade 1 gives 15, so page 1; Type 2, Grade 1 gives 5, so page 2; Type 1,
	/// Grade 3 gives 2, so page 3. If Type is 0 the page is not changed.
	/// </summary>
	public void InitSetDisplay()
	{
		this.uiCamera.SetActive (true);
		this.syncReciveData ();
		this.SummonSetting ();
		this.UserDataSetting ();
		int _type = 0;
		if(this.summoner.Type > 0)
		{
			_type = (this.summoner.Type - 1) * 5 + this.summoner.Grade - 1;
			if (_type > 14) {
				this.page = 1;
				this.PageSetting (this.page);
			} else if (_type > 4) {
				this.page = 2;
				this.PageSetting (this.page);
			} else {
				this.page = 3;
				this.PageSetting (this.page);
			}
		}
	}
	/// <summary>
	/// Reopens the screen on whatever page was last shown.
	/// </summary>
	public void SetDisplay()
	{
		this.uiCamera.SetActive (true);
		this.syncReciveData ();
		this.SummonSetting ();
		this.UserDataSetting ();
		this.PageSetting (this.page);
	}

	/// <summary>
	/// Sends before it receives: local Coin and Jewel are pushed to Managers.UserData first, so the
	/// reload that follows reads them back rather than overwriting them with older values.
	/// </summary>
	private void refreshTotal()
	{
		this.syncSendCharacterData ();
		this.syncReciveData ();
		this.SummonSetting ();
		this.PageSetting (this.page);
		this.UserDataSetting ();
	}

	private void Localization_text()
	{
		// The localized value is used as a sprite name, and MakePixelPerfect resizes the sprite to
		// the new image.
		this.localization_SummonerChangeTitleSprite.spriteName = Managers.Language.GetTextValue ("Summoner.SummonerChangeTitleSprite");
		this.localization_SummonerChangeTitleSprite.MakePixelPerfect();
		this.localization_SummonTipLabel.text = Managers.Language.GetTextValue ("SummonSpecial.GainInfo");
		// Summoner names are one '|'-separated string, indexed in the same order as the balance
		// summoner list.
		this.localization_summonerName = Managers.Language.GetTextValue("Summoner.Name").Split (new char[]{ '|' });
	}

	/// <summary>
	/// Each block is skipped when its manager is null, so the cached values stay as they were.
	/// </summary>
	private void syncReciveData()
	{
		if (Managers.UserData != null) {
			this.summoner = Managers.UserData.UserInfor.Summoner;
			this.SummonList = Managers.UserData.UserInfor.SummonList;

			this.Coin = Managers.UserData.Coin;
			this.Jewel = Managers.UserData.Jewel;
		}

		if (Managers.Balance != null)
		{
			this.summonerDataList = Managers.Balance.Balance.SummonerList;
			this.summonerProbability = Managers.Balance.SummonerProbability.SummonerProbability;
			this.summonerPremiumProbability = Managers.Balance.SummonerProbability.SummonerPremiumProbability;
		}
	}

	private void syncSendCharacterData()
	{
		if (Managers.UserData != null) {
			Managers.UserData.Coin = this.Coin;
			Managers.UserData.Jewel = this.Jewel;
		}
	}

	/// <summary>
	/// Users the data setting.
	/// </summary>
	private void UserDataSetting()
	{
		// Assigning each property to itself runs its setter again, which rewrites the coin and
		// jewel labels.
		this.Coin = this.Coin;
		this.Jewel = this.Jewel;
	}

	/// <summary>
	/// Binds slot i of summonerContentsList to balance entry i, name i and ownership flag i. The
	/// data list, names and flags therefore need at least as many entries as there are slots.
	/// </summary>
	private void SummonSetting()
	{
		for (int i = 0; i < this.summonerContentsList.Length; ++i) 
		{
			GameObject summonerObject = this.summonerContentsList [i];

			SummonController summonController = summonerObject.GetComponent<SummonController> ();
			
			summonController.OnSelectSummoner += this.OnSelectSummoner;

			summonController.SetSummonData (this.summonerDataList [i],this.localization_summonerName[i],this.SummonList[i]);
		}
	}

	/// <summary>
	/// Shows only the page object at page - 1. Page 1 turns off Previous, page 3 or higher turns
	/// off Next, and page 2 turns on both.
	/// </summary>
	private void PageSetting(int _page)
	{
		for(int i = 0; i < this.summonerPageForContents.Length; i++)
		{
			if(i == this.page - 1)
			{
				this.summonerPageForContents[i].SetActive(true);
			}
			else
			{
				this.summonerPageForContents[i].SetActive(false);
			}
		}

		if(this.page == 1)
		{
			this.prevButton.isEnabled = false;
			this.nextButton.isEnabled = true;
		}
		else if(this.page == 2)
		{
			this.prevButton.isEnabled = true;
			this.nextButton.isEnabled = true;
		}
		else
		{
			this.prevButton.isEnabled = true;
			this.nextButton.isEnabled = false;
		}
	}

	/// <summary>
	/// Opens the info popup for a tapped slot and passes the current prices so it can show them.
	/// </summary>
	private void OnSelectSummoner(int _index)
	{
		this.summonPopup.OnUseSummoner += this.OnUseSummoner;
		this.summonPopup.OnCloserSummon += this.OnCloserSummon;
		
		this.summonPopup.CoinPrice=this.SummonCoinPrice;
		this.summonPopup.JewelPrice=this.SummonJewelPrice;
		this.summonPopup.SetSummonerInfoPopup (this.summonerDataList [_index], localization_summonerName[_index], this.SummonList [_index]);
		
		this.summonPopup.gameObject.SetActive (true);
	}

	/// <summary>
	/// History of the last action, read by both data-stream handlers. isUseSummoner marks a
	/// selection, historyType is 1 for coin, 2 for jewel and 3 for the special grant, and
	/// historyIsOpen is true when the summoner was newly owned.
	/// </summary>
	private GameBalanceDataManager.Summoner historySummoner;
	private bool isUseSummoner=false;
	private bool historyIsOpen;
	private int historyIndex=-1;
	private int historyType=-1;
	private bool isAllPurchased=false;

	/// <summary>
	/// Keeps the previous summoner in historySummoner so a failed save can restore it. It then sets
	/// the new one, logs the selection, sends user data, and checks whether the special grant is
	/// now due.
	/// </summary>
	private void OnUseSummoner(int _index)
	{
		if (Managers.UserData != null) {
			this.historySummoner=Managers.UserData.CurrentSummoner;
			Managers.UserData.CurrentSummoner = this.summonerDataList [_index];
		}

		this.isUseSummoner = true;
		setConnectDelegate(Managers.ConnectData);
		Managers.ConnectData.setUserData (string.Format ("selectSummoner_{0}_{1}",this.summonerDataList[_index].Type.ToString(),this.summonerDataList[_index].Grade.ToString()));
		Managers.ConnectData.SendLog ("selectSummoner", this.summonerDataList[_index].Type.ToString(),this.summonerDataList[_index].Grade.ToString());
		this.CheckAllPurchaseSummon ();
	}

	private void OnCloserSummon()
	{
		this.SummonSetting ();
		this.CheckAllPurchaseSummon ();
	}

	/// <summary>
	/// Maps a roll to the first index whose running total of summonerProbability reaches it. With
	/// weights 10, 20, … a roll of 25 is above 10 but not above 30, so index 1 is chosen. A roll
	/// above the total of indices 0 to 24 falls back to index 0.
	/// </summary>
	private int GetSummonNomalIndex(float _probability)
	{
		int _index = 0;
		if (_probability <= GetNormalProbability (0)) {
			_index = 0;
		} else if (_probability <= GetNormalProbability (1)) {
			_index = 1;
		} else if (_probability <= GetNormalProbability (2)) {
			_index = 2;
		} else if (_probability <= GetNormalProbability (3)) {
			_index = 3;
		} else if (_probability <= GetNormalProbability (4)) {
			_index = 4;
		} else if (_probability <= GetNormalProbability (5)) {
			_index = 5;
		} else if (_probability <= GetNormalProbability (6)) {
			_index = 6;
		} else if (_probability <= GetNormalProbability (7)) {
			_index = 7;
		} else if (_probability <= GetNormalProbability (8)) {
			_index = 8;
		} else if (_probability <= GetNormalProbability (9)) {
			_index = 9;
		} else if (_probability <= GetNormalProbability (10)) {
			_index = 10;
		} else if (_probability <= GetNormalProbability (11)) {
			_index = 11;
		} else if (_probability <= GetNormalProbability (12)) {
			_index = 12;
		} else if (_probability <= GetNormalProbability (13)) {
			_index = 13;
		} else if (_probability <= GetNormalProbability (14)) {
			_index = 14;
		} else if (_probability <= GetNormalProbability (15)) {
			_index = 15;
		} else if (_probability <= GetNormalProbability (16)) {
			_index = 16;
		} else if (_probability <= GetNormalProbability (17)) {
			_index = 17;
		} else if (_probability <= GetNormalProbability (18)) {
			_index = 18;
		} else if (_probability <= GetNormalProbability (19)) {
			_index = 19;
		} else if (_probability <= GetNormalProbability (20)) {
			_index = 20;
		} else if (_probability <= GetNormalProbability (21)) {
			_index = 21;
		} else if (_probability <= GetNormalProbability (22)) {
			_index = 22;
		} else if (_probability <= GetNormalProbability (23)) {
			_index = 23;
		} else if (_probability <= GetNormalProbability (24)) {
			_index = 24;
		} else {
			_index = 0;
		}
		return _index;
	}

	/// <summary>
	/// Same search as the normal one, but over summonerPremiumProbability.
	/// </summary>
	private int GetSummonPremiumIndex(float _probability)
	{
		int _index = 0;
		if (_probability <= GetPremiumProbability (0)) {
			_index = 0;
		} else if (_probability <= GetPremiumProbability (1)) {
			_index = 1;
		} else if (_probability <= GetPremiumProbability (2)) {
			_index = 2;
		} else if (_probability <= GetPremiumProbability (3)) {
			_index = 3;
		} else if (_probability <= GetPremiumProbability (4)) {
			_index = 4;
		} else if (_probability <= GetPremiumProbability (5)) {
			_index = 5;
		} else if (_probability <= GetPremiumProbability (6)) {
			_index = 6;
		} else if (_probability <= GetPremiumProbability (7)) {
			_index = 7;
		} else if (_probability <= GetPremiumProbability (8)) {
			_index = 8;
		} else if (_probability <= GetPremiumProbability (9)) {
			_index = 9;
		} else if (_probability <= GetPremiumProbability (10)) {
			_index = 10;
		} else if (_probability <= GetPremiumProbability (11)) {
			_index = 11;
		} else if (_probability <= GetPremiumProbability (12)) {
			_index = 12;
		} else if (_probability <= GetPremiumProbability (13)) {
			_index = 13;
		} else if (_probability <= GetPremiumProbability (14)) {
			_index = 14;
		} else if (_probability <= GetPremiumProbability (15)) {
			_index = 15;
		} else if (_probability <= GetPremiumProbability (16)) {
			_index = 16;
		} else if (_probability <= GetPremiumProbability (17)) {
			_index = 17;
		} else if (_probability <= GetPremiumProbability (18)) {
			_index = 18;
		} else if (_probability <= GetPremiumProbability (19)) {
			_index = 19;
		} else if (_probability <= GetPremiumProbability (20)) {
			_index = 20;
		} else if (_probability <= GetPremiumProbability (21)) {
			_index = 21;
		} else if (_probability <= GetPremiumProbability (22)) {
			_index = 22;
		} else if (_probability <= GetPremiumProbability (23)) {
			_index = 23;
		} else if (_probability <= GetPremiumProbability (24)) {
			_index = 24;
		} else {
			_index = 0;
		}
		return _index;
	}

	/// <summary>
	/// Sums summonerProbability from 0 through _index, so index 2 returns w0 + w1 + w2. The sum is
	/// recalculated on every call.
	/// </summary>
	private float GetNormalProbability(float _index)
	{
		float _probability = 0;
		for (int i = 0; i < _index + 1; ++i) {
			_probability += this.summonerProbability [i];
		}
		return _probability;
	}

	private float GetPremiumProbability(float _index)
	{
		float _probability = 0;
		for (int i = 0; i < _index + 1; ++i) {
			_probability += this.summonerPremiumProbability [i];
		}
		return _probability;
	}

	/// <summary>
	/// Raises the click normal summon event.
	/// </summary>
	private void OnClickNormalSummon()
	{
		if (Managers.Audio != null)
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);

		// A roll starts only if the coin balance covers the full price; no money is taken until
		// the effect has finished.
		if (this.Coin >= this.SummonCoinPrice) {
			this.StartCoroutine (this.PlaySummon (1));
		} else {
			if (this.onNotEnoughCoinDelegate != null) {
				this.onNotEnoughCoinDelegate ();
			}
		}
	}

	private void OnClickPremiumSummon()
	{
		if (Managers.Audio != null)
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);

		if (this.Jewel >= this.SummonJewelPrice) {
			this.StartCoroutine (this.PlaySummon (2));
		} else {
			if (this.onNotEnoughJewelDelegate != null) {
				this.onNotEnoughJewelDelegate ();
			}
		}
	}

	/// <summary>
	/// Type 1 is a coin summon and any other value is a jewel summon. The result is rolled before
	/// the effect plays, and the popup opens about 2.5 seconds later.
	/// </summary>
	private IEnumerator PlaySummon(int _eventType)
	{
		if (Managers.Audio != null)
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_SUMMON, false);

		// The integer overload is used, so the roll is a whole number from 0 to 1000 inclusive.
		float _probability = UnityEngine.Random.Range (0, 1001);

		int _index;
		if (_eventType == 1) {
			_index = this.GetSummonNomalIndex (_probability);
		} else {
			_index = this.GetSummonPremiumIndex (_probability);
		}

		this.summonFxBg.SetActive (true);

		if (_eventType == 1) {
			this.summonNormalFX.SetActive (true);
		} else {
			this.summonPremiumFX.SetActive (true);
		}

		yield return new WaitForSeconds (2.5f);

		// Both effects are turned off, whichever type was played.
		this.summonNormalFX.SetActive (false);
		this.summonPremiumFX.SetActive (false);
		this.summonFxBg.SetActive (false);

		this.OpenSummonPopup (_index, _eventType);
	}

	/// <summary>
	/// Marks the rolled summoner as owned and charges for it. SetOpenSummoner returns true for a
	/// new summoner, which costs the full price; a duplicate costs half, so a price of 101 takes
	/// 50. The history fields are filled before the save so either handler can finish or undo the
	/// charge.
	/// </summary>
	private void OpenSummonPopup(int _index, int _eventType)
	{
		if (Managers.UserData != null) {
			bool _isOpenSummonIndex=Managers.UserData.SetOpenSummoner (_index);
			string _logStr=string.Empty;
			if(_isOpenSummonIndex)
			{
				if(_eventType == 1)
				{
					this.Coin -= this.SummonCoinPrice;
					_logStr=string.Format("openSummonerCoin_New_{0}_{1}",this.summonerDataList[_index].Type.ToString(),this.summonerDataList[_index].Grade.ToString());
					Managers.ConnectData.SendLog ("openSummonerCoin_New",this.summonerDataList[_index].Type.ToString(),this.summonerDataList[_index].Grade.ToString());
				}
				else
				{
					this.Jewel -= this.SummonJewelPrice;
					_logStr=string.Format("openSummonerJewel_New_{0}_{1}",this.summonerDataList[_index].Type.ToString(),this.summonerDataList[_index].Grade.ToString());
					Managers.ConnectData.SendLog ("openSummonerJewel_New",this.summonerDataList[_index].Type.ToString(),this.summonerDataList[_index].Grade.ToString());
				}
			}
			else
			{
				if(_eventType == 1)
				{
					this.Coin -= this.SummonCoinPrice/2;
					_logStr=string.Format("openSummonerCoin_Overlap__{0}_{1}",this.summonerDataList[_index].Type.ToString(),this.summonerDataList[_index].Grade.ToString());
					Managers.ConnectData.SendLog ("openSummonerCoin_Overlap",this.summonerDataList[_index].Type.ToString(),this.summonerDataList[_index].Grade.ToString());
				}
				else
				{
					this.Jewel -= this.SummonJewelPrice/2;
					_logStr=string.Format("openSummonerJewel_Overlap_{0}_{1}",this.summonerDataList[_index].Type.ToString(),this.summonerDataList[_index].Grade.ToString());
					Managers.ConnectData.SendLog ("openSummonerJewel_Overlap",this.summonerDataList[_index].Type.ToString(),this.summonerDataList[_index].Grade.ToString());
				}
			}

			this.isUseSummoner = false;
			this.historyIndex = _index;
			this.historyType = _eventType;
			this.historyIsOpen = _isOpenSummonIndex;

			// Pushes the new balance to Managers.UserData, then reads it back along with the
			// updated ownership.
			this.syncSendCharacterData ();
			this.syncReciveData ();

			// The delegate is registered before the data is sent, so the save result can reach
			// this object's handlers.
			setConnectDelegate(Managers.ConnectData);
			Managers.ConnectData.setUserData (_logStr);
		}
	}

	private void OnClickPagePrev()
	{
		if (Managers.Audio != null)
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);

		if(this.page > 1)
		{
			this.page -= 1;
			this.PageSetting (this.page);
		}
	}

	private void OnClickPageNext()
	{
		if (Managers.Audio != null)
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);

		// Allows pages 1 and 2 to move forward, so the page never goes past 3.
		if(this.page > 0 && this.page < 3)
		{
			this.page += 1;
			this.PageSetting (this.page);
		}
	}

	private void OnClickClose()
	{
		if (Managers.Audio != null)
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);

		// Tells the ranking UI the screen is closing and lets the owner refresh before this object
		// is hidden.
		this.rankingManager.OnClickCloseSummonerChangeUI ();

		if (this.onRefreshDelegate != null) {
			this.onRefreshDelegate ();
		}

		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Raises the click jewel purchase event.
	/// </summary>
	private void OnClickJewelPurchase()
	{
		if (Managers.Audio != null)
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);

		if (this.onBuyJewelDelegate != null) {
			this.onBuyJewelDelegate (this);
		}
	}

	/// <summary>
	/// Raises the click coin purchase event.
	/// </summary>
	private void OnClickCoinPurchase()
	{
		if (Managers.Audio != null)
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);

		if (this.onBuyCoinDelegate != null) {
			this.onBuyCoinDelegate (this);
		}
	}

	/// <summary>
	/// Handles only "SaveUserData". After a selection it just rebuilds the grid. After a summon or
	/// the special grant it shows the result popup from the history fields, refreshes, and moves to
	/// the page of the new index: above 14 is page 1, 5 to 14 is page 2, and 0 to 4 is page 3, so
	/// the special index 25 lands on page 1.
	/// </summary>
	protected override void DataStreamManagerEventMethod(string sendMode, int state)
	{
		if (sendMode == "SaveUserData") {
			if(this.isUseSummoner)
			{
				refreshTotal();
				this.SummonSetting();
			}
			else
			{
				if(this.isAllPurchased)
				{
					this.isAllPurchased=false;
				}
				this.summonPopup.OnUseSummoner += this.OnUseSummoner;
				this.summonPopup.OnCloserSummon += this.OnCloserSummon;

				this.summonPopup.CoinPrice=this.SummonCoinPrice;
				this.summonPopup.JewelPrice=this.SummonJewelPrice;
				// The popup receives historyType, so it can tell a coin, jewel or special grant
				// apart.
				this.summonPopup.SetSummonerSummonPopup (this.summonerDataList [this.historyIndex],this.localization_summonerName[this.historyIndex],this.SummonList [this.historyIndex],this.historyIsOpen,this.historyType);
				
				this.summonPopup.gameObject.SetActive (true);


				this.refreshTotal();

				if (this.historyIndex > 14) {
						if (this.page != 1) {
							this.page = 1;
							this.PageSetting (this.page);
						}
				} else if (this.historyIndex > 4) {
						if (this.page != 2) {
							this.page = 2;
							this.PageSetting (this.page);
						}
				} else {
					if (this.page != 3) {
						this.page = 3;
						this.PageSetting (this.page);
					}

				}

				if (this.onRefreshDelegate != null) {
						this.onRefreshDelegate ();
				}
			}
		}
	}

	/// <summary>
	/// Undoes the last action when the save fails. The special grant is logged again. A failed
	/// selection restores the previous summoner. A failed summon removes a newly owned summoner and
	/// refunds the full price, or refunds half for a duplicate, which matches what OpenSummonPopup
	/// charged. A network error popup follows in every case.
	/// </summary>
	protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)
	{
		if (sendMode == "SaveUserData") {
			if (this.isAllPurchased) {
				Managers.ConnectData.setUserData (string.Format ("Summon_{0}", this.maxSummonIndex+1));
				Managers.ConnectData.SendLog (string.Format ("Summon_{0}", this.maxSummonIndex+1));
			} else if (this.isUseSummoner) {
				Managers.UserData.CurrentSummoner = this.historySummoner;
			} else {
				if (this.historyIsOpen) {
					Managers.UserData.SetDeleteSummoner (historyIndex);
					if (this.historyType == 1) {
						this.Coin += this.SummonCoinPrice;
					} else {
						this.Jewel += this.SummonJewelPrice;
					}
				} else if (this.historyType == 1) {
					this.Coin += this.SummonCoinPrice/2;
				} else {
					this.Jewel += this.SummonJewelPrice/2;
				}
				// The refund is pushed to Managers.UserData before the reload so it is not
				// overwritten.
				this.syncSendCharacterData ();
				this.syncReciveData ();
			}
			Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
		}

	}

}
