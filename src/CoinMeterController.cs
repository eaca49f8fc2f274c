/*
 * Shows collected coins as a number and a bar that grows toward FillupValue, which must be set
 * before Start divides by it. UpdateMeter writes the text and picks a bar target. Update commits
 * the text at most every 0.2 s and slides the bar right toward the target. Fanfare and FanfareOnce
 * play the attached effect at the meter's local position, using the GameController anchor cached
 * in Awake.
 */
using UnityEngine;

/// <summary>
/// Coin meter controller.
/// </summary>
public class CoinMeterController : MonoBehaviour {
	
	private tk2dTextMesh meterValue;
	
	private GameObject bar;
	
	private tk2dClippedSprite barSprite;
	
	private GameController gameController;
	
	private Vector3 initialBarPos;
	
	private float fillupDist;
	
	private float newX;
	
	private float _fillupValue = -1;
	
	/// <summary>
	/// Gets or sets the fillup value.
	/// </summary>
	/// <value>
	/// The maximum value.
	/// </value>
	public float FillupValue {
		get {
			return _fillupValue;
		}
		set {
			_fillupValue = value;
		}
	}
	
	private float clipValue = 0.9f;
	
	private FanfareEffect fanfareEffect;
	
	private float refreshDelta;
	
	private float barDelta;
	
	private bool doUpdate = true;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		
		meterValue = GameUtils.FindChild(this.gameObject, "coin_value").GetComponent<tk2dTextMesh>();
		bar = GameUtils.FindChild(this.gameObject, "coin_bar");
		barSprite = bar.GetComponent<tk2dClippedSprite>();
		fanfareEffect = this.GetComponent<FanfareEffect>();
	}
	
	private void Start() {
		barSprite.ClipRect = new Rect(clipValue, 0, 1, 1);
		initialBarPos = bar.transform.localPosition;
		newX = initialBarPos.x;
		fillupDist = Mathf.Abs(initialBarPos.x);
		UpdateMeter();
	}
	
	private void Update() {
		refreshDelta += Time.deltaTime;
		barDelta += Time.deltaTime;
		
		// refreshDelta keeps growing while nothing is pending, so the first UpdateMeter after a
		// quiet spell commits on the next frame. Later calls wait out the 0.2 s.
		if(refreshDelta > 0.2f && doUpdate) {
			refreshDelta = 0;
			doUpdate = false;
			meterValue.Commit();
		}
		
		// Overshoot from this per-frame move is clamped by the next check in the same frame. A
		// smaller target snaps the bar back instantly.
		if(bar.transform.localPosition.x < newX) {
			bar.transform.Translate(Vector3.right * Time.deltaTime * 200f, Space.Self);
		}
		
		if(bar.transform.localPosition.x > newX) {
			bar.transform.localPosition = new Vector3(newX, bar.transform.localPosition.y, bar.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Updates the meter.
	/// </summary>
	public void UpdateMeter() {
		meterValue.text = string.Empty + GameState.COINS_COLLECTED;
		doUpdate = true;
		UpdateBar(GameState.COINS_COLLECTED);
	}	
	
	/// <summary>
	/// Updates the bar.
	/// </summary>
	/// <param name='currentValue'>
	/// Current value.
	/// </param>
	private void UpdateBar(float currentValue) {
		// Counts above FillupValue leave the bar at its last position, so it never moves past the
		// full point.
		if(currentValue > _fillupValue) return;
		
		// With start x -80, target 20 and 5 coins, step is 20 and newX is -60. The clip offset
		// becomes 0.9 - 0.225 = 0.675.
		float step = currentValue * fillupDist / _fillupValue;
		newX = initialBarPos.x + step;
		
		float clipStep = currentValue * clipValue / _fillupValue;
		barSprite.ClipRect = new Rect(clipValue - clipStep, 0, 1, 1);
	}
	
	/// <summary>
	/// When I call, I should fanfare.
	/// </summary>
	public void Fanfare() {
		Vector3 thisPos = this.gameObject.transform.localPosition;
		fanfareEffect.Fanfare(thisPos.x, thisPos.y, gameController.GetAnchorUpperLeft());
	}
	
	/// <summary>
	/// When I call, I should fanfare once.
	/// </summary>
	public void FanfareOnce() {
		Vector3 thisPos = this.gameObject.transform.localPosition;
		fanfareEffect.FanfareOnce(thisPos.x, thisPos.y, gameController.GetAnchorUpperLeft());
	}
	
}
