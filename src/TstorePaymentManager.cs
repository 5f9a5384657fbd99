using UnityEngine;

/// <summary>
/// T store billing (Managers.TstorePayment): buys a product from the store; a paid receipt goes to the server's
/// receipt check through ConnectDataManager, an unpaid answer is raised as a cancel (IAP error state 2).
/// </summary>
public class TstorePaymentManager : ConnectDelegate {

	public void CallPaymentRequest(string productIdentifier) {
		GooglePurchase purchase = Billing.Purchase(productIdentifier);

		if(purchase != null) {
			string receiptData = "{\"Signdata\":\"" + purchase.signature + "\",\"ProductId\":\"" + purchase.productId + "\",\"Txid\":\"" + purchase.orderId + "\"}";
			Managers.ConnectData.Payment_Tstore_purchaseSuccessful(receiptData);
		}
		else if(this._dataStreamIAPErrorManagerDelegate != null) {
			this._dataStreamIAPErrorManagerDelegate(productIdentifier, 2, null);
		}
	}
}
