using UnityEngine;
using LitJson;
using GameBalanceDataManager;

// The server's balance tables (ReadBalanceData, ReadBalanceDataSub) and the player's extend
// data (ReadUserData, SaveUserDataGameResult), parsed from the JSON that DataStream hands over.
// Its Awake keeps the managers' object across scene loads.
public class GameBalanceManager : MonoBehaviour
{
	private BalanceData balance = new BalanceData();
	private BalanceSubData balanceSub = new BalanceSubData();
	private UserDataExtendData userDataExtend = new UserDataExtendData();

	public BalanceData Balance { get { return balance; } }
	public BalanceSubData BalanceSub { get { return balanceSub; } set { balanceSub = value; } }
	public UserDataExtendData UserDataExtend { get { return userDataExtend; } }

	public GameManagerInfoData GameManagerInfo { get { return balance.GameManagerInfo; } }
	public ScoreData Score { get { return balance.Score; } }
	public PriceData Pricedata { get { return balance.Pricedata; } }
	public WeaponDamageData WeaponDamage { get { return balance.WeaponDamage; } }
	public SummonerProbabilityData SummonerProbability { get { return balance.SummonerProbability; } }
	public KakaoInfoData KakaoInfo { get { return balance.KakaoInfo; } }
	public int MaxLevel { get { return balance.MaxLevel; } }
	public int MaxWeaponLevel { get { return balance.MaxWeaponLevel; } }

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void SetBalanceData(string json)
	{
		balance = JsonMapper.ToObject<BalanceData>(json);
		// The screens label prices from Pricedata and check them against PriceTotal: one list.
		balance.Pricedata.CharacterPriceList = balance.PriceTotal.CharacterPriceList;
		balance.Pricedata.WeaponPriceList = balance.PriceTotal.WeaponPriceList.ToArray();
	}

	public void SetBalanceSubData(string json)
	{
		balanceSub = JsonMapper.ToObject<BalanceSubData>(json);
	}

	public void SetUserDataExtend(string json)
	{
		userDataExtend = JsonMapper.ToObject<UserDataExtendData>(json);
	}

	// The extend of a game result has the same shape.
	public void SetUserDataExtendGameResult(string json)
	{
		SetUserDataExtend(json);
	}

	public KakaoErrorMessageData GetKakaoErrorMessage(int errorCode)
	{
		foreach(KakaoErrorMessageData data in balance.KakaoErrorMessageList) {
			if(data.ErrorCode == errorCode) {
				return data;
			}
		}
		return new KakaoErrorMessageData();
	}

	public WeaponUpgradeData getWeaponUpgradeData(int weaponNum, int currentLevel)
	{
		foreach(WeaponUpgradeData data in balance.WeaponUpgradeDataList) {
			if(data.Type == weaponNum && data.Currentlevel == currentLevel) {
				return data;
			}
		}
		return new WeaponUpgradeData();
	}
}
