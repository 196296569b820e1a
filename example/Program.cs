using System;
using System.Globalization;
using UnityEngine;

// Starts the game: optional WIDTH HEIGHT [NEWS_URL], then reads typed commands (see the README).
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length >= 2)
		{
			Engine.ScreenWidth = int.Parse(args[0], CultureInfo.InvariantCulture);
			Engine.ScreenHeight = int.Parse(args[1], CultureInfo.InvariantCulture);
		}
		if (args.Length >= 3)
			FoosballScene.NewsURL = args[2];
		Engine.Load(FoosballScene.Load);
		Engine.Console(Console.In);
	}
}
