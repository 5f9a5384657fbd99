using UnityEngine;

/// <summary>
/// Google Play billing (Managers.Payment): buys a product from the store; a paid receipt goes to the server's
/// receipt check through ConnectDataManager, an unpaid answer is raised as a cancel (IAP error state 2).
/// </summary>
public class PaymentManager : ConnectDelegate {

	public void PurchaseProduct(string productIdentifier, int quantity) {
		GooglePurchase purchase = Billing.Purchase(productIdentifier);

		if(purchase != null) {
			Managers.ConnectData.Payment_purchaseSuccessful(purchase);
		}
		else if(this._dataStreamIAPErrorManagerDelegate != null) {
			this._dataStreamIAPErrorManagerDelegate(productIdentifier, 2, null);
		}
	}
}
