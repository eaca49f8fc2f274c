/*
 * Shows the hero's forward speed as a rounded-up number and as a bar. The bar's clipped width is
 * the speed over the selected car's top speed, both scaled by SPEED_CONVERTION_RATIO. It refreshes
 * about every 0.05 s from GameState.HERO_SPEED_Y.
 */
using UnityEngine;

/// <summary>
/// Speedometer controller.
/// </summary>
public class SpeedometerController : MonoBehaviour {
	
	public static float SPEED_CONVERTION_RATIO = 0.45f;
	
	private tk2dTextMesh meterValue;
	
	private GameObject bar;
	
	private tk2dClippedSprite barSprite;
	
	private Vector3 initialBarPos;
	
	private float fillupDist;
	
	private float fillupValue = 500;
	
	private float clipValue;
	
	private float refreshDelta;
	
	private float barDelta;
	
	private void Awake() {
		
		meterValue = GameUtils.FindChild(this.gameObject, "speed_value").GetComponent<tk2dTextMesh>();
		bar = GameUtils.FindChild(this.gameObject, "speedometer_bar");
		
		barSprite = bar.GetComponent<tk2dClippedSprite>();
		
		SetFillupValue();
	}
	
	private void SetFillupValue() {
		float maxSpeed = CarsGarageController.HERO_CAR_INFOS[GameParams.SELECTED_CAR].MaxSpeed;
		// With MaxSpeed 400, fillupValue is 180. A speed of 200 shows as 90 and clips the bar to
		// width 0.5.
		fillupValue = maxSpeed * SPEED_CONVERTION_RATIO;
	}
	
	private void Start () {
		// clipValue keeps its default 0 here, so the bar starts empty. UpdateMeter sets the real
		// width right after.
		barSprite.ClipRect = new Rect(0f, 0, clipValue, 1);
		initialBarPos = bar.transform.localPosition;
		fillupDist = Mathf.Abs(initialBarPos.x);
		UpdateMeter();
	}

	private void Update () {
		refreshDelta += Time.deltaTime;
		barDelta += Time.deltaTime;
		
		if(refreshDelta > 0.05f) { 
			refreshDelta = 0;
			UpdateMeter();
		}
	}
	
	/// <summary>
	/// Updates the meter.
	/// </summary>
	private void UpdateMeter() {
		float newValue = Mathf.Ceil(GameState.HERO_SPEED_Y * SPEED_CONVERTION_RATIO);
		meterValue.text = string.Empty + newValue;
		UpdateBar(newValue);
		meterValue.Commit();
	}	
	
	/// <summary>
	/// Updates the bar.
	/// </summary>
	/// <param name='currentValue'>
	/// Current value.
	/// </param>
	private void UpdateBar(float currentValue) {
		// Above the car's top speed the bar keeps its last width instead of growing past 1.
		if(currentValue > fillupValue) return;
		
		float clipStep = 1 * currentValue / fillupValue;
		barSprite.ClipRect = new Rect(0f, 0, clipStep, 1);
	}
	
}
