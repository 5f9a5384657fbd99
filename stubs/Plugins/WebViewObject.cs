// Stand-in for the (customised) unity-webview plugin's WebViewObject: loads nothing; CallFromJS passes a page's message on.
// The hub's sign-in page stands in as a sign-in service: loaded, it signs in the account from the settings HUB_USER_ID,
// HUB_USER_PW, HUB_NICKNAME and closes; without them it stays open and sends nothing.
using System;
using System.Collections.Generic;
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
		string id = Environment.GetEnvironmentVariable("HUB_USER_ID");
		if (url.StartsWith("http") && !string.IsNullOrEmpty(id))
			CallFromJS(Facebook.MiniJSON.Json.Serialize(new Dictionary<string, object> { { "action", "saveAccountInfoAndClose" }, { "userid", id },
				{ "userpw", Environment.GetEnvironmentVariable("HUB_USER_PW") ?? "" }, { "hub_nickname", Environment.GetEnvironmentVariable("HUB_NICKNAME") ?? id } }));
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
