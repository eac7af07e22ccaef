using UnityEngine;

/// <summary>
/// Debug logging for the game's own code.
/// </summary>
public static class DebugUtility
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
