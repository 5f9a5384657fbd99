using System.Collections.Generic;

namespace GameBalanceDataManager
{
	// Items received since the last sign-in, shown when isInitialize.
	public class ReceiveMessage
	{
		public bool isInitialize;
		public List<ReceiveMessageItem> ReceiveMessageItemList = new List<ReceiveMessageItem>();
	}
}
