/*
 * Shows a brief upgrade-failure banner. SetInitDisplay sets the localized title sprite and the
 * weapon sprite and activates the object, then a coroutine plays the fail sound and hides it after
 * 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class PopupWeaponUpgradeFail : PopupDelegate {

	// component
	public UISprite weaponSprite;
	public UISprite localization_WeaponUpgradeFail;
	
	// default
	
	// extend
	public void SetInitDisplay (int _weaponNum, int _weaponLevel) {
		
		localization_WeaponUpgradeFail.spriteName = Managers.Language.GetTextValue("PopUp.WeaponUpgradeFail");
		localization_WeaponUpgradeFail.MakePixelPerfect();
		
		// Activation comes before StartCoroutine because Unity cannot start a coroutine on an
		// inactive object.
		gameObject.SetActive(true);
		weaponSprite.spriteName = "weapon_weapon_"+(_weaponNum+1).ToString() + "_" + _weaponLevel.ToString();
		weaponSprite.MakePixelPerfect();
		
		StartCoroutine(SetDisplay());
		
	}
	
	private IEnumerator SetDisplay () {
		if(Managers.Audio != null) {
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_STRENGTH_FAIL);
		}
		yield return new WaitForSeconds(1.5f);
		
		gameObject.SetActive(false);
	}
}
