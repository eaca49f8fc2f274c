/*
 * Runs the first-race fuel info popup. It slides in from the right, shows its Ok button one second
 * after arriving, and Ok loads gameplay through EpisodeController.
 */
using UnityEngine;
using System.Collections;

public class FuelInfoPopupController : MonoBehaviour {
	
	private GameObject okButton;
	
	private EpisodeController episodeController;
	
	private void Awake() {
		okButton = GameUtils.FindChild(gameObject,"ok_button");
		// Kept hidden so the player cannot dismiss the popup before it has slid in and one more
		// second has passed.
		okButton.SetActive(false);
		
		episodeController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<EpisodeController>();	
	}
	
	// Use this for initialization
	private void Start () {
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
		StartCoroutine(ShowButtonTimer());
	}
	
	private IEnumerator ShowButtonTimer() {
		yield return new WaitForSeconds(1.0f);
		okButton.SetActive(true);
	}
	
	/// <summary>
	/// The button is hidden again so a second tap cannot start GoToGameplay twice.
	/// </summary>
	public void Ok() {
		okButton.SetActive(false);
		
		episodeController.GoToGameplay();
	}
}
