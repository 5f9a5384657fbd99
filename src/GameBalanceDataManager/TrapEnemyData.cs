namespace GameBalanceDataManager
{
	// Health and damage of traps (rows: level 1-4, columns: trap type 0-6) and enemies (columns:
	// enemy type 1-3), given as rows in the *Table fields and read as [row, column].
	public class TrapEnemyData
	{
		public float[][] TrapHealthTable;
		public float[][] TrapDamageTable;
		public float[][] EnemyHealthTable;
		public float[][] EnemyDamageTable;

		private float[,] trapHealth;
		private float[,] trapDamage;
		private float[,] enemyHealth;
		private float[,] enemyDamage;

		public float[,] TrapHealth { get { return Grid(TrapHealthTable, ref trapHealth); } }
		public float[,] TrapDamage { get { return Grid(TrapDamageTable, ref trapDamage); } }
		public float[,] EnemyHealth { get { return Grid(EnemyHealthTable, ref enemyHealth); } }
		public float[,] EnemyDamage { get { return Grid(EnemyDamageTable, ref enemyDamage); } }

		static float[,] Grid(float[][] rows, ref float[,] grid)
		{
			if(grid == null && rows != null) {
				grid = new float[rows.Length, rows.Length > 0 ? rows[0].Length : 0];
				for(int i = 0; i < rows.Length; i++) {
					for(int j = 0; j < rows[i].Length; j++) {
						grid[i, j] = rows[i][j];
					}
				}
			}
			return grid;
		}
	}
}
