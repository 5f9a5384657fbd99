// Stand-in for the Google Play in-app billing plugin's purchase record.
using System.Collections.Generic;

/// <summary>
/// Copies each receipt field as text; a missing or null field becomes empty.
/// </summary>
public class GooglePurchase
{
	public string packageName;
	public string orderId;
	public string productId;
	public string developerPayload;
	public string type;
	public string purchaseToken;
	public string signature;
	public string originalJson;

	public GooglePurchase(Dictionary<string, object> dict)
	{
		packageName = Field(dict, "packageName");
		orderId = Field(dict, "orderId");
		productId = Field(dict, "productId");
		developerPayload = Field(dict, "developerPayload");
		type = Field(dict, "type");
		purchaseToken = Field(dict, "purchaseToken");
		signature = Field(dict, "signature");
		originalJson = Field(dict, "originalJson");
	}

	private static string Field(Dictionary<string, object> dict, string key)
	{
		object value;
		return dict.TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
	}
}
