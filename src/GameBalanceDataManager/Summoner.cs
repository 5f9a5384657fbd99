namespace GameBalanceDataManager
{
	// Summoner Index: Type 1-5 with Grade 1-5, Type 6 the prime summoner. The percents raise
	// attack, health, coins and experience; SpecialAbility 1 heals once when health runs low.
	public class Summoner
	{
		public int Index;
		public int Type;
		public int Grade;
		public int AttackPercent;
		public int HpPercent;
		public int GoldPercent;
		public int ExpPercent;
		public int SpecialAbility;
	}
}
