using System.Collections.Generic;

namespace GameBalanceDataManager
{
	// Invitations: the message, how many a day, the days before a friend can be invited again,
	// the most in all, and the rewards by count.
	public class KakaoInfoData
	{
		public string InviteMessage;
		public int InviteNumberDailyLimit;
		public int InviteDayLimit;
		public int MaxInviteLimit;
		public List<InviteRewardData> InviteLimitList = new List<InviteRewardData>();
	}
}
