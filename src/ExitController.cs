/*
 * Exit confirmation popup that shows an interstitial ad and slides in from the right when it
 * starts. Yes quits the application. No tells the main menu the popup was dismissed and destroys
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExitController : MonoBehaviour {
	
	private MainMenuController mainMenuController;
	
	private bool yesPressed;

	void Awake() {
		mainMenuController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<MainMenuController>();
	}

	void Start () {
		InterstitialManager.ShowInterstial( "gameexit" );
		transform.localPosition = new Vector3(GScreen.width * 3/2, 0, SpawnParams.Z_INGAME_MENU);
		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "MenuOnScreen", "space", Space.Self));
	}
	
	void MenuOnScreen() {

	}
	
	public void Yes() {
		// yesPressed stays true once set, so repeated Yes presses reach Application.Quit only
		// once.
		if(yesPressed) {
			return;
		}
		
		yesPressed = true;
		
		Debug.Log("About to exit game.");
		Application.Quit();
		
	}
	
	IEnumerator Exit() {
		yield return new WaitForSeconds(0.1f);
		Application.Quit();
	}
	
	public void No() {
		mainMenuController.ExitPopupDismissed();
		Destroy(gameObject);
	}
}
