using System.Collections.Generic;

namespace GameBalanceDataManager
{
	public class ReceiveMessage
	{
		public List<ReceiveMessageItem> ReceiveMessageItemList;
	}
}
