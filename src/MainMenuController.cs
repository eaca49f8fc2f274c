/*
 * Runs the main menu scene. A single menu camera slides sideways between the garage, the main menu
 * and the trophies, and the exit, endless-locked and get-coins popups are instantiated under the
 * center anchor above an active fader. Two static fields carry state across popups and scene
 * loads: SCREEN records the current screen so Start can reopen on the garage, and BUTTONS_BLOCKED
 * makes most entry points return early while a popup or a scene load is pending. Each popup's
 * dismissal callback clears the block, hides the fader and resets SCREEN, whereas Race and
 * EndlessRace leave it set because a new scene is loading.
 */
using UnityEngine;

public class MainMenuController: MonoBehaviour {

	public GameObject loadingTextPrefab;

	/// <summary>
	/// Static, so the value outlives this scene; Start reads it to choose between the main menu and
	/// the garage.
	/// </summary>
	public static MenuScreen SCREEN = MenuScreen.MAIN_MENU;

	private Transform mainCameraTransform;
	private Transform menuCameraTransform;
	
	/// <summary>
	/// Static and shared with other scripts. Awake resets it because Race and EndlessRace set it to
	/// true just before loading another scene.
	/// </summary>
	public static bool BUTTONS_BLOCKED = false;

	private GameObject raceButton;

	private GameObject currencyMeter;
	private Vector3 currencyMeterPos;

	private TrophyCounterController trophyCounterController;

	private GameObject endlessPadlock;

	public static bool MENU_BUTTON_ANIMATION_SHOWN = false;

	private FaderController faderController;

	public GameObject endlessLockedPrefab;
	private Transform anchorMiddleCenter;

	public GameObject getCoinsPrefab;
	private GameObject getCoins;
	/// <summary>
	/// Screen saved when the get-coins popup opens, so that GetCoinsPopupDismissed can return to
	/// it.
	/// </summary>
	private MenuScreen getCoinsOpenedFrom;

	public GameObject exitPopupPrefab;
	private GameObject exitPopup;

	private TapjoyManager tapjoyManager;

	private CarsGarageController carsGarageController;

	private bool exitPressed		 = false;
	/// <summary>
	/// Keeps repeated taps on the endless button from stacking several locked popups.
	/// </summary>
	private bool endlessPopupOnScreen = false;

	public enum MenuScreen {
		MAIN_MENU,
		MAIN_MENU_ENDLESS_LOCKED_POPUP,
		MAIN_MENU_GET_COINS_POPUP,
		MAIN_MENU_EXIT_POPUP,
		MAIN_MENU_COINS_OFFER_WALL,
		CARS,
		TROPHIES
	}

	public static void SetScreen(MenuScreen screen) {
		MainMenuController.SCREEN = screen;
		Debug.Log("SCREEN -> " + MainMenuController.SCREEN);
	}

	private void Awake() {
		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.MENU_THEME);
		PortingHelper.FixStatusBar(GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<tk2dCamera>());

		mainCameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
		menuCameraTransform = GameObject.Find(GameParams.MENU_CAMERA_NAME).transform;

		raceButton = GameObject.Find(GameParams.MENU_RACE_BUTTON_NAME);
		raceButton.GetComponent<ButtonEffectController>().pulseName = GameParams.MENU_RACE_BTN_PULS_NAME;

		anchorMiddleCenter  = GameUtils.FindChild(mainCameraTransform.gameObject, "main_anchor_middle_center").transform;

		currencyMeter 		= GameUtils.FindChild(mainCameraTransform.gameObject, "currency_meter");
		currencyMeterPos    = currencyMeter.transform.localPosition;

		trophyCounterController = GameUtils.FindChild(menuCameraTransform.gameObject, "trophy_counter").GetComponent<TrophyCounterController>();

		endlessPadlock		= GameUtils.FindChild(menuCameraTransform.gameObject, "endless_padlock");

		faderController     = GameUtils.FindChild(menuCameraTransform.gameObject, "fader").GetComponent<FaderController>();

		carsGarageController = GameObject.Find("shop").GetComponent<CarsGarageController>();

