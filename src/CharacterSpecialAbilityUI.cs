/*
 * Shows a character's special ability icon with a fill gauge; SetUI makes it visible, picks the
 * icon by character number, empties the gauge and hides the animated background.
 */
using UnityEngine;

public class CharacterSpecialAbilityUI : MonoBehaviour
{
	public UISprite		characterSprite;
	public UISprite		gaugeSprite;
	public GameObject	animationBg;

	public void SetUI(int characterNum)
	{
		gameObject.SetActive(true);
		characterSprite.spriteName = "icon_car_char" + characterNum;
		ChangeFillAmount(0f);
		StopAnimaionBg();
	}

	public void ChangeFillAmount(float amount)
	{
		gaugeSprite.fillAmount = amount;
	}

	public void StartAnimaionBg()
	{
		animationBg.SetActive(true);
	}

	public void StopAnimaionBg()
	{
		animationBg.SetActive(false);
	}
}
