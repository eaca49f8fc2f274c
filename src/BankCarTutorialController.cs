/*
 * Holds a tutorial overlay whose ok_button stays hidden until ShowButton is called; pressing it
 * runs Ok, which asks the scene's GameController to destroy the tutorial.
 */
using UnityEngine;

public class BankCarTutorialController : MonoBehaviour {

    private GameObject okButton;
    
    private GameController gameController;

    private void Awake()
    {
        gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();

		okButton = GameUtils.FindChild (gameObject, "ok_button");
		okButton.SetActive (false);
	}

	public void ShowButton () {
		okButton.SetActive (true);
	}

    public void Ok () {
        gameController.DestroyBankCarTutorial();
    }
}
