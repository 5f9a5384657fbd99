namespace GameBalanceDataManager
{
	// A received item: item_type and item_index as AttendanceDayItem's Type and Index.
	public class ReceiveMessageItem
	{
		public int item_type;
		public int item_index;
		public string msg_body;
	}
}
