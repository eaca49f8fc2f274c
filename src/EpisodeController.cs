/*
 * Drives the episode-select screen, which has three panels of ten levels each, laid side by side
 * one screen width apart. The screen slides the episode camera between these panels and keeps the
 * race button above the selected level. Before gameplay starts it handles the fuel gauge and its
 * popups. The static BUTTONS_BLOCKED flag is the input lock shared with LevelController and the
 * popup controllers: whoever opens a transition or popup sets it, and the matching close clears
 * it. A level tap goes through LevelController to SetSelected. The race button leads to
 * RequestStartRace, then to fuel use and the StartRace callback, and ends in GoToGameplay.
 */
using UnityEngine;
using System.Collections;

public class EpisodeController : MonoBehaviour {
	
	/// <summary>
	/// Static, so it outlives this scene. SetStartingPosition, Left and Right write it;
	/// SetRaceButton, SetArrowVisibility and NextEpisodeAppeared read it.
	/// </summary>
	public static Episode CURRENT_EPISODE = Episode.BEACH;
	
	private Transform mainCameraTransform;
	private Transform episodeCameraTransform;
	
	private GameObject arrowLeft;
	private GameObject arrowRight;

	private GameObject backButton;
	private GameObject raceButton;
	
	/// <summary>
	/// Indexed by level number minus one: 0–9 are mountain, 10–19 are city and 20–29 are beach, as
	/// filled in by SetLevelArray.
	/// </summary>
	private GameObject[] levels;
	
	private GameObject fuel;
	private FuelController fuelController;
	/// <summary>
	/// Resting position of the fuel gauge. Popups raise its z, and HideGetMoreGasPopup puts it back
	/// here.
	/// </summary>
	private Vector3 fuelPos;
	
	private GameObject currencyMeter;
	private Vector3 currencyPos;
	private tk2dTextMesh globalTrashCurrency;
	
	/// <summary>
	/// While true, Left, Right, RequestStartRace and the level buttons ignore input.
	/// </summary>
	public static bool BUTTONS_BLOCKED;
	
	private FaderController faderController;
	
	public GameObject fuelInfoPopupPrefab;
	private Transform anchorMiddleCenter;
	
	public GameObject getMoreGasPopupPrefab;
	private GameObject getMoreGasPopup;
	
	public GameObject episodeUnlockedPrefab;
	public GameObject loadingTextPrefab;

	// Use this for initialization
	private void Awake () {
		tk2dCamera tk2dCam = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<tk2dCamera>();
		PortingHelper.FixStatusBar(tk2dCam);

		mainCameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
		episodeCameraTransform = GameObject.Find(GameParams.EPISODE_EP_CAM_NAME).transform;
		
		arrowLeft = GameUtils.FindChild(gameObject, "arrow_left");
		arrowRight = GameUtils.FindChild(gameObject, "arrow_right");
		backButton = GameUtils.FindChild(gameObject, "back_button");
		
		anchorMiddleCenter = GameUtils.FindChild(gameObject, "main_anchor_middle_center").transform;
		
		currencyMeter = GameUtils.FindChild(mainCameraTransform.gameObject, "currency_meter");
		globalTrashCurrency = GameUtils.FindChild(currencyMeter, "trash_currency_value").GetComponent<tk2dTextMesh>();
		
		faderController = GameUtils.FindChild(mainCameraTransform.gameObject, "fader").GetComponent<FaderController>();
		
		raceButton = GameUtils.FindChild(episodeCameraTransform.gameObject, "race_button");
		raceButton.GetComponent<ButtonEffectController>().pulseName = GameParams.EPISODE_RACE_BTN_PULS_NAME;
		
		// The selection starts on the highest unlocked level each time the screen opens.
		GameParams.SELECTED_LEVEL = GameParams.LAST_UNLOCKED_LEVEL;
		
		SetLevelArray();
		SetEpisodesPositions();
		
		// SetStartingPosition must run before SetArrowVisibility, because the arrows depend on the
		// CURRENT_EPISODE it chooses.
		SetStartingPosition();
		SetArrowVisibility();
		
		// Captured before any popup can change the meter's z, so it can later be restored to this
		// value.
		currencyPos = currencyMeter.transform.localPosition;
		UpdateGlobalTrashCurrency();
		
		BUTTONS_BLOCKED = false;
		faderController.SetInactive();
		
		Transform bg = GameUtils.FindChild(mainCameraTransform.gameObject, "main_bg").transform;
		PortingHelper.FitBackground(bg);	
	}
	
