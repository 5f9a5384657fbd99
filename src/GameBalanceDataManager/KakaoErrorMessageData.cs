namespace GameBalanceDataManager
{
	// The message for a sign-in platform error code. MoveType 0 closes the popup, 1 goes back to
	// the title, 2 retries.
	public class KakaoErrorMessageData
	{
		public bool IsInitailize;
		public int ErrorCode;
		public string ErrorMessage;
		public int MoveType;
	}
}
