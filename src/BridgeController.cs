/*
 * Bridge that is placed two screen heights up and tilts its pivot child by a random angle. It
 * turns semi-transparent when goggles are active, then scrolls down until it is well below the
 * screen.
 */
using UnityEngine;

public class BridgeController : AbstractItemController {

	protected Color transparentColor = new Color(1, 1, 1, 0.5f * 0.7843137254901961f);
	
	private void Awake () {
		// This private Awake hides the base one, so it has to call it for the controllers to be
		// cached.
		base.Awake();
	}
	
	private void Start () {
		transform.localPosition = new Vector3(0, GScreen.height * 2, SpawnParams.Z_OBSTACLES_BRIDGE);
		
		Transform pivotPoint = GameUtils.FindChild(gameObject, "pivot_point").GetComponent<Transform>();
		
		float angle = Random.Range(240.0f, 300.0f);
		pivotPoint.localEulerAngles = new Vector3(0, 0, angle);	
		
		if(GameState.GOGGLES_ACTIVE) {
			SetBridgeTransparent(gameObject);
		}
	}
	
	public void SetBridgeTransparent(GameObject root) {
		Transform[] transforms = root.GetComponentsInChildren<Transform>();
		foreach(Transform transform in transforms) {
			tk2dSprite sprite = transform.gameObject.GetComponent<tk2dSprite>();
			
			if(sprite != null) {
				sprite.color = transparentColor;
			}
		}
	}
	
	private void Update () {
		this.transform.Translate(Vector3.down * Time.deltaTime * GameState.HERO_SPEED_Y * GameState.SPEED_UP_MULTIPLIER, Space.Self);
		
		checkInterval += Time.deltaTime;
		if(checkInterval > 0.5f) {
			checkInterval = 0;
			
			// The removal bound is a full screen height below zero, wider than the tenth used by
			// IsOutOfBottom. It is checked every half second.
			if(this.transform.position.y < -GScreen.height) {
				Destroy(gameObject);
			}
		}
	}
}
