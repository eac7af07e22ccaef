using UnityEngine;

/// <summary>
/// The store's product ids: the app's bundle identifier followed by the name of the pack's button in the store page.
/// </summary>
public static class Constants
{
	public static string[] CInapp_Android_ProductIds = ProductIds("coinpack1", "coinpack2", "coinpack3", "coinpack4", "coinpack5",
		"gempack1", "gempack2", "gempack3", "gempack4", "gempack5");

	public static string[] CInapp_Ios_ProductIds = CInapp_Android_ProductIds;

	private static string[] ProductIds(params string[] packButtonNames)
	{
		string[] ids = new string[packButtonNames.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			ids[i] = Application.bundleIdentifier + "." + packButtonNames[i];
		}
		return ids;
	}
}
