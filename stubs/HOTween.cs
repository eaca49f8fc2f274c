// Stand-in for HOTween (Holoville's tween engine for Unity), not the library: HOTween.To tweens the named
// properties or fields of the target (Color or float) to the values given, over the duration in scaled
// seconds, with the easing given. The tweens are driven by a HOTween component on a "HOTween" object
// kept across scene loads; a tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween {

	public enum EaseType { Linear, EaseOutQuad }

	public class TweenParms {
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		public TweenParms Prop(string propName, object endVal) { props.Add(new KeyValuePair<string, object>(propName, endVal)); return this; }
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
	}

	public class Tweener {
		const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		readonly object target;
		readonly float duration;
		readonly EaseType ease;
		readonly MemberInfo[] members;
		readonly object[] from, to;
		float elapsed = -1; // < 0: start values not taken yet (on the first update)

		internal Tweener(object target, float duration, TweenParms parms) {
			this.target = target;
			this.duration = duration;
			ease = parms.ease;
			int n = parms.props.Count;
			members = new MemberInfo[n];
			from = new object[n];
			to = new object[n];
			for(int i = 0; i < n; i++) {
				string name = parms.props[i].Key;
				members[i] = (MemberInfo)target.GetType().GetProperty(name, Flags) ?? target.GetType().GetField(name, Flags);
				to[i] = parms.props[i].Value;
				if(members[i] == null) throw new ArgumentException("HOTween: " + target.GetType().Name + " has no property " + name);
				if(!(to[i] is Color || to[i] is float)) throw new ArgumentException("HOTween: cannot tween " + name + " to " + to[i]);
			}
		}

		// One update; true when the tween is over.
		internal bool Step(float dt) {
			if(target is UnityEngine.Object o && o == null) return true;
			if(elapsed < 0) {
				elapsed = 0;
				for(int i = 0; i < members.Length; i++) from[i] = Get(members[i]);
			}
			elapsed += dt;
			float t = duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f;
			float k = ease == EaseType.Linear ? t : -t * (t - 2);
			for(int i = 0; i < members.Length; i++) Set(members[i], Lerp(from[i], to[i], k));
			return t >= 1f;
		}

		static object Lerp(object a, object b, float k) {
			if(b is Color cb) {
				Color ca = (Color)a;
				return new Color(ca.r + (cb.r - ca.r) * k, ca.g + (cb.g - ca.g) * k, ca.b + (cb.b - ca.b) * k, ca.a + (cb.a - ca.a) * k);
			}
			float fa = Convert.ToSingle(a);
			return fa + ((float)b - fa) * k;
		}

		object Get(MemberInfo m) { return m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target); }
		void Set(MemberInfo m, object v) { if(m is PropertyInfo p) p.SetValue(target, v); else ((FieldInfo)m).SetValue(target, v); }
	}

	public class HOTween : MonoBehaviour {
		static HOTween driver;
		readonly List<Tweener> tweens = new List<Tweener>();

		public static void Init() { Driver(); }

		public static Tweener To(object target, float duration, TweenParms parms) {
			Tweener t = new Tweener(target, duration, parms);
			Driver().tweens.Add(t);
			return t;
		}

		static HOTween Driver() {
			if(driver == null || !EngineHost.scene.Contains(driver.gameObject)) {
				GameObject go = new GameObject("HOTween");
				DontDestroyOnLoad(go);
				driver = go.AddComponent<HOTween>();
			}
			return driver;
		}

		void Update() {
			float dt = Time.deltaTime;
			foreach(Tweener t in tweens.ToArray()) if(t.Step(dt)) tweens.Remove(t);
		}
	}
}
