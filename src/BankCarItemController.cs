/*
 * Fades, spins and then removes a short-lived sprite. Start picks a spin direction, and each
 * Update lowers the alpha, rotates the object, and destroys it once more than one second of real
 * time has passed.
 */
using UnityEngine;

public class BankCarItemController : MonoBehaviour {

    private float liveTime;
    private float lastTime;
    private tk2dSprite sprite;
    private float alpha = 255.0f;
    private bool back = false;
    private bool up = false;
	
	void Start() {
        lastTime = Time.realtimeSinceStartup;
        sprite = gameObject.GetComponent<tk2dSprite>();
        // Range(0, 100) gives 0 to 99, so only 51 to 99 pick each direction: 49 chances in 100.
        back = Random.Range(0, 100) > 50;
        up = Random.Range(0, 100) > 50;
	}
    
	void Update() {
        float passedTime = Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;
        liveTime += passedTime;

        alpha = alpha - 6.0f;
        sprite.color = new Color(1.0f, 1.0f, 1.0f, alpha / 255.0f);

        if (back)
            transform.Rotate(Vector3.back * Time.deltaTime * 100.0f);
        else
            transform.Rotate(Vector3.forward * Time.deltaTime * 100.0f);

        if (liveTime > 1.0f)
            Destroy(gameObject);
	}
}
