/*
 * Maps six coin-shop button handlers to purchase indices 0 to 5 and raises OnPurchaseCoin with
 * that index.
 */
using UnityEngine;

public class ShopCoinManager : MonoBehaviour {
	
	public delegate void DelegateParam1(int _index);
	DelegateParam1 onPurchaseCoin;
	/// <summary>
	/// The add accessor accepts a handler only while none is set, so one listener at most.
	/// </summary>
	public event DelegateParam1 OnPurchaseCoin {
		add {
			if( onPurchaseCoin == null ) {
				onPurchaseCoin = value;
			}
		}
		remove {
			onPurchaseCoin -= value;
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Guarded so that clicks made before a listener subscribes are silently dropped.
	/// </summary>
	void PurchaseCoin( int _index ) {
		if( onPurchaseCoin != null ) {
			onPurchaseCoin(_index);
		}
	}

	void OnClickButton0() {
		PurchaseCoin (0);
	}

	void OnClickButton1() {
		PurchaseCoin (1);
	}

	void OnClickButton2() {
		PurchaseCoin (2);
	}
	
	void OnClickButton3() {
		PurchaseCoin (3);
	}

	void OnClickButton4() {
		PurchaseCoin (4);
	}

	void OnClickButton5() {
		PurchaseCoin (5);
	}

}
