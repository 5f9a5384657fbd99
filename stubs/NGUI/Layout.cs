// Stand-in for NGUI's layout and camera components (UIGrid, UIScrollView, UIDraggableCamera, UIDragCamera, UIAnchor, UICamera, UIRoot): plain.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public bool repositionNow;

	public void Reposition()
	{
		repositionNow = false;
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

public class UIAnchor : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
	public bool allowMultiTouch;
}

public class UIRoot : MonoBehaviour
{
	public int activeHeight { get { return Screen.height; } }
}
