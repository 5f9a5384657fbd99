/*
 * Turns six shop-box button clicks into indices 0 to 5 and forwards each index to one subscriber
 * of OnPurchaseBox.
 */
using UnityEngine;

public class ShopBoxManager : MonoBehaviour {
	public delegate void DelegateParam1(int _index);
	DelegateParam1 onPurchaseBox;
	/// <summary>
	/// Only the first handler is stored, and later ones are ignored until it is removed.
	/// </summary>
	public event DelegateParam1 OnPurchaseBox {
		add {
			if( onPurchaseBox == null ) {
				onPurchaseBox = value;
			}
		}
		remove {
			onPurchaseBox -= value;
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// With no subscriber, a click does nothing.
	/// </summary>
	void PurchaseBox( int _index ) {
		if( onPurchaseBox != null ) {
			onPurchaseBox(_index);
		}
	}

	void OnClickButton0() {
		PurchaseBox (0);
	}

	void OnClickButton1() {
		PurchaseBox (1);
	}

	void OnClickButton2() {
		PurchaseBox (2);
	}
	
	void OnClickButton3() {
		PurchaseBox (3);
	}

	void OnClickButton4() {
		PurchaseBox (4);
	}

	void OnClickButton5() {
		PurchaseBox (5);
	}

}
