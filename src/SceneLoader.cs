using UnityEngine;

/// <summary>
/// Loads a scene at normal speed. The load happens at the end of the frame, so callers may still play a sound
/// or log an event after the call.
/// </summary>
public static class SceneLoader
{
	public static void LoadScene(string sceneName)
	{
		Time.timeScale = 1.0f;
		Application.LoadLevel(sceneName);
	}
}
