/*
 * Forwards clicks on six jewel-shop buttons as indices 0 to 5 to the one handler of
 * OnPurchaseJewel.
 */
using UnityEngine;

public class ShopJewelManager : MonoBehaviour {
	public delegate void DelegateParam1(int _index);
	DelegateParam1 onPurchaseJewel;
	/// <summary>
	/// A second subscription is ignored while a handler is set. Remove it first to replace it.
	/// </summary>
	public event DelegateParam1 OnPurchaseJewel {
		add {
			if( onPurchaseJewel == null ) {
				onPurchaseJewel = value;
			}
		}
		remove {
			onPurchaseJewel -= value;
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Invokes the handler only if one is set, so unsubscribed clicks are no-ops.
	/// </summary>
	void PurchaseJewel( int _index ) {
		if( onPurchaseJewel != null ) {
			onPurchaseJewel(_index);
		}
	}

	void OnClickButton0() {
		PurchaseJewel (0);
	}

	void OnClickButton1() {
		PurchaseJewel (1);
	}

	void OnClickButton2() {
		PurchaseJewel (2);
	}
	
	void OnClickButton3() {
		PurchaseJewel (3);
	}

	void OnClickButton4() {
		PurchaseJewel (4);
	}

	void OnClickButton5() {
		PurchaseJewel (5);
	}

}
