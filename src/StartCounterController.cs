using UnityEngine;

/// <summary>
/// Start counter controller.
/// </summary>
public class StartCounterController : MonoBehaviour {
	
	private tk2dTextMesh countValue;
	
	/// <summary>
	/// The countdown starts from 5 unless CurrentValue is set before StartCounting.
	/// </summary>
	private int _currentValue = 5;
	
	/// <summary>
	/// Gets or sets the current value.
	/// </summary>
	/// <value>
	/// The current value.
	/// </value>
	public int CurrentValue {
		get {
			return _currentValue;
		}
		set {
			// The setter refreshes the text at once, so it needs countValue, which is only set in
			// Awake.
			_currentValue = value;
			UpdateValue();
		}
	}
	
	private GameController gameController;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		countValue = GameUtils.FindChild(this.gameObject, "count_value").GetComponent<tk2dTextMesh>();
		UpdateValue();
	}
	
	/// <summary>
	/// Sets the inactive.
	/// </summary>
	public void SetInactive() {
		this.gameObject.SetActive(false);
	}
	
	private void UpdateValue() {
		countValue.text = string.Empty + _currentValue;
		countValue.Commit();
	}
	
	/// <summary>
	/// Starts the counting.
	/// </summary>
	public void StartCounting() {
		
		this.gameObject.SetActive(true);
		StartCountDown();
	}
	
	private void StartCountDown() {
		// Every number down to 2 uses the low sound; the last number, 1, uses the high one.
		if(_currentValue > 1) {
			MusicManager.GetInstance().PlaySound("countdown_low");
		} else { 
			MusicManager.GetInstance().PlaySound("countdown_high");
		}
		
		// CountDownDone is called by name when each one-second punch ends, which drives the
		// countdown loop.
		iTween.PunchScale(this.gameObject, iTween.Hash("x", 1.5f, "y", 1.5f, "z", 1.5f, "time", 1f, "easetype",
			iTween.EaseType.linear, "islocal", true, "oncomplete", "CountDownDone", "space", Space.Self));
	}
	
	/// <summary>
	/// Counts the down done.
	/// </summary>
	public void CountDownDone() {
		
		_currentValue--;
		
		// At zero the controller is told counting is done and the counter is destroyed, so
		// StartCounting cannot be called again.
		if(_currentValue > 0) { 
			UpdateValue();
			StartCountDown();
		} else { 
			gameController.CountingDone();
			Destroy(this.gameObject);
		}
	}
	
}
