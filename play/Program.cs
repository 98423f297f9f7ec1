// The start program: does the engine's part (loads a scene through its builder, runs the frame loop,
// feeds the input script) and prints the log and, at the end, the screen as text.
using System;
using System.IO;
using UnityEngine;

namespace Play
{
	public static class Program
	{
		public const string BootScene = "StartScreen";

		public static int Main(string[] args)
		{
			string scene = args.Length > 0 ? args[0] : BootScene;
			string inputFile = args.Length > 1 ? args[1] : null;
			var script = inputFile != null ? InputScript.Parse(File.ReadAllLines(inputFile)) : new InputScript();
			Start(script);
			EngineHost.LoadScene(scene);
			script.Play();
			System.Console.WriteLine(ScreenText.Dump());
			return 0;
		}

		/// <summary>A fresh engine with a fixed random seed (runs repeat), every scene and prefab of the game registered, and the script's prefs set.</summary>
		public static void Start(InputScript script = null)
		{
			EngineHost.Reset();
			UnityEngine.Random.InitState(1);
			SceneRegistry.RegisterAll();
			script?.ApplyPrefs();
		}
	}
}
