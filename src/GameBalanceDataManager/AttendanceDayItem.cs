namespace GameBalanceDataManager
{
	// A reward: Type 0 = Index 0 coins, 1 jewels, 2 upgrade stones; 1 = character Index; 2 = weapon
	// Index; 3 = shop item Index; 4 = summoner Index; 5 = tickets (Index 0). Count is the amount.
	public class AttendanceDayItem
	{
		public int Type;
		public int Index;
		public int Count;
	}
}
