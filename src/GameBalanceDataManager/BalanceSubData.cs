using System.Collections.Generic;

namespace GameBalanceDataManager
{
	// The sub tables (ReadBalanceDataSub): the prize draws and the new-record gifts.
	public class BalanceSubData
	{
		public double ServerStamp;
		public PickData NormalPick = new PickData();
		public PickData PremiumPick = new PickData();
		public List<BestScoreReward> BestScoreRewardList = new List<BestScoreReward>();
	}
}
