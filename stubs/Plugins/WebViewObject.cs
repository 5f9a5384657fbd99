// Stand-in for the (customised) unity-webview plugin's WebViewObject: loads nothing; CallFromJS passes a page's message on.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	private Action<string> callback;

	public void Init(Action<string> cb)
	{
		callback = cb;
	}

	public void setURL(string url)
	{
	}

	public void LoadURL(string url)
	{
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool v)
	{
	}

	public void GetNativeInfo()
	{
	}

	public string GetNativeCoutryCode()
	{
		return "KR";
	}

	// Host side: a message from the page, as its script would send it.
	public void CallFromJS(string message)
	{
		if (callback != null) callback(message);
	}
}
