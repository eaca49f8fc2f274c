/*
 * Moves the car up or down each frame at a speed that Start picks from SpeedFactor: 0, 1 and 2
 * give 40, 80 and 120 units per second, and any other value leaves the speed at zero.
 */
using UnityEngine;

public class BridgeCarController : MonoBehaviour {
	
	public bool Up;
	public int SpeedFactor;
	
	private float speed;
	
	private void Awake() {
		
	}
	
	private void Start () {
		if(SpeedFactor == 0) {
			speed = 40;
		} else if(SpeedFactor == 1) {
			speed = 80;
		} else if(SpeedFactor == 2) {
			speed = 120;
		}
	}
	
	private void Update () {
		if(Up) {
			transform.Translate(Vector3.up * Time.deltaTime * speed, Space.Self);
		} else {
			transform.Translate(Vector3.down * Time.deltaTime * speed, Space.Self);
		}
	}
}