		Transform bg = GameUtils.FindChild(mainCameraTransform.gameObject, "main_bg").transform;

		PortingHelper.FitBackground(bg);

		// Clears a block that a previous visit may have left set before it loaded a level.
		BUTTONS_BLOCKED = false;

		InterstitialManager.ShowInterstialSometimesForMenu("gamestart");
	}

	private void Start() {
		tapjoyManager = GameObject.Find(GameParams.TAPJOY_MANAGER_NAME).GetComponent<TapjoyManager>();
		faderController.SetInactive();

		// Endless mode unlocks and is persisted once the last unlocked level reaches the
		// threshold; either way the padlock is removed.
		if(PersistManager.EndlessUnlocked()) {
			Destroy(endlessPadlock);
		}
		else if(PersistManager.GetLastLevelUnlocked() >= GameParams.LEVEL_NUM_TO_UNLOCK_ENDLESS) {
			PersistManager.UnlockEndless();
			Destroy(endlessPadlock);
		}

		// Indicators start hidden. The main menu shows them after a delay, the garage shows them
		// at once, and for any other SCREEN value they stay hidden and the camera is not moved.
		SetIndicatorsVisible(false);

		if(SCREEN == MenuScreen.MAIN_MENU) {
			BannerManager.HideAd(false);
			GoToMenuForce(false);
			ShowIndicators();
		}
		else if(SCREEN == MenuScreen.CARS) {
			GoToCarsForce(false);
			SetIndicatorsVisible(true);
		}
	}

	private void Update() {
		if(Application.platform == RuntimePlatform.Android) {
			// Escape leads to BackPressed on every platform; on Android this key is the hardware
			// back button.
			if(Input.GetKeyDown(KeyCode.Escape)) {
				BackPressed();
			}
		}
		else if(Input.GetKeyDown(KeyCode.Escape)) {
			BackPressed();
		}
	}

	private void BackPressed() {
		if(SCREEN == MenuScreen.MAIN_MENU) {
			ExitGame();
		}
		else if(SCREEN == MenuScreen.TROPHIES) {
			GoToMenu();
		}
		else if(SCREEN == MenuScreen.CARS) {
			GoToMenu();
		}
		else if(SCREEN == MenuScreen.MAIN_MENU_ENDLESS_LOCKED_POPUP) {
		}
		else if(SCREEN == MenuScreen.MAIN_MENU_EXIT_POPUP) {
		}
		else if(SCREEN == MenuScreen.MAIN_MENU_GET_COINS_POPUP) {
			if(getCoins != null) {
				// Closing goes through the popup's own controller, which is expected to call
				// GetCoinsPopupDismissed.
				getCoins.GetComponent<GetCoinsController>().Exit();
			}
		}
	}

	private void ShowIndicators() {
		if(PlayerFlowManager.CanShowMenuIndicators()) {
			StartCoroutine(ShowIndicatorsTimer());
		}
	}

	private System.Collections.IEnumerator ShowIndicatorsTimer() {
		// After 1.5 seconds the indicators appear, even if the player has left the main menu by
		// then.
		yield return new WaitForSeconds(1.5f);
		SetIndicatorsVisible(true);
	}

	private void SetIndicatorsVisible(bool visibility) {
		if(visibility) {
			if(PlayerFlowManager.CanShowEnergySystem()) {
			}
		}
		// Only the currency meter is toggled here.
		currencyMeter.SetActive(visibility);
	}

	public void ExitGame() {
		if(BUTTONS_BLOCKED) {
			return;
		}

		// Stays blocked until ExitPopupDismissed runs.
		BUTTONS_BLOCKED = true;
		faderController.SetActive();
		exitPopup = Instantiate(exitPopupPrefab) as GameObject;
		exitPopup.transform.parent = anchorMiddleCenter;

		SetScreen(MenuScreen.MAIN_MENU_EXIT_POPUP);
	}
	
	public void Race() {
		if(BUTTONS_BLOCKED) {
			return;
		}
		
		BUTTONS_BLOCKED = true;
		GameState.GAMEPLAY = GameState.Gameplay.LEVELS;
		faderController.SetActive();
		
		GameObject loadingText = Instantiate(loadingTextPrefab) as GameObject;
		loadingText.transform.localPosition = PortingHelper.GetPosForLoadingText(SpawnParams.Z_FADER - 1f);
		loadingText.transform.parent = anchorMiddleCenter;
		
		// A first play skips episode selection and starts the last unlocked level directly. For
		// example, a LAST_UNLOCKED_LEVEL of 3 gives CURRENT_LEVEL_NUM 2.
		if(PlayerFlowManager.IsFirstPlay()) {
			GameState.INCREMENT_DISTANCE = false;
			GameState.INCREMENT_SPEED = false;
			GameParams.SELECTED_LEVEL = GameParams.LAST_UNLOCKED_LEVEL;
			GameState.CURRENT_LEVEL_NUM = GameParams.SELECTED_LEVEL - 1;
			
			LevelLoader.LoadLevel("gameplay");
		}
		else {
			LevelLoader.LoadLevel("episodes");
		}
		
		MainMenuController.MENU_BUTTON_ANIMATION_SHOWN = true;
	}
	
	public void EndlessRace() {
		if(BUTTONS_BLOCKED) {
			return;
		}

		if(!PersistManager.EndlessUnlocked()) {
			// While the popup is open, BUTTONS_BLOCKED already returns early above; the flag is
			// cleared again in EndlessLockedPopupDismissed.
			if(!endlessPopupOnScreen) {
				SetScreen(MenuScreen.MAIN_MENU_ENDLESS_LOCKED_POPUP);
				BUTTONS_BLOCKED = true;
				endlessPopupOnScreen = true;
				faderController.SetActive();

				GameObject endlessLockedPopup = Instantiate(endlessLockedPrefab) as GameObject;
				endlessLockedPopup.transform.parent = anchorMiddleCenter;
			}
		}
		else {
			MENU_BUTTON_ANIMATION_SHOWN = true;
			BUTTONS_BLOCKED = true;
		
			GameState.GAMEPLAY = GameState.Gameplay.ENDLESS;
		
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_ENDLESS_SCREEN_ENTERED);

			faderController.SetActive();
			
			GameObject loadingText = Instantiate(loadingTextPrefab) as GameObject;
			loadingText.transform.localPosition = PortingHelper.GetPosForLoadingText(SpawnParams.Z_FADER - 1f);
			loadingText.transform.parent = anchorMiddleCenter;

			LevelLoader.LoadLevel("gameplay");
		}
	}

	public void EndlessLockedPopupDismissed() {
		SetScreen(MenuScreen.MAIN_MENU);
		endlessPopupOnScreen = false;
		faderController.SetInactive();
		BUTTONS_BLOCKED = false;
	}

	public void ExitPopupDismissed() {
		SetScreen(MenuScreen.MAIN_MENU);
		faderController.SetInactive();
		BUTTONS_BLOCKED = false;
	}

	private void MoveCamera(float destX, bool effect) {
		if(effect) {
			// Tweens the local x over 0.7 seconds with an overshooting ease. The screen positions
			// are 0 for the main menu, minus GScreen.width for the garage and plus GScreen.width
			// for trophies; with a width of 480 the garage sits at -480.
			iTween.MoveTo(menuCameraTransform.gameObject, iTween.Hash(
				"x", destX,
				"time", 0.7f,
				"easetype", iTween.EaseType.easeOutBack,
				"islocal", true,
				"space", Space.Self));
		}
		else {
			// Snaps to the position instantly and keeps y and z.
			menuCameraTransform.localPosition = new Vector3(destX,
															menuCameraTransform.localPosition.y,
															menuCameraTransform.localPosition.z);
		}
	}

	public void GoToCars() {

		if(BUTTONS_BLOCKED) {
			return;
		}
		// On a first play the indicators may still be hidden, so the garage turns the currency
		// meter on; GoToMenu hides it again.
		if(PlayerFlowManager.IsFirstPlay()) {
			currencyMeter.SetActive(true);
		}
		GA.API.Design.NewEvent(AnalyticsParams.CARS_SCREEN_ENTERED); 
		GoToCars(true);
	}

	public void GoToCars(bool effect) {
		if(BUTTONS_BLOCKED) {
			return;
		}
	
		MoveCamera(-GScreen.width, true);
		SetScreen(MenuScreen.CARS);
	}

	/// <summary>
	/// Skips the BUTTONS_BLOCKED check so that Start can position the camera unconditionally.
	/// </summary>
	public void GoToCarsForce(bool effect) {
		MoveCamera(-GScreen.width, effect);
		SetScreen(MenuScreen.CARS);
	}

	public void GoToMenu() {
		if(BUTTONS_BLOCKED) {
			return;
		}
		GoToMenu(true);
		if(PlayerFlowManager.IsFirstPlay()) {
			SetIndicatorsVisible(false);
		}
	}

	public void GoToMenu(bool effect) {
		MoveCamera(0f, effect);
		SetScreen(MenuScreen.MAIN_MENU);
	}

	public void GoToMenuForce(bool effect) {
		MoveCamera(0f, effect);
		SetScreen(MenuScreen.MAIN_MENU);
	}

	public void GoToTrophies() {
		if(BUTTONS_BLOCKED) {
			return;
		}
		GA.API.Design.NewEvent(AnalyticsParams.DSGN_TROPHY_SCREEN_ENTERED);
		GoToTrophies(true);
	}

	public void GoToTrophies(bool effect) {
		if(BUTTONS_BLOCKED) {
			return;
		}
		MoveCamera(GScreen.width, effect);
		SetScreen(MenuScreen.TROPHIES);
		// Resets the trophy counter every time the trophies screen opens.
		trophyCounterController.Reset();
	}

	/// <summary>
	/// Does not check BUTTONS_BLOCKED, since it is reached from inside the get-coins popup while
	/// buttons are blocked.
	/// </summary>
	public void CoinsForFree() {
		tapjoyManager.ShowOffers();
		SetScreen(MenuScreen.MAIN_MENU_COINS_OFFER_WALL);
	}

	public void OfferWallDismissed() {
		// Only the recorded screen changes; the popup itself stays instantiated.
		SetScreen(MenuScreen.MAIN_MENU_GET_COINS_POPUP);
	}

	public void CoinsEarned(int coins, bool offerwall) {
		carsGarageController.IncrementCurrencyAfterOfferwall(coins);
		MusicManager.GetInstance().PlaySound("coins_scattering");

		if(offerwall) {
			// The offerwall flag selects the analytics event, and only the offerwall event carries
			// the coin amount.
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_GETCOINS_TAPJOY_COINS_EARNED, (float)coins);
		}
		else {
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_GETCOINS_FB_LIKE_TAPPED);
		}
	}

	public void GoToFreeCoins() {
		if(BUTTONS_BLOCKED) {
			return;
		}

		// Moves the meter to the same depth offset from the fader that the loading text uses;
		// GetCoinsPopupDismissed restores the cached position.
		currencyMeter.transform.localPosition = new Vector3(currencyMeterPos.x, currencyMeterPos.y, SpawnParams.Z_FADER - 1f);

		BUTTONS_BLOCKED = true;
		faderController.SetActive();
		getCoins = Instantiate(getCoinsPrefab) as GameObject;
		getCoins.transform.parent = anchorMiddleCenter;
		// Must be captured before SetScreen overwrites SCREEN.
		getCoinsOpenedFrom = SCREEN;
		SetScreen(MenuScreen.MAIN_MENU_GET_COINS_POPUP);
	}

	public void GetCoinsPopupDismissed() {
		currencyMeter.transform.localPosition = new Vector3(currencyMeterPos.x, currencyMeterPos.y, currencyMeterPos.z);
		BUTTONS_BLOCKED = false;
		faderController.SetInactive();
		// Returns to the screen the popup was opened from: the main menu or the garage.
		SetScreen(getCoinsOpenedFrom);
	}

	public void GoToMoreGames() {
		if(BUTTONS_BLOCKED) {
			return;
		}
		Debug.Log("GoToMoreGames invoked.");
		// For other publisher types the call only logs.
		if(GameParams.PUB_TYPE == PubType.ADFLY) {
			Adunion4Unity.Instance.linkTo("moregame");
		}
	}
}
