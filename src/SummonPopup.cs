/*
 * Fills a popup that shows one summoner's name, sprite, grade stars, basic bonus percentages and
 * special ability, then reports the player's choice through two single-handler events.
 * Localization_text runs on Awake and again at the start of both Set methods, so the split ability
 * lists are loaded before BasicAbilityBuilder and the special-skill lookup index into them.
 * SetSummonerInfoPopup always shows the base panel, while SetSummonerSummonPopup picks the
 * special, base or overlap panel. The overlap panel's refund text uses CoinPrice or JewelPrice, so
 * callers set those first. The summoner stored by either Set method is the one whose Index
 * OnClickOk sends out.
 */
using UnityEngine;

public class SummonPopup : MonoBehaviour
{	
	public delegate void DelegateParam1(int _index);
	public delegate void DelegateParamNo();
	private DelegateParam1 onUseSummoner = null;
	private DelegateParamNo onCloserSummon = null;
	
	/// <summary>
	/// A handler is added only while none is attached, so a second subscription is silently ignored
	/// until the first one is removed.
	/// </summary>
	public event DelegateParam1 OnUseSummoner
	{
		add { if (onUseSummoner == null) onUseSummoner += value; }
		remove { onUseSummoner -= value; }
	}

	/// <summary>
	/// Keeps the same single-handler rule as OnUseSummoner.
	/// </summary>
	public event DelegateParamNo OnCloserSummon
	{
		add { if (onCloserSummon == null) onCloserSummon += value; }
		remove { onCloserSummon -= value; }
	}

	public GameObject baseInfo;
	public GameObject overlapInfo;
	public GameObject specialInfo;
	public GameObject btnOk;
	public GameObject btnClose;
	public GameObject btnCloseOnly;
	public UISprite ImgSummoner;
	public UISprite ImgGradeBig;
	public UISprite[] ImgGrade;
	public UILabel lblSummonName;
	public UILabel lblBaseSkill;
	public UILabel lblSpecialSkill;
	public UILabel lblReturnText;
	
	/// <summary>
	/// Last summoner shown by either Set method; OnClickOk reports its Index.
	/// </summary>
	private GameBalanceDataManager.Summoner summoner;

	public UILabel[] localization_GradeList;
	public UILabel localization_BasicAbility;
	public UILabel localization_SpecialAbility;
	/// <summary>
	/// Split from a '|' separated language string; BasicAbilityBuilder reads entries 0 to 3 as the
	/// attack, hp, gold and exp names.
	/// </summary>
	private string[] localization_AbilityNameList;
	private string[] localization_SpecialAbilityList;
	public UILabel localization_OverlapSummonUILabel;
	private string localization_PayBack;
	
	private string localization_coin;
	private string localization_jewel;

	public UILabel localization_title;
	public UILabel localization_specialGainInfo;

	int coinPrice = 0;
	int jewelPrice = 0;

	/// <summary>
	/// Write-only values that are read only for the overlap refund text, so they must be set before
	/// SetSummonerSummonPopup runs.
	/// </summary>
	public int CoinPrice { set { coinPrice = value; } }
	public int JewelPrice { set { jewelPrice = value; } }

	void Awake()
	{
		Localization_text();
	}

	private void Localization_text()
	{
		// Each grade label takes the entry at its own position, so the language string needs at
		// least as many '|' separated entries as there are labels.
		string[] gradeList = Managers.Language.GetTextValue("Summoner.GradeList").Split('|');
		for (int i = 0; i < localization_GradeList.Length; i++)
		{
			localization_GradeList[i].text = gradeList[i];
		}
		localization_BasicAbility.text = Managers.Language.GetTextValue("Summoner.BasicAbility");
		localization_SpecialAbility.text = Managers.Language.GetTextValue("Summoner.SpecialAbility");
		localization_AbilityNameList = Managers.Language.GetTextValue("Summoner.AbilityNameList").Split('|');
		localization_SpecialAbilityList = Managers.Language.GetTextValue("Summoner.SpecialAbilityList").Split('|');
		localization_OverlapSummonUILabel.text = Managers.Language.GetTextValue("Summoner.OverlapSummonUILabel");
		localization_PayBack = Managers.Language.GetTextValue("Summoner.PayBack");
		
		localization_coin = Managers.Language.GetTextValue("Game.Coin");
		localization_jewel = Managers.Language.GetTextValue("Game.Jewel");

		localization_specialGainInfo.text = Managers.Language.GetTextValue("SummonSpecial.Info");
	}

