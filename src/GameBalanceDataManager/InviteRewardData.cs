namespace GameBalanceDataManager
{
	// The reward for reaching InviteLimit invitations.
	public class InviteRewardData
	{
		public bool IsInitailize;
		public int InviteLimit;
		public int RewardGold;
		public int RewardJewel;
		public int RewardWeapon;
		public int RewardCharacter;
		public int RewardUpgradeStone;
	}
}
