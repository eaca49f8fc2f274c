/*
 * Alternates the blue and red light sprites. Awake shows only blue. Each time BlinkInterval has
 * passed, both renderers flip, so one light is lit at a time.
 */
using UnityEngine;

public class PoliceLightsController : MonoBehaviour {
	
	private tk2dSprite blue;
	private tk2dSprite red;
	private float _blinkInterval = 1f;
	public float BlinkInterval {
		get {
			return _blinkInterval;
		}
		
		set {
			_blinkInterval = value;
		}
	}
	
	private float delta = 0f;

	void Awake () {
		blue = GameUtils.FindChild (gameObject, "blue").GetComponent <tk2dSprite>();
		red = GameUtils.FindChild (gameObject, "red").GetComponent <tk2dSprite>();
		
		blue.renderer.enabled = true;
		red.renderer.enabled = false;
	}
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		delta += Time.deltaTime;
		
		if (delta > _blinkInterval) {
			// Resetting to zero drops any leftover time past the interval.
			delta = 0f;
			
			blue.renderer.enabled = !blue.renderer.enabled;
			red.renderer.enabled = !red.renderer.enabled;			
		}
	}
}