	// Use this for initialization
	void Start()
	{
				
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	/// <summary>
	/// Appends each positive bonus in the order attack, hp, gold, exp, and isComma adds the "  ,  "
	/// separator only after something has been written. Example: attack 10, hp 0, gold 5, exp 0
	/// gives name0 + "  +10%  ,  " + name2 + " +5%". If every bonus is zero, the result is an empty
	/// string.
	/// </summary>
	private string BasicAbilityBuilder(GameBalanceDataManager.Summoner _summoner)
	{
		string basicString = string.Empty;
		bool isComma = false;

		if (_summoner.AttackPercent > 0)
		{
			basicString += localization_AbilityNameList[0] + "  +" + _summoner.AttackPercent.ToString() + "%";
			isComma = true;
		}
		if (_summoner.HpPercent > 0)
		{
			if (isComma)
			{
				basicString += "  ,  ";
			}
			basicString += localization_AbilityNameList[1] + " +" + _summoner.HpPercent.ToString() + "%";
			isComma = true;
		}
		if (_summoner.GoldPercent > 0)
		{
			if (isComma)
			{
				basicString += "  ,  ";
			}
			basicString += localization_AbilityNameList[2] + " +" + _summoner.GoldPercent.ToString() + "%";
			isComma = true;
		}
		if (_summoner.ExpPercent > 0)
		{
			if (isComma)
			{
				basicString += "  ,  ";
			}
			basicString += localization_AbilityNameList[3] + " +" + _summoner.ExpPercent.ToString() + "%";
		}
		return basicString;
	}
	
	// Set for owned summoner
	public void SetSummonerInfoPopup(GameBalanceDataManager.Summoner _summoner, string _name, int _value)
	{
		// Reloads the localized lists on every call so the indexing below uses the current
		// language.
		Localization_text();

		localization_title.text = Managers.Language.GetTextValue("PopUpTitle.Summon");
		
		summoner = _summoner;

		baseInfo.SetActive(true);
		overlapInfo.SetActive(false);
		specialInfo.SetActive(false);
		
		lblSummonName.text = _name;
		lblBaseSkill.text = BasicAbilityBuilder(_summoner);
		// SpecialAbility is used directly as an index into the split special-ability list.
		lblSpecialSkill.text = localization_SpecialAbilityList[_summoner.SpecialAbility];
		// Sprite name comes from type and grade, for example type 2 grade 3 gives "summon2_3".
		ImgSummoner.spriteName = "summon" + _summoner.Type.ToString() + "_" + summoner.Grade.ToString();
		ImgSummoner.MakePixelPerfect();
		ImgGradeBig.spriteName = "grade_big_" + summoner.Grade.ToString();
		ImgGradeBig.MakePixelPerfect();

		// Only the star whose 1-based position equals Grade gets the coloured sprite. For Grade 2
		// with three stars, the names are grade_gray_1, grade_2 and grade_gray_3.
		for (int i = 0; i < ImgGrade.Length; i++)
		{
			if (summoner.Grade == (i + 1))
			{
				ImgGrade[i].spriteName = "grade_" + (i + 1).ToString();			
			}
			else
			{
				ImgGrade[i].spriteName = "grade_gray_" + (i + 1).ToString();		
			}
			ImgGrade[i].MakePixelPerfect();
		}

		// A _value of 1 shows OK and Close; any other value shows only the lone close button.
		if (_value == 1)
		{
			btnCloseOnly.SetActive(false);
			btnClose.SetActive(true);
			btnOk.SetActive(true);
		}
		else
		{
			btnCloseOnly.SetActive(true);
			btnClose.SetActive(false);
			btnOk.SetActive(false);
		}
	}
	
	// Set for new potential summoner
	public void SetSummonerSummonPopup(GameBalanceDataManager.Summoner _summoner, string _name, int _value, bool _isOpen, int _type)
	{
		Localization_text();

		// Type 6 shows only the special panel, though the name and skill labels below are still
		// filled.
		if (_summoner.Type == 6)
		{
			localization_title.text = Managers.Language.GetTextValue("PopUpTitle.SummonSpecial");

			baseInfo.SetActive(false);
			overlapInfo.SetActive(false);
			specialInfo.SetActive(true);
		}
		else
		{
			localization_title.text = Managers.Language.GetTextValue("PopUpTitle.Summon");

			specialInfo.SetActive(false);

			// A summoner that is not open gets the overlap panel with refund text instead of the
			// base info.
			if (_isOpen)
			{
				overlapInfo.SetActive(false);	
				baseInfo.SetActive(true);
			}
			else
			{
				overlapInfo.SetActive(true);	
				baseInfo.SetActive(false);

				if (_type == 1)
				{
					// The refund is half the price using integer division. Coin uses thousands
					// grouping, so 3001 becomes "1,500"; jewel prints plainly, so 25 becomes "12".
					lblReturnText.text = "50% (" + (coinPrice / 2).ToString("#,#") + localization_coin + ") " + localization_PayBack;
				}
				else
				{
					lblReturnText.text = "50% (" + (jewelPrice / 2).ToString() + localization_jewel + ") " + localization_PayBack;
				}
			}
		}
		
		summoner = _summoner;
		
		lblSummonName.text = _name;
		lblBaseSkill.text = BasicAbilityBuilder(_summoner);
		lblSpecialSkill.text = localization_SpecialAbilityList[_summoner.SpecialAbility];
		ImgSummoner.spriteName = "summon" + _summoner.Type.ToString() + "_" + summoner.Grade.ToString();
		ImgSummoner.MakePixelPerfect();
		ImgGradeBig.spriteName = "grade_big_" + summoner.Grade.ToString();
		ImgGradeBig.MakePixelPerfect();

		for (int i = 0; i < ImgGrade.Length; i++)
		{
			if (summoner.Grade == (i + 1))
			{
				ImgGrade[i].spriteName = "grade_" + (i + 1).ToString();			
			}
			else
			{
				ImgGrade[i].spriteName = "grade_gray_" + (i + 1).ToString();		
			}
			ImgGrade[i].MakePixelPerfect();
		}

		// OK appears only when _value is 1 and the summoner is open; the overlap case always gets
		// close-only.
		if (_value == 1 && _isOpen)
		{
			btnCloseOnly.SetActive(false);
			btnClose.SetActive(true);
			btnOk.SetActive(true);
		}
		else
		{
			btnCloseOnly.SetActive(true);
			btnClose.SetActive(false);
			btnOk.SetActive(false);
		}
	}
	
	public void OnClickOk()
	{
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		
		// The subscriber is notified before the popup hides itself.
		if (onUseSummoner != null)
			onUseSummoner(summoner.Index);
		
		this.gameObject.SetActive(false);
	}
	
	public void OnClickClose()
	{
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		
		// Close hides the popup before firing OnCloserSummon, which is the opposite order to
		// OnClickOk.
		this.gameObject.SetActive(false);

		if (onCloserSummon != null)
			onCloserSummon();
	}
}
