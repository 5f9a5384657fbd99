// Stand-in for the store billing services (Google Play, T store): unpaid unless Paid is set, so every purchase is cancelled.
using System;
using System.Collections.Generic;

public static class Billing
{
	public static bool Paid;

	private static int orderCount;

	// A paid receipt for the product, or null when the purchase is cancelled.
	public static GooglePurchase Purchase(string productId)
	{
		if (!Paid) return null;

		orderCount++;
		Dictionary<string, object> receipt = new Dictionary<string, object>();
		receipt["orderId"] = "LOCAL." + DateTime.UtcNow.Ticks + "." + orderCount;
		receipt["packageName"] = productId.Contains(".") ? productId.Substring(0, productId.LastIndexOf('.')) : productId;
		receipt["productId"] = productId;
		receipt["type"] = "inapp";
		receipt["developerPayload"] = string.Empty;
		receipt["purchaseToken"] = Guid.NewGuid().ToString("N");
		receipt["originalJson"] = System.Text.Json.JsonSerializer.Serialize(receipt);
		receipt["signature"] = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
		return new GooglePurchase(receipt);
	}
}
