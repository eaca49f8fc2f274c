/*
 * Runs the episode-unlocked popup. It slides in from the right, plays a sound, waits 1.5 s and
 * slides back out. At the end it tells EpisodeController to unlock input, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class EpisodeUnlockedController : MonoBehaviour {
	
	private EpisodeController episodeController;
	
	private void Awake () {
		episodeController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<EpisodeController>();	
		
	}
	
	// Use this for initialization
	private void Start () {
		// Starts one and a half screen widths to the right, off screen, and eases to x 0.
		transform.localPosition = new Vector3(GScreen.width * 3 / 2, 0, SpawnParams.Z_INGAME_MENU);
		
		iTween.MoveTo(gameObject, 
			iTween.Hash( "x", 0, 
				"time", 0.7f,
				"easetype", iTween.EaseType.easeOutQuint, 
				"islocal", true,
				"oncomplete", "PopupOnScreen",
				"space", Space.Self
			)
		);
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
		iTween.MoveTo(gameObject, 
			iTween.Hash( "x", GScreen.width * 3 / 2, 
				"time", 0.7f,
				"easetype", iTween.EaseType.easeInBack, 
				"islocal", true,
				"oncomplete", "PopupOutOfScreen",
				"space", Space.Self
			)
		);
	}
	
	/// <summary>
	/// Called when the exit tween ends. It clears the fader and BUTTONS_BLOCKED before the object
	/// is removed.
	/// </summary>
	private void PopupOutOfScreen() {
		episodeController.EpisodeUnlockedPopupShown();
		Destroy(gameObject);
	}
}
