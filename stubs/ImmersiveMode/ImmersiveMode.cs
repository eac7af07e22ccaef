// Stand-in for the Android immersive-mode plug-in: there are no system bars to hide; it prints the calls.
using UnityEngine;

public static class ImmersiveMode
{
	public static void RemoveCurrentActivity() { Debug.Log("ImmersiveMode: activity removed"); }
	public static void AddCurrentActivity() { Debug.Log("ImmersiveMode: activity added"); }
}
