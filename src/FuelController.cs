/*
 * Shows and spends the persisted fuel count as a bar of seven child sprites, with two red sprites
 * standing in for the last two units. UseFuel lowers GameParams.FUEL_LEVEL and saves it, then
 * animates the removed unit in three chained stages: an iTween punch scale, then WobbleDone drops
 * and fades the sprite, then FuelDisappeared redraws the bar, restores the sprite and raises
 * fuelUsedComplete. fuelDisappearing blocks further UseFuel calls until that chain ends.
 * RefillFuel clamps the new count to MAX_FUEL_LEVEL and redraws. The button is enabled only below
 * three units.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class FuelController : MonoBehaviour {
	
	public delegate void NoFuelComplete();
	public FuelUsedComplete noFuelComplete;
	
	public delegate void FuelUsedComplete();
	public FuelUsedComplete fuelUsedComplete;
	
	private bool fuelDisappearing = false;
	private GameObject fuelLevelToDisappear;
	private Vector3 fuelLevelToDisappearInitPos;
	private GameObject[] fuelLevels;
	private tk2dSprite barSprite;
	private Color transparentColor = new Color(1, 1, 1, 0);
	private Color normalColor = new Color(1, 1, 1, 1);
	
	private GameObject red1;
	private GameObject red2;
	
	private tk2dButton button;
	
	void Awake () {
		barSprite = GetComponent<tk2dSprite>();
		
		// SetFuelBarLevel reads fuelLevels[i-1] for every i from MAX_FUEL_LEVEL down to 1, so
		// MAX_FUEL_LEVEL must not exceed these seven slots.
		fuelLevels = new GameObject[7] {
			GameUtils.FindChild(this.gameObject, "fuel_1"),
			GameUtils.FindChild(this.gameObject, "fuel_2"),
			GameUtils.FindChild(this.gameObject, "fuel_3"),
			GameUtils.FindChild(this.gameObject, "fuel_4"),
			GameUtils.FindChild(this.gameObject, "fuel_5"),
			GameUtils.FindChild(this.gameObject, "fuel_6"),
			GameUtils.FindChild(this.gameObject, "fuel_7")
		};
		
		red1 = GameUtils.FindChild(this.gameObject, "fuel_1_red");
		red2 = GameUtils.FindChild(this.gameObject, "fuel_2_red");
		
		red1.SetActive(false);
		red2.SetActive(false);
		
		button = GetComponent<tk2dButton>();
		button.ButtonDownEvent += ButtonDown;
		button.enabled = false;
	}
	
	void Start () {
		SetFuelBarLevel();
		SetFuelState();
	}
	
	private void SetFuelBarLevel() {
		
		// Slot i (counted from 1) is shown when i is at most FUEL_LEVEL. For example, level 4
		// shows slots 1 to 4 and hides 5 to 7.
		for(int i = GameParams.MAX_FUEL_LEVEL; i > 0; i--) {
			if(i > GameParams.FUEL_LEVEL) {
				fuelLevels[i-1].SetActive(false);
			} else {
				fuelLevels[i-1].SetActive(true);
			}
		}
		
		// At two or fewer units the low slots switch to the red sprites. At 2 both reds show, at 1
		// only red1 shows, and otherwise neither.
		if(GameParams.FUEL_LEVEL == 2) {
			fuelLevels[0].SetActive(false);
			fuelLevels[1].SetActive(false);
			red1.SetActive(true);
			red2.SetActive(true);
		} else if(GameParams.FUEL_LEVEL == 1) {
			fuelLevels[0].SetActive(false);
			red1.SetActive(true);
			red2.SetActive(false);
		} else {
			red1.SetActive(false);
			red2.SetActive(false);
		}
		
	}
	
	private void SetFuelState() {
		// The button is enabled at 0, 1 or 2 units.
		if(GameParams.FUEL_LEVEL < 3) {
			button.enabled = true;
		} else {
			button.enabled = false;
		}
	}
	
	public void ButtonDown(tk2dButton button) {
	}
	
	public void UseFuel() {
		
		if(fuelDisappearing) {
			return;
		}
		
		// With zero fuel nothing is spent; the no-fuel handler runs if one is attached.
		if(GameParams.FUEL_LEVEL == 0) {
			if(noFuelComplete != null) {
				noFuelComplete();
			}
			return;
		}
		
		// Set before any tween starts; only FuelDisappeared clears it.
		fuelDisappearing = true;
		
		// Zero-based index of the highest lit slot, e.g. FUEL_LEVEL 5 gives fuelLevels[4]. At 2 or
		// 1 the red sprite is animated instead, because SetFuelBarLevel shows the reds in place of
		// the low slots.
		int level = GameParams.FUEL_LEVEL - 1;
		
		if(GameParams.FUEL_LEVEL == 2) {
			fuelLevelToDisappear = red2;
		} else if(GameParams.FUEL_LEVEL == 1) {
			fuelLevelToDisappear = red1;
		} else {
			fuelLevelToDisappear = fuelLevels[level];
		}
		
		// Saved so FuelDisappeared can put the sprite back after WobbleDone slides it down.
		fuelLevelToDisappearInitPos = fuelLevelToDisappear.transform.localPosition;
		
		// The count drops and is persisted before the animation, so the stored level is already
		// lower while the old sprite is still showing.
		GameParams.FUEL_LEVEL--;
		PersistManager.SetFuelLevel(GameParams.FUEL_LEVEL);
		
		// oncompletetarget points at this object so that WobbleDone runs on this controller and
		// not on the fuel sprite.
		iTween.PunchScale(fuelLevelToDisappear, iTween.Hash(
													"x", 2f, "y", 2f, "z", 2f,
													"time", 1.2f,
													"easetype", iTween.EaseType.linear,
													"islocal", true,
													"oncompletetarget", gameObject,
													"oncomplete", "WobbleDone",
													"space", Space.Self
							)
		);
	}
	
	void WobbleDone() {
		tk2dSprite localFuelSprite = fuelLevelToDisappear.GetComponent<tk2dSprite>();
		// The sprite falls four times its own bounds height. For example, a 10-unit-tall sprite
		// drops by 40.
		float localFuelHeight = localFuelSprite.GetBounds().size.y;
		iTween.MoveTo(fuelLevelToDisappear, iTween.Hash(
													"x", fuelLevelToDisappear.transform.localPosition.x,
													"y", fuelLevelToDisappear.transform.localPosition.y - localFuelHeight * 4,
													"z", fuelLevelToDisappear.transform.localPosition.z,
													"time", 1f,
													"islocal", true,
													"oncompletetarget", gameObject,
													"oncomplete", "FuelDisappeared",
													"space", Space.Self
													)
						);
		
		TweenParms parms = new TweenParms();
		parms.Prop("color", transparentColor);
		parms.Ease(EaseType.Linear);
		// The fade takes 0.5 s while the fall takes 1 s, so the sprite is fully transparent for
		// the second half of its fall.
		HOTween.To(localFuelSprite, 0.5f, parms);
	}
	
	void FuelDisappeared() {
		//Reset fuel bar to original
		SetFuelBarLevel();
		SetFuelState();
		
		//Reset local var to read new fuel levels.
		fuelDisappearing = false;
		
		// SetFuelBarLevel has already hidden this sprite. Restoring its scale, white colour and
		// position prepares it to be shown again after a refill.
		fuelLevelToDisappear.transform.localScale = Vector3.one;
		fuelLevelToDisappear.GetComponent<tk2dSprite>().color = Color.white;
		fuelLevelToDisappear.transform.localPosition = fuelLevelToDisappearInitPos;
		fuelLevelToDisappear = null;
		
		//El script que use el fuel draw su movimiento aqui.
		if(fuelUsedComplete != null) {
			fuelUsedComplete();
		}
	}
	
	
	public void RefillFuel(int quantity) {
		
		// For example, with a maximum of 7, level 5 plus 4 gives 9, which is clamped to 7.
		int newCount = GameParams.FUEL_LEVEL + quantity;
					
		if(newCount > GameParams.MAX_FUEL_LEVEL) {
			GameParams.FUEL_LEVEL = GameParams.MAX_FUEL_LEVEL;			
		} else {
			GameParams.FUEL_LEVEL = newCount;
		}
			PersistManager.SetFuelLevel(GameParams.FUEL_LEVEL);
			SetFuelBarLevel();
			SetFuelState();
	}
	
	public void FillTank() {
		// Adding the full maximum always clamps to a full tank from any non-negative level.
		RefillFuel(GameParams.MAX_FUEL_LEVEL);
	}
	
	public void ShowPopup() {

		string sceneName = Application.loadedLevelName;
		Debug.Log("sceneName -> " + sceneName);
		
		// The prefix check ignores case. In other scenes only the log line runs.
		if(sceneName.ToLower().StartsWith("episodes")) {
			EpisodeController episodeController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<EpisodeController>();
			episodeController.ShowGetMoreGasPopup();
		}
	}
}
