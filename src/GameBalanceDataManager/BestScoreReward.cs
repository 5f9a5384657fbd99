namespace GameBalanceDataManager
{
	// A new-record gift: Type and SubIndex as AttendanceDayItem's Type and Index; Probability is
	// its weight in the draw.
	public class BestScoreReward
	{
		public int Type;
		public int SubIndex;
		public int Amount;
		public int Probability;
	}
}
