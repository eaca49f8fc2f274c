// Stand-in for iTween (a Unity tweening library), not the library: a small working replacement written
// from the game's calls. Each tween is a component on the tweened object. After `delay` it takes its start
// values, then changes only the axes given over `time` with the easing named (easeOutExpo when none is
// given), loops or ping-pongs when asked, counts unscaled time with `ignoretimescale`, and calls `onstart`
// and `oncomplete` on `oncompletetarget` (default: the tweened object) where that object has the method.
// A tween that begins stops the one of the same kind running on its object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutExpo, easeInBack, easeOutBack, easeInCirc, easeOutCirc, easeInQuint, easeOutQuint, easeOutCubic, easeOutQuad }
	public enum LoopType { none, loop, pingPong }

	enum Kind { MoveTo, MoveBy, ScaleTo, RotateBy, PunchScale, PunchPosition, PunchRotation, Shake }

	static readonly List<iTween> all = new List<iTween>();

	Kind kind;
	Hashtable args;
	float clock, lastReal;
	bool begun, backwards;
	EaseType ease;
	Vector3 from, to, applied; // start value, end value (or amount), what a relative tween has applied so far

	public static Hashtable Hash(params object[] pairs) {
		Hashtable h = new Hashtable();
		for(int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchScale); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchPosition); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchRotation); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), Kind.Shake); }

	public static void Stop(GameObject target) { StopWhere(t => t.gameObject == target); }
	public static void StopByName(GameObject target, string name) { StopWhere(t => t.gameObject == target && name == t.args["name"] as string); }
	public static void StopByName(string name) { StopWhere(t => name == t.args["name"] as string); }

	static void StopWhere(Predicate<iTween> match) {
		all.RemoveAll(t => t == null);
		foreach(iTween t in all.ToArray()) if(match(t)) t.End();
	}

	static void Launch(GameObject target, Hashtable given, Kind kind) {
		Hashtable args = new Hashtable(); // keys in lower case ("easeType"), numbers as float
		foreach(DictionaryEntry e in given) args[e.Key.ToString().ToLowerInvariant()] = e.Value is int || e.Value is double ? Convert.ToSingle(e.Value) : e.Value;
		all.RemoveAll(t => t == null);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.lastReal = Time.realtimeSinceStartup;
		all.Add(tween);
	}

	void End() {
		all.Remove(this);
		Destroy(this);
	}

	void Update() {
		if(args == null) { Destroy(this); return; } // a copy made by Instantiate
		clock += Flag("ignoretimescale") ? Time.realtimeSinceStartup - lastReal : Time.deltaTime;
		lastReal = Time.realtimeSinceStartup;
		if(!begun) {
			float delay = Number("delay", 0);
			if(clock < delay) return;
			clock -= delay;
			Begin();
			if(!all.Contains(this)) return;
		}
		float time = Number("time", 1), p = time > 0 ? Math.Min(clock / time, 1f) : 1f;
		Apply(backwards ? 1 - p : p);
		if(p < 1) return;
		LoopType loop = Named("looptype", LoopType.none);
		if(loop == LoopType.none) {
			End();
			Call("oncomplete");
			return;
		}
		clock = 0;
		if(loop == LoopType.pingPong) backwards = !backwards;
		else Apply(0);
	}

	void Begin() {
		begun = true;
		foreach(iTween t in all.ToArray()) if(t != this && t.begun && t.gameObject == gameObject && t.kind == kind) t.End();
		ease = Named("easetype", EaseType.easeOutExpo);
		Call("onstart");
		Transform t0 = transform;
		switch(kind) {
		case Kind.MoveTo: from = Flag("islocal") ? t0.localPosition : t0.position; to = Axes(from); break;
		case Kind.ScaleTo: from = t0.localScale; to = Axes(from); break;
		case Kind.PunchScale: from = t0.localScale; to = Amount(); break;
		case Kind.Shake: from = Flag("islocal") ? t0.localPosition : t0.position; to = Amount(); break;
		case Kind.RotateBy: to = Amount() * 360f; break; // in full turns
		default: to = Amount(); break;
		}
	}

	void Apply(float p) {
		Transform t = transform;
		Space space = args["space"] is Space s ? s : Space.Self;
		switch(kind) {
		case Kind.MoveTo: Vector3 v = Lerp(from, to, Ease(p)); if(Flag("islocal")) t.localPosition = v; else t.position = v; break;
		case Kind.ScaleTo: t.localScale = Lerp(from, to, Ease(p)); break;
		case Kind.PunchScale: t.localScale = from + to * Punch(p); break;
		case Kind.MoveBy: t.Translate(Step(to * Ease(p)), space); break;
		case Kind.PunchPosition: t.Translate(Step(to * Punch(p)), space); break;
		case Kind.RotateBy: t.Rotate(Step(to * Ease(p))); break;
		case Kind.PunchRotation: t.Rotate(Step(to * Punch(p))); break;
		case Kind.Shake:
			float k = 1 - p;
			Vector3 offset = new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z)) * k;
			if(Flag("islocal")) t.localPosition = from + offset; else t.position = from + offset;
			break;
		}
	}

	// The part of a relative change not yet applied.
	Vector3 Step(Vector3 total) {
		Vector3 step = total - applied;
		applied = total;
		return step;
	}

	void Call(string key) {
		string method = args[key] as string;
		GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
		if(method != null && target != null) target.SendMessage(method);
	}

	// The axes given replace those of the start value.
	Vector3 Axes(Vector3 start) {
		return new Vector3(Number("x", start.x), Number("y", start.y), Number("z", start.z));
	}

	Vector3 Amount() {
		return args["amount"] is Vector3 a ? a : new Vector3(Number("x", 0), Number("y", 0), Number("z", 0));
	}

	float Number(string key, float otherwise) { return args[key] == null ? otherwise : Convert.ToSingle(args[key]); }
	bool Flag(string key) { return args[key] is bool b && b; }

	T Named<T>(string key, T otherwise) where T : struct {
		object v = args[key];
		if(v is T t) return t;
		if(v is string name && Enum.TryParse(name, out t)) return t;
		if(v != null) EngineHost.Log("[iTween] no " + key + " " + v + ": " + otherwise + " instead");
		return otherwise;
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }

	// Goes out to about the amount and wobbles back to nothing at the end.
	static float Punch(float p) { return (float)Math.Sin(3 * Math.PI * p) * (1 - p); }

	// The share of the way done at p (0..1) for the easing named.
	float Ease(float p) {
		const float s = 1.70158f;
		float q = p - 1;
		switch(ease) {
		case EaseType.linear: return p;
		case EaseType.easeInBack: return p * p * ((s + 1) * p - s);
		case EaseType.easeOutBack: return 1 + q * q * ((s + 1) * q + s);
		case EaseType.easeInCirc: return 1 - (float)Math.Sqrt(1 - p * p);
		case EaseType.easeOutCirc: return (float)Math.Sqrt(1 - q * q);
		case EaseType.easeInQuint: return p * p * p * p * p;
		case EaseType.easeOutQuint: return 1 + q * q * q * q * q;
		case EaseType.easeOutCubic: return 1 + q * q * q;
		case EaseType.easeOutQuad: return 1 - q * q;
		default: return p >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * p);
		}
	}
}
