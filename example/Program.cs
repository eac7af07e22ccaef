using System;
using System.Collections.Generic;
using System.IO;
using Facebook;
using UnityEngine;

/// <summary>The start: plays the engine's part headless, builds the scenes the game loads and runs frames.</summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Engine.LogToConsole = false;
		Engine.PersistentDataPath = Directory.CreateTempSubdirectory("jetski").FullName;
		// The player's Facebook account, as the service would give it on sign-in: the player and two friends with their scores.
		FacebookService.User = new FacebookUser("100000000000001", "Player", "", "Player", "", "en_US");
		FacebookService.Friends.AddRange(new[] { new FacebookUser("100000000000002", "Alex", 12000), new FacebookUser("100000000000003", "Sam", 8000) });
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
		// The main menu's endless button sets the mode and loads the race at the end of the frame.
		UnityEngine.Random.InitState(7);
		UIScene.Shown<UIConstants.MainMenuPage>().m_buttonEndless.SendMessage("OnClick");
		Engine.Step();
		RaceScene.Tour();
		foreach (string error in Engine.Errors) Console.WriteLine("Error: " + error);
		return Engine.Errors.Count == 0 ? 0 : 1;
	}
}