	private void Start () {
		// The fuel objects are only looked up when the energy system is shown. Otherwise fuel and
		// fuelController stay null, and RequestStartRace skips straight to gameplay.
		if(PlayerFlowManager.CanShowEnergySystem()) {
			fuel = GameUtils.FindChild(gameObject, "fuel");
			fuelPos = fuel.transform.localPosition;
			fuelController = fuel.GetComponent<FuelController>();
			// The race starts once the spent unit has gone from the gauge.
			fuelController.fuelUsedComplete = StartRace;
		}
		
		// Done in Start rather than Awake because it reads LevelController.SpriteHeight, which
		// each level sets in its own Awake.
		SetRaceButton();
		CheckEpisodeUnlocked();
	}
	
	private bool CheckEpisodeUnlocked() {
		bool epUnlocked = false;
		int lastLevelUnlocked = PersistManager.GetLastLevelUnlocked();
		// Level 11 is city_level_1 and level 21 is beach_level_1, so reaching either one unlocks
		// the next episode. The persisted notification flag ensures each popup is shown only once.
		if(lastLevelUnlocked == 11 && !PersistManager.EpisodeUnlockedNotified(1)) {
			faderController.SetActive();
			GameObject go = Instantiate(episodeUnlockedPrefab) as GameObject;
			go.transform.parent = anchorMiddleCenter;
			PersistManager.NotifyEpisodeUnlocked(1);
			epUnlocked = true;
		}
		else if(lastLevelUnlocked == 21 && !PersistManager.EpisodeUnlockedNotified(2)) {
			faderController.SetActive();
			GameObject go = Instantiate(episodeUnlockedPrefab) as GameObject;
			go.transform.parent = anchorMiddleCenter;
			PersistManager.NotifyEpisodeUnlocked(2);
			epUnlocked = true;
		}
		
		// Input stays locked until the popup calls EpisodeUnlockedPopupShown when it leaves the
		// screen.
		if(epUnlocked) {
			BUTTONS_BLOCKED = true;
		}
		
		return epUnlocked;
	}
	
