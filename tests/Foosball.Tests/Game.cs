using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's scene on a fresh engine with its own PlayerPrefs file and types commands to it,
// returning what the game printed.
static class Game
{
	public static string Start(int width = 480, int height = 320, string news = "", string prefs = null)
	{
		Engine.Reset();
		Engine.ScreenWidth = width;
		Engine.ScreenHeight = height;
		if (prefs == null)
		{
			prefs = Path.Combine(Path.GetTempPath(), "foosball-" + Guid.NewGuid() + ".txt");
		}
		Engine.PlayerPrefsFile = prefs;
		FoosballScene.NewsURL = news;
		return Capture(() => Engine.Load(FoosballScene.Load));
	}

	// A later launch, with the toggle `key` saved at the one before.
	public static void StartWithSaved(string key, int value, string news = "")
	{
		string prefs = Path.GetTempFileName();
		Start(prefs: prefs);
		Run("wait 0.1");
		PlayerPrefs.SetInt(key, value);
		Start(news: news, prefs: prefs);
	}

	public static string Run(params string[] commands)
	{
		return Capture(() =>
		{
			foreach (string command in commands)
				Engine.Command(command);
		});
	}

	// The main menu is in, then Start is tapped and the match has been running for a second.
	public static string StartMatch(int width = 480, int height = 320)
	{
		Start(width, height);
		return Run("wait 2", "click StartButton", "wait 3");
	}

	// Runs frames until the condition holds (two seconds at most), e.g. until the settings were just saved.
	public static string RunUntil(Func<bool> condition)
	{
		string log = "";
		for (int frame = 0; frame < 100 && !condition(); frame++)
			log += Run("wait 0.02");
		return log;
	}

	static string Capture(Action action)
	{
		TextWriter before = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(before); }
		return output.ToString();
	}
}
