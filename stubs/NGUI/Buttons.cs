// Stand-in for NGUI's buttons and toggle (UIWidgetContainer, UIButtonColor, UIButton, UIToggle, UIButtonMessage).
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
	public Color defaultColor = Color.white;
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.gray;
	public bool isEnabled = true;
}

public class UIToggle : UIWidgetContainer
{
	public bool isChecked;
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	// Host side: a tap on the button sends functionName to target (or this object); no receiver is required.
	public void OnClick()
	{
		if (!enabled || trigger != Trigger.OnClick || string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName, gameObject);
	}
}
