using System;
using UnityEngine;

/// <summary>The start: plays the engine's part headless, builds the scenes the game loads and runs frames.</summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Engine.LogToConsole = false;
		Engine.RegisterScene("UI", () => new GameObject("UI Root"));
		Engine.LoadScene("UI");
		Engine.Frames(10);
		Console.WriteLine("Scene " + Application.loadedLevelName + " ran " + Time.frameCount + " frames");
		RaceScene.Register();
		RaceScene.Tour();
		foreach (string error in Engine.Errors) Console.WriteLine("Error: " + error);
		return Engine.Errors.Count == 0 ? 0 : 1;
	}
}
