/*
 * Writes a price to its label: the coin or jewel amount, or the discount price when discounted.
 */
using UnityEngine;

public class SYButton : MonoBehaviour
{
	public int		Index;
	public UILabel	priceLabel;

	public void updateLabel(GameBalanceDataManager.Price price)
	{
		int amount = price.IsCoin ? price.Coin : price.Jewel;
		if(price.Discount)
		{
			amount = price.DiscountPrice;
		}
		// Groups thousands, e.g. 12500 shows as 12,500 under an English culture.
		priceLabel.text = amount.ToString("#,##0");
	}
}
