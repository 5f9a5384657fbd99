namespace GameBalanceDataManager
{
	// A lucky box: Probability in per mille, AbilityPercent the bonus (or, for box 4, the malus).
	public class LuckyBoxData
	{
		public int Probability;
		public int AbilityPercent;
	}
}
