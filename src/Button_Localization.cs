/*
 * Sets a UI label's text from the language table, using the key "Button." followed by the enum
 * member name; for example, Type.Retry looks up "Button.Retry". A missing key gives an empty
 * label, and nothing happens while Managers.Language is null.
 */
using UnityEngine;

public class Button_Localization : MonoBehaviour {

	[HideInInspector]
	public enum Type {
		None = 0,
		Cancel = 1,
		Ok = 2,
		Accept,
		Send,
		Close,
		LevelUp,
		NextLevelUp,
		WeaponUpgrade,
		WeaponPremiumUpgrade,
		Equip,
		NormalSummon,
		PrimeumSummon,
		Retry,
		MoreDetail,
		AcceptAll,
		Select,
		Selected,
		Buy,
		Main,
		Continue,
		Boast,
		Invite,
		
		Open,
		NormalPick,
		PremiumPick,
		CoinSummon,
		JewelSummon,
		CoinWeaponUpgrade,
		JewelWeaponUpgrade
	}
	
	public Type buttonType;
	public UILabel label;

	void Awake() {
		if(Managers.Language == null) {
			return;
		}
		string buttonText = string.Empty;
		// The key comes from the member name, so renaming a member changes which text is fetched.
		string messageText = "Button." + buttonType.ToString();

		if(Managers.Language.GetTextValue(messageText) != null) {
			buttonText = Managers.Language.GetTextValue(messageText);
		}
		if(label != null) {
			label.text = buttonText;
		}
	}
	
	/// <summary>
	/// This is the same lookup as Awake but with a type chosen by the caller; buttonType itself is
	/// left unchanged.
	/// </summary>
	public void SetButtonText(Type _buttonType) {
		if(Managers.Language == null) {
			return;
		}
		string buttonText = string.Empty;
		string messageText = "Button." + _buttonType.ToString();
		
		if(Managers.Language.GetTextValue(messageText) != null) {
			buttonText = Managers.Language.GetTextValue(messageText);
		}
		if(label != null) {
			label.text = buttonText;
		}
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
