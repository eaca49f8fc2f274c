/*
 * Shows the run distance as a number and a bar that fills toward FillupValue, which must be set
 * before Start. Update polls GameState.CURRENT_DISTANCE about every 0.05 s, then rewrites and
 * commits the text and moves the bar target. The bar then slides right toward that target at 200
 * units per second.
 */
using UnityEngine;

/// <summary>
/// Distance meter controller.
/// </summary>
public class DistanceMeterController : MonoBehaviour {
	
	private tk2dTextMesh meterValue;
	
	private GameObject bar;
	
	private tk2dClippedSprite barSprite;
	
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
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		meterValue = GameUtils.FindChild(this.gameObject, "dist_value").GetComponent<tk2dTextMesh>();
		bar = GameUtils.FindChild(this.gameObject, "dist_bar");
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
		
		// This meter polls instead of waiting for calls, so it needs no pending flag. The commit
		// in UpdateMeter runs on every poll.
		if(refreshDelta > 0.05f) {
			refreshDelta = 0;
			UpdateMeter();
		}
		
		if(bar.transform.localPosition.x < newX) {
			bar.transform.Translate(Vector3.right * Time.deltaTime * 200f, Space.Self);
		}
		
		// Snaps the bar to the target after an overshoot, or when the target is behind it.
		if(bar.transform.localPosition.x > newX) {
			bar.transform.localPosition = new Vector3(newX, bar.transform.localPosition.y, bar.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Updates the meter.
	/// </summary>
	public void UpdateMeter() {
		meterValue.text = string.Empty + GameState.CURRENT_DISTANCE;
		UpdateBar(GameState.CURRENT_DISTANCE);
		meterValue.Commit();
	}	
	
	/// <summary>
	/// Updates the bar.
	/// </summary>
	/// <param name='currentValue'>
	/// Current value.
	/// </param>
	private void UpdateBar(float currentValue) {
		if(currentValue > _fillupValue) return;
		
		// With start x -120, target 1000 and distance 250, step is 30 and newX is -90. The clip
		// offset becomes 0.9 - 0.225 = 0.675. Above 1000, the early return leaves the bar
		// unchanged.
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
		// The GameController is looked up by name on each call rather than cached.
		GameController gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		fanfareEffect.Fanfare(thisPos.x, thisPos.y, gameController.GetAnchorUpperLeft());
	}
	
}
