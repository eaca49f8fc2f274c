/*
 * Cloud that Start places just off one side at YPos; both values must be set before Start. It is
 * pushed further out by a random amount of up to half its width. StartFlying tweens it across over
 * 12 to 13 seconds, and CloudDone destroys it.
 */
using UnityEngine;

public class ObstacleCloudController : MonoBehaviour {

	private bool _fromLeft;
	public bool FromLeft { get {return _fromLeft;} set{_fromLeft = value;}  }
	
	private float _yPos;
	public float YPos { get {return _yPos;} set{_yPos = value;}  }
	
	private tk2dSprite sprite;
	private float spriteWidth;
	
	protected Color transparentColor = new Color(1, 1, 1, 0.4f * 0.7843137254901961f);
	/// <summary>
	/// Even the normal tint is partly transparent, and the goggles tint lowers the alpha further.
	/// </summary>
	protected Color normalColor = new Color(1, 1, 1, 0.7843137254901961f);
	
	private void Awake() {
		sprite = GameUtils.FindChild(gameObject, "cloud").GetComponent<tk2dSprite>();
		spriteWidth = sprite.GetBounds().size.x;
	}
	
	private void Start () {
		float x;
		if(_fromLeft) {
			x = -spriteWidth / 2 - Random.Range(0, spriteWidth / 2);
		} else {
			x = (GScreen.width) + spriteWidth / 2 + Random.Range(0, spriteWidth / 2);
		}
		
		transform.position = new Vector3(x, _yPos, SpawnParams.Z_OBSTACLES);
		
		if(GameState.GOGGLES_ACTIVE) {
			sprite.color = transparentColor;
		} else {
			sprite.color = normalColor;
		}
	}
	
	public void StartFlying() {
		float x;
		float y;
		if(_fromLeft) {
			// The two directions differ. From the left, the target is a screen width plus three
			// sprite widths to the right and two screen heights lower. From the right, the target
			// is x = -3 sprite widths and only one screen height lower.
			x = transform.position.x + GScreen.width + 3 * spriteWidth;
			y = transform.position.y - 2 * GScreen.height;
		} else {
			x = -3 * spriteWidth;
			y = transform.position.y - 1 * GScreen.height;		
		}
		
		iTween.MoveTo(
			gameObject, 
			iTween.Hash("x", x, "y", y, "time", Random.Range(12f, 13f), "oncomplete", "CloudDone", "easetype", iTween.EaseType.linear, "islocal", true)
		);
	}
	
	private void CloudDone() {
		Destroy(gameObject);
	}
}
