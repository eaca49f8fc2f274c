/*
 * Slides a car offer panel in from the right and plays a sound when it lands; Show opens the main
 * menu on the cars screen with the promo car flagged.
 */
using UnityEngine;

public class CarOfferController : MonoBehaviour {
	private void Start() {
		transform.localPosition = new Vector3(GScreen.width*3/2, 0, SpawnParams.Z_INGAME_MENU);
        iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "MenuOnScreen", "space", Space.Self));
    }
	
	private void MenuOnScreen() {
        MusicManager.GetInstance().PlaySound("level_completed");
    }

	public void Show() {
		MainMenuController.SCREEN = MainMenuController.MenuScreen.CARS;
		GameParams.SHOW_PROMO_CAR_IN_GARAGE = true;
		
		LevelLoader.LoadLevel("main_menu");
	}
}
