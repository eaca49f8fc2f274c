/*
 * Opens the fan page URL in the browser; the component destroys itself on Awake when Facebook is
 * disabled, and the instance LikeUs acts only on the main menu.
 */
using UnityEngine;

public class FacebookController : MonoBehaviour {

	public static string FAN_PAGE = "http://www.facebook.com/ExampleGameStudio";
		
	// Use this for initialization
	void Awake () {
		if (!GameParams.FACEBOOK_ENABLED) {
			Destroy (gameObject);
		}
	}

	public static void LikeUsStatic () {
		Application.OpenURL (FAN_PAGE);
	}
	public void LikeUs () {
		if (MainMenuController.SCREEN != MainMenuController.MenuScreen.MAIN_MENU) {
			return;
		}
		Application.OpenURL (FAN_PAGE);
	}

}
