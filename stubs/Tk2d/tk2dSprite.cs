// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSpriteDefinition): they keep their colour and sprite name.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	string spriteName = "";

	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }

	public void SetSprite(string name)
	{
		spriteName = name;
	}

	public void MakePixelPerfect()
	{
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}
