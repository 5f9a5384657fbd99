namespace GameBalanceDataManager
{
	// What the server adds to the player's data (the "extend" of ReadUserData).
	public class UserDataExtendData
	{
		public AttendanceData AttendanceData = new AttendanceData();
		public ReceiveMessage ReceiveMessageData = new ReceiveMessage();
	}
}
