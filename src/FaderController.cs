using UnityEngine;

/// <summary>
/// Fader controller.
/// </summary>
public class FaderController : MonoBehaviour {
	
	private tk2dSprite faderSprite;
	
	/// <summary>
	/// A white overlay at about 59% opacity, set only through SetActive; inactiveColor is not
	/// applied anywhere here.
	/// </summary>
	protected Color activeColor = new Color(1, 1, 1, 0.5882353f);
	
	protected Color inactiveColor = new Color(1, 1, 1, 0);
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		faderSprite = this.GetComponent<tk2dSprite>();
		this.gameObject.transform.localPosition = new Vector3(0, 0, SpawnParams.Z_FADER);
	}
	
	/// <summary>
	/// Sets the active.
	/// </summary>
	public void SetActive() {
		this.gameObject.SetActive(true);
		// The object is switched on first, then pushed to the default fader depth.
		this.SetActive(SpawnParams.Z_FADER);
	}
	
	/// <summary>
	/// Sets the active.
	/// </summary>
	/// <param name='z'>
	/// Z.
	/// </param>
	public void SetActive(float z) {
		// The z argument lets callers layer the fader in front of or behind other sprites.
		this.gameObject.transform.localPosition = new Vector3(0, 0, z);
		faderSprite.color = activeColor;
	}
	
	/// <summary>
	/// Sets the inactive.
	/// </summary>
	public void SetInactive() {
		this.gameObject.SetActive(false);
	}
	
	private void Start() {
		
	}
	
	private void Update() {
		
	}
		
}
