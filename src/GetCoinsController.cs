/*
 * Runs the get-coins popup, which slides in from the right. It offers a one-time reward for
 * opening the fan page and a free-coins option, passes both on to MainMenuController, and tells
 * that controller when the popup is closed.
 */
using UnityEngine;

public class GetCoinsController : MonoBehaviour {
    private MainMenuController mainMenuController;
    private CarsGarageController carsGarageController;

    private GameObject likeButton;

    private tk2dTextMesh likeCurrencyValue;

    void Awake() {
        mainMenuController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<MainMenuController>();
        carsGarageController = GameObject.Find("shop").GetComponent<CarsGarageController>();

        likeButton = GameUtils.FindChild(gameObject, "like_button");

        likeCurrencyValue = GameUtils.FindChild(likeButton, "like_value").GetComponent<tk2dTextMesh>();
        likeCurrencyValue.text = "" + GameParams.LIKEUS_COIN_AWARD;
        likeCurrencyValue.Commit();
        // If the like was already given, the button is dimmed and its tk2dButton removed, so the
        // reward cannot be claimed again after a restart.
        if (PersistManager.IsLikeGiven()) {
            GameUtils.SetColorFromRoot(likeButton, new Color(1f, 1f, 1f, 0.39215687f));
            Destroy(likeButton.GetComponent<tk2dButton>());
        }
    }

    void Start() {
        // Starts one and a half screen widths to the right and eases to x 0.
        transform.localPosition = new Vector3(GScreen.width * 3f / 2f, 0, SpawnParams.Z_INGAME_MENU);
        iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "space", Space.World));
    }

    private void CoinsForLike() {
        Application.OpenURL(FacebookController.FAN_PAGE);
        // Records the like and credits LIKEUS_COIN_AWARD before notifying the menu. It then
        // removes the button component, so a second tap does nothing.
        PersistManager.GiveLike();
        GameUtils.SetColorFromRoot(likeButton, new Color(1f, 1f, 1f, 0.39215687f));
        PersistManager.AddGlobalTrashCurrency(GameParams.LIKEUS_COIN_AWARD);
        mainMenuController.CoinsEarned(GameParams.LIKEUS_COIN_AWARD, false);
        Destroy(likeButton.GetComponent<tk2dButton>());
    }

    private void CoinsForFree() {
        Debug.Log("CoinsForFree");
        mainMenuController.CoinsForFree();
    }

    public void Exit() {

        mainMenuController.GetCoinsPopupDismissed();
        Destroy(this.gameObject);
    }
}
