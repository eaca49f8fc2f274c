/*
 * Fades its star sprite a fixed step each frame and destroys the object after two seconds of real
 * time.
 */
using UnityEngine;

public class FanfareStarController : MonoBehaviour {

	private float liveTime;
	private float lastTime;
	
	private tk2dSprite sprite;
	private float alpha = 255;

	void Start() {
		lastTime = Time.realtimeSinceStartup;
		sprite = GetComponent<tk2dSprite>();
	}

	void Update() {
		float elapsed = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		liveTime += elapsed;

		// The step is per frame, not per second: from 255, alpha falls to zero or below after 26
		// frames.
		alpha -= 10;
		sprite.color = new Color(1, 1, 1, alpha / 255);

		if (liveTime > 2f)
			Destroy(gameObject);
	}
}
