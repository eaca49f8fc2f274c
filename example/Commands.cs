/*
 * Replays a text script of input against the engine host, one command per line. Run reads and
 * splits each line, skips blank lines and lines starting with "#", and stops on "quit", at the end
 * of input or once the host reports a quit request. Execute maps the first word to a host input
 * call or a report, and then advances the host by one frame. "wait" and "screen" return before
 * that frame. Find turns a slash path into a scene object for commands that need a target, and
 * PathOf turns an object back into such a path for output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads one command a line and drives the frame loop: wait, tap, touch, release, key, scroll,
/// screen, quit. Errors print one line and the run goes on.
/// </summary>
public class Commands {

	public void Run(TextReader reader) {
		string line;
		// The quit flag is checked before each read, so a quit raised during the last frame ends
		// the run without consuming more input.
		while(!EngineHost.QuitRequested && (line = reader.ReadLine()) != null) {
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0 || words[0].StartsWith("#")) continue;
			if(words[0] == "quit") break;
			try {
				Execute(words);
			} catch(Exception e) {
				// Any exception ends only this line, including a missing argument word or a number
				// that fails to parse.
				Console.WriteLine("error: " + line + ": " + e.Message);
			}
		}
	}

	void Execute(string[] w) {
		switch(w[0]) {
		case "wait":
			// Seconds are rounded up to whole frames. If the step were 0.25, "wait 0.6" would run
			// ceil(2.4) = 3 frames.
			int frames = (int)Math.Ceiling(float.Parse(w[1], CultureInfo.InvariantCulture) / EngineHost.FrameStep);
			for(int i = 0; i < frames && !EngineHost.QuitRequested; i++) EngineHost.RunFrame();
			return;
		case "tap":
			tk2dButton button = Find(w[1], o => o.GetComponent<tk2dButton>() != null).GetComponent<tk2dButton>();
			// A refused press is printed here rather than thrown, so it still reaches the frame
			// run below.
			if(!button.Press()) Console.WriteLine("error: " + w[1] + " takes no press");
			break;
		case "touch":
			EngineHost.TouchDown(Number(w[1]), Number(w[2]));
			break;
		case "release":
			EngineHost.TouchUp(Number(w[1]), Number(w[2]));
			break;
		case "key":
			if(w[1] != "escape") throw new ArgumentException("unknown key");
			EngineHost.PressKey(KeyCode.Escape);
			break;
		case "scroll":
			GameObject area = Find(w[1], o => o.GetComponent<TrophyListController>() != null);
			area.GetComponent<TrophyListController>().OnScroll();
			break;
		case "screen":
			Console.WriteLine("scene: " + Application.loadedLevelName);
			foreach(GameObject o in EngineHost.SceneObjects) {
				tk2dTextMesh text = o.GetComponent<tk2dTextMesh>();
				if(text != null && o.activeInHierarchy && text.renderer.enabled) {
					Console.WriteLine("text " + PathOf(o) + ": " + text.CommittedText);
				}
			}
			// Returns before the shared frame, so printing the screen never advances the game.
			return;
		default:
			throw new ArgumentException("unknown command");
		}
		EngineHost.RunFrame();
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>The first active object whose name, and its parents' names, end the path.</summary>
	static GameObject Find(string path, Func<GameObject, bool> wanted) {
		string[] names = path.Split('/');
		foreach(GameObject o in EngineHost.SceneObjects) {
			if(!o.activeInHierarchy || !wanted(o)) continue;
			Transform t = o.transform;
			// Names are compared from the last path entry upward through the parents. "menu/race"
			// accepts an object named race whose parent is named menu, whatever lies above that
			// parent.
			int i = names.Length - 1;
			while(i >= 0 && t != null && t.gameObject.name == names[i]) {
				t = t.parent;
				i--;
			}
			// The index falls below zero only when every path entry matched.
			if(i < 0) return o;
		}
		throw new ArgumentException("nothing found at " + path);
	}

	public static string PathOf(GameObject o) {
		string path = o.name;
		for(Transform t = o.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
		return path;
	}
}
