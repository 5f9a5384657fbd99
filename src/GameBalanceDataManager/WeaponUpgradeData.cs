namespace GameBalanceDataManager
{
	// Upgrading weapon Type from Currentlevel: the stones it takes, the coin or jewel price and the
	// chance of success in percent for each.
	public class WeaponUpgradeData
	{
		public bool IsInitailize;
		public int Type;
		public int Currentlevel;
		public int NeedUpgradeStone;
		public int NeedCoin;
		public int NeedJewel;
		public int CoinUpgradeProbability;
		public int JewelUpgradeProbability;
	}
}
