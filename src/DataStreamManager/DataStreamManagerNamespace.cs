namespace DataStreamManager
{
	// Holds no code: WeaponChangeUiManager.cs names the namespace.
	internal static class DataStreamManagerNamespace
	{
	}
}
