namespace GameBalanceDataManager
{
	// Per weapon: damage at level 1 and its rise per level.
	public class WeaponDamageData
	{
		public int[] WeaponInitDamageList;
		public int[] WeaponIncreaseDamageList;
	}
}
