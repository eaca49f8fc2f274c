/*
 * Makes its tk2d sprite blink by toggling the renderer whenever more than blinkInterval seconds
 * have built up. With 0.3 s and 0.2 s frames, it toggles every second frame.
 */
using UnityEngine;


public class Blinker : MonoBehaviour {	
	private bool blink = false;
	
	public float blinkInterval = 0.3f;
	
	public bool onStart = true;
	
	private tk2dBaseSprite sprite;
	
	// Use this for initialization
	void Start () {
		
		sprite = gameObject.GetComponent<tk2dBaseSprite>();
		
		if(onStart) {
			StartBlinking();
		}
	}
	
	void StartBlinking() {
		blink = true;
	}
	
	private float delta = 0;
	
	// Update is called once per frame
	void Update () {
		
		// Time builds up even before blinking starts, so the first toggle can come on the first
		// blinking frame.
		delta += Time.deltaTime;
		
		if(blink && delta > blinkInterval) {
			
			delta = 0;
			sprite.renderer.enabled = !sprite.renderer.enabled;
		}
	}
}
