/*
 * Shows a brief upgrade-success banner like the fail panel. After 1.5 seconds it calls
 * onCompleteDelegate with itself, then hides on the next frame.
 */
using UnityEngine;
using System.Collections;

public class PopupWeaponUpgradeSuccess : PopupDelegate {

	// component
	public UISprite weaponSprite;
	public UISprite localization_WeaponUpgradeSuccess;
	
	// default
	
	// extend
	public void SetInitDisplay (int _weaponNum, int _weaponLevel) {
		
		// The localized text value is used as a sprite name, so each language points to its own
		// title image.
		localization_WeaponUpgradeSuccess.spriteName = Managers.Language.GetTextValue("PopUp.WeaponUpgradeSuccess");
		localization_WeaponUpgradeSuccess.MakePixelPerfect();
		
		gameObject.SetActive(true);
		weaponSprite.spriteName = "weapon_weapon_"+(_weaponNum+1).ToString() + "_" + _weaponLevel.ToString();
		weaponSprite.MakePixelPerfect();
		
		StartCoroutine(SetDisplay());
		
	}
	
	private IEnumerator SetDisplay () {
		if(Managers.Audio != null) {
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_STRENGTH_SUCCESS);
		}
		yield return new WaitForSeconds(1.5f);
		
		if(onCompleteDelegate != null) {
			onCompleteDelegate(this);
		}
		yield return null;
		
		gameObject.SetActive(false);
	}
	
}
