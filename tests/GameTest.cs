// Each test starts from a fresh engine, the game's scenes registered, and an empty PlayerPrefs folder.
using System;
using System.Collections.Generic;
using System.IO;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public abstract class GameTest : IDisposable
	{
		protected readonly List<string> Log = new List<string>();
		readonly string prefsFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			Directory.CreateDirectory(prefsFolder);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", prefsFolder);
			Program.Start();
			EngineHost.Log = Log.Add;
		}

		/// <summary>Plays input script lines on the scene, as `play` does.</summary>
		protected void Play(string scene, params string[] lines)
		{
			var script = InputScript.Parse(lines);
			script.ApplyPrefs();
			EngineHost.LoadScene(scene);
			script.Play();
		}

		/// <summary>The lines of an input script of play/input/, as `play` reads them.</summary>
		protected static string[] InputFile(string name)
		{
			var dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (!File.Exists(Path.Combine(dir.FullName, "Game.sln"))) dir = dir.Parent;
			return File.ReadAllLines(Path.Combine(dir.FullName, "play", "input", name));
		}

		protected bool Logged(string text) => Log.Exists(l => l.Contains(text));

		public void Dispose()
		{
			EngineHost.Reset();
			Directory.Delete(prefsFolder, true);
		}
	}
}
