/*
 * Handles the rocket fire button. A press launches a rocket through GameController and starts a
 * recharge, shown by clipping a child sprite's height. Presses during the recharge only play an
 * empty-clip sound.
 */
using UnityEngine;

/// <summary>
/// Rocket button controller.
/// </summary>
public class RocketButtonController : MonoBehaviour {
	
	private GameController gameController;
	
	private tk2dClippedSprite recharge;
	
	private bool recharging;
	
	private float refreshDelta;
	
	private float rechargeBar = 1.0f;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		
		recharge = GameUtils.FindChild(this.gameObject, "rocket_recharge")
			.GetComponent<tk2dClippedSprite>();
	}
	
	private void Start() {
	}
	
	public void HideButton() {
		this.gameObject.SetActive(false);
	}
	
	public void ShowButton() {
		this.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Fire this instance.
	/// </summary>
	public void Fire() {
		if(!recharging) { 
			gameController.LaunchRocket();
			StartRecharging();
		} else { 
			MusicManager.GetInstance().PlaySound("emptyclip");
		}
	}
	
	private void StartRecharging() {
		rechargeBar = 0.1f;
		recharge.ClipRect = new Rect(0f, 0, 1, rechargeBar);
		recharging = true;
	}
	
	private void Update() {
		if(!recharging) return;
		
		refreshDelta += Time.deltaTime;
		// Each tick, taken at most once per frame after 0.01 s, adds 0.003. Going from 0.1 to 0.65
		// takes about 184 ticks, roughly 3 s at 60 frames per second.
		if(refreshDelta > 0.01f) {
			refreshDelta = 0;
			rechargeBar += 0.003f;
			recharge.ClipRect = new Rect(0f, 0, 1, rechargeBar);
			// At 0.65 the sprite is shown in full and Fire launches again.
			if(rechargeBar >= 0.65) { 
				rechargeBar = 1.0f;
				recharging = false;
				recharge.ClipRect = new Rect(0f, 0, 1, rechargeBar);
			}
		}
	}
	
}