	// Update is called once per frame
	private void Update () {
		if(Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				BackPressed();
			}
		}
		else {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				BackPressed();
			}
		}
	}
	
	private void BackPressed() {
		Back();
	}
	
	public void EpisodeUnlockedPopupShown() {
		faderController.SetInactive();
		BUTTONS_BLOCKED = false;
	}
	
	private void UpdateGlobalTrashCurrency() {
		globalTrashCurrency.text = string.Empty + PersistManager.GetGlobalTrashCurrency();
		globalTrashCurrency.Commit();
	}
	
	/// <summary>
	/// levelNum is a 1-based level number. The old selection is read before SELECTED_LEVEL
	/// changes, so that its SetLevelState redraws it as unselected.
	/// </summary>
	public void SetSelected(int levelNum) {
		// Requires SELECTED_LEVEL and levelNum to lie in 1..30, because they index levels
		// directly.
		GameObject unselectObject = levels[GameParams.SELECTED_LEVEL - 1];
		GameParams.SELECTED_LEVEL = levelNum;
		unselectObject.GetComponent<LevelController>().SetLevelState();
		
		SetRaceButton();
	}
	
	/// <summary>
	/// The level's local x is shifted by the panel offset of the current episode: zero for
	/// mountain, one screen width for city, two for beach. The y is half the sprite height plus a
	/// fixed drop of -120 on the HD scheme or -60 otherwise.
	/// </summary>
	private void SetRaceButton() {
		GameObject selectedLevel = levels[GameParams.SELECTED_LEVEL - 1];
		Vector3 pos = selectedLevel.transform.localPosition;
		float localHeight = selectedLevel.GetComponent<LevelController>().SpriteHeight * 1.0f / 2.0f;
		
		float xOffset = 0;
		float xOffset2 = 0;
		float yOffset;
		
		if(PortingHelper.SCHEME_HD) {
			yOffset = -120.0f;
		}
		else {
			yOffset = -60.0f;
		}
		
		if(CURRENT_EPISODE == Episode.CITY) {
			xOffset = GScreen.width;
		}
		else if(CURRENT_EPISODE == Episode.BEACH) {
			xOffset = GScreen.width * 2;
		}
		
		// Example on beach with GScreen.width 480, a level at (100, 50) with sprite height 80, and
		// no HD: the button lands at (1060, 30, -10).
		raceButton.transform.localPosition = new Vector3(pos.x + xOffset + xOffset2, pos.y + localHeight + yOffset, -10);
	}
	
	private void SetLevelArray() {
		levels = new GameObject[30];
		
		levels[0] = GameUtils.FindChild(episodeCameraTransform.gameObject, "mountain_level_1");
		levels[1] = GameUtils.FindChild(episodeCameraTransform.gameObject, "mountain_level_2");
		levels[2] = GameUtils.FindChild(episodeCameraTransform.gameObject, "mountain_level_3");
		levels[3] = GameUtils.FindChild(episodeCameraTransform.gameObject, "mountain_level_4");
		levels[4] = GameUtils.FindChild(episodeCameraTransform.gameObject, "mountain_level_5");
		levels[5] = GameUtils.FindChild(episodeCameraTransform.gameObject, "mountain_level_6");
		levels[6] = GameUtils.FindChild(episodeCameraTransform.gameObject, "mountain_level_7");
		levels[7] = GameUtils.FindChild(episodeCameraTransform.gameObject, "mountain_level_8");
		levels[8] = GameUtils.FindChild(episodeCameraTransform.gameObject, "mountain_level_9");
		levels[9] = GameUtils.FindChild(episodeCameraTransform.gameObject, "mountain_level_10");
		
		levels[10] = GameUtils.FindChild(episodeCameraTransform.gameObject, "city_level_1");
		levels[11] = GameUtils.FindChild(episodeCameraTransform.gameObject, "city_level_2");
		levels[12] = GameUtils.FindChild(episodeCameraTransform.gameObject, "city_level_3");
		levels[13] = GameUtils.FindChild(episodeCameraTransform.gameObject, "city_level_4");
		levels[14] = GameUtils.FindChild(episodeCameraTransform.gameObject, "city_level_5");
		levels[15] = GameUtils.FindChild(episodeCameraTransform.gameObject, "city_level_6");
		levels[16] = GameUtils.FindChild(episodeCameraTransform.gameObject, "city_level_7");
		levels[17] = GameUtils.FindChild(episodeCameraTransform.gameObject, "city_level_8");
		levels[18] = GameUtils.FindChild(episodeCameraTransform.gameObject, "city_level_9");
		levels[19] = GameUtils.FindChild(episodeCameraTransform.gameObject, "city_level_10");
		
		levels[20] = GameUtils.FindChild(episodeCameraTransform.gameObject, "beach_level_1");
		levels[21] = GameUtils.FindChild(episodeCameraTransform.gameObject, "beach_level_2");
		levels[22] = GameUtils.FindChild(episodeCameraTransform.gameObject, "beach_level_3");
		levels[23] = GameUtils.FindChild(episodeCameraTransform.gameObject, "beach_level_4");
		levels[24] = GameUtils.FindChild(episodeCameraTransform.gameObject, "beach_level_5");
		levels[25] = GameUtils.FindChild(episodeCameraTransform.gameObject, "beach_level_6");
		levels[26] = GameUtils.FindChild(episodeCameraTransform.gameObject, "beach_level_7");
		levels[27] = GameUtils.FindChild(episodeCameraTransform.gameObject, "beach_level_8");
		levels[28] = GameUtils.FindChild(episodeCameraTransform.gameObject, "beach_level_9");
		levels[29] = GameUtils.FindChild(episodeCameraTransform.gameObject, "beach_level_10");	
	}
	
	/// <summary>
	/// Mountain stays at x 0. City and its logo move to one screen width, and beach and its logo to
	/// two, matching the offsets used in SetRaceButton.
	/// </summary>
	private void SetEpisodesPositions() {
		Transform city = GameUtils.FindChild(gameObject, "2_city").transform;
		city.localPosition = new Vector3(GScreen.width, city.localPosition.y, city.localPosition.z);	
		Transform cityLogo = GameUtils.FindChild(gameObject, "2_city_logo").transform;
		cityLogo.localPosition = new Vector3(GScreen.width, cityLogo.localPosition.y, cityLogo.localPosition.z);
		
		Transform beach = GameUtils.FindChild(gameObject, "3_beach").transform;
		beach.localPosition = new Vector3(GScreen.width * 2, beach.localPosition.y, beach.localPosition.z);
		Transform beachLogo = GameUtils.FindChild(gameObject, "3_beach_logo").transform;
		beachLogo.localPosition = new Vector3(GScreen.width * 2, beachLogo.localPosition.y, beachLogo.localPosition.z);
	}
	
	/// <summary>
	/// The episode follows from the last unlocked level: up to 10 is mountain, 11–20 is city, above
	/// 20 is beach. The camera then moves left by the same multiple of the screen width. For
	/// example, level 15 gives CITY and camera x = -GScreen.width.
	/// </summary>
	private void SetStartingPosition() {
		if(GameParams.LAST_UNLOCKED_LEVEL <= 10) {
			CURRENT_EPISODE = Episode.MOUNTAIN;
		}
		else if(GameParams.LAST_UNLOCKED_LEVEL > 10 && GameParams.LAST_UNLOCKED_LEVEL <= 20) {
			CURRENT_EPISODE = Episode.CITY;
		}
		else if(GameParams.LAST_UNLOCKED_LEVEL > 20) {
			CURRENT_EPISODE = Episode.BEACH;
		}
		
		if(CURRENT_EPISODE == Episode.MOUNTAIN) {
			episodeCameraTransform.localPosition = new Vector3(0, episodeCameraTransform.localPosition.y, episodeCameraTransform.localPosition.z);
		}
		else if(CURRENT_EPISODE == Episode.CITY) {
			episodeCameraTransform.localPosition = new Vector3(-GScreen.width, episodeCameraTransform.localPosition.y, episodeCameraTransform.localPosition.z);	
		}
		else if(CURRENT_EPISODE == Episode.BEACH) {
			episodeCameraTransform.localPosition = new Vector3(-GScreen.width * 2, episodeCameraTransform.localPosition.y, episodeCameraTransform.localPosition.z);	
		}
	}
	
	/// <summary>
	/// Only the beach and coming-soon cases touch the back button and currency meter. The
	/// coming-soon panel hides both, along with the right arrow.
	/// </summary>
	private void SetArrowVisibility() {
		if(CURRENT_EPISODE == Episode.MOUNTAIN) {
			arrowLeft.SetActive(false);
			arrowRight.SetActive(true);	
		}
		else if(CURRENT_EPISODE == Episode.CITY) {
			arrowLeft.SetActive(true);
			arrowRight.SetActive(true);	
		}
		else if(CURRENT_EPISODE == Episode.BEACH) {
			arrowLeft.SetActive(true);
			arrowRight.SetActive(true);
			
			backButton.SetActive(true);
			currencyMeter.SetActive(true);
		}
		else if(CURRENT_EPISODE == Episode.COMMING_SOON) {
			arrowLeft.SetActive(true);
			arrowRight.SetActive(false);
			
			backButton.SetActive(false);
			currencyMeter.SetActive(false);
		}
	}
	
	/// <summary>
	/// The loading text sits one z step in front of the fader so it shows over the dimmed screen.
	/// </summary>
	public void Back() {
		BUTTONS_BLOCKED = true;
		MainMenuController.SetScreen(MainMenuController.MenuScreen.MAIN_MENU);
		faderController.SetActive();
		
		GameObject loadingText = Instantiate(loadingTextPrefab) as GameObject;
		loadingText.transform.localPosition = PortingHelper.GetPosForLoadingText(SpawnParams.Z_FADER - 1);
		loadingText.transform.parent = anchorMiddleCenter;
		
		LevelLoader.LoadLevel("main_menu");
	}
	
	/// <summary>
	/// Each step moves one panel toward mountain, and coming-soon returns to beach.
	/// </summary>
	public void Left() {
		if(BUTTONS_BLOCKED) {
			return;
		}
		
		if(CURRENT_EPISODE == Episode.COMMING_SOON) {
			CURRENT_EPISODE = Episode.BEACH;
		}	
		else if(CURRENT_EPISODE == Episode.BEACH) {
			CURRENT_EPISODE = Episode.CITY;
		}
		else if(CURRENT_EPISODE == Episode.CITY) {
			CURRENT_EPISODE = Episode.MOUNTAIN;
		}
		
		GoToNextEpisode(true);
	}
	
	public void Right() {
		if(BUTTONS_BLOCKED) {
			return;
		}
		
		if(CURRENT_EPISODE == Episode.MOUNTAIN) {
			CURRENT_EPISODE = Episode.CITY;
		}
		else if(CURRENT_EPISODE == Episode.CITY) {
			CURRENT_EPISODE = Episode.BEACH;
		}
		else if(CURRENT_EPISODE == Episode.BEACH) {
			CURRENT_EPISODE = Episode.COMMING_SOON;
		}
		
		GoToNextEpisode(false);
	}
	
	/// <summary>
	/// Controls are hidden during the 0.7 s slide and come back in NextEpisodeAppeared. Going left
	/// moves the camera by +GScreen.width, which brings the panel on the left into view.
	/// </summary>
	private void GoToNextEpisode(bool left) {
		arrowLeft.SetActive(false);
		arrowRight.SetActive(false);	
		
		backButton.SetActive(false);
			
		float distance = (left) ? GScreen.width : -GScreen.width;
		iTween.MoveTo(episodeCameraTransform.gameObject, 
			iTween.Hash( "x", episodeCameraTransform.localPosition.x + distance, 
				"time", 0.7f,
				"easetype", iTween.EaseType.easeOutBack, 
				"islocal", true,
				"oncompletetarget", gameObject, 
				"oncomplete", "NextEpisodeAppeared",
				"space", Space.Self
			)
		);
	}
	
	/// <summary>
	/// Runs through iTween's oncomplete on this object. The back button shows on every panel except
	/// coming-soon.
	/// </summary>
	private void NextEpisodeAppeared() {
		SetArrowVisibility();
		
		if(CURRENT_EPISODE == Episode.COMMING_SOON) {
			backButton.SetActive(false);
		}
		else {
			backButton.SetActive(true);
		}
	}
	
	/// <summary>
	/// With fuel, input is locked and controls are hidden while one unit is spent. StartRace then
	/// runs through fuelUsedComplete once the gauge animation ends. An empty tank opens the
	/// get-more-gas popup instead.
	/// </summary>
	public void RequestStartRace() {
		if(BUTTONS_BLOCKED) {
			return;
		}
		
		if(PlayerFlowManager.CanShowEnergySystem()) {
			
			if(GameParams.FUEL_LEVEL > 0) {
				BUTTONS_BLOCKED = true;
				
				fuelController.UseFuel();
				
				arrowLeft.SetActive(false);
				arrowRight.SetActive(false);
				
				backButton.SetActive(false);
				raceButton.SetActive(false);
			}
			else {
				ShowGetMoreGasPopup();
			}
			
		}
		else {
			GoToGameplay();	
		}
	}
	
	/// <summary>
	/// The first time only, a fuel info popup appears and blinks the gauge above the fader; its Ok
	/// button then calls GoToGameplay. On later races, gameplay loads at once.
	/// </summary>
	public void StartRace() {
		if(!PlayerFlowManager.FuelPopupShown()) {
			PlayerFlowManager.ShowFuelPopup();
			
			faderController.SetActive();
			
			GameObject infoPopup = Instantiate(fuelInfoPopupPrefab) as GameObject;
			infoPopup.transform.parent = anchorMiddleCenter;
			
			fuel.transform.localPosition = new Vector3(fuelPos.x, fuelPos.y, SpawnParams.Z_FADER - 1);
			
			StartCoroutine(BlinkGameObject(fuel));
		}
		else {
			GoToGameplay();
		}
	}
	
	/// <summary>
	/// Seven toggles starting from inactive: off, on, off, on, off, on, off, each held 0.3 s, about
	/// 2.1 s in all. The final line forces it back on.
	/// </summary>
	private IEnumerator BlinkGameObject(GameObject go) {
		bool activeFlag = false;
		for(int i = 0; i < 7; i++) {
			go.SetActive(activeFlag);
			activeFlag = !activeFlag;
			yield return new WaitForSeconds(0.3f);
		}
		
		go.SetActive(true);
	}
	
	public void GoToGameplay() {
		GameState.GAMEPLAY = GameState.Gameplay.LEVELS;
		BUTTONS_BLOCKED = true;
		
		// SELECTED_LEVEL is 1-based, while CURRENT_LEVEL_NUM is 0-based.
		GameState.CURRENT_LEVEL_NUM = GameParams.SELECTED_LEVEL - 1;
		
		faderController.SetActive();
		
		GameObject loadingText = Instantiate(loadingTextPrefab) as GameObject;
		loadingText.transform.localPosition = PortingHelper.GetPosForLoadingText(SpawnParams.Z_FADER - 1);
		loadingText.transform.parent = anchorMiddleCenter;
		
		LevelLoader.LoadLevel("gameplay");
	}
	
	/// <summary>
	/// The fuel gauge and currency meter are lifted just in front of the fader so they stay
	/// readable over the dimmed screen. HideGetMoreGasPopup restores them.
	/// </summary>
	public void ShowGetMoreGasPopup() {
		BUTTONS_BLOCKED = true;
		faderController.SetActive();
		getMoreGasPopup = Instantiate(getMoreGasPopupPrefab) as GameObject;
		getMoreGasPopup.transform.parent = anchorMiddleCenter;
		
		fuel.transform.localPosition = new Vector3(fuelPos.x, fuelPos.y, SpawnParams.Z_FADER - 1);
		currencyMeter.transform.localPosition = new Vector3(currencyPos.x, currencyPos.y, SpawnParams.Z_FADER - 1);
	}
	
	public void HideGetMoreGasPopup() {
		Destroy(getMoreGasPopup);
		faderController.SetInactive();
		BUTTONS_BLOCKED = false;
		
		fuel.transform.localPosition = fuelPos;
		currencyMeter.transform.localPosition = currencyPos;
	}
	
	/// <summary>
	/// The tank is refilled and the popup closed first. The price is then deducted only when the
	/// balance covers it, and the label is refreshed from the stored value.
	/// </summary>
	public void FillTank() {
		fuelController.FillTank();
		HideGetMoreGasPopup();
		
		if(PersistManager.GetGlobalTrashCurrency() >= GameParams.FILL_TANK_PRICE) {
			PersistManager.AddGlobalTrashCurrency(-GameParams.FILL_TANK_PRICE);
		}
		
		UpdateGlobalTrashCurrency();
		
		BUTTONS_BLOCKED = false;
	}
	
	/// <summary>
	/// Refills by val units through the gauge without touching the currency.
	/// </summary>
	public void FillTank(int val) {
		fuelController.RefillFuel(val);
		HideGetMoreGasPopup();
		BUTTONS_BLOCKED = false;
	}
	
	public void RateUs() {
		Adunion4Unity.Instance.linkTo("gamescore");
	}
}
