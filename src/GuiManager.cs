/*
 * Drives the in-game NGUI overlay: coin counter, health gauge, fever slots and effects, the lucky
 * box badge, a damage flash, a one-time auto-fire tutorial and the animated result screen. Awake
 * reads the lucky box number from Managers.UserData, then builds the localized badge text and
 * swaps sprites from it, so those three steps must stay in that order. Coin and the previous best
 * record are held as strings produced by LoadingWindows.NextE and read back through NextDint or
 * NextDfloat. Timed effects run as coroutines that step by Time.smoothDeltaTime and set sprite
 * alpha or label text each frame.
 */
using System.Collections;
using UnityEngine;
using System;



public class GuiManager : MonoBehaviour
{
	public UILabel coinLabel;

	public UISprite healthSprite;

	public UISprite healthBgSprite;

	/// <summary>
	/// updateFeverSlot reads entries 0 to 2, so this array needs at least three sprites.
	/// </summary>
	public UISprite[] feverSlotList;

	/// <summary>
	/// Element 0 is the line effect, 1 the star effect and 2 the bubble effect; FeverTimeStart
	/// relies on this order.
	/// </summary>
	public GameObject[] FeverBgPrefabList;

	/// <summary>
	/// The fever effect objects are created on the first FeverTimeStart and then kept, so later
	/// fevers replay the same instances.
	/// </summary>
	private GameObject feverLineObject;

	private GameObject feverStarObject;

	private GameObject feverBubbleObject;
	
	public GameObject feverTimeAniPrefab;

	public UITexture damagedSprite;

	public GameObject gameUIObject;

	public BestScoreManager bestScoreManager;

	public UISprite luckboxSprite;

	public UILabel luckboxLabel;

	public UISprite luckboxLabelBgSprite;

	/// <summary>
	/// Used as an index into the localized lucky box text, LuckBoxDataList and the sprite names
	/// built in SetDisplay and loadResutUI.
	/// </summary>
	private int luckyboxNum;

	public UILabel resultDistanceLabel;

	public UILabel resultCoinLabel;

	public UILabel resultKillBonusLabel;

	public UISprite resultNewRecord;

	public UILabel resultTotalScoreLabel;

	public UISprite resultLuckyBoxSprite;

	public SYSpeedUp speedUpSprite;


	public UISprite localization_resultTitle;

	public UISprite localization_pauseTitle;

	public GameObject anchor;

	private int distance;

	public UIButton resultOKButton;

	private FeverTimeAni feverAni;

	/// <summary>
	/// The coin count is kept only as this NextE string; Coin decodes it on each read.
	/// </summary>
	private string coin = LoadingWindows.NextE(0, Constants.DefalutAppName);

	public int Coin
	{
		get
		{
			return LoadingWindows.NextDint(coin, Constants.DefalutAppName);
		}
		set
		{
			coin = LoadingWindows.NextE(value, Constants.DefalutAppName);
			// The label is refreshed from the decoded value, so it shows what the getter returns
			// after the round trip.
			if (coinLabel != null)
			{
				// The "#,#" format turns zero into an empty string, so zero is printed plainly;
				// 12345 becomes "12,345".
				if (Coin == 0)
				{
					coinLabel.text = Coin.ToString();
				}
				else
				{
					coinLabel.text = Coin.ToString("#,#");
				}
			}
		}
	}

	private void Awake()
	{
		resultNewRecord.spriteName = Managers.Language.GetTextValue("GameMain_Sprite_new_record");
		resultNewRecord.MakePixelPerfect();
		localization_resultTitle.spriteName = Managers.Language.GetTextValue("GameMain_Sprite_game_result");
		localization_resultTitle.MakePixelPerfect();
		localization_pauseTitle.spriteName = Managers.Language.GetTextValue("GameMain_Sprite_pause_txt");
		localization_pauseTitle.MakePixelPerfect();
		// The damage overlay starts fully transparent and only becomes visible during a
		// CharacterDamaged flash.
		Color color = damagedSprite.color;
		color.a = 0f;
		damagedSprite.color = color;
		// The next two calls read luckyboxNum, so the user data must be copied first.
		syncReciveData();
		Localization_text();
		SetDisplay();
	}

	private IEnumerator AutoFireTutorial(float duration)
	{
		// The tutorial prefab is parented under the anchor, shown for duration seconds of smoothed
		// frame time, then deactivated rather than destroyed.
		GameObject autofireTutorial = Resources.Load("Prefabs/UI/AutoFireTutorialUI") as GameObject;
		GameObject autoFire = NGUITools.AddChild(anchor, autofireTutorial);
		yield return null;
		float t = 0f;
		while (t < duration)
		{
			t += Time.smoothDeltaTime;
			yield return null;
		}
		autoFire.SetActive(false);
		// The flag is written only after the full duration, so a tutorial cut short will be shown
		// again on the next call.
		PlayerPrefs.SetInt("AutoFireTutorial", 1);
	}

