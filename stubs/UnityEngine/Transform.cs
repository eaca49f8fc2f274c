// Stand-in for the Unity engine's Transform (not the engine): hierarchy, local and world position,
// rotation (quaternions, Euler angles in degrees) and scale.
using System.Collections.Generic;

namespace UnityEngine {

public enum Space { World = 0, Self = 1 }

public class Transform : Component {
	internal Vector3 lp, ls = Vector3.one;
	internal Quaternion lr = Quaternion.identity;
	internal Transform par;
	internal readonly List<Transform> kids = new List<Transform>();

	internal Transform() { }

	internal Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }

	public Transform parent {
		get { return par; }
		set {   // keeps the world position, rotation and scale, as Unity does
			if (ReferenceEquals(par, value)) return;
			for (var t = value; t != null; t = t.par) if (ReferenceEquals(t, this)) return;
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			par?.kids.Remove(this);
			par = value;
			value?.kids.Add(this);
			position = p;
			rotation = r;
			ls = par == null ? s : Vector3.Div(s, par.lossyScale);
			bool pf = value != null && value.go.prefab;
			if (pf != go.prefab) EngineHost.SetPrefab(go, pf);
			EngineHost.RefreshTree(go);
		}
	}

	public Vector3 localPosition { get { return lp; } set { lp = value; } }
	public Vector3 localScale { get { return ls; } set { ls = value; } }
	public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Normalize(value); } }
	/// <summary>
	/// Internal here, while Unity's Transform exposes lossyScale publicly.
	/// </summary>
	internal Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }

	public Vector3 position {
		get { return par == null ? lp : par.position + Quaternion.Rotate(par.rotation, Vector3.Scale(par.lossyScale, lp)); }
		set {
			lp = par == null ? value
				: Vector3.Div(Quaternion.Rotate(Quaternion.Inverse(par.rotation), value - par.position), par.lossyScale);
		}
	}
	public Quaternion rotation {
		get { return par == null ? lr : Quaternion.Mul(par.rotation, lr); }
		set {
			var q = Quaternion.Normalize(value);
			lr = par == null ? q : Quaternion.Normalize(Quaternion.Mul(Quaternion.Inverse(par.rotation), q));
		}
	}
	public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
	public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

	public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
	public void Translate(Vector3 translation, Space relativeTo) {
		position = position + (relativeTo == Space.Self ? Quaternion.Rotate(rotation, translation) : translation);
	}
	public void Rotate(Vector3 eulerAngles) { lr = Quaternion.Normalize(Quaternion.Mul(lr, Quaternion.Euler(eulerAngles))); }
	public void Rotate(Vector3 axis, float angle, Space relativeTo) {
		var q = Quaternion.AngleAxis(angle, axis);
		if (relativeTo == Space.Self) lr = Quaternion.Normalize(Quaternion.Mul(lr, q));
		else rotation = Quaternion.Mul(q, rotation);
	}
}
}
