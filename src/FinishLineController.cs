/*
 * Moves a finish line down the screen at the hero's speed and reports level completion once it
 * reaches the hero's height. It waits above the top edge until ShowAndGo, then destroys itself
 * once it is below the bottom.
 */
using UnityEngine;

/// <summary>
/// Finish line controller.
/// </summary>
public class FinishLineController : MonoBehaviour {
	
	private Vector3 initialPos;
	
	private bool goDown;
	
	private bool levelCompleteInvoked;
	
	private GameController gameController;
	
	private void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		this.transform.localPosition = new Vector3(0, GScreen.height + 1, SpawnParams.Z_BACKGROUND - 1);
		initialPos = this.transform.localPosition; 
	}
	
	public void Hide() {
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shows the and go.
	/// </summary>
	public void ShowAndGo() {
		this.gameObject.SetActive(true);
		goDown = true;
	}
	
	private void Update() {
		if(goDown) { 
			transform.Translate(Vector3.down * Time.deltaTime * GameState.HERO_SPEED_Y * GameState.SPEED_UP_MULTIPLIER, Space.Self);
			// levelCompleteInvoked limits LevelCompleted to one call while the line keeps moving
			// past the hero.
			if(transform.localPosition.y <= GameState.HERO_Y_POS && !levelCompleteInvoked) {
				levelCompleteInvoked = true;
				gameController.LevelCompleted();
			}
			if(transform.localPosition.y <= - GScreen.height / 10f) { 
				Destroy(this.gameObject);
			}
		}
	}
	
}
