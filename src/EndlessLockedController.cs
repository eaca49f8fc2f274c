/*
 * Shows a popup saying how many levels must be reached to unlock endless mode. It slides in from
 * the right, stays for one second, slides back out, then tells the main menu it was dismissed and
 * destroys itself. Each step starts the next: Start's tween calls PopupOnScreen, whose coroutine
 * calls MoveAway, whose tween calls PopupOutOfScreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndlessLockedController : MonoBehaviour {
	
	private MainMenuController mainMenuController;

	private tk2dTextMesh text;

	void Awake() {
		mainMenuController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<MainMenuController>();

		text = GameUtils.FindChild(gameObject, "text").GetComponent<tk2dTextMesh>();
		
		text.text = "REACH " + GameParams.LEVEL_NUM_TO_UNLOCK_ENDLESS + " LEVEL TO UNLOCK !";
		text.Commit();
	}

	void Start () {
		// The popup starts one and a half screen widths to the right, off screen, and local x is
		// tweened to 0 to centre it.
		transform.localPosition = new Vector3(GScreen.width * 3/2, 0, SpawnParams.Z_INGAME_MENU);
		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "PopupOnScreen", "space", Space.Self));
	}
	
	void PopupOnScreen() {
		StartCoroutine(PopupTimer());
	}
	
	IEnumerator PopupTimer() {
		yield return new WaitForSeconds(1f);
		MoveAway();
	}
	
	void MoveAway() {		
		iTween.MoveTo(gameObject, iTween.Hash("x", GScreen.width*3/2, "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc, "islocal", true, "oncomplete", "PopupOutOfScreen", "space", Space.Self));
	}
	
	void PopupOutOfScreen() {
		// The menu is notified before Destroy, so its callback runs while this popup still exists.
		mainMenuController.EndlessLockedPopupDismissed();
		Destroy(gameObject);
	}
}
