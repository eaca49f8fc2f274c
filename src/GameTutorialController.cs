/*
 * Runs the first tutorial as a timed state machine. One second after Awake the right wing and line
 * appear. TurnedRight leads, a second later, to the left wing. TurnedLeft hides everything a
 * second later, records flow tutorial OVERALL_0 as done and asks the GameController for the
 * start-level menu. Other code drives the steps by calling TurnedRight and TurnedLeft; calls out
 * of order are ignored.
 */
using UnityEngine;
using System.Collections;

public class GameTutorialController : MonoBehaviour {

    public enum TutorialState {
        TUT_IDLE,
		TUT_0_TURN_RIGHT,
		TUT_0_TURN_LEFT
    };

    private GameController gameController;

	private GameObject leftWing;
	private GameObject rightWing;
	private GameObject line;

    private TutorialState state;

    private void SetState (TutorialState _state) {
        state = _state;
    }

    private void Awake()
    {
        gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();

		SetState (TutorialState.TUT_IDLE);

		// Only tutorial 0 looks up the children; otherwise the fields stay null and the state
		// stays TUT_IDLE, so TurnedRight and TurnedLeft return before touching them.
		if (GameState.TUTORIAL_NUM == 0) {
			leftWing = GameUtils.FindChild (gameObject, "wing_left");
			rightWing = GameUtils.FindChild (gameObject, "wing_right");
			line = GameUtils.FindChild (gameObject, "tutorial_line");
			HideItems ();
			StartCoroutine (ShowWingTimer (true));
		}
	}

	private void HideItems () {
		leftWing.SetActive (false);
		rightWing.SetActive (false);
		line.SetActive (false);
	}

	private IEnumerator ShowWingTimer (bool right) {
		yield return new WaitForSeconds (1f);

		if (right) {
			rightWing.SetActive (true);
			line.SetActive (true);
			SetState (TutorialState.TUT_0_TURN_RIGHT);
		} else {
			// Hiding first removes the right wing that is still showing from the previous step.
			HideItems ();
			leftWing.SetActive (true);
			line.SetActive (true);
			SetState (TutorialState.TUT_0_TURN_LEFT);
		}
	}

	public void TurnedRight () {
		if (state != TutorialState.TUT_0_TURN_RIGHT) {
			return;
		}

		// Going idle before the one-second wait makes repeated calls during the wait return early
		// instead of starting another coroutine.
		SetState (TutorialState.TUT_IDLE);

		StartCoroutine (ShowWingTimer (false));
	}

	public void TurnedLeft () {
		if (state != TutorialState.TUT_0_TURN_LEFT) {
			return;
		}

		SetState (TutorialState.TUT_IDLE);

		StartCoroutine (HideTimer ());
	}

	private IEnumerator HideTimer () {
		yield return new WaitForSeconds (1f);

		HideItems ();

        PlayerFlowManager.FlowTutorialDone(PlayerFlowManager.FLOW_TUTORIAL.OVERALL_0);
		StartFirstLevel ();
    }

    private void StartFirstLevel()
    {
        // Cleared before the menu is shown, so PlayerFlowManager.CanShowRocketButton no longer
        // treats tutorial 0 as active.
        GameState.TUTORIAL_ACTIVE = false;
		gameController.ShowStartLevelMenuFromTutorial0 ();
	}

    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
}
