using System.Collections.Generic;

namespace GameBalanceDataManager
{
	// The attendance table, shown at sign-in when IsInitialize; CurrentDay (from 0) is today's.
	public class AttendanceData
	{
		public bool IsInitialize;
		public int CurrentDay;
		public List<AttendanceDayItem> Items = new List<AttendanceDayItem>();
	}
}
