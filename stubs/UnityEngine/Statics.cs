// Stand-in for the Unity engine's static services (not the engine): Time, Screen, Application, Input,
// Debug, PlayerPrefs (a text file), GUILayout (no-ops) and AndroidJNI. EngineHost sets their values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

public static class Time {
	internal static double now, real;
	internal static float dt;
	internal static bool inFixed;
	public static float time { get { return (float)now; } }
	public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
	public static float timeScale { get; set; } = 1f;
	public static float fixedDeltaTime { get; set; } = 0.02f;
	public static float realtimeSinceStartup { get { return (float)real; } }
}

public static class Screen {
	public static int width { get { return EngineHost.screenW; } }
	public static int height { get { return EngineHost.screenH; } }
}

public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

public static class Application {
	internal static string pending;
	public static RuntimePlatform platform { get { return EngineHost.platform; } }
	public static string loadedLevelName { get; internal set; } = "";
	public static void LoadLevel(string name) { pending = name; }
	/// <summary>
	/// This stub only logs the URL, while Unity opens it.
	/// </summary>
	public static void Quit() { EngineHost.QuitRequested = true; }
	public static void OpenURL(string url) { EngineHost.Log("[OpenURL] " + url); }
}

public static class Debug {
	public static void Log(object message) { EngineHost.Log(message == null ? "Null" : message.ToString()); }
}

public enum TouchPhase { Began = 0, Stationary = 2, Ended = 3 }
public enum KeyCode { Escape = 27 }

public struct Touch {
	internal TouchPhase ph;
	internal Vector2 pos;
	public TouchPhase phase { get { return ph; } }
	public Vector2 position { get { return pos; } }
}

public static class Input {
	internal static Touch[] now = new Touch[0];
	internal static Vector3 mouse;
	internal static bool down, up;
	internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
	public static Touch[] touches { get { return (Touch[])now.Clone(); } }
	public static Vector3 mousePosition { get { return mouse; } }
	/// <summary>
	/// Any name but "Fire1" gives false in this stub; Unity looks the name up in its input settings
	/// and raises an error for a name that is not defined there.
	/// </summary>
	public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && down; }
	public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && up; }
	public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
}

// Ints and floats by key, kept in a text file: one "key<TAB>i|f<TAB>value" line each.
public static class PlayerPrefs {
	static string path = "playerprefs.txt";
	static Dictionary<string, object> data;

	// Setting it drops what is in memory and reads that file if it exists.
	public static string FilePath { get { return path; } set { path = value; data = null; _ = D; } }

	static Dictionary<string, object> D {
		get {
			if (data != null) return data;
			data = new Dictionary<string, object>();
			if (File.Exists(path))
				foreach (var line in File.ReadAllLines(path)) {
					var p = line.Split('\t');
					if (p.Length != 3) continue;
					if (p[1] == "i" && int.TryParse(p[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) data[p[0]] = i;
					else if (p[1] == "f" && float.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) data[p[0]] = f;
				}
			return data;
		}
	}
	public static int GetInt(string key) { return GetInt(key, 0); }
	public static int GetInt(string key, int defaultValue) { return D.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
	public static float GetFloat(string key, float defaultValue) { return D.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
	public static void SetInt(string key, int value) { D[key] = value; }
	public static void SetFloat(string key, float value) { D[key] = value; }
	public static void Save() {
		File.WriteAllLines(path, D.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key + "\t"
			+ (kv.Value is int ? "i" : "f") + "\t" + ((IFormattable)kv.Value).ToString(null, CultureInfo.InvariantCulture)));
	}
}

public sealed class GUILayoutOption { }

public static class GUILayout {
	public static void BeginHorizontal(params GUILayoutOption[] options) { }
	public static void EndHorizontal() { }
	public static void Label(string text, params GUILayoutOption[] options) { }
	/// <summary>
	/// This stub draws nothing and always returns false; in Unity it draws a button and returns
	/// true on the frame it is clicked.
	/// </summary>
	public static bool Button(string text, params GUILayoutOption[] options) { return false; }
}

public static class AndroidJNI {
	/// <summary>
	/// Returns 0 without attaching any thread.
	/// </summary>
	public static int AttachCurrentThread() { return 0; }
}
}
