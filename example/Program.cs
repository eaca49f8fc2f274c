// The start: plays the part of the Unity engine's player. It sets the screen, builds each scene the
// game loads by name (example/Scenes), runs the frame loop and feeds input from commands.
//   dotnet run --project example -- [--size WxH] [--prefs FILE] [INPUT_FILE]
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {

	public static int Main(string[] args) {
		int width = 720, height = 1280;
		string input = null;
		PlayerPrefs.FilePath = "game.prefs";
		for(int i = 0; i < args.Length; i++) {
			if(args[i] == "--size") {
				string[] wh = args[++i].Split('x');
				width = int.Parse(wh[0]);
				height = int.Parse(wh[1]);
			} else if(args[i] == "--prefs") {
				PlayerPrefs.FilePath = args[++i];
			} else {
				input = args[i];
			}
		}
		EngineHost.SetScreen(width, height);
		EngineHost.SetPlatform(RuntimePlatform.Android);
		EngineHost.SceneBuilder = Scenes.Build;
		EngineHost.LoadScene(Scenes.FIRST_SCENE);
		using(TextReader reader = input == null ? Console.In : new StreamReader(input)) {
			new Commands().Run(reader);
		}
		return 0;
	}
}
