/*
 * Shows a timed popup that slides in from the right and plays a sound, waits 1.5 seconds, slides
 * back out, then loads the episodes scene and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class EndlessUnlockedController : MonoBehaviour {
	private GameController gameController;
	
	private void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
	}
	
	private void Start() {
		transform.localPosition = new Vector3(GScreen.width*3/2, 0, SpawnParams.Z_INGAME_MENU);
        iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "PopupOnScreen", "space", Space.Self));
    }
	
	private void PopupOnScreen() {
		MusicManager.GetInstance().PlaySound("level_completed");
		StartCoroutine(PopupTimer());
    }
	
	private IEnumerator PopupTimer() {
		yield return new WaitForSeconds(1.5f);
		MoveAway();
	}
	
	private void MoveAway() {
		iTween.MoveTo(gameObject, iTween.Hash("x", (GScreen.width*3/2), "time", 0.7f, "easetype", iTween.EaseType.easeInBack, "islocal", true, "oncomplete", "PopupOutOfScreen", "space", Space.Self));
	}
	
	/// <summary>
	/// Runs only as the exit tween's callback, so the scene load waits until the panel has left.
	/// </summary>
	private void PopupOutOfScreen() {
		LevelLoader.LoadLevel("episodes");
		Destroy(gameObject);
	}
}
