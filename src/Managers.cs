using UnityEngine;

// The game's managers, made in the ManagerInitialize scene and kept across scene loads. Each is
// found once and cached; a cached one that compares equal to null (destroyed) is found again.
public static class Managers
{
	static UserDataManager userData;
	static ConnectDataManager connectData;
	static KakaoManager kaKao;
	static PopupManager popup;
	static AudioManager audio;
	static LanguageManager language;
	static GameBalanceManager balance;
	static PaymentManager payment;
	static TstorePaymentManager tstorePayment;

	static T Find<T>(ref T cached) where T : UnityEngine.Object
	{
		if(cached == null) {
			cached = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
		}
		return cached;
	}

	public static UserDataManager UserData { get { return Find(ref userData); } }
	public static ConnectDataManager ConnectData { get { return Find(ref connectData); } }
	public static KakaoManager KaKao { get { return Find(ref kaKao); } }
	public static AudioManager Audio { get { return Find(ref audio); } }
	public static LanguageManager Language { get { return Find(ref language); } }
	public static GameBalanceManager Balance { get { return Find(ref balance); } }
	public static PaymentManager Payment { get { return Find(ref payment); } }
	public static TstorePaymentManager TstorePayment { get { return Find(ref tstorePayment); } }

	public static PopupManager Popup {
		get {
			if(popup == null) {
				GameObject popupObject = GameObject.Find("UI_common_pop_up");
				if(popupObject != null) {
					popup = popupObject.GetComponent<PopupManager>();
				}
			}
			return popup;
		}
	}
}
