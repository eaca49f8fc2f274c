/*
 * Airplane that crosses the upper screen. Start places it just off the side chosen by FromLeft,
 * which must be set before Start runs, and tints it by goggle state. StartFlying tweens it
 * linearly over five seconds to the opposite side just below the bottom and plays a sound. When
 * the tween finishes, AirplaneDone destroys it.
 */
using UnityEngine;

public class ObstacleAirplaneController : MonoBehaviour {
	
	private bool _fromLeft;
	public bool FromLeft { get {return _fromLeft;} set{_fromLeft = value;}  }
	
	private tk2dSprite sprite;
	private float spriteWidth;
	
	protected Color transparentColor = new Color(1, 1, 1, 0.5f * 0.7843137254901961f);
	protected Color normalColor = new Color(1, 1, 1, 1);
	
	private void Awake() {
		sprite = GetComponent<tk2dSprite>();
		spriteWidth = sprite.GetBounds().size.x;
	}
	
	private void Start () {
		float x = _fromLeft ? (-spriteWidth) : (GScreen.width + spriteWidth);
		
		if(!_fromLeft) {
			transform.localRotation = new Quaternion(0, 0, 180, 0);
		}
		
		// Half the height plus a third of it: with a height of 1200 the plane starts at y = 1000.
		float y = (GScreen.height / 2f) + (GScreen.height / 3f);
		
		float z = SpawnParams.Z_OBSTACLES;
		
		transform.position = new Vector3(x, y, z);
		
		if(GameState.GOGGLES_ACTIVE) {
			sprite.color = transparentColor;
		} else {
			sprite.color = normalColor;
		}
	}
	
	public void StartFlying() {
		float x = _fromLeft ? GScreen.width + spriteWidth / 2 : -spriteWidth / 2;
		
		float y = -GScreen.height / 10f;
		
		iTween.MoveTo(
			gameObject, 
			iTween.Hash( "x", x, "y", y, "time", 5f, "oncomplete", "AirplaneDone", "easetype", iTween.EaseType.linear, "islocal", true)
		);
		
		MusicManager.GetInstance().PlaySound("plane");
	}
	
	private void AirplaneDone() {
		Destroy(gameObject);
	}
	
	private void Update () {
	}
}
