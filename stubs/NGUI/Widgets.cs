// Stand-in for NGUI's widgets and panel (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel): they keep their state.
using UnityEngine;

public class UIRect : MonoBehaviour
{
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width;
	public int height;
	public Texture mainTexture;

	public void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
}

public class UIPanel : UIRect
{
}
