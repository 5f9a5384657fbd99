using System.Collections.Generic;

namespace GameBalanceDataManager
{
	// A prize draw: its price and retry price (tickets for the normal one, jewels for the
	// premium one), the weights of grades 1-3 and the prizes of each grade.
	public class PickData
	{
		public int PickPrice;
		public int PickRetryPrice;
		public int[] PickProbability;
		public List<AttendanceDayItem> Grade1 = new List<AttendanceDayItem>();
		public List<AttendanceDayItem> Grade2 = new List<AttendanceDayItem>();
		public List<AttendanceDayItem> Grade3 = new List<AttendanceDayItem>();
	}
}
