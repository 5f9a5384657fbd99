namespace GameBalanceDataManager
{
	// Per mille chance of each summoner 0-24 in a normal and in a premium summon.
	public class SummonerProbabilityData
	{
		public float[] SummonerProbability;
		public float[] SummonerPremiumProbability;
	}
}
