// Stand-in for iTween (the Unity tweening library), not the library: a small working replacement. As in the
// real one each tween is an iTween component added to the tweened object and driven by its Update: it starts
// after `delay` (scaled seconds), takes its start values then, runs for `time` with the easing named, can
// loop or ping-pong, and calls onstart/oncomplete by SendMessage on <callback>target (default: the tweened
// object; a target without that method is skipped). A new tween of the same kind on an object replaces the
// running one (an identical one is dropped instead).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutExpo, easeInBack, easeOutBack, easeInCirc, easeOutCirc, easeInQuint, easeOutQuint, easeOutCubic, easeOutQuad }
	public enum LoopType { none, loop, pingPong }

	static readonly List<iTween> tweens = new List<iTween>();

	Hashtable args;
	string type, method, tweenName;
	float time, delay, runningTime, percentage, lastRealTime;
	bool isLocal, useRealTime, reverse, isRunning, loop, disposed;
	EaseType easeType;
	LoopType loopType;
	Space space;
	Vector3 v0, v1, v3; // start (or root), end (or amount), last applied value for the relative kinds

	public static Hashtable Hash(params object[] args) {
		if(args.Length % 2 != 0) throw new ArgumentException("iTween.Hash requires an even number of arguments");
		Hashtable h = new Hashtable(args.Length / 2);
		for(int i = 0; i < args.Length - 1; i += 2) h.Add(args[i], args[i + 1]);
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punch", "scale"); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, "punch", "position"); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, "punch", "rotation"); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), "shake", "position"); }

	public static void Stop(GameObject target) {
		foreach(iTween t in Live()) if(t.gameObject == target) t.Dispose();
	}
	public static void StopByName(GameObject target, string name) {
		foreach(iTween t in Live()) if(t.gameObject == target && t.tweenName == name) t.Dispose();
	}
	public static void StopByName(string name) {
		foreach(iTween t in Live()) if(t.tweenName == name) t.Dispose();
	}

	static List<iTween> Live() {
		tweens.RemoveAll(t => t == null || !EngineHost.scene.Contains(t.gameObject));
		return new List<iTween>(tweens);
	}

	static void Launch(GameObject target, Hashtable args, string type, string method) {
		// As iTween's CleanArgs: keys in lower case, int and double numbers as float.
		Hashtable a = new Hashtable(args.Count + 2);
		foreach(DictionaryEntry e in args) {
			object v = e.Value is int || e.Value is double ? Convert.ToSingle(e.Value) : e.Value;
			a[e.Key.ToString().ToLowerInvariant()] = v;
		}
		a["type"] = type;
		a["method"] = method;
		target.AddComponent<iTween>().Init(a);
	}

	void Init(Hashtable a) {
		args = a;
		type = (string)a["type"];
		method = (string)a["method"];
		tweenName = a["name"] as string;
		time = Number("time", 1f);
		delay = Number("delay", 0f);
		isLocal = a["islocal"] is bool l && l;
		useRealTime = a["ignoretimescale"] is bool r && r;
		space = a["space"] is Space s ? s : Space.Self;
		easeType = Parse("easetype", EaseType.easeOutExpo);
		loopType = Parse("looptype", LoopType.none);
		lastRealTime = Time.realtimeSinceStartup;
		tweens.Add(this);
	}

	float Number(string key, float otherwise) {
		object v = args[key];
		return v == null ? otherwise : Convert.ToSingle(v);
	}

	T Parse<T>(string key, T otherwise) where T : struct {
		object v = args[key];
		if(v == null) return otherwise;
		if(v is T t) return t;
		if(v is string s && Enum.TryParse(s, true, out t)) return t;
		EngineHost.Log("iTween: Unsupported " + key + " supplied! Default will be used.");
		return otherwise;
	}

	void Start() {
		if(args == null) { isRunning = false; Destroy(this); return; } // a copy made by Instantiate: dropped
		if(delay > 0) StartCoroutine(AfterDelay()); else TweenStart();
	}

	IEnumerator AfterDelay() {
		yield return new WaitForSeconds(delay);
		lastRealTime = Time.realtimeSinceStartup;
		TweenStart();
	}

	void TweenStart() {
		if(disposed) return;
		CallBack("onstart");
		if(disposed) return;
		if(!loop) {
			ConflictCheck();
			if(disposed) return;
			Generate();
		}
		isRunning = true;
	}

	// A running tween of the same kind on this object is replaced, unless it was launched with the same
	// arguments: then this one is dropped.
	void ConflictCheck() {
		foreach(iTween t in Live()) {
			if(t == this || t.gameObject != gameObject || !t.isRunning || t.type != type || t.method != method) continue;
			if(SameArgs(t.args, args)) { Dispose(); return; }
			t.Dispose();
		}
	}

	static bool SameArgs(Hashtable a, Hashtable b) {
		if(a.Count != b.Count) return false;
		foreach(DictionaryEntry e in b) if(!a.ContainsKey(e.Key) || !Equals(a[e.Key], e.Value)) return false;
		return true;
	}

	void Update() {
		if(!isRunning) return;
		if(reverse ? percentage > 0 : percentage < 1) { Apply(); UpdatePercentage(); } else TweenComplete();
	}

	void UpdatePercentage() {
		float now = Time.realtimeSinceStartup;
		runningTime += useRealTime ? now - lastRealTime : Time.deltaTime;
		lastRealTime = now;
		float p = time > 0 ? runningTime / time : 1f;
		percentage = reverse ? 1 - p : p;
	}

	void TweenComplete() {
		isRunning = false;
		percentage = percentage > 0.5f ? 1f : 0f;
		Apply();
		if(loopType == LoopType.none) Dispose(); else TweenLoop();
		CallBack("oncomplete");
	}

	void TweenLoop() {
		if(loopType == LoopType.loop) { percentage = 0; runningTime = 0; Apply(); } else { reverse = !reverse; runningTime = 0; }
		loop = true;
		if(delay > 0) StartCoroutine(AfterDelay()); else TweenStart();
	}

	void Dispose() {
		disposed = true;
		isRunning = false;
		tweens.Remove(this);
		Destroy(this);
	}

	void OnDestroy() { tweens.Remove(this); }

	void CallBack(string kind) {
		string name = args[kind] as string;
		if(name == null) return;
		GameObject target = args[kind + "target"] as GameObject ?? gameObject;
		if(target != null) target.SendMessage(name);
	}

	// Start values and targets, taken when the tween starts.
	void Generate() {
		Transform t = transform;
		v3 = Vector3.zero;
		switch(type + "/" + method) {
		case "move/to": v0 = v1 = isLocal ? t.localPosition : t.position; v1 = Axes(v1, false); break;
		case "move/by": v0 = v1 = v3 = t.position; v1 = Axes(v1, true); break;
		case "scale/to": v0 = v1 = t.localScale; v1 = Axes(v1, false); break;
		case "rotate/by": v0 = v1 = v3 = t.eulerAngles; v1 = Add(v1, Amount() * 360f); break;
		case "punch/scale": v0 = t.localScale; v1 = Amount(); break;
		case "shake/position": v0 = isLocal ? t.localPosition : t.position; v1 = Amount(); break;
		default: v1 = Amount(); break; // punch/position, punch/rotation
		}
	}

	// The axes given replace (or, relative, add to) the start value; "amount" takes all three.
	Vector3 Axes(Vector3 v, bool relative) {
		if(args.ContainsKey("amount") && relative) return Add(v, (Vector3)args["amount"]);
		Vector3 d = relative ? Vector3.zero : v;
		if(args.ContainsKey("x")) d.x = Number("x", 0);
		if(args.ContainsKey("y")) d.y = Number("y", 0);
		if(args.ContainsKey("z")) d.z = Number("z", 0);
		return relative ? Add(v, d) : d;
	}

	Vector3 Amount() {
		if(args.ContainsKey("amount")) return (Vector3)args["amount"];
		return new Vector3(Number("x", 0), Number("y", 0), Number("z", 0));
	}

	void Apply() {
		Transform t = transform;
		float p = percentage;
		Vector3 v;
		switch(type + "/" + method) {
		case "move/to":
			v = Eased(p);
			if(isLocal) t.localPosition = v; else t.position = v;
			break;
		case "move/by": v = Eased(p); t.Translate(Sub(v, v3), space); v3 = v; break;
		case "scale/to": t.localScale = Eased(p); break;
		case "rotate/by": v = Eased(p); Rotate(t, Sub(v, v3), space); v3 = v; break;
		case "punch/scale": t.localScale = Add(v0, Punched(p)); break;
		case "punch/position": v = Punched(p); t.Translate(Sub(v, v3), space); v3 = v; break;
		case "punch/rotation": v = Punched(p); Rotate(t, Sub(v, v3), space); v3 = v; break;
		case "shake/position":
			float k = 1 - p;
			v = new Vector3(UnityEngine.Random.Range(-v1.x * k, v1.x * k), UnityEngine.Random.Range(-v1.y * k, v1.y * k), UnityEngine.Random.Range(-v1.z * k, v1.z * k));
			if(isLocal) t.localPosition = Add(v0, v); else t.position = Add(v0, v);
			break;
		}
	}

	Vector3 Eased(float p) { return new Vector3(Ease(easeType, v0.x, v1.x, p), Ease(easeType, v0.y, v1.y, p), Ease(easeType, v0.z, v1.z, p)); }
	Vector3 Punched(float p) { return new Vector3(Punch(v1.x, p), Punch(v1.y, p), Punch(v1.z, p)); }

	static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	static Vector3 Sub(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

	// Transform.Rotate(eulers, space): z, then x, then y.
	static void Rotate(Transform t, Vector3 e, Space space) {
		if(space == Space.Self) {
			if(e.x != 0 || e.y != 0 || e.z != 0) t.Rotate(e);
			return;
		}
		if(e.z != 0) t.Rotate(Vector3.forward, e.z, Space.World);
		if(e.x != 0) t.Rotate(Vector3.right, e.x, Space.World);
		if(e.y != 0) t.Rotate(Vector3.up, e.y, Space.World);
	}

	// iTween's easing equations (start, end, value in 0..1).
	static float Ease(EaseType e, float start, float end, float v) {
		float c = end - start;
		switch(e) {
		case EaseType.easeOutExpo: return c * (1 - (float)Math.Pow(2, -10 * v)) + start;
		case EaseType.easeInBack: return c * v * v * (2.70158f * v - 1.70158f) + start;
		case EaseType.easeOutBack: v -= 1; return c * (v * v * (2.70158f * v + 1.70158f) + 1) + start;
		case EaseType.easeInCirc: return -c * ((float)Math.Sqrt(1 - v * v) - 1) + start;
		case EaseType.easeOutCirc: v -= 1; return c * (float)Math.Sqrt(1 - v * v) + start;
		case EaseType.easeInQuint: return c * v * v * v * v * v + start;
		case EaseType.easeOutQuint: v -= 1; return c * (v * v * v * v * v + 1) + start;
		case EaseType.easeOutCubic: v -= 1; return c * (v * v * v + 1) + start;
		case EaseType.easeOutQuad: return -c * v * (v - 2) + start;
		default: return start + c * Math.Clamp(v, 0f, 1f);
		}
	}

	// iTween's punch: out by the amount and back to 0 at the end, with a dying wobble.
	static float Punch(float amount, float v) {
		if(amount == 0 || v <= 0 || v >= 1) return 0;
		float a = Math.Abs(amount) * (float)Math.Pow(2, -10 * v) * (float)Math.Sin(v * 2 * Math.PI / 0.3f);
		return amount < 0 ? -a : a;
	}
}
