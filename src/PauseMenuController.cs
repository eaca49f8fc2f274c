/*
 * Requests an interstitial, then slides the pause panel in from the right. Resume destroys the
 * panel and resumes the game, while GoToMenu restores the default time settings and loads the
 * episodes scene.
 */
using UnityEngine;

public class PauseMenuController : MonoBehaviour {
	
	GameController gameController;
	public GameObject loadingTextPrefab;
	
	void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
	}
	
	void Start() {
		InterstitialManager.ShowInterstial("gamepause");
		
		transform.localPosition = new Vector3(GScreen.width * 3 / 2, 0, SpawnParams.Z_INGAME_MENU);
		// ignoretimescale lets the slide run even when Time.timeScale is zero.
		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "MenuOnScreen", "ignoretimescale", true, "space", Space.World));
	}
	
	void MenuOnScreen()
	{
	}
	
	public void Resume()
	{
		Destroy(gameObject);
		gameController.ResumeGame();
	}
	
	public void GoToMenu()
	{
		// Restores the default time settings before leaving, so the loaded scene does not keep the
		// values set during the pause.
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTEP;
		
		Destroy(gameObject);
		gameController.ShowLoading();
		LevelLoader.LoadLevel("episodes");
	}
}
