using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>The start: plays the engine's part headless, builds the scenes the game loads and runs frames.</summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Engine.LogToConsole = false;
		Engine.PersistentDataPath = Directory.CreateTempSubdirectory("jetski").FullName;
		UIScene.Register(StoreUI.Build);
		UIScene.Tour();

		ControlSystem cs = ControlSystem.SharedInstance();
		Console.WriteLine("Level " + cs.CurrentLevelNumber + ", coins " + cs.GetTotalCoinsInLifetime() + ", gems " + cs.GetTotalGemsInLifetime());
		foreach (object o in cs.GetCurrentObjectives())
		{
			Dictionary<string, object> objective = (Dictionary<string, object>)o;
			Console.WriteLine("Objective: " + string.Format((string)objective["title"], objective["numericTarget"]));
		}
		RaceScene.Register();
		RaceScene.Tour();
		foreach (string error in Engine.Errors) Console.WriteLine("Error: " + error);
		return Engine.Errors.Count == 0 ? 0 : 1;
	}
}
