// Stand-in for 2D Toolkit's tk2dTextMesh: keeps its text and colour.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public void Commit()
	{
	}
}
