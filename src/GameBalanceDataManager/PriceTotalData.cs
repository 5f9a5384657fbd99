using System.Collections.Generic;

namespace GameBalanceDataManager
{
	// The prices of characters (6), weapons (8) and summons (0 with coins, 1 with jewels).
	public class PriceTotalData
	{
		public List<Price> CharacterPriceList = new List<Price>();
		public List<Price> WeaponPriceList = new List<Price>();
		public List<Price> SummonPriceList = new List<Price>();
	}
}
