// Stand-in for the Facebook SDK's FBResult: the answer text or the error of a call.
using UnityEngine;

public class FBResult
{
	private readonly string text;
	private readonly string error;

	internal FBResult(string text, string error)
	{
		this.text = text;
		this.error = error;
	}

	public string Text { get { return text; } }

	public string Error { get { return error; } }

	// No pictures are served: every picture query answers with an error.
	public Texture2D Texture { get { return null; } }
}
