namespace GameBalanceDataManager
{
	// The price of item Index: Coin when IsCoin, else Jewel; DiscountPrice instead when Discount.
	public class Price
	{
		public int Index;
		public bool IsCoin;
		public int Coin;
		public int Jewel;
		public bool Discount;
		public int DiscountPrice;
	}
}
