/*
 * Runs one play session of a side-scrolling runner. Awake loads character, item and balance
 * values, wires the parallax, distance, pattern and fever-character events, and Start launches the
 * state machine. The flow is a chain of coroutines named exactly like GameState values: most of
 * them wait while gameState is unchanged, then start the coroutine named gameState.ToString(), so
 * any handler that assigns gameState moves the run on. Pickup, damage, boss and pattern callbacks
 * update health, timed items, fever slots, combo and score, which are kept as strings through
 * LoadingWindows. At the end the total is computed, then either shown directly or saved through
 * Managers.ConnectData before the result and ranking screens appear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Receives popup answers through the OnOk/OnCancel overrides and server and ranking replies
/// through the other overrides. setPopUpDelegate or setConnectDelegate is called just before each
/// popup or send, so those replies come back to this object.
/// </summary>
public class GameManager : PopupDelegate	//Using PopupDelegate for revive interface
{
	//game balance data
	//character balance can check in UserDataManager class
	public float gameSpeed = 1.7f;			//maingamestate gamespeed , level control using
	public float gameSpeedUpSeconds = 15f;	//game speed up second
	public float gameSpeedUpIncrease = 0.2f;//game speed increase value
	public float gameSpeedMax = 3f;			//Maximum game speed
	public GameObject tutorialUI = null;

	/// <summary>
	/// Speed given to DistanceManager and to the fever stage layers and fever patterns while fever
	/// mode runs.
	/// </summary>
	public float feverModeSpeed = 4f;		//Fever mode speed
	/// <summary>
	/// Speed used for the booster item, the start booster and the last booster. After death,
	/// PatternManagerStageState also uses it to roll new patterns.
	/// </summary>
	private float boosterSpeed = 10f;		//Booster item speed
	private float weaponDelay = 0.4f;		//weapon fire delay
	private float bulletSpeed = 3.5f;		//weapon speed
	private float itemUseTime1Shield = 10f;	//item shield speed
	private float itemUseTime2PowerUp = 5f;	//item damage up speed
	private float itemUseTime3Margnet = 5f;	//item magnet speed
	private float itemUseTime4Booster = 4f;	//item booster speed
	private float recoveryHPpercent = 0.3f;	//boss ending - get reward percent
	/// <summary>
	/// Combo weights are percents per combo point, and the score multiplier is 1 + Combo * weight /
	/// 100. With weight 50 and combo 4 a hit is worth three times its base score.
	/// </summary>
	private float weightTrapScore = 50f;	//Combo weight percent for trap score
	private float weightEnemyScore = 50f;	//Combo weight percent for enemy score
	private float weightBossScore = 50f;	//Combo weight percent for boss score
	/// <summary>
	/// A damage value of -10000 is turned into this percent of max health: 20 percent of 200 max HP
	/// deals 40.
	/// </summary>
	private float meteorDamagePercent = 20f;//Meteor damage percent
	private List<GameBalanceDataManager.BossData> bossDataList;

	/// <summary>
	/// characterNum chooses special rules: 1 starts with filler fever slots, 2 lengthens the
	/// booster, 3 adds attack, 4 keeps the magnet on and refuses magnet pickups, and 5 runs the
	/// timed special ability. weaponNum indexes the user weapon lists.
	/// </summary>
	int characterNum = 0, weaponNum = 0;	//Current character index,Current weapon index
	/// <summary>
	/// Percent added to every timed item's duration in SetItemClear.
	/// </summary>
	float characterItemBuff = 0;			//Current character extended time buff
	float currentWeaponDamage;				// Current weapon damage
	/// <summary>
	/// Latch that lets the summoner heal at 20 percent HP or less fire only once per life.
	/// ReviveEnd clears it.
	/// </summary>
	bool isUseSummonSpecialAbility = false;
	/// <summary>
	/// Lucky box index: 1 raises final coins, 2 raises weapon damage, 3 lowers damage taken and 4
	/// lowers max health. Each uses AbilityPercent from the matching LuckBoxDataList entry.
	/// </summary>
	private int luckyboxNum = 0;
	/// <summary>
	/// Indexed by characterNum. Entry 2 is an extra booster-duration percent, entry 3 an extra
	/// attack percent, and entry 5 the seconds of the special-ability countdown.
	/// </summary>
	private int[] characterSpecialAbilityPercentList = new int[6];
	GameBalanceDataManager.Summoner summoner;	//Current subcharacter info

	private BossEnemyObject _bossEnemyObject;
	private DHParallaxManager _parallaxManager;
	private GamePatternManager _gamePatternManager;
	private GuiManager guiManager;
	private DistanceManager distanceManager;

	/// <summary>
	/// Set by the game-over coroutines. Once true it blocks item and fever pickups, stage and boss
	/// changes, HP drain and healing.
	/// </summary>
	private bool isGameOver = false;
	private bool _isFeverMode = false;
	/// <summary>
	/// True during a booster item, the start booster or the last booster. While set, DecreaseHP
	/// stops draining and LevelControl raises gameSpeed without applying it to the layers.
	/// </summary>
	private bool isBooster = false;
	/// <summary>
	/// Comes from shop slot 3. While set, shield pickups (item 1) are ignored. A -10001 hit or
	/// ReviveEnd clears it.
	/// </summary>
	private bool haveShieldItem = false;
	private bool isVibrate = false;
	/// <summary>
	/// FeverTimeStart sets it true and ReviveEnd clears it. Together with characterNum 1 it decides
	/// whether the fever slots are pre-filled with the filler value 4.
	/// </summary>
	private bool isUseJokerFever = false;
	/// <summary>
	/// True from a boss start until that boss reports an end. Revive and death paths check it to
	/// send the boss away or to return to BossTime.
	/// </summary>
	private bool isBossTime = false;

	private GameObject mainCharacterObject;
	private GameObject mainCharacterResource;
	/// <summary>
	/// World-unit screen size taken from the orthographic camera in Awake. All character spawn and
	/// reset positions are fractions of it.
	/// </summary>
	private float screenSizeWidth;
	private float screenSizeHeight;
	private MainCharacter mainCharacter;
	private FeverCharacter feverCharacter;
	private Transform feverCharacterTransform;

	public GameObject JumpButton;
	public GameObject FireButton;
	public GameObject FireButtonAuto;
	public GameObject AutoFireOnButton;
	public GameObject AutoFireOffButton;

	public ProvocationUI provocationUI;
	public BoastChangeManager boastChangeManager;
	public CharacterSpecialAbilityUI characterSpecialAbilityUI;
	public UIButton rankingChanageCloseButton;
	public UIPanel gameUI;
	public UIPanel pauseUI;
	public UIPanel resultUI;

	//Main character start location
	float characterPositionX = 0.17f;
	/// <summary>
	/// Start position as fractions of the screen from the left and bottom edges. x = -(width * (0.5
	/// - 0.17)) places the character 0.33 screen widths left of the camera centre.
	/// </summary>
	float characterPositionY = 0.32f;

	//Main character info (Write to file)
	private int characterLevel = 1;		//Current character level
	private int weaponLevel = 1;		//Current weapon level
	private string characterMaxHealth = string.Empty;	//Current character hp
	/// <summary>
	/// Every get and set goes through LoadingWindows with Constants.DefalutAppName, so the value
	/// exists only as that string. The backing string starts empty and must be assigned, as
	/// SyncUserData does, before it is read.
	/// </summary>
	public float CharacterMaxHealth {
		get { return LoadingWindows.NextDfloat(characterMaxHealth, Constants.DefalutAppName); }
		set { characterMaxHealth = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	private string characterCurrentHealth = string.Empty;	//Current character hp
	/// <summary>
	/// Same string round trip as max health. Damage, drain and healing all read, change and write
	/// back through this property. Healing caps at max HP in some places and not in others.
	/// </summary>
	public float CharacterCurrentHealth {
		get { return LoadingWindows.NextDfloat(characterCurrentHealth, Constants.DefalutAppName); }
		set { characterCurrentHealth = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	/// <summary>
	/// Raised after each boss ends and during the last booster. Bosses receive it as stageLevel -
	/// 4, floored at 0.
	/// </summary>
	private int stageLevel = 1;	//stage level (background, meteor etc change)

	/// <summary>
	/// Starts as the string of 0. UpdateDistance writes it until the game is over, so the final
	/// value stays fixed for the score and save.
	/// </summary>
	private string distance = LoadingWindows.NextE(0, Constants.DefalutAppName);	// Current game traveling distance
	public int Distance {
		get { return LoadingWindows.NextDint(distance, Constants.DefalutAppName); }
		set { distance = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	/// <summary>
	/// Raised by OnCoinComplete. GameOver then applies the lucky box and summoner gold bonuses
	/// before the total is computed.
	/// </summary>
	private string coin = LoadingWindows.NextE(0, Constants.DefalutAppName);	//get coin while game playing
	public int Coin {
		get { return LoadingWindows.NextDint(coin, Constants.DefalutAppName); }
		set { coin = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	private string upgradeStone = LoadingWindows.NextE(0, Constants.DefalutAppName);	//get UpgradeStone while game playing
	public int UpgradeStone {
		get { return LoadingWindows.NextDint(upgradeStone, Constants.DefalutAppName); }
		set { upgradeStone = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	/// <summary>
	/// Kill score collected by PatternManagerStateDelegate. It is added unweighted to the total in
	/// GameOver.
	/// </summary>
	private string score = LoadingWindows.NextE(0f, Constants.DefalutAppName);	//Score get in game
	public float Score {
		get { return LoadingWindows.NextDfloat(score, Constants.DefalutAppName); }
		set { score = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	/// <summary>
	/// Per-type score tables loaded from balance data. Trap entries 0–6 match codes 101–107, enemy
	/// entries 0–2 match 151–153, and boss entries 0–3 match 1001–1004.
	/// </summary>
	private string[] trapScore;	//Score per each trap
	private string[] enemyScore;	//Score per each enemy
	private string[] bossScore;	//Score per each boss
	public float[] TrapScore {
		get { return LoadingWindows.NextDfloatArray(trapScore, Constants.DefalutAppName); }
		set { trapScore = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}
	public float[] EnemyScore {
		get { return LoadingWindows.NextDfloatArray(enemyScore, Constants.DefalutAppName); }
		set { enemyScore = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}
	public float[] BossScore {
		get { return LoadingWindows.NextDfloatArray(bossScore, Constants.DefalutAppName); }
		set { bossScore = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}
	
	/// <summary>
	/// Boss kill counters, raised in BossEnemyObjectEvent according to the pooled prefab name and
	/// added to the user totals in saveData.
	/// </summary>
	private string killBoss1 = LoadingWindows.NextE(0, Constants.DefalutAppName);	//equal kill boss1 count
	public int KillBoss1 {
		get { return LoadingWindows.NextDint(killBoss1, Constants.DefalutAppName); }
		set { killBoss1 = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	private string killBoss2 = LoadingWindows.NextE(0, Constants.DefalutAppName);	//equal kill boss2 count
	public int KillBoss2 {
		get { return LoadingWindows.NextDint(killBoss2, Constants.DefalutAppName); }
		set { killBoss2 = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	private string killBoss3 = LoadingWindows.NextE(0, Constants.DefalutAppName);	//equal kill boss3 count
	public int KillBoss3 {
		get { return LoadingWindows.NextDint(killBoss3, Constants.DefalutAppName); }
		set { killBoss3 = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	private string killBoss4 = LoadingWindows.NextE(0, Constants.DefalutAppName);	//equal kill boss4 count
	public int KillBoss4 {
		get { return LoadingWindows.NextDint(killBoss4, Constants.DefalutAppName); }
		set { killBoss4 = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	/// <summary>
	/// Revives used this run. It is compared with ReviveEnableCount before the revive popup is
	/// offered, and it indexes RevivePriceJewelList, so it must be raised only after the price is
	/// charged.
	/// </summary>
	private string reviveCount = LoadingWindows.NextE(0, Constants.DefalutAppName);	//equal revive count
	public int ReviveCount {
		get { return LoadingWindows.NextDint(reviveCount, Constants.DefalutAppName); }
		set { reviveCount = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	/// <summary>
	/// How many fevers of each type were started, counted in FeverTimeStart by the value in the
	/// third slot and sent in the result message.
	/// </summary>
	private string fever1 = LoadingWindows.NextE(0, Constants.DefalutAppName);	//equal using fever1 count
	public int Fever1 {
		get { return LoadingWindows.NextDint(fever1, Constants.DefalutAppName); }
		set { fever1 = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	private string fever2 = LoadingWindows.NextE(0, Constants.DefalutAppName);	//equal using fever2 count
	public int Fever2 {
		get { return LoadingWindows.NextDint(fever2, Constants.DefalutAppName); }
		set { fever2 = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	private string fever3 = LoadingWindows.NextE(0, Constants.DefalutAppName);	//equal using fever3 count
	public int Fever3 {
		get { return LoadingWindows.NextDint(fever3, Constants.DefalutAppName); }
		set { fever3 = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	/// <summary>
	/// Three fever slots where 0 means empty. Fever starts when the third slot becomes non-zero.
	/// The value 4 is the filler placed in the first two slots for characterNum 1.
	/// </summary>
	private int[] feverList = new int[3];		//Current item slot list
	/// <summary>
	/// Counts overlapping pickups per item index (1 shield, 2 power-up, 3 magnet, 4 booster, 5
	/// heal, 6 the second booster effect). Each pickup starts its own timer, and the effect is
	/// switched off only when the count returns to 0.
	/// </summary>
	private int[] itemGetCount = new int[10];	//Get item list

	/// <summary>
	/// Shop flags per slot: [1] doubles score, [2] adds 50 max HP, [3] gives a shield, [5] enables
	/// the last booster and skips the death sounds. Slot [4], the start booster, is read from
	/// Managers.UserData in Ready.
	/// </summary>
	private int[] currentShopItem = new int[6];	//Current using shop item list

	// Main combo count
	private string combo = LoadingWindows.NextE(0, Constants.DefalutAppName);	// Current combo count
	/// <summary>
	/// Reset to 0 by any damage or fall and raised by 1 for each scoring event. The raise happens
	/// after the score is weighted, so the current hit uses the previous count.
	/// </summary>
	public int Combo {
		get { return LoadingWindows.NextDint(combo, Constants.DefalutAppName); }
		set { combo = LoadingWindows.NextE(value, Constants.DefalutAppName); }
	}

	/// <summary>
	/// Updates the fever inventory slot
	/// </summary>
	/// <param name="_feverItemNum">_fever item number.</param>
	private void updateFeverList(int _feverItemNum) {
		// For characterNum 1 before any fever, the call with 0 from Initialize turns [0,0,0] into
		// [4,4,0]. The first real item N then finds slot 2 empty with a previous value of 4, and
		// since N is not 4 it becomes [4,4,N], so a single pickup fills the slots.
		if(isUseJokerFever == false && characterNum == 1) {

			for(int i = 1 ; i < 3 ; i ++) {
				if(feverList[i] == 0) {
					if(i == 1) {
						feverList[0] = 4;
						feverList[1] = 4;
						feverList[2] = _feverItemNum;
						break;
					} else {
						int preItemNum = feverList[i - 1];
						if(preItemNum != _feverItemNum) {
							feverList[0] = 4;
							feverList[1] = 4;
							feverList[2] = _feverItemNum;
							break;
						} else {
							feverList[i] = _feverItemNum;
							break;
						}
					}
				}
			}
		} else {

			// Normal filling: an item goes into the first empty slot only if the slot before it
			// holds the same item; otherwise the list restarts as [item,0,0]. Trace: [1,0,0] +1 →
			// [1,1,0], +2 → [2,0,0], and [1,1,0] +1 → [1,1,1], which starts fever.
			for(int i = 0 ; i < 3 ; i ++) {
				if(feverList[i] == 0) {
					if(i == 0) {
						feverList[0] = _feverItemNum;
						feverList[1] = 0;
						feverList[2] = 0;
						break;
					} else {
						int preItemNum = feverList[i -1];
									
						if(preItemNum != _feverItemNum) {
							feverList[0] = _feverItemNum;
							feverList[1] = 0;
							feverList[2] = 0;
							break;
						} else {
							feverList[i] = _feverItemNum;
							break;
						}
					}
				}
			}
		}

		// The GUI is refreshed on every call. A non-zero third slot starts fever right away, using
		// that slot's value as the fever type.
		guiManager.updateFeverSlot(feverList);
		if(feverList[2] != 0) {
			FeverTimeStart();
		}
	}

	/// <summary>
	/// Clears the memory.
	/// </summary>
	protected override void ClearMemory()
	{
		// Drops references to scene objects and managers before a scene load. It is called from
		// StartLoad and from the buttons that load MainTitle, and it ends with the base class
		// cleanup.
		tutorialUI = null;
		bossDataList = null;
		
		_bossEnemyObject = null;
		_parallaxManager = null;
		_gamePatternManager = null;
		guiManager = null;			
		distanceManager = null;	
		mainCharacterObject = null;
		mainCharacterResource = null;
		mainCharacter = null;
		feverCharacter = null;		
		_cameraShakeScript = null;
		
		provocationUI = null;
		characterSpecialAbilityUI = null;
		
		base.ClearMemory();
	}

	/// <summary>
	/// Syncs the user data. - Using Local
	/// </summary>
	void SyncUserData() {
		// Without Managers.UserData the character values keep their field defaults. Without
		// Managers.Balance the speed, item and score values do too.
		if(Managers.UserData != null) {
			characterNum = Managers.UserData.CurrentCharacter;
			characterLevel = Managers.UserData.CharacterLevelList[characterNum];
			summoner = Managers.UserData.UserInfor.Summoner;
			// Max HP = base health × (100 + summoner HpPercent) / 100, so 200 with 10 becomes 220.
			CharacterMaxHealth = Managers.UserData.CheckHealth(Managers.UserData.CurrentCharacter)*(100+summoner.HpPercent)/100f;
			weaponNum = Managers.UserData.CurrentWeapon;
			weaponLevel = Managers.UserData.WeaponLevelList[weaponNum];
			currentWeaponDamage = Managers.UserData.CheckDamage(weaponNum);

			characterItemBuff = Managers.UserData.CheckItemBuff(Managers.UserData.CurrentCharacter);
			luckyboxNum = Managers.UserData.LuckyBox;
			currentShopItem = Managers.UserData.CurrentShopItem;

			if (luckyboxNum == 4) {
				// Lucky box 4 then lowers it by its percent: 220 with a 10 percent entry becomes
				// 198. The shop bonus of 50 below is added last, giving 248.
				CharacterMaxHealth = CharacterMaxHealth * (100-Managers.Balance.Balance.LuckBoxDataList[4].AbilityPercent)/100;
			}
			
			if(currentShopItem[2] == 1) {
					CharacterMaxHealth += 50;
			}

			if(currentShopItem[3] == 1) {
				haveShieldItem = true;
			}
		}

		if(Managers.Balance != null) {
			gameSpeed = Managers.Balance.GameManagerInfo.GameSpeed;
			gameSpeedUpSeconds = Managers.Balance.GameManagerInfo.GameSpeedUpSeconds;
			gameSpeedUpIncrease = Managers.Balance.GameManagerInfo.GameSpeedUpIncrease;
			gameSpeedMax = Managers.Balance.GameManagerInfo.GameSpeedMax;
			TrapScore = Managers.Balance.Score.TrapScore;
			EnemyScore = Managers.Balance.Score.EnemyScore;
			BossScore = Managers.Balance.Score.BossScore;
			weightTrapScore = Managers.Balance.GameManagerInfo.WeightTrapScore;
			weightEnemyScore = Managers.Balance.GameManagerInfo.WeightEnemyScore;
			weightBossScore = Managers.Balance.GameManagerInfo.WeightBossScore;
			meteorDamagePercent = Managers.Balance.GameManagerInfo.MeteorDamagePercent;
			bossDataList = Managers.Balance.Balance.BossDataList;



			feverModeSpeed = Managers.Balance.GameManagerInfo.FeverModeSpeed;
			boosterSpeed = Managers.Balance.GameManagerInfo.BoosterSpeed;
			weaponDelay = Managers.Balance.GameManagerInfo.WeaponDelay;
			bulletSpeed = Managers.Balance.GameManagerInfo.BulletSpeed;
			itemUseTime1Shield = Managers.Balance.GameManagerInfo.ItemUseTime1Shield;
			itemUseTime2PowerUp = Managers.Balance.GameManagerInfo.ItemUseTime2PowerUp;
			itemUseTime3Margnet = Managers.Balance.GameManagerInfo.ItemUseTime3Margnet;
			itemUseTime4Booster = Managers.Balance.GameManagerInfo.ItemUseTime4Booster;			
			recoveryHPpercent = Managers.Balance.GameManagerInfo.RecoveryHPpercent;

			// The list comes straight from balance data. The special-ability countdown, damage and
			// booster rules all index it by characterNum.
			characterSpecialAbilityPercentList = Managers.Balance.GameManagerInfo.CharacterSpecialAbilityPercentList;
			


		}
		// Vibration defaults to on (preference value 1). Only a stored 0 turns it off.
		if (PlayerPrefs.GetInt("Vibration", 1) == 0)
		{
			isVibrate = false;	
		}
		else
		{
			isVibrate = true;
		}
	}

	/// <summary>
	/// Seconds left on the special-ability countdown. Zero means it is ready or has fired, and
	/// GiantEnd checks exactly that before restarting it.
	/// </summary>
	private float characterSpecialAbilityResetTime;
	/// <summary>
	/// Starts the time character special ability.
	/// </summary>
	/// <returns>The time character special ability.</returns>
	/// <param name="resetTime">Reset time.</param>
	IEnumerator StartTimeCharacterSpecialAbility(float resetTime) {
		// Counts down resetTime seconds and moves the UI fill from 0 to 1. With 10 s and 7.5 s
		// left the fill is 0.25. During fever the countdown holds its value instead of resetting.
		// The loop also ends early, without reaching zero, once the run enters a death, revive or
		// last-booster state.
		characterSpecialAbilityResetTime = resetTime;
		while(isGameOver == false && gameState != GameState.LastBoosterReady && gameState != GameState.LastBooster && gameState != GameState.BossTimeDie && gameState != GameState.ReviveReady && gameState != GameState.Revive && gameState != GameState.ReviveEnd) {
			if(_isFeverMode == false) {
				characterSpecialAbilityResetTime -= Time.smoothDeltaTime;
				characterSpecialAbilityUI.ChangeFillAmount((resetTime - characterSpecialAbilityResetTime)/resetTime);
				if(characterSpecialAbilityResetTime < 0) {
					characterSpecialAbilityResetTime = 0;
					characterSpecialAbilityUI.ChangeFillAmount(1f);
					break;
				}
			}
			yield return null;
		}

		// The action fires only if the countdown reached exactly 0 and the run is still in normal
		// play. For characterNum 5 it starts the background animation and grants item 2 (power-up)
		// through OnItemComplete, so the usual duration rules apply.
		if(characterSpecialAbilityResetTime == 0 && isGameOver == false && gameState != GameState.LastBoosterReady && gameState != GameState.LastBooster && _isFeverMode == false && gameState != GameState.BossTimeDie && gameState != GameState.ReviveReady && gameState != GameState.Revive && gameState != GameState.ReviveEnd && characterNum == 5) {
			characterSpecialAbilityUI.StartAnimaionBg();
			OnItemComplete(2);
		}
	}

	// Use this for initialization
	string strLoadedLevelName = string.Empty;
	/// <summary>
	/// The scene name is saved once here. Later HardGame checks read this copy, except the score
	/// weighting in PatternManagerStateDelegate.
	/// </summary>
	void Awake()
	{
		strLoadedLevelName = Application.loadedLevelName;
		
		Application.targetFrameRate = 60;
		
		// The pools are created before anything is spawned. Bosses and pattern objects come from
		// PoolManager.Spawn.
		MonoSingleton<PoolManager>.instance.InitPrefabPools();

		// SyncUserData must run first: health, characterNum and the speed values read below depend
		// on it.
		SyncUserData();

		_parallaxManager = GetComponent<DHParallaxManager>();
		_parallaxManager.ParallaxManagerEvent += ParallaxManagerDelegate;

		guiManager = GetComponent<GuiManager>();	
		
		distanceManager = GetComponent<DistanceManager>();
		distanceManager.UpdateDistance += UpdateDistance;

		screenSizeHeight = 2.0f * Camera.main.orthographicSize;
		screenSizeWidth = screenSizeHeight * Camera.main.aspect;

		_gamePatternManager = GetComponent<GamePatternManager>();
		_gamePatternManager.PatternManagerStageState += PatternManagerStageState;
		_gamePatternManager.PatternManagerStateDelegate += PatternManagerStateDelegate;
		
		Managers.Popup.GetComponentInChildren<UICamera>().allowMultiTouch = true;	

		// The fever character is created once at the lower-left screen corner and kept inactive
		// until OnFeverReadyComplete. Its coin pickups use the same OnCoinComplete handler as the
		// main character.
		if(feverCharacter == null) {

			GameObject feverCharacterResource = Resources.Load("Prefabs/Character/FeverCharacter") as GameObject;
			GameObject feverCharacterObject = Instantiate(feverCharacterResource, new Vector3(-(screenSizeWidth * 0.5f), -(screenSizeHeight * 0.5f) , 0), Quaternion.identity) as GameObject;
			feverCharacterTransform = feverCharacterObject.transform;
			feverCharacter = feverCharacterTransform.GetComponent<FeverCharacter>();
			feverCharacter.OnCoinComplete += OnCoinComplete;
			feverCharacterObject.SetActive(false);
		}




		// Only the HardGame scene gets the particle background. bgEffectTranform stays null
		// elsewhere, which is why the fever code checks it before use.
		if(strLoadedLevelName.Equals("HardGame")) {
			bgEffectTranform = Instantiate(hardGameBgEffectTranform) as Transform;
			bgEffectTranform.position = new Vector3(bgEffectTranform.position.x, bgEffectTranform.position.y, -0.002f);
			bgEffectTranform.particleSystem.Play();
		}
		// A run starts at full health. The prefab name is 1-based, so characterNum 0 loads
		// Prefabs/Character/Char_1_1. The object itself is created later, in setMainCharacter.
		CharacterCurrentHealth = CharacterMaxHealth;
		mainCharacterResource = Resources.Load("Prefabs/Character/Char_1_"+(characterNum+1)) as GameObject;
		_cameraShakeScript = GetComponent<DHCameraShake>();

		if(characterNum == 5) {
			characterSpecialAbilityUI.SetUI(characterNum);
		}

	}

	/// <summary>
	/// The leftover loading object is destroyed if present. The parallax starts at gameSpeed, and
	/// the coroutine named after the current gameState is started, which is Initialize for the
	/// default value 0.
	/// </summary>
	void Start()
	{
		setKaKaoManagerDelegate(Managers.KaKao);
		if(GameObject.Find("_LoadingGameMainManager") != null) {
			DestroyImmediate(GameObject.Find("_LoadingGameMainManager"));
		}
		_parallaxManager.StartCurrentStageLayer();
		_parallaxManager.ChangeSpeedStageLayer(gameSpeed);
		StartCoroutine(GamePatternInit());
		StartCoroutine(gameState.ToString());		
		Managers.Popup.ShowLoading(false);
	}

	/// <summary>
	/// Waits two frames before setting up and starting the main pattern rolling with a 1-second
	/// argument.
	/// </summary>
	IEnumerator GamePatternInit()
	{
		yield return null;
		yield return null;
		_gamePatternManager.InitSettingMainPatternSetRolling(gameSpeed, stageLevel);
		_gamePatternManager.StartCurrentPatternSetRolling(1f);
	}

	/// <summary>
	/// Spawns the main character at the start position and copies the level, weapon and
	/// sub-character values into it. Weapon numbers are passed 1-based. The event handlers are
	/// attached before Init, and LevelControl starts from here, so speed-ups begin once the
	/// character exists.
	/// </summary>
	void setMainCharacter()
	{	
		mainCharacterObject = Instantiate(mainCharacterResource, new Vector3(-(screenSizeWidth * (0.5f - characterPositionX)), -(screenSizeHeight * (0.5f - characterPositionY)) , 0), Quaternion.identity) as GameObject;
		mainCharacter = mainCharacterObject.GetComponent<MainCharacter>();
		mainCharacter.CharacterNum = characterNum;
		mainCharacter.CharacterLevel = characterLevel;
		mainCharacter.WeaponLevel = weaponLevel;
		mainCharacter.WeaponNum = weaponNum + 1;
		mainCharacter.WeaponDelay = weaponDelay;
		
		// Damage = weapon damage × (100 + summoner AttackPercent [+ entry 3 for characterNum 3]) /
		// 100, then lucky box 2 adds its percent. With 100, 10 and 20 the result is 130; with a 10
		// percent box it becomes 143.
		float damage = 0f;
		if(characterNum == 3) {
			damage = currentWeaponDamage*(100 + summoner.AttackPercent + characterSpecialAbilityPercentList[3])/100;
		} else {
			damage = currentWeaponDamage*(100 + summoner.AttackPercent)/100;
		}

		if(luckyboxNum == 2) {
			damage = damage * (100 + Managers.Balance.Balance.LuckBoxDataList[2].AbilityPercent)/100;
		}
		mainCharacter.WeaponDamage = damage;
		mainCharacter.BulletSpeed = bulletSpeed;
		mainCharacter.SubCharacterNum = summoner.Type;
		mainCharacter.SubCharacterGrade = summoner.Grade;
		
		mainCharacter.OnFeverReadyComplete += OnFeverReadyComplete;		
		mainCharacter.OnStateDelegate += OnCharacterStateDelegate;
		
		MainCharacterBody mainCharacterBody = mainCharacter.bodyScript;
		mainCharacterBody.OnCoinComplete += OnCoinComplete;
		mainCharacterBody.OnItemComplete += OnItemComplete;
		mainCharacterBody.OnFeverComplete += OnFeverComplete;
		mainCharacterBody.OnCharacterDamage += OnCharacterDamage;
		
		mainCharacter.Init();
		mainCharacter.characterState = MainCharacter.CharacterState.Run;
		
		StartCoroutine(LevelControl());
	}
	/// <summary>
	/// Updates the distance traveled in game.
	/// </summary>
	/// <param name="_distance">_distance.</param>
	void UpdateDistance(int _distance)
	{
		// Distance updates are ignored once the game is over, so the value used for the total and
		// the save stays fixed.
		if(gameState != GameState.GameOver && gameState != GameState.GameOverProvocation) {
			Distance = _distance;
		}
	}

	/// <summary>
	/// Raises the coin complete event.
	/// Item get callback event function
	/// </summary>
	/// <param name="_coinIndex">_coin color index.</param>
	protected virtual void OnCoinComplete(int _coinIndex)
	{
		// Coin colour 1 gives 3, 2 gives 2, 3 gives 1 and 4 gives 10. Any other index gives 0.
		// Index 100 adds one upgrade stone instead and does not refresh the coin display.
		int amount = 0;		
		if(_coinIndex == 1) {
			amount = 3;
		} else if(_coinIndex == 2) {
			amount = 2;
		} else if(_coinIndex == 3) {
			amount = 1;
		} else if(_coinIndex == 4) {
			amount = 10;
		} 

		if(_coinIndex == 100) {
			UpgradeStone ++;
		} else {
			Coin += amount;
			guiManager.Coin = Coin;
		}
	}
	
	//setting item
	/// <summary>
	/// Raises the item complete event.
	/// Items can get event.
	/// The 5th character ignores magnet items, and shield items are ignored while the shop shield is held.
	/// </summary>
	/// <param name="_itemIndex">_item name.</param>
	void OnItemComplete(int _itemIndex)
	{
		// Magnet pickups are refused for characterNum 4, which gets a permanent magnet in
		// Initialize.
		if (characterNum == 4 && _itemIndex == 3) return;
		if (haveShieldItem && _itemIndex == 1) return;

		// No items during or after game over or the last booster. A booster pickup during the
		// start booster is refused so the two speed changes do not stack.
		if(isGameOver == true || gameState == GameState.LastBooster || gameState == GameState.LastBoosterReady || (gameState == GameState.StartBooster && _itemIndex == 4)) {
			return;
		}


		// Item 5 heals instantly by RecoveryHP_bossReward, capped at max HP, and still goes
		// through the count and timer below.
		if(_itemIndex == 5) {
			CharacterCurrentHealth += Managers.Balance.GameManagerInfo.RecoveryHP_bossReward;
			if(CharacterMaxHealth < CharacterCurrentHealth) {
				CharacterCurrentHealth = CharacterMaxHealth;
			}

			guiManager.updateHealth(CharacterMaxHealth, CharacterCurrentHealth);
		}

		// Each pickup adds one to the count and starts its own timer, so taking a second shield
		// while one is active extends the effect to the later timer.
		itemGetCount[_itemIndex]++;
		mainCharacter.setItemAction(_itemIndex, true);
		StartCoroutine(SetItemClear(_itemIndex));
		
		// Only the first booster changes speeds. Pattern objects move at boosterSpeed with
		// gameSpeed passed alongside, the character becomes unbeatable, and item 6 is granted
		// recursively so its effect and timer run next to the booster.
		if(_itemIndex == 4 && isBooster == false) {
			isBooster = true;
			StartCoroutine(mainCharacter.StartUnbeatable());
			_gamePatternManager.ChangeCurrentPatternObjectSetMoveSpeed(boosterSpeed, gameSpeed);
			_parallaxManager.ChangeSpeedStageLayer(boosterSpeed);
			mainCharacter.characterState = MainCharacter.CharacterState.Booster;
			distanceManager.Speed = boosterSpeed;
			OnItemComplete(6);
		}
	}
	
	
	/// <summary>
	/// Sets the item clear.
	/// Items can check total get count. last time of items.
	/// </summary>
	/// <returns>The item clear.</returns>
	/// <param name="_itemIndex">_item name.</param>
	IEnumerator SetItemClear(int _itemIndex)
	{
		// Duration = base time × (100 + characterItemBuff) / 100, so a 10 s shield with a 20
		// percent buff lasts 12 s. The booster and item 6 also add entry 2 for characterNum 2: 4 s
		// with 0 and 25 gives 5 s. Items without their own rule wait 5 s.
		float waitTime = 5f;
		if(_itemIndex == 1) {
			waitTime = itemUseTime1Shield * (100 + characterItemBuff)/100;			
		} else if(_itemIndex == 2) {
			waitTime = itemUseTime2PowerUp * (100 + characterItemBuff)/100;
		} else if(_itemIndex == 3) {
			waitTime = itemUseTime3Margnet * (100 + characterItemBuff)/100;
		} else if(_itemIndex == 4 || _itemIndex == 6) {
			if(characterNum == 2) {
				waitTime = itemUseTime4Booster * (100 + characterItemBuff + characterSpecialAbilityPercentList[2])/100;
			} else {
				waitTime = itemUseTime4Booster * (100 + characterItemBuff)/100;
			}
		}
		
		yield return new WaitForSeconds(waitTime);
		
		// Only the timer that brings the count to 0 switches the effect off.
		itemGetCount[_itemIndex]--;
		
		if(itemGetCount[_itemIndex] == 0)
		{
			mainCharacter.setItemAction(_itemIndex, false);
			// The booster's end restores gameSpeed to patterns, parallax and distance unless fever
			// has taken over the speeds. It clears the current pattern objects with argument 10
			// and gives an unbeatable window. isBooster is cleared in every case.
			if(_itemIndex == 4) {
				if(_isFeverMode == false) {
					_gamePatternManager.ChangeCurrentPatternObjectSetMoveSpeed(gameSpeed);
					_gamePatternManager.DestroyCurrentPatternObjects(10);
					_parallaxManager.ChangeSpeedStageLayer(gameSpeed);
					distanceManager.Speed = gameSpeed;
					StartCoroutine(mainCharacter.StartUnbeatable());
					mainCharacter.BoosterEnd();
				}
				isBooster = false;
			}
		}
	}

	/// <summary>
	/// Main character state delegate event
	/// </summary>
	/// <param name="state">changed character state.</param>
	void OnCharacterStateDelegate(MainCharacter.CharacterState state)
	{
		// DeadAir needs no action. When the character lands dead, the revive popup is offered
		// while ReviveCount is below ReviveEnableCount; otherwise the run moves to
		// LastBoosterReady. After the last booster, GameOverReady moves to the provocation screen.
		if (state == MainCharacter.CharacterState.DeadAir) {
		} else if (state == MainCharacter.CharacterState.DeadGround || state ==  MainCharacter.CharacterState.DropDead) {
			if(gameState == GameState.ReviveReady) {
				if(ReviveCount < Managers.Balance.GameManagerInfo.ReviveEnableCount) {
						this.setPopUpDelegate(Managers.Popup);
						Managers.Popup.ShowPopupRevive(ReviveCount);
				} else {
					gameState = GameState.LastBoosterReady;
				}
			} else if(gameState == GameState.GameOverReady) {
				gameState = GameState.GameOverProvocation;
			} else if(gameState == GameState.BossTimeDie || gameState == GameState.Playing) {
				if(ReviveCount < Managers.Balance.GameManagerInfo.ReviveEnableCount) {
					setPopUpDelegate(Managers.Popup);
					Managers.Popup.ShowPopupRevive(ReviveCount);
				} else {
					gameState = GameState.LastBoosterReady;
				}
			}
		} else if (state == MainCharacter.CharacterState.CharacterIntro) {
			// The character reports the end of its intro, which releases the CharacterIntro
			// coroutine into Ready.
			gameState = GameState.Ready;
		} else if (state == MainCharacter.CharacterState.GiantEnd) {

			// The giant form pauses the characterNum 5 countdown. When it ends, the countdown
			// restarts by name only if it had already finished (value 0).
			if(characterNum == 5 && characterSpecialAbilityResetTime == 0) {
				characterSpecialAbilityUI.StopAnimaionBg();
				StartCoroutine("StartTimeCharacterSpecialAbility", (float)characterSpecialAbilityPercentList[characterNum]);
			}
		} else if (state == MainCharacter.CharacterState.GiantReady) {
			// The countdown is stopped by the same string name it was started with, then shown as
			// full and ready.
			if(characterNum == 5) {
				StopCoroutine("StartTimeCharacterSpecialAbility");
				characterSpecialAbilityResetTime = 0;
				characterSpecialAbilityUI.ChangeFillAmount(1f);
				characterSpecialAbilityUI.StartAnimaionBg();
			}

		} else if (state == MainCharacter.CharacterState.DropDeadReady) {	//Have revive

			// A fall resets the combo and enters the death state; inside a boss fight that is
			// BossTimeDie, so ReviveEnd can return to BossTime.
			Combo = 0;
			if(gameState == GameState.BossTime) {
				gameState = GameState.BossTimeDie;
			} else {
				gameState = GameState.ReviveReady;
			}

		} else if (state == MainCharacter.CharacterState.DropDead) {	//Not have revive
			if(ReviveCount < Managers.Balance.GameManagerInfo.ReviveEnableCount) {
				setPopUpDelegate(Managers.Popup);
				Managers.Popup.ShowPopupRevive(ReviveCount);
			} else {
				gameState = GameState.LastBoosterReady;
			}
		}
		

	}
	
	/// <summary>
	/// Raises the ok event.
	/// revive popup -> ok function
	/// </summary>
	/// <param name="pd">popup delegate class</param>
	protected override void OnOk(PopupDelegate pd)
	{
		// ReceiveUI is the revive popup. In login mode the jewel price for the current ReviveCount
		// is charged and the user data saved; the save reply in DataStreamManagerEventMethod then
		// sets Revive. Offline the state changes at once. The count is raised after the price is
		// read.
		if(pd.PopupType == PopupDelegate.type.ReceiveUI) {
			if(PlayerPrefs.GetInt("isLoginMode", 0) == 1) {
				Managers.UserData.Jewel = Managers.UserData.Jewel - Managers.Balance.GameManagerInfo.RevivePriceJewelList[ReviveCount];
				this.setConnectDelegate(Managers.ConnectData);
				Managers.ConnectData.setUserData("Revive_count_" + ReviveCount.ToString());
				Managers.ConnectData.SendLog("ReviveOK", ReviveCount.ToString());
			} else {
				gameState = GameState.Revive;
			}
			ReviveCount = ReviveCount + 1;
			pd.gameObject.SetActive(false);
		} else if(pd.PopupType == PopupDelegate.type.CommonOkCanel) {
			PopupCommonOkCancel p = pd.GetComponent<PopupCommonOkCancel>();
			// The network-retry popup only sends the same save again. The jewels were already
			// charged in the earlier OnOk.
			if(p.commonType == PopupCommonOkCancel.CommonType.ReviveRetryNetwork) {
				this.setConnectDelegate(Managers.ConnectData);
				Managers.ConnectData.setUserData("Revive_count_" + ReviveCount.ToString());
				Managers.ConnectData.SendLog("ReviveOK", ReviveCount.ToString());
				pd.gameObject.SetActive(false);
			}

		}
	}

	/// <summary>
	/// Raises the cancel event.
	/// revive popup -> cancel function
	/// </summary>
	/// <param name="pd">popup delegate class</param>
	protected override void OnCancel(PopupDelegate pd)
	{
		// Declining a revive sends any active boss away and leads to the last booster or game
		// over.
		if(pd.PopupType == PopupDelegate.type.ReceiveUI) {
			if(isBossTime) {
				_bossEnemyObject.EscapeEnemyObject();
			}
			Managers.ConnectData.SendLog("ReviveCancel", ReviveCount.ToString());
			gameState = GameState.LastBoosterReady;
		} else if(pd.PopupType == PopupDelegate.type.CommonOkCanel) {
			PopupCommonOkCancel p = pd.GetComponent<PopupCommonOkCancel>();
			// Giving up after a failed save undoes the charge. Trace: OnOk at count 0 charged
			// price[0] and set the count to 1; here the count returns to 0 and price[0] is
			// refunded.
			if(p.commonType == PopupCommonOkCancel.CommonType.ReviveRetryNetwork) {
				ReviveCount = ReviveCount - 1;
				Managers.UserData.Jewel = Managers.UserData.Jewel + Managers.Balance.GameManagerInfo.RevivePriceJewelList[ReviveCount];

				if(isBossTime) {
					_bossEnemyObject.EscapeEnemyObject();
				}
				gameState = GameState.LastBoosterReady;
			}
			
		}
	}
	
	/// <summary>
	/// Ons the character damage.
	/// boss, enemy, trap object attack function
	/// </summary>
	/// <param name="_Damage">_Damage. trap is -10000, -10001, -10002. bosss and enemy is _damage</param>
	void OnCharacterDamage(float _Damage)
	{
		// Negative values are codes, not damage. -10000 becomes the meteor percent of max HP.
		// -10001 only vibrates and removes the shop shield. -10002 only vibrates.
		if(_Damage == -10000) {
			_Damage = CharacterMaxHealth * meteorDamagePercent /100;
		} else if(_Damage == -10001) {
			
			if(isVibrate == true) {
				Handheld.Vibrate();
			}
			haveShieldItem = false;
			return;
		} else if(_Damage == -10002) {
			if(isVibrate == true) {
				Handheld.Vibrate();
			}
			return;
		}
		
		// Lucky box 3 lowers real damage by its percent: 40 with 25 percent becomes 30.
		if(luckyboxNum == 3) {
			_Damage = _Damage * (100-Managers.Balance.Balance.LuckBoxDataList[3].AbilityPercent)/100;
		}
		Combo = 0;

		CharacterCurrentHealth -= _Damage;
		guiManager.updateHealth(CharacterMaxHealth, CharacterCurrentHealth);
		
		_cameraShakeScript.DoCameraShake(0.05f, 0.004f);
		
		if(isVibrate == true) {
			Handheld.Vibrate();
		}
		StartCoroutine(guiManager.CharacterDamaged());
		
		// While alive, a summoner with SpecialAbility 1 heals half of max HP over time once HP
		// falls to 20 percent or less, guarded by isUseSummonSpecialAbility. At 0 HP or less the
		// run enters BossTimeDie or ReviveReady.
		if(CharacterCurrentHealth > 0) {
			if(isUseSummonSpecialAbility == false) {
				if(summoner.SpecialAbility == 1 && CharacterCurrentHealth <= CharacterMaxHealth * 0.2) {
				isUseSummonSpecialAbility = true;
				StartCoroutine(RecoveryHP(0.5f, true));
				}
			}
		} else {
			if(gameState == GameState.BossTime) {
				gameState = GameState.BossTimeDie;
			} else {
				gameState = GameState.ReviveReady;
			}
		}
		
	}
	public bool IsFerverMode
	{
		get { return _isFeverMode; }
	}
	/// <summary>
	/// Decreases the HP.
	/// Meteor take damage for decrease HP. function
	/// </summary>
	/// <returns>The HP.</returns>
	/// <param name="delay">Delay.</param>
	/// <param name="_Damage">_Damage.</param>
	IEnumerator DecreaseHP(float delay, float _Damage)
	{
		// Loops for the whole session and takes _Damage every delay seconds. With 0.5 s and 1
		// damage that is about 2 HP per second. The elapsed time only advances during normal play,
		// so fever, booster and death states pause the drain without resetting it. HP reaching 0
		// here also triggers the death states.
		float t = 0f;
		while(true) {
			if(isGameOver == false && gameState != GameState.LastBoosterReady && gameState != GameState.LastBooster && _isFeverMode == false && gameState != GameState.BossTimeDie && gameState != GameState.ReviveReady && gameState != GameState.Revive && gameState != GameState.ReviveEnd && isBooster == false) {
				if(t < delay) {
					t += Time.smoothDeltaTime;
				} else {
					t = 0f;
					CharacterCurrentHealth -= _Damage;
					guiManager.updateHealth(CharacterMaxHealth, CharacterCurrentHealth);
					if(CharacterCurrentHealth > 0) {
						if(isUseSummonSpecialAbility == false) {
							if(summoner.SpecialAbility == 1 && CharacterCurrentHealth <= CharacterMaxHealth * 0.2) {
								isUseSummonSpecialAbility = true;
								StartCoroutine(RecoveryHP(0.5f, true));						
							}							
						}
					} else {
						Combo = 0;
						if(gameState == GameState.BossTime) {
							gameState = GameState.BossTimeDie;
						} else {
							gameState = GameState.ReviveReady;
						}
					}
				}
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Recoverys the HP.
	/// Boss reward, Subcharacter special ability, ending animation function
	/// </summary>
	/// <returns>The HP.</returns>
	/// <param name="_amount">_amount.</param>
	/// <param name="isPercentage">If set to <c>true</c> is percentage.</param>
	IEnumerator RecoveryHP(float _amount, bool isPercentage)
	{
		// Ignored after death or game over. With isPercentage, the heal is that fraction of max HP
		// with no cap; otherwise it is capped at the missing HP. The heal is spread over 1.5 s:
		// with 200 max HP and 0.5 each 0.02 s frame adds about 1.33 HP.
		if(isGameOver == false && gameState != GameState.LastBoosterReady && gameState != GameState.LastBooster && gameState != GameState.BossTimeDie && gameState != GameState.ReviveReady) {

			float maxTime = 1.5f;
			mainCharacter.setItemAction(5, true);
			
			float recoveryhp = 0;
			
			if(isPercentage == true) {
				recoveryhp = CharacterMaxHealth * _amount;
			} else {
				recoveryhp = _amount;
				if(recoveryhp + CharacterCurrentHealth > CharacterMaxHealth) {
					recoveryhp = CharacterMaxHealth - CharacterCurrentHealth;
				}
			}
			
			float totalTime = 0f;
			float newTime = 0f;
			
			while(totalTime < maxTime) {
				newTime = Time.smoothDeltaTime;
				totalTime = totalTime + newTime;
				
				// The last frame is trimmed so the frame times sum to exactly maxTime and the full
				// heal amount is applied once.
				if(totalTime > maxTime) {
					newTime = newTime - (totalTime - maxTime);
					totalTime = maxTime;
				}

				CharacterCurrentHealth = CharacterCurrentHealth + ((recoveryhp * newTime)/maxTime);
				guiManager.updateHealth(CharacterMaxHealth, CharacterCurrentHealth);
				yield return null;
			}
			
			mainCharacter.setItemAction(5, false);
		}
	}
	
	/// <summary>
	/// Parallaxs the manager delegate.
	/// stage background starting and changing event delegate function
	/// </summary>
	/// <param name="stateString">State string.</param>
	/// <param name="state">State.</param>
	void ParallaxManagerDelegate(string stateString, int state)
	{
		// Replies from the parallax transitions: the fever stage start begins fever pattern
		// rolling after 0.5, and the main stage return restores gameSpeed and main patterns for
		// the current stage.
		if(stateString.Equals("StartFeverMode")) {
			_gamePatternManager.StartCurrentPatternSetRolling(0.5f);
		} else if(stateString.Equals("StartMainMode")) {
			_parallaxManager.ChangeSpeedStageLayer(gameSpeed);
			_gamePatternManager.InitSettingMainPatternSetRolling(gameSpeed, stageLevel);
			_gamePatternManager.ChangePatternSetFromFeverToMain();
			_gamePatternManager.StartCurrentPatternSetRolling(1.0f);
		}
	}


	/// <summary>
	/// Patterns the manager stage state.
	/// for next stage balancing start and end setting functions.
	/// </summary>
	/// <param name="state">State.</param>
	void PatternManagerStageState(int state)
	{
		// After death, during the last booster or the provocation screen, stage ends only advance
		// the stage and roll new patterns at boosterSpeed; no bosses spawn.
		if(isGameOver == true) {
			return;
		}
		
		if(gameState == GameState.LastBooster || gameState == GameState.LastBoosterReady || gameState == GameState.GameOverProvocation) {
			stageLevel = stageLevel + 1;
			_gamePatternManager.InitSettingMainPatternSetRolling(boosterSpeed, stageLevel);
			_gamePatternManager.StartCurrentPatternSetRolling(3f);
			return;
		}
		
		// Bosses get the stage level minus 4, floored at 0. Stage 6 passes 2.
		float usedStageLevel = stageLevel - 4;
		if(usedStageLevel < 0) {
			usedStageLevel = 0;
		}
		
		// Codes 101–104 start bosses 1–4 from bossDataList[0..3]. Each spawns from the pool,
		// subscribes BossEnemyObjectEvent and starts; the four Reset calls take different
		// parameter sets, and boss 3 also receives gameSpeed.
		if(state == 101) {	// Boss 1 start
			isBossTime = true;
			
			System.GC.Collect();
			gameState = GameState.BossTime;//BossTime
			
			float bossTime;
			float bossHealth;	// boss health
			float attackDelayTime_1_1;	// attack delay
			float attackTime;	// attack time
			float attackDamage1;	// boss take the damage
			float bulletSpeed;	// boss bulletspeed
			
			GameBalanceDataManager.BossData _boss = bossDataList[0];
			bossTime = _boss.BossTime;
			bossHealth = _boss.BossHealth;
			attackDelayTime_1_1 = _boss.AttackDelayTime_1_1;
			attackTime = _boss.AttackTime;
			attackDamage1 = _boss.AttackDamage1;
			bulletSpeed = _boss.BulletSpeed;
			
			GameObject boss1Object = PoolManager.Spawn("Boss1EnemyObject");
			_bossEnemyObject = boss1Object.GetComponent<Boss1EnemyObject>();
			
			_bossEnemyObject.BossEnemyObjectEvent += BossEnemyObjectEvent;
			_bossEnemyObject.ResetBossEnemy1Object(usedStageLevel, bossTime, bossHealth, attackDelayTime_1_1, attackTime, attackDamage1, bulletSpeed);
			_bossEnemyObject.StartBossEnemyObject();
			

		} else if(state == 102) {	// Boss 2 start
			isBossTime = true;
			
			System.GC.Collect();
			
			float bossTime;
			float bossHealth;	// boss health
			float attackDelayTime_1_1;	// attack delay
			float attackDelayTime_2; // attack delay 2
			float attackDamage1; //boss take the damage
			float bulletSpeed; //boss bulletspeed
			
			GameBalanceDataManager.BossData _boss = bossDataList[1];
			bossTime = _boss.BossTime;
			bossHealth = _boss.BossHealth;
			attackDelayTime_1_1 = _boss.AttackDelayTime_1_1;
			attackDelayTime_2 = _boss.AttackDelayTime_2;
			attackDamage1 = _boss.AttackDamage1;
			bulletSpeed = _boss.BulletSpeed;
			
			gameState = GameState.BossTime;
			GameObject boss2Object = PoolManager.Spawn("Boss2EnemyObject");
			_bossEnemyObject = boss2Object.GetComponent<Boss2EnemyObject>();

			_bossEnemyObject.BossEnemyObjectEvent += BossEnemyObjectEvent;
			_bossEnemyObject.ResetBossEnemy2Object(usedStageLevel, bossTime, bossHealth, attackDelayTime_1_1, attackDelayTime_2, attackDamage1, bulletSpeed);
			_bossEnemyObject.StartBossEnemyObject();
			
		} else if(state == 103) {	// Boss 3 start
			isBossTime = true;			

			System.GC.Collect();
			
			float bossTime;
			float bossHealth;	// boss health
			float attackDelayTime_1_1;	// attack delay
			float attackDelayTime_1_2;	// attack delay
			float attackDelayTime_2; // attack delay 2
			float attackDamage1;//boss take the damage
			float attackDamage2;//boss meteor take the damage
			float bulletSpeed;//boss bulletspeed
			
			GameBalanceDataManager.BossData _boss = bossDataList[2];
			bossTime = _boss.BossTime;
			bossHealth = _boss.BossHealth;
			attackDelayTime_1_1 = _boss.AttackDelayTime_1_1;
			attackDelayTime_1_2 = _boss.AttackDelayTime_1_2;
			attackDelayTime_2 = _boss.AttackDelayTime_2;
			attackDamage1 = _boss.AttackDamage1;
			attackDamage2 = _boss.AttackDamage2;
			bulletSpeed = _boss.BulletSpeed;
			
			gameState = GameState.BossTime;
			GameObject boss3Object = PoolManager.Spawn("Boss3EnemyObject");
			_bossEnemyObject = boss3Object.GetComponent<Boss3EnemyObject>();
			
			
			_bossEnemyObject.BossEnemyObjectEvent += BossEnemyObjectEvent;
			_bossEnemyObject.ResetBossEnemy3Object(usedStageLevel, bossTime, bossHealth, attackDelayTime_1_1, attackDelayTime_1_2, attackDelayTime_2, attackDamage1, attackDamage2, bulletSpeed, gameSpeed);
			_bossEnemyObject.StartBossEnemyObject();
			
		} else if(state == 104) {	// Boss 4 start
			isBossTime = true;
			
			System.GC.Collect();
			
			float bossTime;
			float bossHealth;	// boss health
			float attackDelayTime_1_1;	// attack delay
			float attackDelayTime_1_2;	// attack delay
			float attackDamage1;//boss take the damage
			float bulletSpeed;//boss bulletspeed
			
			GameBalanceDataManager.BossData _boss = bossDataList[3];
			bossTime = _boss.BossTime;
			bossHealth = _boss.BossHealth;
			attackDelayTime_1_1 = _boss.AttackDelayTime_1_1;
			attackDelayTime_1_2 = _boss.AttackDelayTime_1_2;
			attackDamage1 = _boss.AttackDamage1;
			bulletSpeed = _boss.BulletSpeed;
			
			gameState = GameState.BossTime;
			GameObject boss4Object = PoolManager.Spawn("Boss4EnemyObject");
			_bossEnemyObject = boss4Object.GetComponent<Boss4EnemyObject>();
			
			_bossEnemyObject.BossEnemyObjectEvent += BossEnemyObjectEvent;
			_bossEnemyObject.ResetBossEnemy4Object(usedStageLevel, bossTime, bossHealth, attackDelayTime_1_1, attackDelayTime_1_2, attackDamage1, bulletSpeed);
			_bossEnemyObject.StartBossEnemyObject();
			
		} else if(state == 500) {	// fever mode pattern end
			// Code 500 marks the end of the fever pattern set and returns to main play.
			FeverTimeEnd();
		}
	}
	
//************** Boss Ctrlloler Stage Setting ***************
	/// <summary>
	/// Boss the enemy object event. callback for events by bosses
	/// </summary>
	/// <param name="bossEnemyObject">boss entitty.</param>
	/// <param name="state">state.</param>
	void BossEnemyObjectEvent(BossEnemyObject bossEnemyObject, int state)
	{
		// The stored boss reference is dropped on every event. The rest of the handler uses the
		// bossEnemyObject argument.
		if( _bossEnemyObject != null) {
			_bossEnemyObject = null;
			
		}
		
		// 200 only clears the boss flag. 300 means the boss timed out: if the player is still
		// alive, play resumes at the next stage.
		if(state == 200) {	// Boss action end (goto UI end)	
			isBossTime = false;
		} else if(state == 300) {	// boss clear (Boss time is end)
			isBossTime = false;
			if(CharacterCurrentHealth > 0) {
				gameState = GameState.Playing;
				stageLevel ++;
				_gamePatternManager.InitSettingMainPatternSetRolling(gameSpeed, stageLevel);
				_gamePatternManager.StartCurrentPatternSetRolling(3f);
			}
			
		} else if(state == 400) {	// boss killed
			
			// 400 means the boss was killed: an unbeatable window, the boss reward heal, a coin
			// set at the boss position, then score through code 1001–1004 chosen by the pool
			// prefab name, and the next stage.
			isBossTime = false;
			gameState = GameState.Playing;
			StartCoroutine(mainCharacter.StartUnbeatable());
			
			StartCoroutine(RecoveryHP(Managers.Balance.GameManagerInfo.RecoveryHP_bossReward, false));
			_gamePatternManager.CreateCoinSet(gameSpeed, stageLevel, bossEnemyObject.ThisTransform.position, 400);
			string medName = bossEnemyObject.GetComponent<PoolObject>().PrefabName;
			if(medName == "Boss1EnemyObject") {
				KillBoss1 ++;
				PatternManagerStateDelegate(null, 1001, bossEnemyObject.ThisTransform);
				_gamePatternManager.CreateScore(gameSpeed, "ScoreTextMesh", bossEnemyObject.ThisTransform.position, 1001, stageLevel);
				
			} else if(medName == "Boss2EnemyObject") {
				KillBoss2 ++;
				PatternManagerStateDelegate(null, 1002, bossEnemyObject.ThisTransform);
				_gamePatternManager.CreateScore(gameSpeed, "ScoreTextMesh", bossEnemyObject.ThisTransform.position, 1002, stageLevel);
				
			} else if(medName == "Boss3EnemyObject") {
				KillBoss3 ++;
				PatternManagerStateDelegate(null, 1003, bossEnemyObject.ThisTransform);
				_gamePatternManager.CreateScore(gameSpeed, "ScoreTextMesh", bossEnemyObject.ThisTransform.position, 1003, stageLevel);
				
			} else if(medName == "Boss4EnemyObject") {
				KillBoss4 ++;
				PatternManagerStateDelegate(null, 1004, bossEnemyObject.ThisTransform);
				_gamePatternManager.CreateScore(gameSpeed, "ScoreTextMesh", bossEnemyObject.ThisTransform.position, 1004, stageLevel);
				
			}
			
			stageLevel ++;
			_gamePatternManager.InitSettingMainPatternSetRolling(gameSpeed, stageLevel);
			_gamePatternManager.StartCurrentPatternSetRolling(3f);
			
		}
	}
	
//***************Score pattern manage**********************
	/// <summary>
	/// Patterns the manager state delegate setting the score event
	/// Enemy, Trap, Boss score is have combo weight.
	/// But fever mode does not have a combo weight
	/// </summary>
	/// <param name="state">state.</param>
	void PatternManagerStateDelegate(PatternObject _po, int state, Transform objectTransform)
	{
		
		// Fever zeroes every weight. The HardGame and normal branches compute the same values.
		float getScore = 0;
		float tempTrapWeight = 0;
		float tempEnemyWeight = 0;
		float tempBossWeight = 0;
		if(Application.loadedLevelName.Equals("HardGame")) {
			if(_isFeverMode == true) {
				tempTrapWeight = 0 * (weightTrapScore/100);
				tempEnemyWeight = 0 * (weightEnemyScore/100);
				tempBossWeight = 0 * (weightBossScore/100);
			} else {
				tempTrapWeight = Combo * (weightTrapScore/100);
				tempEnemyWeight = Combo * (weightEnemyScore/100);
				tempBossWeight = Combo * (weightBossScore/100);
			}
		} else {
			if(_isFeverMode == true) {
				tempTrapWeight = 0 * (weightTrapScore/100);
				tempEnemyWeight = 0 * (weightEnemyScore/100);
				tempBossWeight = 0 * (weightBossScore/100);
			} else {
				tempTrapWeight = Combo * (weightTrapScore/100);
				tempEnemyWeight = Combo * (weightEnemyScore/100);
				tempBossWeight = Combo * (weightBossScore/100);
			}
		}
		
		// Trace: TrapScore[0] = 10, combo 4, weight 50 gives 10 × (1 + 2) = 30. The combo becomes
		// 5, and shop slot 1 doubles the 30 to 60. Unknown codes score 0 and leave the combo
		// unchanged.
		if(state == 101) {	// Block A
			getScore = TrapScore[0] * (1+tempTrapWeight);
		} else if(state == 102) {	// Block B
			getScore = TrapScore[1] * (1+tempTrapWeight);
		} else if(state == 103) {	// Valley
			getScore = TrapScore[2] * (1+tempTrapWeight);
		} else if(state == 104) {	// Trap A
			getScore = TrapScore[3] * (1+tempTrapWeight);
		} else if(state == 105) {	// Trap B
			getScore = TrapScore[4] * (1+tempTrapWeight);
		} else if(state == 106) {	// Trap C
			getScore = TrapScore[5] * (1+tempTrapWeight);
		} else if(state == 107) {	// Trap D
			getScore = TrapScore[6] * (1+tempTrapWeight);
		} else if(state == 151) {	// DH 1
			getScore = EnemyScore[0] * (1+tempEnemyWeight);
		} else if(state == 152) {	// DH 2
			getScore = EnemyScore[1] * (1+tempEnemyWeight);
		} else if(state == 153) {	// DH 3
			getScore = EnemyScore[2] * (1+tempEnemyWeight);
		} else if(state == 1001) {	// Boss 1
			getScore = BossScore[0] * (1+tempBossWeight);
		} else if(state == 1002) {	// Boss 2
			getScore = BossScore[1] * (1+tempBossWeight);
		} else if(state == 1003) {	// Boss 3
			getScore = BossScore[2] * (1+tempBossWeight);
		} else if(state == 1004) {	// Boss 4
			getScore = BossScore[3] * (1+tempBossWeight);
		} 

		if(getScore > 0) {
			Combo = Combo + 1;
		}

		if(currentShopItem[1] == 1) {
			getScore = getScore * 2;
		}

		Score = Score + getScore;
	}

	//*************Fever point**********************
	
	/// <summary>
	/// Ons the fever complete event.
	/// fever item get event function
	/// </summary>
	/// <param name="_feverNum">_fever number.</param>
	void OnFeverComplete(int _feverNum)
	{
		// Fever pickups are ignored after game over and during the last booster.
		if(isGameOver == true || gameState == GameState.LastBooster) {
			return;
		}
		updateFeverList(_feverNum);
	}

	/// <summary>
	/// Plays the background music of the given fever type.
	/// </summary>
	/// <param name="_index">fever type.</param>
	void PlayFeverBGM(int _index)
	{
		// Fever types 1–3 each have their own music. Any other value falls back to the first.
		if(Managers.Audio != null) {
			if(_index == 1) {
				Managers.Audio.PlayBGMSound(AudioManager.BGM_SOUND.BGM_FEVER1, true);
			} else if(_index == 2) {
				Managers.Audio.PlayBGMSound(AudioManager.BGM_SOUND.BGM_FEVER2, true);
			} else if(_index == 3) {
				Managers.Audio.PlayBGMSound(AudioManager.BGM_SOUND.BGM_FEVER3, true);
			} else {
				Managers.Audio.PlayBGMSound(AudioManager.BGM_SOUND.BGM_FEVER1, true);
			}
		}
	}

	/// <summary>
	/// Fevers the time start.
	/// fever slots are full, start fever mode
	/// </summary>
	void FeverTimeStart()
	{
		// Counts this fever by type, stops main pattern rolling, and starts the GUI, music and
		// character fever sequence. isUseJokerFever is set here, so updateFeverList uses its
		// normal filling afterwards.
		_isFeverMode = true;

		if(feverList[2] == 1) {
			Fever1 = Fever1 + 1;
		} else if(feverList[2] == 2) {
			Fever2 = Fever2 + 1;
		} else if(feverList[2] == 3) {
			Fever3 = Fever3 + 1;
		}

		if(Managers.Audio != null)	Managers.Audio.StopFXCharacterSound();

		_gamePatternManager.StopCurrentPatternSetRolling(true, 0);
		guiManager.FeverTimeStart(feverList[2]);
		PlayFeverBGM(feverList[2]);
		StartCoroutine(mainCharacter.FeverTime());
		isUseJokerFever = true;

		if(bgEffectTranform != null) {
			bgEffectTranform.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Raises the fever complete event.
	/// fever character playing image mode changed event function
	/// </summary>
	/// <param name="_sub">_sub.</param>
	void OnFeverReadyComplete(SubCharacter _sub)
	{
		
		// Swaps to the fever character at the main character's position and rewires the first two
		// UIButtonMessage components of each button: index 0 on press, index 1 on release. Both
		// the jump and fire buttons send jump calls to the fever character, so each button needs
		// at least two such components.
		Vector3 beforeCharacterPosition = mainCharacter.transform.position;
		mainCharacterObject.SetActive(false);
		feverCharacterTransform.gameObject.SetActive(true);
		
		feverCharacterTransform.position = beforeCharacterPosition;
		feverCharacter.Sub_Character = _sub;
		feverCharacter.ReadyStart(feverList[2]);
		
		UIButtonMessage[] jumpButtonComponentList = JumpButton.GetComponents<UIButtonMessage>();
		UIButtonMessage[] fireButtonComponentList = FireButton.GetComponents<UIButtonMessage>();		
		for(int i = 0 ; i < 2 ; i ++) {
			UIButtonMessage _message1 = jumpButtonComponentList[i];
			if(i == 0) {
				_message1.target = feverCharacterTransform.gameObject;
				_message1.functionName = "JumpButtonDown";
				_message1.trigger = UIButtonMessage.Trigger.OnPress;
			} else {
				_message1.target = feverCharacterTransform.gameObject;
				_message1.functionName = "JumpButtonUp";
				_message1.trigger = UIButtonMessage.Trigger.OnRelease;
			}
		
			UIButtonMessage _message2 = fireButtonComponentList[i];
			if(i == 0) {
				_message2.target = feverCharacterTransform.gameObject;
				_message2.functionName = "JumpButtonDown";
				_message2.trigger = UIButtonMessage.Trigger.OnPress;
			} else {
				_message2.target = feverCharacterTransform.gameObject;
				_message2.functionName = "JumpButtonUp";
				_message2.trigger = UIButtonMessage.Trigger.OnRelease;
			}
		}
		
		// Distance, parallax and patterns switch to the fever stage for the type in slot 3, at
		// feverModeSpeed.
		distanceManager.Speed = feverModeSpeed;
		_parallaxManager.SelectFeverModeStage(feverList[2]);
		_parallaxManager.ChangeSpeedFeverStageLayer(feverModeSpeed);
		StartCoroutine(_parallaxManager.ChangeStageFromMainToFever(0.3f, 0.3f, 0.3f));
		_gamePatternManager.SelectFeverModePatternSetRolling(feverList[2]);
		_gamePatternManager.InitSettingFeverPatternSetRolling(feverModeSpeed, stageLevel);
		_gamePatternManager.ChangePatternSetFromMainToFever();
	}
	
	/// <summary>
	/// Fevers the time end.
	/// fever item time is end event function
	/// </summary>
	void FeverTimeEnd()
	{
		// Brings the main character back 0.1 above the fever character's position in the Jump2
		// state, so it lands back into play.
		Vector3 characterPosition = feverCharacterTransform.position;
		characterPosition.y += 0.1f;
		feverCharacterTransform.gameObject.SetActive(false);
		mainCharacterObject.SetActive(true);
		mainCharacter.transform.position = characterPosition;
		mainCharacter.characterState = MainCharacter.CharacterState.Jump2;
		
		mainCharacter.FeverTimeEnd();
		guiManager.FeverTimeEnd();
		
		_isFeverMode = false;
		
		distanceManager.Speed = gameSpeed;
		StartCoroutine(_parallaxManager.ChangeStageFromFeverToMain(0.3f, 0.3f, 0.3f));
		
		// The buttons are pointed back at this object's handlers. Fire returns to
		// FireButtonDown/Up, which the fever swap had replaced with jump calls.
		UIButtonMessage[] jumpButtonComponentList = JumpButton.GetComponents<UIButtonMessage>();
		UIButtonMessage[] fireButtonComponentList = FireButton.GetComponents<UIButtonMessage>();		
		for(int i = 0 ; i < 2 ; i ++) {
			UIButtonMessage _message1 = jumpButtonComponentList[i];
			if(i == 0) {
				_message1.target = gameObject;
				_message1.functionName = "JumpButtonDown";
				_message1.trigger = UIButtonMessage.Trigger.OnPress;
			} else {
				_message1.target = gameObject;
				_message1.functionName = "JumpButtonUp";
				_message1.trigger = UIButtonMessage.Trigger.OnRelease;
			}
			
			UIButtonMessage _message2 = fireButtonComponentList[i];
			if(i == 0) {
				_message2.target = gameObject;
				_message2.functionName = "FireButtonDown";
				_message2.trigger = UIButtonMessage.Trigger.OnPress;
			} else {
				_message2.target = gameObject;
				_message2.functionName = "FireButtonUp";
				_message2.trigger = UIButtonMessage.Trigger.OnRelease;
			}
		}

		if(bgEffectTranform != null) {
			bgEffectTranform.gameObject.SetActive(true);
			bgEffectTranform.particleSystem.Play();
		}


		// The slots are cleared. Filler values of 4 come back only for characterNum 1 with
		// isUseJokerFever still false; FeverTimeStart sets it true, so after a fever that branch
		// needs ReviveEnd to have reset the flag.
		if(characterNum == 1 && isUseJokerFever == false) {
			feverList[0] = 4;
			feverList[1] = 4;
			feverList[2] = 0;
		} else
		{
			feverList[0] = 0;
			feverList[1] = 0;
			feverList[2] = 0;
		}
		
		if(strLoadedLevelName.Equals("HardGame")) {		
			if(Managers.Audio != null)	Managers.Audio.PlayBGMSound(AudioManager.BGM_SOUND.BGM_HARDGAMEPLAY, true);
		} else {
			if(Managers.Audio != null)	Managers.Audio.PlayBGMSound(AudioManager.BGM_SOUND.BGM_GAMEPLAY, true);
		}

		guiManager.updateFeverSlot(feverList);
		// An unbeatable window covers the return from fever.
		StartCoroutine(mainCharacter.StartUnbeatable());


		
	}
	
	/// <summary>
	/// Update this instance.
	/// Manage for joystick operation
	/// </summary>
	void Update()
	{
		// Joystick mapping: buttons 0 and 1 fire, button 4 jumps, button 7 pauses. During fever
		// every action becomes a fever-character jump.
		if(Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton1)) {
			if(_isFeverMode == true) {
				feverCharacter.JumpButtonDown();
			} else {
				FireButtonDown();
			}
		} else if(Input.GetKeyUp(KeyCode.JoystickButton0) || Input.GetKeyUp(KeyCode.Joystick1Button1)) {
			if(_isFeverMode == true) {
				feverCharacter.JumpButtonUp();
			} else {
				FireButtonUp();
			}
		}
		
		if(Input.GetKeyDown(KeyCode.JoystickButton4)) {
			if(_isFeverMode == true) {
				feverCharacter.JumpButtonDown();
			} else {
				JumpButtonDown();
			}
		} else if(Input.GetKeyUp(KeyCode.JoystickButton4)) {
			if(_isFeverMode == true) {
				feverCharacter.JumpButtonUp();
			} else {
				JumpButtonUp();
			}
		}
		
		
		// The axis is treated as a button. The isButtonUp/isButtonDown pair turns a held -1 into a
		// single press and the return to 0 into a single release.
		if(Input.GetAxisRaw("6th axis") == -1) {
			if(isButtonUp){
				isButtonUp = false;
				isButtonDown = true;
				if(_isFeverMode == true) {
					feverCharacter.JumpButtonDown();
				} else {
					JumpButtonDown();
				}
			}
		} else if(Input.GetAxisRaw("6th axis") == 0) {
			isButtonUp = true;
			if(isButtonDown){
				isButtonDown = false;
				if(_isFeverMode == true) {
					feverCharacter.JumpButtonUp();
				} else {
					JumpButtonUp();
				}
			}
		}
		
		if(Input.GetKeyDown(KeyCode.JoystickButton0)) {
			if(_isFeverMode == true) {
				feverCharacter.JumpButtonDown();
			} else {
				FireButtonDown();
			}
		} else if(Input.GetKeyUp(KeyCode.JoystickButton0)) {
			if(_isFeverMode == true) {
				feverCharacter.JumpButtonUp();
			} else {
				FireButtonUp();
			}
		}

		if(Input.GetKeyDown(KeyCode.JoystickButton1)) {
			if(_isFeverMode == true) {
				feverCharacter.JumpButtonDown();
			} else {
				JumpButtonDown();
			}
		} else if(Input.GetKeyUp(KeyCode.JoystickButton1)) {
			if(_isFeverMode == true) {
				feverCharacter.JumpButtonUp();
			} else {
				JumpButtonUp();
			}
		}
		
		if(Input.GetKeyDown(KeyCode.JoystickButton7)) {
			OnClickPauseGame();
		}
	}
	
	/// <summary>
	/// Levels the control.
	/// Speed up setting environment.
	/// </summary>
	/// <returns>The control.</returns>
	IEnumerator LevelControl()
	{
		// The wait happens before each check, so the first speed-up comes gameSpeedUpSeconds after
		// setMainCharacter. Fever time passes without raising the speed. During a booster
		// gameSpeed rises but is applied only when the booster ends.
		while(gameSpeed < gameSpeedMax) {
			yield return new WaitForSeconds(gameSpeedUpSeconds);
			if(gameState == GameState.GameOverReady || gameState == GameState.GameOver || gameState == GameState.LastBooster||gameState == GameState.GameOverProvocation) {
				yield break;
			}
			
			if(_isFeverMode == false) {

				gameSpeed = gameSpeed + gameSpeedUpIncrease;

				guiManager.SpeedUp();

				if(isBooster == false) {
					_parallaxManager.ChangeSpeedStageLayer(gameSpeed);
					_gamePatternManager.ChangeCurrentPatternObjectSetMoveSpeed(gameSpeed);
				}
			}
		}
	}

	/// <summary>
	/// Starts the music, creates the character, resets distance, pre-fills the fever slots with
	/// updateFeverList(0), and turns on the permanent magnet (characterNum 4) and the shop shield.
	/// It then moves the state to BossIntro.
	/// </summary>
	IEnumerator Initialize()
	{

		if(strLoadedLevelName.Equals("HardGame")) {
			if(Managers.Audio != null)	Managers.Audio.PlayBGMSound(AudioManager.BGM_SOUND.BGM_HARDGAMEPLAY, true);
		}
		else {
			if(Managers.Audio != null)	Managers.Audio.PlayBGMSound(AudioManager.BGM_SOUND.BGM_GAMEPLAY, true);
		}

		setMainCharacter();
		distanceManager.Init();
		guiManager.BeforeRecord = Managers.UserData.BestRecord;
		updateFeverList(0);
		
		if(characterNum == 4) {
			mainCharacter.setItemAction(3, true);
			
		}

		if(haveShieldItem == true){
			mainCharacter.setItemAction(1, true);
		}

		yield return null;
		while(gameState == GameState.Initialize){
			gameState = GameState.BossIntro;
			yield return null;
		}
		
		StartCoroutine(gameState.ToString());
	}

	/// <summary>
	/// A pass-through state that moves to CharacterIntro on the next frame.
	/// </summary>
	IEnumerator BossIntro()
	{
		yield return null;
		
		while(gameState == GameState.BossIntro){
				gameState = GameState.CharacterIntro;
			yield return null;
		}
		
		StartCoroutine(gameState.ToString());
	}

	/// <summary>
	/// Starts the character intro and waits; OnCharacterStateDelegate sets Ready when the character
	/// reports CharacterIntro.
	/// </summary>
	IEnumerator CharacterIntro()
	{
		mainCharacter.characterState = MainCharacter.CharacterState.CharacterIntro;
		yield return null;
		guiManager.AutoFireTutorial();
		while(gameState == GameState.CharacterIntro){
			yield return null;
		}
		
		StartCoroutine(gameState.ToString());
	}
	/// <summary>
	/// Shop slot 4 routes to StartBooster. Otherwise play begins: run state, the characterNum 5
	/// countdown, HP drain every 0.5 s, and the saved auto-fire choice applied to the character and
	/// buttons.
	/// </summary>
	IEnumerator Ready()
	{
		yield return null;
		
		while(gameState == GameState.Ready){
			if(Managers.UserData.CurrentShopItem[4] == 1) {
				gameState = GameState.StartBooster;
			} else {
				gameState = GameState.Playing;
				mainCharacter.characterState = MainCharacter.CharacterState.Run;
				
				if(characterNum == 5) {
					StartCoroutine("StartTimeCharacterSpecialAbility", (float)characterSpecialAbilityPercentList[characterNum]);
				}
				
				StartCoroutine(DecreaseHP(0.5f, Managers.Balance.GameManagerInfo.DecreaseHP));
				if(PlayerPrefs.GetInt("autoShot", 0) == 1)
				{
					mainCharacter.AutoFireSetOn();
					FireButtonSetUI(true);
				} else {
					mainCharacter.AutoFireSetOff();
					FireButtonSetUI(false);
				}
			}
			yield return null;
		}
		
		StartCoroutine(gameState.ToString());
	}
	
	/// <summary>
	/// Boosts at boosterSpeed while unbeatable until Distance reaches 300 or the state changes. It
	/// then clears the pattern objects, restores gameSpeed, and starts the same timers and
	/// auto-fire setup as Ready before entering Playing.
	/// </summary>
	IEnumerator StartBooster()
	{
		isBooster = true;
		mainCharacter.IsUnbeatable = true;
		mainCharacter.setItemAction(4, true);
		mainCharacter.setItemAction(6, true);
		
		_gamePatternManager.ChangeCurrentPatternObjectSetMoveSpeed(boosterSpeed, gameSpeed);
		_parallaxManager.ChangeSpeedStageLayer(boosterSpeed);
		mainCharacter.characterState = MainCharacter.CharacterState.Booster;
		distanceManager.Speed = boosterSpeed;
		while(gameState == GameState.StartBooster && Distance < 300) {
			yield return null;
		}
		
		yield return null;
		
		_gamePatternManager.DestroyCurrentPatternObjects(0);
		_gamePatternManager.ChangeCurrentPatternObjectSetMoveSpeed(gameSpeed);
		_parallaxManager.ChangeSpeedStageLayer(gameSpeed);
		distanceManager.Speed = gameSpeed;
		isBooster = false;
		mainCharacter.setItemAction(4, false);
		mainCharacter.setItemAction(6, false);
		mainCharacter.IsUnbeatable = false;
		StartCoroutine(mainCharacter.StartUnbeatable());
		mainCharacter.BoosterEnd();
		
		if(characterNum == 5) {
			StartCoroutine("StartTimeCharacterSpecialAbility", (float)characterSpecialAbilityPercentList[characterNum]);
		}
		
		StartCoroutine(DecreaseHP(0.5f, Managers.Balance.GameManagerInfo.DecreaseHP));
		if(PlayerPrefs.GetInt("autoShot", 0) == 1)
		{
			mainCharacter.AutoFireSetOn();
			FireButtonSetUI(true);
		} else {
			mainCharacter.AutoFireSetOff();
			FireButtonSetUI(false);
		}
		
		gameState = GameState.Playing;
		
		StartCoroutine(gameState.ToString());
	}
	
	/// <summary>
	/// Waits until a handler changes the state.
	/// </summary>
	IEnumerator Playing()
	{
		isBoast = true;
		yield return null;
		while(gameState == GameState.Playing){
			yield return null;
		}
		
		StartCoroutine(gameState.ToString());
	}
	
	/// <summary>
	/// Freezes distance, parallax and pattern rolling for the revive offer. In HardGame a falling
	/// character keeps its pattern objects and drop state; otherwise patterns stop and the
	/// character shows DeadAir. Shop slot 5 skips the death sounds here.
	/// </summary>
	IEnumerator ReviveReady()
	{
		if(Managers.Audio != null)	Managers.Audio.StopFXItemSound();
		if(Managers.Audio != null)	Managers.Audio.StopFXCharacterSound();
		
		distanceManager.distanceState = DistanceManager.DistanceState.Ready;
		_parallaxManager.StopCurrentStageLayer();
		_gamePatternManager.PauseCurrentPatternSetRolling();
		
		if(strLoadedLevelName.Equals("HardGame") && (mainCharacter.characterState == MainCharacter.CharacterState.Drop || mainCharacter.characterState == MainCharacter.CharacterState.DropDead)) {

		} else {
			_gamePatternManager.StopCurrentPatternSetRolling(true, 0);
			mainCharacter.characterState = MainCharacter.CharacterState.DeadAir;
		}
		
		if(currentShopItem[5] == 1) {
			//No sound
		} else {
			if(Managers.Audio != null)	Managers.Audio.PauseBGMSound();
			if(Managers.Audio != null)	Managers.Audio.StopFXCharacterSound();
			if(Managers.Audio != null)	Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_GAMEOVER, false);
		}
		
		yield return null;
		
		while(gameState == GameState.ReviveReady) {
			yield return null;
		}
		
		StartCoroutine(gameState.ToString());
	}
	
	/// <summary>
	/// Plays the first character effect at a fixed position and waits until its particles finish
	/// before ReviveEnd.
	/// </summary>
	IEnumerator Revive()
	{		
		Managers.Audio.ResumeBGMSound();
		if(strLoadedLevelName.Equals("HardGame")) {
			if(Managers.Audio != null)	Managers.Audio.PlayBGMSound(AudioManager.BGM_SOUND.BGM_HARDGAMEPLAY, true);
		} else {
			if(Managers.Audio != null)	Managers.Audio.PlayBGMSound(AudioManager.BGM_SOUND.BGM_GAMEPLAY, true);
		}
		mainCharacter.fxList[0].particleSystem.Stop();
		mainCharacter.fxList[0].particleSystem.Play();
		mainCharacter.transform.position = new Vector3(2, 2 , -0.0001f);
		while(mainCharacter.fxList[0].particleSystem.IsAlive()){
			yield return null;
		}
		
		yield return null;
		
		gameState = GameState.ReviveEnd;
		
		StartCoroutine(gameState.ToString());
		
	}
	
	IEnumerator ReviveEnd()
	{
		// A revive removes the shield and the magnet, except the permanent magnet of characterNum
		// 4, and puts the character back at the start position, alive and not firing.
		itemGetCount[1] = 0;
		mainCharacter.setItemAction(1, false);
		haveShieldItem = false;
		
		if(characterNum == 4) {
		}
		else {
			itemGetCount[3] = 0;
			mainCharacter.setItemAction(3, false);
		}
		
		mainCharacter.fxList[0].particleSystem.Stop();
		mainCharacter.fxList[0].particleSystem.Play();
		mainCharacter.transform.position = new Vector3(-(screenSizeWidth * (0.5f - characterPositionX)), -(screenSizeHeight * (0.5f - characterPositionY)), -0.0001f);
		mainCharacter.transform.localScale = new Vector3(1f, 1f, 1f);
		mainCharacter.Character_State = MainCharacter.CharacterState.Run;
		mainCharacter.IsDead = false;
		mainCharacter.IsFire = false;
		
		// Health is set to 0 and then refilled to 100 percent of max over 1.5 s through
		// RecoveryHP, while an unbeatable window runs.
		CharacterCurrentHealth = 0f;
		StartCoroutine(RecoveryHP(1f, true));
		
		distanceManager.distanceState = DistanceManager.DistanceState.Playing;
		StartCoroutine(mainCharacter.StartUnbeatable());
		
		_parallaxManager.StartCurrentStageLayer();	
		// Inside a boss fight play resumes at full speed in BossTime. Otherwise the patterns are
		// cleared and speed ramps up by 0.1 about every 0.1 s (about 17 steps to reach 1.7) before
		// pattern rolling restarts.
		if(isBossTime) {
			gameState = GameState.BossTime;
			_parallaxManager.ChangeSpeedStageLayer(gameSpeed);
			distanceManager.Speed = gameSpeed;
		} else {
			_gamePatternManager.DestroyCurrentPatternObjects(0);
		
			gameState = GameState.Playing;

			float currentSpeed = 0;
			distanceManager.Speed = currentSpeed;
			float t = 0;
			while(currentSpeed < gameSpeed && gameState == GameState.Playing) {
				currentSpeed += 0.1f;
				t = 0;
				while(t < 0.1f) {
					t += Time.smoothDeltaTime;
					yield return null;
				}
				
				_parallaxManager.ChangeSpeedStageLayer(currentSpeed);
				distanceManager.Speed = currentSpeed;
				yield return null;
			}
			
			_parallaxManager.ChangeSpeedStageLayer(gameSpeed);
			distanceManager.Speed = gameSpeed;
			
			_gamePatternManager.StartCurrentPatternSetRolling(0);
		}
		
		// Joker fever and the summoner heal become available again. The countdown restarts for
		// every character, but only characterNum 5 acts when it ends.
		isUseJokerFever = false;
		if(characterNum == 1) {
			feverList[0] = 4;
			feverList[1] = 4;
			feverList[2] = 0;
			guiManager.updateFeverSlot(feverList);
		}
		
		isUseSummonSpecialAbility = false;
		StartCoroutine("StartTimeCharacterSpecialAbility", (float)characterSpecialAbilityPercentList[characterNum]);
		StartCoroutine(gameState.ToString());
		
	}

	/// <summary>
	/// Shop slot 5 grants the last booster; otherwise the run goes straight to the provocation
	/// screen.
	/// </summary>
	IEnumerator LastBoosterReady()
	{
		yield return null;
		while(gameState == GameState.LastBoosterReady){
			if(currentShopItem[5] == 1) {
				gameState = GameState.LastBooster;
			} else {
				gameState = GameState.GameOverProvocation;
			}
			
			yield return null;
		}
		
		StartCoroutine(gameState.ToString());
	}
	
	IEnumerator LastBooster()
	{
		// Sends any boss away and advances the stage so patterns keep coming.
		if(isBossTime) {
			_bossEnemyObject.EscapeEnemyObject();
		}
		
		distanceManager.distanceState = DistanceManager.DistanceState.Playing;
		_parallaxManager.StartCurrentStageLayer();
		stageLevel = stageLevel + 1;
		_gamePatternManager.ChangeCurrentPatternObjectSetPatternLevel(stageLevel);
		_gamePatternManager.StopCurrentPatternSetRolling(true, 0);
		_gamePatternManager.StartCurrentPatternSetRolling(0);
		
		isBooster = true;
		mainCharacter.IsUnbeatable = true;
		mainCharacter.setItemAction(4, true);
		mainCharacter.setItemAction(6, true);
		
		yield return null;
		
		mainCharacter.Character_State = MainCharacter.CharacterState.LastBooster;
		_gamePatternManager.ChangeCurrentPatternObjectSetMoveSpeed(boosterSpeed, gameSpeed);
		_parallaxManager.ChangeSpeedStageLayer(boosterSpeed);
		distanceManager.Speed = boosterSpeed;
		// Boosts unbeatable for 300 more distance, e.g. from 1200 until Distance passes 1500, then
		// restores speeds and enters GameOverReady.
		int destinationDistance = Distance + 300;
		while(gameState == GameState.LastBooster && destinationDistance >= Distance) {
			yield return null;
		}
		
		yield return null;
		
		_gamePatternManager.DestroyCurrentPatternObjects(0);
		_gamePatternManager.ChangeCurrentPatternObjectSetMoveSpeed(gameSpeed);
		_parallaxManager.ChangeSpeedStageLayer(gameSpeed);
		distanceManager.Speed = gameSpeed;
		
		isBooster = false;
		mainCharacter.setItemAction(4, false);
		mainCharacter.setItemAction(6, false);
		mainCharacter.IsUnbeatable = false;
		
		gameState = GameState.GameOverReady;
		
		StartCoroutine(gameState.ToString());
	}
	
	
	IEnumerator GameOverReady()
	{
		// Freezes the world and marks the game over. The state advances when the character reports
		// landing dead (handled in OnCharacterStateDelegate). With shop slot 5 the death sounds
		// play here instead of in ReviveReady.
		distanceManager.distanceState = DistanceManager.DistanceState.Ready;
		_parallaxManager.StopCurrentStageLayer();
		_gamePatternManager.PauseCurrentPatternSetRolling();
		
		isGameOver = true;
		mainCharacter.animation.Stop();
		mainCharacter.characterState = MainCharacter.CharacterState.DeadAir;
		
		if(currentShopItem[5] == 1) {
			if(Managers.Audio != null)	Managers.Audio.StopBGMSound();
			if(Managers.Audio != null)	Managers.Audio.StopFXCharacterSound();
			if(Managers.Audio != null)	Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_GAMEOVER, false);
		}
		
		
		yield return null;
		while(gameState == GameState.GameOverReady){
			yield return null;
		}
		
		StartCoroutine(gameState.ToString());
	}

	IEnumerator GameOverProvocation()
	{
		// The provocation UI's OnComplete hides it and sets GameOver, which releases the wait
		// below.
		isGameOver = true;
		provocationUI.OnComplete += () => {
			provocationUI.gameObject.SetActive(false);
			gameState = GameState.GameOver;
		};
		provocationUI.StartProvocation(stageLevel);
		
		yield return null;
		
		while(gameState == GameState.GameOverProvocation){
			yield return null;
		}

		StartCoroutine(gameState.ToString());
	}

	IEnumerator GameOver()
	{
		isGameOver = true;
		rankingChanageCloseButton.isEnabled = false;

		// Coin bonuses stack: lucky box 1 first, then the summoner gold percent with a float cast.
		// 100 coins with 20 and 10 percent gives 120, then 132.
		if(luckyboxNum == 1) {
			Coin = Coin*(100 + Managers.Balance.Balance.LuckBoxDataList[1].AbilityPercent) / 100; 
		}

		Coin = (int)(Coin*(100+Managers.UserData.UserInfor.Summoner.GoldPercent)/100f);

		// Total = Distance × 50 + Coin × 20 + Score, doubled weights in HardGame. 1000 distance,
		// 132 coins and 5000 score gives 57640. The total is kept as a LoadingWindows string in
		// newTotal.
		float totalScore = 0;
		if(strLoadedLevelName.Equals("HardGame")) {
			totalScore = Distance*100 + Coin*40 + Score;	
		} else {
			totalScore = Distance*50 + Coin*20 + Score;
		}

		newTotal = LoadingWindows.NextE(totalScore, Constants.DefalutAppName);
		
		base.StopCoroutine("LevelControl");
	
		// Offline the result UI opens now. In login mode the save is sent first, and
		// DataStreamManagerEventMethod opens the result once the server replies.
		if(PlayerPrefs.GetInt("isLoginMode", 0) == 0) {
			loadGuiManagerResultUI();
		} else {
			saveData(LoadingWindows.NextDfloat(newTotal, Constants.DefalutAppName), Score);
			Managers.Popup.ShowLoading(true);
		}
	
		_parallaxManager.StopCurrentStageLayer();
		_gamePatternManager.StopCurrentPatternSetRolling(true, 0);
		distanceManager.distanceState = DistanceManager.DistanceState.Gameover;
		
		yield return null;
		
		// The last state: this coroutine starts no other.
		while(gameState == GameState.GameOver){
			yield return null;
		}
	}
	
	/// <summary>
	/// Keeps the character unbeatable for as long as the state is Wait.
	/// </summary>
	IEnumerator Wait()
	{
		mainCharacter.IsUnbeatable = true;
		
		yield return null;
		while(gameState == GameState.Wait){
			yield return null;
		}
		
		mainCharacter.IsUnbeatable = false;
		
		StartCoroutine(gameState.ToString());
	}
	
	IEnumerator BossTime()
	{
		yield return null;
		while(gameState == GameState.BossTime){
			yield return null;
		}
		
		StartCoroutine(gameState.ToString());
	}
	
	IEnumerator BossTimeDie()
	{
		// Death during a boss fight: the world freezes and the wait for the revive answer begins,
		// as in ReviveReady.
		distanceManager.distanceState = DistanceManager.DistanceState.Ready;
		_parallaxManager.StopCurrentStageLayer();
		_gamePatternManager.PauseCurrentPatternSetRolling();
		mainCharacter.characterState = MainCharacter.CharacterState.DeadAir;
		if(currentShopItem[5] == 1) {
				//No sound
		} else {
			if(Managers.Audio != null)	Managers.Audio.StopBGMSound();
			if(Managers.Audio != null)	Managers.Audio.StopFXCharacterSound();
			if(Managers.Audio != null)	Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_GAMEOVER, false);
		}
		
		yield return null;
		
		while(gameState == GameState.BossTimeDie){
			yield return null;
		}
		
		StartCoroutine(gameState.ToString());
	}
	
	/// <summary>
	/// Holds the UserInfor reference taken before the save changes, so
	/// DataStreamManagerErrorEventMethod can assign it back after a failed result save.
	/// </summary>
	private UserDataManager.UserInfo historyUserInfo;
	/// <summary>
	/// Adds this run's coins, distance, stones and boss kills to the user totals. Experience =
	/// Distance × (100 + ExpPercent) / 100, so 1000 with 10 percent gives 1100. A total equal to or
	/// above the best record replaces it.
	/// </summary>
	void saveData(float totalScore, float killScore) {
		historyUserInfo = Managers.UserData.UserInfor;
		
		Managers.UserData.Coin += Coin;
		Managers.UserData.Distance += Distance;
		Managers.UserData.UpgradeStone += UpgradeStone;

		Managers.UserData.CurrentScore = totalScore;
		Managers.UserData.CurrentDistance = Distance;
		Managers.UserData.GameExp = Distance*(100 +Managers.UserData.UserInfor.Summoner.ExpPercent)/100f;
		
		Managers.UserData.CurrentCoin = Coin;
		
		Managers.UserData.KillBoss1 += KillBoss1;
		Managers.UserData.KillBoss2 += KillBoss2;
		Managers.UserData.KillBoss3 += KillBoss3;
		Managers.UserData.KillBoss4 += KillBoss4;
		
		if(totalScore >= Managers.UserData.UserInfor.BestRecord) {
			Managers.UserData.BestRecord = totalScore;
		}
		
		// The result is built as a JSON object text in which every value is quoted as a string.
		// The same text goes to the event, result and log sends below.
		string gameResultMessege = "{\"characterNum\":\""+characterNum+"\","+
			"\"characterLevel\":\""+characterLevel+"\","+
			"\"characterMaxHealth\":\""+CharacterMaxHealth+"\","+
			"\"weaponNum\":\""+weaponNum+"\","+
			"\"weaponLevel\":\""+weaponLevel+"\","+
			"\"summonerType\":\""+summoner.Type+"\","+
			"\"summonerGrade\":\""+summoner.Grade+"\","+
			"\"luckyboxNum\":\""+luckyboxNum+"\","+
			"\"stageLevel\":\""+stageLevel+"\","+
			"\"distance\":\""+Distance+"\","+
			"\"killBoss1\":\""+KillBoss1+"\","+
			"\"killBoss2\":\""+KillBoss2+"\","+
			"\"killBoss3\":\""+KillBoss3+"\","+
			"\"killBoss4\":\""+KillBoss4+"\","+
			"\"fever1\":\""+Fever1+"\","+
			"\"fever2\":\""+Fever2+"\","+
			"\"fever3\":\""+Fever3+"\","+
			"\"currentShopItemCount\":\""+Managers.UserData.CurrentShopItemCount+"\","+
			"\"currentDistance\":\""+Distance+"\","+
			"\"gameExp\":\""+Managers.UserData.GameExp+"\","+
			"\"coin\":\""+Coin+"\","+
			"\"killScore\":\""+Score+"\","+
			"\"totalScore\":\""+totalScore+"\"}";


		// A boss 4 kill also sends the result to SetEventBoss3. Its failure is reported as
		// SaveBoss3Event in the error handler.
		if(KillBoss4 > 0) {
			Managers.ConnectData.SetEventBoss3(gameResultMessege);
		}

		// The result is sent with the scene name and an underscore in front. The reply arrives in
		// DataStreamManagerEventMethod.
		setConnectDelegate(Managers.ConnectData);
		Managers.ConnectData.setUserDataGameResult(strLoadedLevelName + "_" + gameResultMessege);
		Managers.ConnectData.SendLog(strLoadedLevelName, gameResultMessege);
	}
	
	/// <summary>
	/// Rank read before the ranking refresh (shown by the boast button) and rank read after it.
	/// </summary>
	private int beforeRank;
	private int currentRank;
	/// <summary>
	/// Raises the callback response event. Receive the ranking data: world ranking update -> friends ranking -> world ranking
	/// </summary>
	/// <param name="type">Action type.</param>
	/// <param name="response">Response.</param>
	protected override void CallResponseComplete(eKakaoActionType type, string response)
	{
		// Ranking chain after a result update: the old rank is kept, then friends and world
		// ranking are requested when one account id field is present, world ranking only when
		// hub_id is present, or loading ends. Each reply triggers the next step, and the world
		// ranking reply records the new rank.
		if(type == eKakaoActionType.WorldRankingUpdateResult) {
			// 친구 랭킹, 세계 랭킹을 가지고 옴.
			beforeRank = GetRank();
			if(KakaoMyInfo.Instance.myInfo.facebook_id.Length > 0 ) {
				Managers.KaKao.ActionFriendsRankingData();
			} else if(KakaoMyInfo.Instance.myInfo.hub_id.Length > 0) {
				Managers.KaKao.ActionWorldRankingData();
			} else {
				Managers.Popup.ShowLoading(false);
			}

		} else if(type == eKakaoActionType.FriendsRankingData) {
			Managers.KaKao.ActionWorldRankingData();

		} else if(type == eKakaoActionType.WorldRankingData) {
			currentRank = GetRank();
			Managers.Popup.ShowLoading(false);
		}
	}

	/// <summary>
	/// Raises the call back response error event.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="errorCode">Error code.</param>
	/// <param name="response">Response.</param>
	protected override void CallBackResponseError(eKakaoActionType type, int errorCode, string response)
	{
		// Any ranking error closes the loading screen and shows the error popup for the code.
		Managers.Popup.ShowLoading(false);
		if(Managers.Popup != null) {
			setPopUpDelegate(Managers.Popup);
			Managers.Popup.ShowPopupKakaoErrorMessage(errorCode);
		}
	}

	/// <summary>
	/// Gets the rank.
	/// Return current rank
	/// </summary>
	/// <returns>The rank.</returns>
	private int GetRank()
	{
		// Scans the friends leaderboard for the player's own user id. If the id is absent the rank
		// is 0; if it appears more than once the last match wins.
		int returnRank = 0;
		
		for(int i = 0 ; i < KakaoLeaderBoard.Instance.appGameFriends.Count; i ++) {
			if(KakaoLeaderBoard.Instance.appGameFriends[i].user_id.Equals(KakaoLeaderBoard.Instance.gameMe.user_id)) {
				returnRank = KakaoLeaderBoard.Instance.appGameFriends[i].rank;
			}
		}

		return returnRank;
	}
	
	/// <summary>
	/// Loads the GUI manager result UI.
	/// </summary>
	void loadGuiManagerResultUI() {
		// Opens the result panel and has the GUI show distance, coins, kill score, the stored
		// total and the lucky box.
		resultUI.gameObject.SetActive(true);
		StartCoroutine(guiManager.loadResutUI(Distance, Coin, Score, LoadingWindows.NextDfloat(newTotal, Constants.DefalutAppName), luckyboxNum));
	}
	
	/// <summary>
	/// Manage events in database and save the server.
	/// </summary>
	protected override void DataStreamManagerEventMethod(string sendMode, int state)
	{
		// A successful save while waiting on a revive (ReviveReady or BossTimeDie) carries out the
		// revive. At GameOver it opens the results, and in login mode it submits the total with
		// the current character number and refreshes ranking when that account id is present.
		if((sendMode == "SaveUserData" || sendMode == "SaveUserDataGameResult") && (gameState == GameState.ReviveReady || gameState == GameState.BossTimeDie)) {
			gameState = GameState.Revive;
		} else if((sendMode == "SaveUserData" || sendMode == "SaveUserDataGameResult") && gameState == GameState.GameOver) {
			loadGuiManagerResultUI();
			if(PlayerPrefs.GetInt("isLoginMode", 0) == 0) {
				Managers.Popup.ShowLoading(false);
			} else {
				Managers.Popup.ShowLoading(true);
				KakaoMyInfo.Instance.setGameResult(LoadingWindows.NextDfloat(newTotal, Constants.DefalutAppName), Managers.UserData.UserInfor.CurrentCharacterNum+"");
				if(KakaoMyInfo.Instance.myInfo.facebook_id.Length > 0) {
					Managers.KaKao.ActionWorldRankingUpdateResult();
				} else {
					Managers.Popup.ShowLoading(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Manage events in database and save the server.
	/// revive and result call back function
	/// </summary>
	protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)
	{
		// A failed save during a revive offers the retry popup, handled in OnOk and OnCancel. A
		// failed result save restores the earlier UserInfor and still shows the results.
		if((sendMode == "SaveUserData" || sendMode == "SaveUserDataGameResult") && (gameState == GameState.ReviveReady ||  gameState == GameState.BossTimeDie)) {	//새로운 Revive방식
			Managers.Popup.ShowPopupCommonOkCancel(PopupCommonOkCancel.CommonType.ReviveRetryNetwork);
		} else if((sendMode == "SaveUserData" || sendMode == "SaveUserDataGameResult")) {	//100% fail
			Managers.UserData.UserInfor = historyUserInfo;
			Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
			loadGuiManagerResultUI();
		} else if(sendMode.Equals("SaveBoss3Event")) {
			Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
		}
	}
	
	//Nouse IAP only kakaotalk Releease
	protected override void DataStreamIAPManagerEventMethod(string sendMode, int state)
	{
		

	}
	
	protected override void DataStreamIAPManageErrorEventMethod(string productIdentifier, int state, GooglePurchase purchase)
	{
		
	}
	#region -------------------Button Event
	/// <summary>
	/// Edge state for the joystick axis in Update.
	/// </summary>
	private bool isButtonDown;
	private bool isButtonUp;
	
	/// <summary>
	/// Button input is ignored until play begins: Initialize, BossIntro, CharacterIntro and Ready
	/// all return early. The same guard is on all four handlers.
	/// </summary>
	void FireButtonDown()
	{
		if(gameState == GameState.Initialize) return;
		if(gameState == GameState.CharacterIntro) return;
		if(gameState == GameState.BossIntro) return;
		if(gameState == GameState.Ready) return;
		
		mainCharacter.FireButtonDown();
	}
	
	void FireButtonUp()
	{
		if(gameState == GameState.Initialize) return;
		if(gameState == GameState.CharacterIntro) return;
		if(gameState == GameState.BossIntro) return;
		if(gameState == GameState.Ready) return;
		mainCharacter.FireButtonUp();
	}
	
	void JumpButtonDown()
	{
		if(gameState == GameState.Initialize) return;
		if(gameState == GameState.CharacterIntro) return;
		if(gameState == GameState.BossIntro) return;
		if(gameState == GameState.Ready) return;
		mainCharacter.JumpButtonDown();
	}
	
	void JumpButtonUp()
	{
		if(gameState == GameState.Initialize) return;
		if(gameState == GameState.CharacterIntro) return;
		if(gameState == GameState.BossIntro) return;
		if(gameState == GameState.Ready) return;
		mainCharacter.JumpButtonUp();
	}

	/// <summary>
	/// Called with false when the app comes back to the foreground, which opens the pause screen.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(!pause) {
			OnClickPauseGame();
		}
	}
	
	private float savedTimeScale;
	/// <summary>
	/// The time scale is saved only when it is not already 0, so pausing twice does not store 0 and
	/// OnClickUnPauseGame can restore the real speed.
	/// </summary>
	private void OnClickPauseGame()
	{	
		if(Managers.Audio != null)	Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		if (Time.timeScale != 0) {
			savedTimeScale = Time.timeScale;
		}

		Time.timeScale = 0;
		
		pauseUI.gameObject.SetActive(true);
		Managers.Audio.StopFXCharacterSound();
	}
	
	private void OnClickUnPauseGame()
	{
		if(Managers.Audio != null)	Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		Time.timeScale = savedTimeScale;
		pauseUI.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts the load.
	/// </summary>
	/// <returns>The load.</returns>
	/// <param name="strSceneName">String scene name.</param>
	protected IEnumerator StartLoad(string strSceneName)
	{
		// Clears references, then shows the loading screen until the asynchronous scene load
		// completes.
		ClearMemory();
		
		Managers.Popup.ShowLoading(true);
		
		AsyncOperation asyncSceneLoad = Application.LoadLevelAsync(strSceneName);
		
		yield return asyncSceneLoad;
		
		Managers.Popup.ShowLoading(false);
	}
	
	private void OnClickResultBoastButton()
	{
		if(Managers.Audio != null)	Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		boastChangeManager.gameObject.SetActive(true);
		// Opens the boast screen with the rank read before this run's ranking update.
		boastChangeManager.SetBoastUI(beforeRank);
	}

	/// <summary>
	/// Offline play returns to MainTitle. Logged-in play loads Ranking with isGameRetry 1 so that
	/// scene knows a replay was asked for; the main-menu buttons store 0 instead. Multi-touch is
	/// turned off again before leaving.
	/// </summary>
	private void OnClickResultReplayButton()
	{
		Managers.Popup.GetComponentInChildren<UICamera>().allowMultiTouch = false;

		if(Managers.Audio != null)	Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		if(Managers.Audio != null)	Managers.Audio.StopFXCharacterSound();
		if(Managers.Audio != null) Managers.Audio.StopFXItemSound();
		
		if(PlayerPrefs.GetInt("isLoginMode", 0) == 0) {
			ClearMemory();
			Application.LoadLevel("MainTitle");
		} else {
			PlayerPrefs.SetInt("isGameRetry", 1);
			if(Managers.Language.GetSystemLanguage().Equals("ko")) {
				StartCoroutine(StartLoad("Ranking"));
			} else {
				StartCoroutine(StartLoad("Ranking"));
			}
		}
	}
	
	private void OnClickResultMainButton()
	{
		Managers.Popup.GetComponentInChildren<UICamera>().allowMultiTouch = false;
		if(Managers.Audio != null)	Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		if(Managers.Audio != null)	Managers.Audio.StopFXCharacterSound();
		if(Managers.Audio != null) Managers.Audio.StopFXItemSound();
		
		isBoast = true;

		if(PlayerPrefs.GetInt("isLoginMode", 0) == 0) {
			ClearMemory();
			Application.LoadLevel("MainTitle");
		} else {
			PlayerPrefs.SetInt("isGameRetry", 0);
			if(Managers.Language.GetSystemLanguage().Equals("ko")) {
				StartCoroutine(StartLoad("Ranking"));
			} else {
				StartCoroutine(StartLoad("Ranking"));
			}
		}
	}
	
	
	private void OnClickPauseGoMainButton()
	{
		Managers.Popup.GetComponentInChildren<UICamera>().allowMultiTouch = false;
		if(Managers.Audio != null)	Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		if(Managers.Audio != null)	Managers.Audio.StopFXCharacterSound();
		if(Managers.Audio != null) Managers.Audio.StopFXItemSound();

		if(PlayerPrefs.GetInt("isLoginMode", 0) == 0) {
			ClearMemory();
			Application.LoadLevel("MainTitle");
		} else {
			PlayerPrefs.SetInt("isGameRetry", 0);
			if(Managers.Language.GetSystemLanguage().Equals("ko")) {
				StartCoroutine(StartLoad("Ranking"));
			} else {
				StartCoroutine(StartLoad("Ranking"));
			}
		}
	}
	
	private void OnClickPauseGoContinueButton()
	{
		OnClickUnPauseGame();
	}
	
	private void OnClickPauseGoReplayButton()
	{
		Managers.Popup.GetComponentInChildren<UICamera>().allowMultiTouch = false;
		if(Managers.Audio != null)	Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		if(Managers.Audio != null)	Managers.Audio.StopFXCharacterSound();
		if(Managers.Audio != null) Managers.Audio.StopFXItemSound();
		if(PlayerPrefs.GetInt("isLoginMode", 0) == 0) {
			ClearMemory();
			Application.LoadLevel("MainTitle");
		} else {
			PlayerPrefs.SetInt("isGameRetry", 1);
			if(Managers.Language.GetSystemLanguage().Equals("ko")) {
				StartCoroutine(StartLoad("Ranking"));
			} else {
				StartCoroutine(StartLoad("Ranking"));
			}
		}
	}
	
	/// <summary>
	/// The auto-fire choice is saved to the autoShot preference, which Ready and StartBooster read
	/// at the start of the next run.
	/// </summary>
	private void OnclickAutoFireOn()
	{
		mainCharacter.AutoFireSetOn();
		FireButtonSetUI(true);
		PlayerPrefs.SetInt("autoShot", 1);
	}
	
	private void OnclickAutoFireOff()
	{
		mainCharacter.AutoFireSetOff();
		FireButtonSetUI(false);
		PlayerPrefs.SetInt("autoShot", 0);
	}
	
	/// <summary>
	/// Shows exactly one fire button and one toggle: the auto fire button with the Off toggle, or
	/// the manual fire button with the On toggle.
	/// </summary>
	private void FireButtonSetUI(bool _isAuto)
	{
		if(_isAuto) {
			FireButton.SetActive(false);
			FireButtonAuto.SetActive(true);
			AutoFireOnButton.SetActive(false);
			AutoFireOffButton.SetActive(true);
		} else {
			FireButton.SetActive(true);
			FireButtonAuto.SetActive(false);
			AutoFireOnButton.SetActive(true);
			AutoFireOffButton.SetActive(false);
		}
	}
	#endregion
	#region GameBalance
	[HideInInspector]
	public enum GameState
	{
		Initialize = 0,
		CharacterIntro = 1,			//load object and wait for BossIntro()
		BossIntro = 2,				//load object and wait for Ready()
		Ready = 3,					//Shop item can given state
		StartBooster = 4,			//Start Booster Item   -> playing
		Playing = 5,				//playing character or Fever
		ReviveReady = 6,			//revive ready      -> revive
		Revive = 7,					//revive state      -> playing
		LastBoosterReady = 8,		//last booster ready     -> last booster
		LastBooster = 9,			//  using last booster       -> gameover
		GameOverReady = 10,			//gameover readys
		GameOver = 11,				//gameover
		Wait = 12,
		BossTime = 13,				//Boss battle mode
		BossTimeDie = 14,			//revive ready screen
		GameOverProvocation = 15,	// provocation popup screen
		ReviveEnd = 16
	}
	
	/// <summary>
	/// Public so it shows in the inspector, but it is meant to be changed by this class's handlers,
	/// which move the coroutine chain forward.
	/// </summary>
	public GameState gameState;
	
	private DHCameraShake _cameraShakeScript;
	
	/// <summary>
	/// Prefab instantiated only in the HardGame scene. bgEffectTranform holds that instance and is
	/// hidden during fever.
	/// </summary>
	public Transform hardGameBgEffectTranform;
	private Transform bgEffectTranform;
	
	#endregion

	/// <summary>
	/// Final total as a LoadingWindows string, set in GameOver and read back for the result UI, the
	/// save and the ranking submission.
	/// </summary>
	private string newTotal = string.Empty;
	private bool isBoast = true;
}
