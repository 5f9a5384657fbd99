using System.Collections.Generic;

namespace GameBalanceDataManager
{
	// Per character: health, item-time buff (percent) and upgrade price at level 1 and their rise
	// per level; the lobby shop items' prices. The character and weapon prices are PriceTotal's.
	public class PriceData
	{
		public List<Price> CharacterPriceList = new List<Price>();
		public Price[] WeaponPriceList;
		public Price[] ShopItemPriceList;
		public int[] HealthInitValue;
		public int[] HealthIncreaseValue;
		public float[] ItemBuffInitValue;
		public float[] ItemBuffIncreaseValue;
		public int[] CharacterUpgradeInitPrice;
		public int[] CharacterUpgradeIncreasePrice;
	}
}
