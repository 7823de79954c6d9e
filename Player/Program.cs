using System;
using System.Globalization;
using UnityEngine;

// The start: plays the engine's part for the first scene ("Main"), prints the game's log and ends after the given time.
public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = 20f;
		for (int i = 0; i < args.Length - 1; i++)
		{
			if (args[i] == "--seconds") seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
			if (args[i] == "--fb") FB.InputFile = args[i + 1];
		}
		MainScene.Build();
		UnityPlayer.RunFor(seconds);
		Console.WriteLine(MainScene.AtBigMap ? "The boot reached the big map." : "The boot did not reach the big map (state " + MainScene.BootFsm.ActiveStateName + ").");
		return 0;
	}
}
