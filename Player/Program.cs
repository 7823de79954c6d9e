using System;
using System.Globalization;
using UnityEngine;

// The start: plays the engine's part for the first scene ("Main").
public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = 30f;
		for (int i = 0; i < args.Length - 1; i++)
		{
			if (args[i] == "--seconds") seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
		}
		MainScene.Build();
		UnityPlayer.RunFor(seconds);
		return 0;
	}
}
