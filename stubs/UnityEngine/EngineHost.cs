// Stand-in for the Unity engine's player loop (not the engine): the host builds scenes and runs frames;
// this file sends the messages (Awake, OnEnable, Start, FixedUpdate, Update, OnTriggerEnter, OnDisable,
// OnDestroy), resumes coroutines, clones (Instantiate), destroys and loads levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class EngineHost {
	/// <summary>
	/// Every frame advances game time by this same step (times Time.timeScale), so Time.deltaTime
	/// never varies from frame to frame, unlike Unity, where it follows the real time each frame
	/// took.
	/// </summary>
	public static float FrameStep = 1f / 30f;       // unscaled seconds per frame
	public static Action<string> SceneBuilder;      // builds scene `name` (throws for an unknown name)
	public static Action<string> Log = Console.WriteLine;
	public static bool QuitRequested { get; internal set; }

	internal static int screenW = 800, screenH = 1280;
	internal static RuntimePlatform platform = RuntimePlatform.Android;
	internal static readonly List<GameObject> scene = new List<GameObject>();   // creation order
	internal static readonly List<Coroutine> routines = new List<Coroutine>();
	internal static readonly List<(Object o, double due)> doomed = new List<(Object, double)>();
	static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
	static readonly Queue<(bool down, Vector2 p)> touchQ = new Queue<(bool, Vector2)>();
	static HashSet<KeyCode> keyQ = new HashSet<KeyCode>();
	static bool building;
	static int frame;
	static double fixedAcc;

	public static void SetScreen(int width, int height) { screenW = width; screenH = height; }
	public static void SetPlatform(RuntimePlatform p) { platform = p; }
	public static void Seed(int seed) { Random.rng = new System.Random(seed); }
	public static IEnumerable<GameObject> SceneObjects { get { return scene.Where(g => !g.destroyed).ToList(); } }
	// Input goes in a queue; each frame takes at most one finger change (so a down and an up before the
	// same frame give Began in one frame and Ended in the next).
	public static void TouchDown(float x, float y) { touchQ.Enqueue((true, new Vector2(x, y))); }
	public static void TouchUp(float x, float y) { touchQ.Enqueue((false, new Vector2(x, y))); }
	public static void PressKey(KeyCode k) { keyQ.Add(k); }

	// Takes a tree out of the scene: not found by Find, no messages; Instantiate clones it into the scene.
	public static GameObject MakePrefab(GameObject root) {
		if (root.tr.par != null) { root.tr.par.kids.Remove(root.tr); root.tr.par = null; }
		SetPrefab(root, true);
		return root;
	}
	internal static void SetPrefab(GameObject g, bool on) {
		Mark(g, on);
		if (on) scene.RemoveAll(x => x.prefab);
	}
	static void Mark(GameObject g, bool on) {
		g.prefab = on;
		if (!on) scene.Add(g);
		else foreach (var c in g.comps) if (c is MonoBehaviour m) { m.live = false; StopRoutines(m); }
		foreach (var k in g.tr.kids) Mark(k.go, on);
	}

	public static void LoadScene(string name) {
		Application.pending = null;
		foreach (var g in scene.ToArray()) if (!g.destroyed && g.tr.par == null && !g.keep) DestroyNow(g);
		if (SceneBuilder == null) throw new InvalidOperationException("EngineHost.SceneBuilder is not set");
		building = true;
		try { SceneBuilder(name); } finally { building = false; }
		Application.loadedLevelName = name;
		foreach (var g in scene.ToArray()) foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m) Refresh(m);
	}

	public static void RunFrame() {
		frame++;
		TakeInput();
		Time.dt = FrameStep * Time.timeScale;
		Time.now += Time.dt;
		Time.real += FrameStep;
		foreach (var b in Behaviours()) if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
		if (Time.fixedDeltaTime > 0) fixedAcc += Time.dt;
		while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime - 1e-7) {
			fixedAcc -= Time.fixedDeltaTime;
			Time.inFixed = true;
			try {
				foreach (var b in Behaviours()) if (b.live && b.started) Call(b, "FixedUpdate");
				Triggers();
			} finally { Time.inFixed = false; }
		}
		foreach (var b in Behaviours()) if (b.live && b.started) Call(b, "Update");
		foreach (var c in routines.ToArray())
			if (!c.done && c.frame <= frame && (c.waitFor == null || c.waitFor.done) && Time.now >= c.wakeAt - 1e-6) Step(c);
		routines.RemoveAll(c => c.done);
		for (int i; (i = doomed.FindIndex(d => d.due <= Time.now + 1e-6)) >= 0; ) {
			var o = doomed[i].o;
			doomed.RemoveAt(i);
			DestroyNow(o);
		}
		if (Application.pending != null) LoadScene(Application.pending);
	}

	public static void Reset() {
		scene.Clear(); routines.Clear(); doomed.Clear(); touching.Clear(); touchQ.Clear(); keyQ.Clear();
		Input.now = new Touch[0]; Input.mouse = default(Vector3); Input.down = Input.up = false; Input.keys.Clear();
		Time.now = Time.real = 0; Time.dt = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
		fixedAcc = 0; frame = 0; building = false;
		Application.pending = null; Application.loadedLevelName = ""; QuitRequested = false;
	}

	static void TakeInput() {
		Input.down = Input.up = false;
		var t = Input.now;
		// At most one touch ever exists, and a held finger is reported as Stationary until its up
		// arrives, never as Moved. Unity tracks several fingers and reports Moved when one slides.
		Input.now = t.Length == 0 || t[0].ph == TouchPhase.Ended ? new Touch[0]
			: new[] { new Touch { ph = TouchPhase.Stationary, pos = t[0].pos } };
		if (touchQ.Count > 0) {
			var (down, p) = touchQ.Dequeue();
			Input.mouse = new Vector3(p.x, p.y, 0);
			Input.now = new[] { new Touch { ph = down ? TouchPhase.Began : TouchPhase.Ended, pos = p } };
			if (down) Input.down = true; else Input.up = true;
		}
		Input.keys = keyQ;
		keyQ = new HashSet<KeyCode>();
	}

	static List<MonoBehaviour> Behaviours() {
		var l = new List<MonoBehaviour>();
		foreach (var g in scene) foreach (var c in g.comps) if (c is MonoBehaviour m) l.Add(m);
		return l;
	}

	// ---- messages ----
	static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
	static MethodInfo Method(Type t, string name, int argc) {
		if (methods.TryGetValue((t, name, argc), out var m)) return m;
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (var k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
			m = k.GetMethods(all).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
		return methods[(t, name, argc)] = m;
	}
	// Calls the message if the behaviour has it (with arg: a 1-parameter method, else one without
	// parameters). An exception is printed and the frame goes on, as in Unity.
	internal static bool Call(MonoBehaviour b, string name, object arg = null, bool withArg = false) {
		var m = withArg ? Method(b.GetType(), name, 1) : null;
		bool one = m != null;
		if (m == null) m = Method(b.GetType(), name, 0);
		if (m == null) return false;
		try {
			if (m.Invoke(b, one ? new[] { arg } : null) is IEnumerator e) b.StartCoroutine(e);
		} catch (TargetInvocationException ex) { Error(ex.InnerException); }
		return true;
	}
	static void Error(Exception e) {
		var lines = e.ToString().Split('\n').Where(l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_"));
		Log("[Exception] " + string.Join("\n", lines).TrimEnd());
	}

	// Sends Awake (once, when first active), OnEnable / OnDisable as the behaviour's state now asks.
	internal static void Refresh(MonoBehaviour b) {
		var g = b.go;
		if (building || g.prefab || b.destroyed) return;
		bool act = g.activeInHierarchy;
		if (act && !b.awoken) { b.awoken = true; Call(b, "Awake"); act = g.activeInHierarchy; }
		bool want = act && b.on;
		if (want && !b.live) { b.live = true; Call(b, "OnEnable"); }
		else if (!want && b.live) { b.live = false; Call(b, "OnDisable"); }
		if (!g.activeInHierarchy) StopRoutines(b);
	}
	internal static void RefreshTree(GameObject g) {
		foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m) Refresh(m);
		foreach (var k in g.tr.kids.ToArray()) RefreshTree(k.go);
	}

	// ---- coroutines ----
	static void StopRoutines(MonoBehaviour b) { foreach (var c in routines) if (ReferenceEquals(c.owner, b)) c.done = true; }
	internal static void Step(Coroutine c) {
		c.frame = frame + 1;
		c.waitFor = null;
		c.wakeAt = 0;
		while (!c.done) {
			var e = c.stack.Peek();
			bool more;
			try { more = e.MoveNext(); } catch (Exception ex) { Error(ex); c.done = true; return; }
			if (c.done) return;
			if (!more) { c.stack.Pop(); c.done = c.stack.Count == 0; continue; }
			switch (e.Current) {
				case IEnumerator child: c.stack.Push(child); continue;   // runs at once; the parent waits
				case WaitForSeconds w: c.wakeAt = Time.now + w.seconds; return;
				case Coroutine other: c.waitFor = other; return;
				default: return;   // null and anything else: next frame
			}
		}
	}

	// ---- triggers: BoxColliders of active objects, overlap on x and y ----
	static void Triggers() {
		var boxes = new List<(BoxCollider c, float x0, float y0, float x1, float y1)>();
		foreach (var g in scene) {
			if (g.destroyed || !g.activeInHierarchy) continue;
			foreach (var c in g.comps) {
				if (!(c is BoxCollider b) || b.destroyed) continue;
				var s = g.tr.lossyScale;
				var p = g.tr.position + Quaternion.Rotate(g.tr.rotation, Vector3.Scale(b.center, s));
				// Half extents come from size times lossyScale on x and y only, and are not turned
				// by the rotation (rotation only moves the centre). A rotated box is therefore
				// tested as if it were axis-aligned, and z is ignored, unlike Unity's oriented 3D
				// colliders.
				float hw = Math.Abs(b.size.x * s.x) / 2, hh = Math.Abs(b.size.y * s.y) / 2;
				boxes.Add((b, p.x - hw, p.y - hh, p.x + hw, p.y + hh));
			}
		}
		var now = new HashSet<(BoxCollider, BoxCollider)>();
		var enters = new List<(BoxCollider a, BoxCollider b)>();
		for (int i = 0; i < boxes.Count; i++)
			for (int j = i + 1; j < boxes.Count; j++) {
				var p = boxes[i]; var q = boxes[j];
				// Any two overlapping boxes of active, unrelated objects fire OnTriggerEnter on
				// both objects, with no trigger flag or Rigidbody needed. Unity sends trigger
				// messages only when one collider is a trigger and the pair has a Rigidbody. This
				// loop sends OnTriggerEnter only, never OnTriggerStay or OnTriggerExit.
				if (p.x0 < q.x1 && q.x0 < p.x1 && p.y0 < q.y1 && q.y0 < p.y1 && !Related(p.c.go.tr, q.c.go.tr)) {
					now.Add((p.c, q.c));
					if (!touching.Contains((p.c, q.c))) enters.Add((p.c, q.c));
				}
			}
		touching = now;
		foreach (var (a, b) in enters) { Trigger(a.go, b); Trigger(b.go, a); }
	}
	// One object, or one above the other: parts of one body, no trigger between them.
	static bool Related(Transform a, Transform b) {
		for (var t = a; t != null; t = t.par) if (ReferenceEquals(t, b)) return true;
		for (var t = b.par; t != null; t = t.par) if (ReferenceEquals(t, a)) return true;
		return false;
	}
	static void Trigger(GameObject g, Collider other) {
		if (g.destroyed || !g.activeInHierarchy) return;
		foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m && m.live) Call(m, "OnTriggerEnter", other, true);
	}

	// ---- destroy ----
	static void DestroyNow(Object o) {
		if ((object)o == null || o.destroyed) return;
		var owner = o as GameObject ?? (o as Component)?.go;
		if (owner != null && owner.prefab) { Log("Destroying assets is not permitted to avoid data loss."); return; }
		if (o is GameObject g) {
			var all = new List<GameObject>();
			Tree(g, all);
			foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour m) Gone(m);
			foreach (var x in all) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
			g.tr.par?.kids.Remove(g.tr);
			scene.RemoveAll(x => x.destroyed);
		} else if (o is Transform) {
			Log("Can't destroy Transform component of '" + o.name + "'.");
		} else if (o is Component c) {
			if (c is MonoBehaviour m) Gone(m);
			c.go.comps.Remove(c);
			c.destroyed = true;
		} else o.destroyed = true;
	}
	static void Tree(GameObject g, List<GameObject> all) { all.Add(g); foreach (var k in g.tr.kids) Tree(k.go, all); }
	static void Gone(MonoBehaviour m) {
		if (m.live) { m.live = false; Call(m, "OnDisable"); }
		if (m.awoken) Call(m, "OnDestroy");
		StopRoutines(m);
	}

	// ---- Instantiate: deep clone of the tree, references inside it point at the clone's parts ----
	internal static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot) {
		if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
		var src = original as GameObject ?? (original as Component)?.go;
		if (src == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);
		var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
		var made = new List<GameObject>();
		var root = CopyTree(src, null, map, made);
		root.nm = src.nm + "(Clone)";
		root.tr.lp = place ? pos : src.tr.position;
		root.tr.lr = place ? Quaternion.Normalize(rot) : src.tr.rotation;
		foreach (var kv in map)
			if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
		scene.AddRange(made);
		RefreshTree(root);
		return map[original];
	}
	static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<GameObject> made) {
		var g = new GameObject(s.nm, false) { tag = s.tag, self = s.self };
		map[s] = g;
		map[s.tr] = g.tr;
		g.tr.lp = s.tr.lp; g.tr.lr = s.tr.lr; g.tr.ls = s.tr.ls;
		if (parent != null) { g.tr.par = parent; parent.kids.Add(g.tr); }
		made.Add(g);
		foreach (var c in s.comps) {
			if (c is Transform || c.destroyed) continue;
			var n = (Component)Activator.CreateInstance(c.GetType(), true);
			n.go = g;
			g.comps.Add(n);
			map[c] = n;
		}
		foreach (var k in s.tr.kids) CopyTree(k.go, g.tr, map, made);
		return g;
	}
	// Fields declared below the engine's own base classes (the scripts' fields and the built-in
	// components' data). Delegates and collections other than arrays and List<T> are not copied: the
	// clone keeps what its constructor made (Unity does not copy them either).
	static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
	static void CopyFields(Component s, Component d, Dictionary<Object, Object> map) {
		var t = s.GetType();
		if (!fields.TryGetValue(t, out var fs)) {
			var l = new List<FieldInfo>();
			for (var k = t; k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
				l.AddRange(k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			fields[t] = fs = l.ToArray();
		}
		foreach (var f in fs) {
			var v = f.GetValue(s);
			if (v is Delegate || (v is IEnumerable && !(v is string) && !(v is Array) && !IsList(v))) continue;
			f.SetValue(d, Dup(v, map));
		}
		if (s is Behaviour b) ((Behaviour)d).on = b.on;
	}
	static bool IsList(object v) { return v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>); }
	static object Dup(object v, Dictionary<Object, Object> map) {
		if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
		if (v is Array a && a.Rank == 1) {
			var r = (Array)a.Clone();
			if (!a.GetType().GetElementType().IsValueType)
				for (int i = 0; i < r.Length; i++) r.SetValue(Dup(r.GetValue(i), map), i);
			return r;
		}
		if (v != null && IsList(v)) {
			var l = (IList)Activator.CreateInstance(v.GetType());
			foreach (var x in (IList)v) l.Add(Dup(x, map));
			return l;
		}
		return v;
	}
}
}
