// Stand-in for the Unity engine's object model (not the engine): Object, GameObject, Component,
// Behaviour, MonoBehaviour and coroutines. The frame loop that drives them is in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Object {
	internal string nm = "";
	internal bool destroyed;

	public string name {
		get { return this is Component c && c.go != null ? c.go.nm : nm; }
		set { if (this is Component c && c.go != null) c.go.nm = value; else nm = value; }
	}

	public static Object Instantiate(Object original) { return EngineHost.Clone(original, false, default, default); }
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		return EngineHost.Clone(original, true, position, rotation);
	}
	public static void Destroy(Object obj) { Destroy(obj, 0f); }
	public static void Destroy(Object obj, float t) { if (obj != null) EngineHost.doomed.Add((obj, Time.now + t)); }
	public static void DontDestroyOnLoad(Object target) {
		var g = target as GameObject ?? (target as Component)?.go;
		if (g != null) g.transform.root.gameObject.keep = true;
	}

	// Unity's null: a destroyed object equals null.
	static bool Same(Object a, Object b) {
		if ((object)b == null) return (object)a == null || a.destroyed;
		if ((object)a == null) return b.destroyed;
		return ReferenceEquals(a, b);
	}
	public static bool operator ==(Object a, Object b) { return Same(a, b); }
	public static bool operator !=(Object a, Object b) { return !Same(a, b); }
	public override bool Equals(object other) { return (other == null || other is Object) && Same(this, other as Object); }
	public override int GetHashCode() { return base.GetHashCode(); }
	public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }
}

public class Component : Object {
	internal GameObject go;
	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.transform; } }
	public Renderer renderer { get { return go.renderer; } }
	public T GetComponent<T>() { return go.GetComponent<T>(); }
	public Component GetComponent(Type type) { return go.GetComponent(type); }
	public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
}

public class Behaviour : Component {
	internal bool on = true;
	public bool enabled {
		get { return on; }
		set { if (on == value) return; on = value; if (this is MonoBehaviour m) EngineHost.Refresh(m); }
	}
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, live, started;   // live: OnEnable was sent and OnDisable not yet

	public Coroutine StartCoroutine(IEnumerator routine) {
		if (routine == null) return null;
		if (destroyed || go.prefab || !go.activeInHierarchy) {
			EngineHost.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
			return null;
		}
		var c = new Coroutine { owner = this };
		c.stack.Push(routine);
		EngineHost.routines.Add(c);
		EngineHost.Step(c);
		return c;
	}
	// Unity stops only coroutines that were started by name; this stand-in has no StartCoroutine(string),
	// so this stops none (as in Unity for coroutines started with an IEnumerator).
	public void StopCoroutine(string methodName) { }
}

public sealed class Coroutine {
	internal MonoBehaviour owner;
	internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
	internal double wakeAt;      // WaitForSeconds: scaled time to resume at
	internal Coroutine waitFor;  // yielded Coroutine to wait for
	internal int frame;          // not resumed before this frame
	internal bool done;
	internal Coroutine() { }
}

public class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class GameObject : Object {
	internal readonly List<Component> comps = new List<Component>();
	internal Transform tr;
	internal bool self = true, prefab, keep;
	string tg = "Untagged";

	public GameObject() : this("New Game Object") { }
	public GameObject(string name) : this(name, true) { }
	internal GameObject(string name, bool register) {
		nm = name;
		tr = new Transform { go = this };
		comps.Add(tr);
		if (register) EngineHost.scene.Add(this);
	}

	public Transform transform { get { return tr; } }
	public string tag { get { return tg; } set { tg = value; } }
	public bool activeSelf { get { return self; } }
	public bool activeInHierarchy { get { return self && (tr.par == null || tr.par.go.activeInHierarchy); } }
	public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
	public void SetActive(bool value) {
		if (self == value) return;
		self = value;
		EngineHost.RefreshTree(this);
	}

	public Renderer renderer { get { return GetComponent<Renderer>() ?? AddComponent<Renderer>(); } }
	public Camera camera { get { return GetComponent<Camera>(); } }

	public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }
	internal Component Attach(Component c) {
		c.go = this;
		comps.Add(c);
		if (c is MonoBehaviour m) EngineHost.Refresh(m);
		return c;
	}

	public T GetComponent<T>() {
		foreach (var c in comps) if (c is T t && !c.destroyed) return t;
		return default(T);
	}
	public Component GetComponent(Type type) {
		foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
		return null;
	}
	// Components on the active objects of the tree (this one included), depth first.
	public T[] GetComponentsInChildren<T>() {
		var list = new List<T>();
		if (activeInHierarchy) Collect(this, list);
		return list.ToArray();
	}
	static void Collect<T>(GameObject g, List<T> list) {
		if (!g.self) return;
		foreach (var c in g.comps) if (c is T t && !c.destroyed) list.Add(t);
		foreach (var k in g.tr.kids) Collect(k.go, list);
	}

	public static GameObject Find(string name) {
		foreach (var g in EngineHost.scene) if (!g.destroyed && g.nm == name && g.activeInHierarchy) return g;
		return null;
	}
	public static GameObject FindGameObjectWithTag(string tag) {
		foreach (var g in EngineHost.scene) if (!g.destroyed && g.tg == tag && g.activeInHierarchy) return g;
		return null;
	}

	// Calls `method` (any access level; 1 argument when arg is given, else none) on every
	// MonoBehaviour of this object; false when none has it or the object is not active.
	internal bool SendMessage(string method, object arg = null) {
		if (destroyed || prefab || !activeInHierarchy) return false;
		bool any = false;
		foreach (var c in comps.ToArray())
			if (c is MonoBehaviour m && !m.destroyed) any |= EngineHost.Call(m, method, arg, arg != null);
		return any;
	}
}
}