	private void syncReciveData()
	{
		if (Managers.UserData != null)
		{
			luckyboxNum = Managers.UserData.LuckyBox;
		}
	}

	private void Localization_text()
	{
		// With no lucky box, only the localized entry at index 0 is shown, without a sign or
		// percentage.
		if (luckyboxNum == 0)
		{
			luckboxLabel.text = Managers.Language.GetTextValue("MainGame.LuckyBoxInfo").Split(new char[1] { '|' })[luckyboxNum];
			return;
		}
		string text = string.Empty;
		if (luckyboxNum == 1)
		{
			text = "+";
		}
		else if (luckyboxNum == 2)
		{
			text = "+";
		}
		else if (luckyboxNum == 3)
		{
			text = "+";
		}
		else if (luckyboxNum == 4)
		{
			text = "-";
		}
		// Numbers 1 to 3 get "+", 4 gets "-", and any other value gets no sign. The number must be
		// a valid index into both the '|'-split text and LuckBoxDataList.
		luckboxLabel.text = Managers.Language.GetTextValue("MainGame.LuckyBoxInfo").Split(new char[1] { '|' })[luckyboxNum] + " " + text + Managers.Balance.Balance.LuckBoxDataList[luckyboxNum].AbilityPercent + "%";
	}

	private void SetDisplay()
	{
		luckboxSprite.spriteName = "gamemain_Lucky_box" + luckyboxNum;
		luckboxSprite.MakePixelPerfect();
		// The badge label and its background are hidden when there is no lucky box.
		if (luckyboxNum == 0)
		{
			((Component)luckboxLabelBgSprite).gameObject.SetActive(false);
			((Component)luckboxLabel).gameObject.SetActive(false);
		}
		else
		{
			((Component)luckboxLabelBgSprite).gameObject.SetActive(true);
			((Component)luckboxLabel).gameObject.SetActive(true);
		}
		// A positive value in shop item slot 2 swaps the health gauge and its background to the
		// second art set.
		if (Managers.UserData.CurrentShopItem[2] <= 0)
		{
			return;
		}
		healthSprite.spriteName = "gamemain_hp_gauge_2_img";
		healthSprite.MakePixelPerfect();
		healthBgSprite.spriteName = "gamemain_hp_bg_2_img";
		healthBgSprite.MakePixelPerfect();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void AutoFireTutorial()
	{
		// The PlayerPrefs flag makes the tutorial run at most once per device after it completes.
		if (PlayerPrefs.GetInt("AutoFireTutorial", 0) == 0)
		{
			StartCoroutine(AutoFireTutorial(10f));
		}
	}

	public void updateHealth(float _maxHealth, float _currentHealth)
	{
		// Health is drawn as a fill ratio: 30 of 120 gives a fillAmount of 0.25.
		healthSprite.fillAmount = _currentHealth / _maxHealth;
	}

	public void updateFeverSlot(int[] _slotList)
	{
		// Exactly three slots are updated. A slot is shown first, then hidden for 0. Values 1 to 4
		// pick an item sprite, and any other value leaves the slot visible with its previous
		// sprite.
		for (int i = 0; i < 3; i++)
		{
			int num = _slotList[i];
			((Component)feverSlotList[i]).gameObject.SetActive(true);
			if (num == 0)
			{
				((Component)feverSlotList[i]).gameObject.SetActive(false);
			}
			else if (num == 1)
			{
				feverSlotList[i].spriteName = "gamemain_feveritem1_img";
			}
			else if (num == 2)
			{
				feverSlotList[i].spriteName = "gamemain_feveritem2_img";
			}
			else if (num == 3)
			{
				feverSlotList[i].spriteName = "gamemain_feveritem3_img";
			}
			else if (num == 4)
			{
				feverSlotList[i].spriteName = "gamemain_feveritem4_img";
			}
		}
	}
	
	public void FeverTimeStart(int _charNum)
	{
		// The fever banner object is created once and reused on every later fever.
		if(feverAni == null)
		{
			GameObject feverTimeAni = Instantiate(this.feverTimeAniPrefab) as GameObject;
			this.feverAni = feverTimeAni.GetComponent<FeverTimeAni>();
		}
		
		feverAni.PlayWithCharacter(_charNum);
		
		if (feverLineObject == null)
		{
			feverLineObject = Instantiate(FeverBgPrefabList[0]) as GameObject;
		}
		if (feverStarObject == null)
		{
			feverStarObject = Instantiate(FeverBgPrefabList[1]) as GameObject;
		}
		if (feverBubbleObject == null)
		{
			feverBubbleObject = Instantiate(FeverBgPrefabList[2]) as GameObject;
		}
		// The line effect plays for every character; character 2 also gets stars and character 3
		// bubbles.
		feverLineObject.particleSystem.Play();
		if (_charNum == 2)
		{
			feverStarObject.particleSystem.Play();
		}
		else if (_charNum == 3)
		{
			feverBubbleObject.particleSystem.Play();
		}
	}

	public void FeverTimeEnd()
	{
		// The effects are stopped but not destroyed, which keeps them for the next FeverTimeStart.
		if (feverLineObject != null)
		{
			feverLineObject.particleSystem.Stop();
		}
		if (feverStarObject != null)
		{
			feverStarObject.particleSystem.Stop();
		}
		if (feverBubbleObject != null)
		{
			feverBubbleObject.particleSystem.Stop();
		}
	}

	private string beforeRecord = string.Empty;

	public float BeforeRecord
	{
		get
		{
			return LoadingWindows.NextDfloat(beforeRecord, Constants.DefalutAppName);
		}
		set
		{
			beforeRecord = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}
	}

	/// <summary>
	/// Fills the result labels, then counts the total score up over two seconds, shows the
	/// new-record badge if the score beats BeforeRecord, and only then enables the OK button.
	/// </summary>
	public IEnumerator loadResutUI(int distance, int _coin, float killBonus, float _totalSore, int luckyboxNum)
	{
		resultLuckyBoxSprite.spriteName = "gamemain_Lucky_bigbox" + luckyboxNum;
		if (distance == 0)
		{
			resultDistanceLabel.text = distance.ToString() + "m";
		}
		else
		{
			resultDistanceLabel.text = distance.ToString("#,#") + "m";
		}
		if (_coin == 0)
		{
			resultCoinLabel.text = _coin.ToString();
		}
		else
		{
			resultCoinLabel.text = _coin.ToString("#,#");
		}
		if (killBonus == 0f)
		{
			resultKillBonusLabel.text = killBonus.ToString();
		}
		else
		{
			resultKillBonusLabel.text = killBonus.ToString("#,#");
		}
		float totalScore = _totalSore;
		float currentScore = 0f;
		float animationSeconds = 2f;
		float currentTime = 0f;
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_SCORECOUNT, false);
		}
		// The loop ends because currentTime is clamped to animationSeconds, which makes
		// currentScore exactly totalScore. A total of 0 skips the loop and leaves the label
		// unchanged.
		while (currentScore != totalScore)
		{
			currentTime += Time.smoothDeltaTime;
			if (currentTime >= animationSeconds)
			{
				currentTime = animationSeconds;
			}
			// Linear ramp: with a total of 1000, after 0.5 seconds the label shows 250.
			currentScore = totalScore * currentTime / animationSeconds;
			resultTotalScoreLabel.text = currentScore.ToString("#,#");
			yield return null;
		}
		// On a new record the badge appears first and the best-score panel follows 0.5 seconds
		// later.
		if (BeforeRecord < totalScore)
		{
			((Component)resultNewRecord).gameObject.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			((Component)bestScoreManager).gameObject.SetActive(true);
			bestScoreManager.SetDisplay();
		}
		else
		{
			((Component)resultNewRecord).gameObject.SetActive(false);
		}
		resultOKButton.isEnabled = true;
	}

	/// <summary>
	/// Produces two flashes 0.6 seconds apart; each flash fades in, holds and fades out on its own
	/// coroutine.
	/// </summary>
	public IEnumerator CharacterDamaged()
	{
		StartCoroutine(FadeIn(damagedSprite, 0.1f));
		yield return new WaitForSeconds(0.6f);
		StartCoroutine(FadeIn(damagedSprite, 0.1f));
	}

	/// <summary>
	/// Alpha rises from 0 to 1 over fadeInSeconds, holds at 1 for 0.2 seconds, then hands off to
	/// FadeOut.
	/// </summary>
	private IEnumerator FadeIn(UITexture _sp, float fadeInSeconds)
	{
		yield return null;
		float remainSeconds = 0f;
		Color tempColor = _sp.color;
		while (remainSeconds < fadeInSeconds)
		{
			remainSeconds += Time.smoothDeltaTime;
			tempColor.a = remainSeconds / fadeInSeconds;
			_sp.color = tempColor;
			yield return null;
		}
		tempColor.a = 1f;
		_sp.color = tempColor;
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(FadeOut(_sp, 0.1f));
	}

	/// <summary>
	/// Mirrors FadeIn, lowering alpha to 0 and leaving it there.
	/// </summary>
	private IEnumerator FadeOut(UITexture _sp, float fadeOutSeconds)
	{
		yield return null;
		float remainSeconds = 0f;
		Color tempColor = _sp.color;
		while (remainSeconds < fadeOutSeconds)
		{
			remainSeconds += Time.smoothDeltaTime;
			tempColor.a = 1f - remainSeconds / fadeOutSeconds;
			_sp.color = tempColor;
			yield return null;
		}
		tempColor.a = 0f;
		_sp.color = tempColor;
		yield return new WaitForSeconds(0.2f);
	}

	public void SpeedUp()
	{
		speedUpSprite.StartTween();
	}
}
