using System.Collections.Generic;

namespace GameBalanceDataManager
{
	// What a run reads: speeds, item times, health drain and recovery, revive prices, the
	// percent weights per level of traps, enemies and bosses, and the loading tips.
	public class GameManagerInfoData
	{
		public float GameSpeed;
		public float GameSpeedUpSeconds;
		public float GameSpeedUpIncrease;
		public float GameSpeedMax;
		public float FeverModeSpeed;
		public float BoosterSpeed;
		public float WeaponDelay;
		public float BulletSpeed;
		public float ItemUseTime1Shield;
		public float ItemUseTime2PowerUp;
		public float ItemUseTime3Margnet;
		public float ItemUseTime4Booster;
		public float DecreaseHP;
		public float RecoveryHPpercent;
		public float RecoveryHP_bossReward;
		public float MeteorDamagePercent;
		public float UpgradeStoneEnablePercent;
		public float WeightTrapScore;
		public float WeightEnemyScore;
		public float WeightBossScore;
		public float WeightTrapHealth;
		public float WeightTrapDamage;
		public float WeightEnemyHealth;
		public float WeightEnemyDamage;
		public float WeightBossHealth;
		public float WeightBossDamage;
		public int ReviveEnableCount;
		public int ReviveCountdown;
		public int[] RevivePriceJewelList;
		public int[] CharacterSpecialAbilityPercentList;
		public List<string> LoadingTipList = new List<string>();
	}
}
