using UnityEngine;

/// <summary>
/// Armor value controller.
/// </summary>
public class ArmorValueController : MonoBehaviour {
	
	/// <summary>
	/// Represents if I'm active or inactive.
	/// </summary>
	[HideInInspector]
	public bool armorActive = true;
	
	/// <summary>
	/// When I vanish, i kind of have a red glow burst.
	/// </summary>
	public void Vanish() {
		Debug.Log("Vanish executed.");
		// The punch plays first and the renderer is hidden only in VanishDone, so the burst stays
		// visible; iTween calls that method by name, so renaming it stops the hiding.
		iTween.PunchScale(this.gameObject, iTween.Hash("x", 3f, "y", 3f, "z", 3f, "time", 0.4f, "easetype",
			iTween.EaseType.linear, "islocal", true, "oncomplete", "VanishDone", "space", Space.Self));
	}
	
	private void VanishDone() {
		this.gameObject.renderer.enabled = false;
	}
	
	/// <summary>
	/// When I activate, I am just turn on renderer.
	/// </summary>
	public void Activate() {
		// The renderer is shown without tweening; the caller of Vanish clears armorActive, so this
		// is the only place it is set back to true. A vanish still running would hide the pip
		// again in VanishDone, so it is stopped first.
		iTween.Stop(this.gameObject);
		this.gameObject.renderer.enabled = true;
		armorActive = true;
	}
	
}
