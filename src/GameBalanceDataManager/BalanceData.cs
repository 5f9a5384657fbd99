/*
 * Holds the balance tables that GameBalanceManager parses from JSON; each part starts as an empty
 * object or list.
 */
using System.Collections.Generic;

namespace GameBalanceDataManager
{
	// The balance tables (ReadBalanceData). MaxLevel is the characters' top level, MaxWeaponLevel
	// the weapons'.
	public class BalanceData
	{
		public double ServerStamp;
		public int MaxLevel;
		public int MaxWeaponLevel;
		public GameManagerInfoData GameManagerInfo = new GameManagerInfoData();
		public ScoreData Score = new ScoreData();
		public TrapEnemyData TrapEnemyDataValue = new TrapEnemyData();
		public List<BossData> BossDataList = new List<BossData>();
		public List<LuckyBoxData> LuckBoxDataList = new List<LuckyBoxData>();
		public PriceTotalData PriceTotal = new PriceTotalData();
		/// <summary>
		/// SetBalanceData replaces its CharacterPriceList and WeaponPriceList with the PriceTotal
		/// lists.
		/// </summary>
		public PriceData Pricedata = new PriceData();
		public WeaponDamageData WeaponDamage = new WeaponDamageData();
		public List<WeaponUpgradeData> WeaponUpgradeDataList = new List<WeaponUpgradeData>();
		public List<Summoner> SummonerList = new List<Summoner>();
		public SummonerProbabilityData SummonerProbability = new SummonerProbabilityData();
		public KakaoInfoData KakaoInfo = new KakaoInfoData();
		/// <summary>
		/// GameBalanceManager searches this list by error code and returns the first match, or an
		/// empty entry when there is no match.
		/// </summary>
		public List<KakaoErrorMessageData> KakaoErrorMessageList = new List<KakaoErrorMessageData>();
	}
}
