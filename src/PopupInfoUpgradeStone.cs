/*
 * Upgrade-stone information popup that shows either an explanation or a not-enough message and can
 * only be closed; it is a plain MonoBehaviour and raises no popup outcomes.
 */
using UnityEngine;

public class PopupInfoUpgradeStone : MonoBehaviour {
	public UILabel label;
	
	void OnClickClose()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		gameObject.SetActive(false);	
	}

	public void SetDisplayInfoVersion ()
	{
		label.text = Managers.Language.GetTextValue("PopUp.UpgradeStoneInfo");
	}
	
	public void SetDisplayNotEnoughVersion()
	{
		label.text = Managers.Language.GetTextValue ("PopUp.UpgradeStoneNotEnough");
	}
	
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
