/*
 * Holds one boss's timing, health, attack delays, damage and bullet speed from the balance data.
 */
namespace GameBalanceDataManager
{
	public class BossData
	{
		public float BossTime;
		public float BossHealth;
		public float AttackTime;
		public float AttackDelayTime_1_1;
		public float AttackDelayTime_1_2;
		public float AttackDelayTime_2;
		public float AttackDamage1;
		public float AttackDamage2;
		public float BulletSpeed;
	}
}
