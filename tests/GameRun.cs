using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a player would (example/'s start, in its own process) on a saved-progress
/// file of the test's own, feeds it commands and keeps what it printed.
/// </summary>
public class GameRun {

	public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	public string Output = "";

	/// <summary>Sets saved progress beforehand through the game's own code.</summary>
	public GameRun Saved(Action setup) {
		PlayerPrefs.FilePath = PrefsFile;
		setup();
		PlayerPrefs.Save();
		return this;
	}

	public GameRun Play(string commands, string size = "720x1280") {
		string input = PrefsFile + ".in";
		File.WriteAllText(input, commands.Replace("; ", "\n"));
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		foreach(string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Example.dll"), "--size", size, "--prefs", PrefsFile, input }) {
			start.ArgumentList.Add(arg);
		}
		using(Process process = Process.Start(start)) {
			Output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
		}
		PlayerPrefs.FilePath = PrefsFile;
		Assert.DoesNotContain("[Exception]", Output);
		return this;
	}

	/// <summary>The text a `screen` command printed last for an object path ending in `path`.</summary>
	public string Text(string path) {
		string found = null;
		foreach(string line in Output.Split('\n')) {
			int colon = line.IndexOf(": ");
			if(line.StartsWith("text ") && colon > 0 && line.Substring(5, colon - 5).EndsWith(path)) found = line.Substring(colon + 2).TrimEnd('\r');
		}
		return found;
	}

	public string Scene() {
		string found = null;
		foreach(string line in Output.Split('\n')) {
			if(line.StartsWith("scene: ")) found = line.Substring(7).TrimEnd('\r');
		}
		return found;
	}

	public int SavedInt(string key) {
		return PlayerPrefs.GetInt(key, int.MinValue);
	}
}
