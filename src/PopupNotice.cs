/*
 * Popup type that adds nothing to the shared PopupDelegate base.
 */
using UnityEngine;

public class PopupNotice : PopupDelegate
{

}
