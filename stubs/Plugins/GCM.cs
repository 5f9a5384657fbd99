// Stand-in for the Android GCM push plugin: registers with a local id and receives no messages.
using System;
using System.Collections.Generic;

public static class GCM
{
	private const string LocalRegistrationId = "local-gcm-registration-id";

	private static string registrationId;
	private static Action<string> onError;
	private static Action<Dictionary<string, object>> onMessage;
	private static Action<string> onRegistered;
	private static Action<string> onUnregistered;
	private static Action<int> onDeleteMessages;

	public static void Initialize()
	{
	}

	public static void Register(string[] senderIds)
	{
		// Succeeds at once with a fixed id and calls back before returning, where the real plugin
		// answers later, from the GCM servers.
		registrationId = LocalRegistrationId;
		if (onRegistered != null) onRegistered(registrationId);
	}

	public static string GetRegistrationId()
	{
		return registrationId;
	}

	public static void SetErrorCallback(Action<string> onError)
	{
		GCM.onError = onError;
	}

	public static void SetMessageCallback(Action<Dictionary<string, object>> onMessage)
	{
		GCM.onMessage = onMessage;
	}

	public static void SetRegisteredCallback(Action<string> onRegistered)
	{
		GCM.onRegistered = onRegistered;
	}

	public static void SetUnregisteredCallback(Action<string> onUnregistered)
	{
		GCM.onUnregistered = onUnregistered;
	}

	public static void SetDeleteMessagesCallback(Action<int> onDeleteMessages)
	{
		GCM.onDeleteMessages = onDeleteMessages;
	}
}
