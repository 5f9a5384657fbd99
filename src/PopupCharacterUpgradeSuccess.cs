/*
 * Plays a short upgrade celebration for one character and reports back when it ends.
 */
using UnityEngine;
using System.Collections;
public class PopupCharacterUpgradeSuccess : PopupDelegate 
{
    public UISprite characterSprite;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Calls onOkDelegate first, then activates the object, which Unity requires before
    /// StartCoroutine can run on it.
    /// </summary>
    public void SetInitDisplay(int _characterNum)
    {
        if (onOkDelegate != null)
            onOkDelegate(this);

        gameObject.SetActive(true);
        StartCoroutine(SetDisplay(_characterNum));
    }


    /// <summary>
    /// Shows the character for one second and fires onCompleteDelegate, then waits one frame before
    /// hiding itself.
    /// </summary>
    IEnumerator SetDisplay(int _characterNum)
    {
        if(Managers.Audio != null)
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_UPGRADE);
        
        characterSprite.spriteName = string.Format("upgrade_character{0}", _characterNum.ToString());
        yield return new WaitForSeconds(1f);

        if(onCompleteDelegate!= null)
            onCompleteDelegate(this);
        yield return null;
        gameObject.SetActive(false);
    }
}
