namespace GameBalanceDataManager
{
	// Score per trap type (7), enemy type (3) and boss (4).
	public class ScoreData
	{
		public float[] TrapScore;
		public float[] EnemyScore;
		public float[] BossScore;
	}
}
