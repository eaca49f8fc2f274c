/*
 * Runs one race scene. Awake finds the camera, the HUD anchors, the meters and the sibling
 * components, and drops the meters that the current level type or endless mode does not use. It
 * then builds the road and resets the shared GameState. Start opens the start-level menu, runs one
 * of the first-run tutorials, or calls StartRace straight away in endless mode. Progress is kept
 * in static GameState fields and in the static SCREEN value, which the touch handlers, BackPressed
 * and FixedUpdate read to decide what is allowed. A run goes from StartRace through an optional
 * shop or power-up tutorial to the start counter, then FixedUpdate counts distance and checks the
 * goal, and LevelCompleted or HeroFailed queues trophy popups before the result, revive or failure
 * screen.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class GameController : MonoBehaviour, ITouchListener
{	
	public static bool SCREEN_TOUCHED = false;

	/// <summary>
	/// Which screen or popup is in front. BackPressed acts only on GAME, while AboutToEarnCoins and
	/// CoinsEarned choose which popup to refresh from POWER_UP_MENU, REVIVE_MENU or NON_BACK_MENU.
	/// </summary>
	public enum GameScreen
	{
		GAME, PAUSE_MENU, POWER_UP_MENU, REVIVE_MENU, NON_BACK_MENU
	}
	
	/// <summary>
	/// Static, so it is shared and outlives a single scene; Awake sets it back to GAME each time a
	/// race scene starts.
	/// </summary>
	public static GameScreen SCREEN = GameScreen.GAME;
	
	/// <summary>
	/// Every screen change in this class goes through here so the new value is written to the log.
	/// </summary>
	public static void SetScreen(GameScreen screen) 
	{
		SCREEN = screen;
		
		Debug.Log("SCREEN -> " + SCREEN);
	}
	
	private GameObject hero;
	
	private HeroController heroController;
	
	private TouchController touchController;
	
	private SpawnController spawnController;
	
	private RoadComposer roadComposer;
	
	private FaderController faderController;
	
	private Transform cameraTransform;
	
	private Transform routeCameraTransform;
	
	/// <summary>
	/// Set true when a touch turns the hero and false when that touch ends.
	/// </summary>
	private bool heroControlPressed = false;
	
	private GameObject pauseButton;
	
	private GameObject rocketButton;
	
	private CoinMeterController coinMeterController;
	
	private DiamondMeterController diamondMeterController;
	
	private DistanceMeterController distanceMeterController;
	
	private RocketButtonController rocketButtonController;
	
	private MafiaCarMeterController mafiaCarMeterController;
	
	private BankCarMeterController bankCarMeterController;
	
	private GameObject coinMeter;
	
	private GameObject diamondMeter;
	
	private GameObject distanceMeter;
	
	private GameObject mafiaCarMeter;
	
	private GameObject bankCarMeter;
	
	/// <summary>
	/// Goal data for the current level. SetLevel fills it only in level mode, and in endless mode
	/// it stays null; CheckIfLevelComplete returns before reading it in that case.
	/// </summary>
	private Level level;
	
	private LevelType levelType;
	
	/// <summary>
	/// Popups and tutorial overlays are parented to these children of the main camera, mostly the
	/// middle-center one, instead of to the camera itself.
	/// </summary>
	private Transform anchorMiddleCenter;
	
	private Transform anchorUpperRight;
	
	private Transform anchorMiddleRight;
	
	private Transform anchorUpperLeft;
	
	public GameObject startLevelMenuPrefab;
	
	public GameObject beforeStartStorePrefab;
	
	private GameObject beforeStartStore;
	
	public GameObject levelCompletedPrefab;
	
	public GameObject levelFailedPrefab;
	
	public GameObject gamePausedPrefab;
	
	/// <summary>
	/// Counter shown before the race. StartRace and the tutorial handlers set its CurrentValue to 3
	/// or 5, and the offer-wall and faster-exit setters leave it alone once it reads 0.
	/// </summary>
	private StartCounterController startCounterController;
	
	private GameObject finishLine;
	
	private FinishLineController finishLineController;
	
	private GameObject gogglesIcon;
	
	private GameObject magnetPowerupIcon;
	
	private GameObject antiRadarPowerupIcon;
	
	private GameObject magnetIcon;
	
	private StoreItemController storeItemController;
	
	public GameObject revivePrefab;
	
	private GameObject revive;
	
	public GameObject tutorial0Prefab;
	
	private GameTutorialController tutorialController;
	
	private ArmorController armorController;
	
	private GameObject armor;
	
	public GameObject tutorialArmorPrefab;
	
	private GameObject tutorialArmor;
	
	public GameObject tutorialRocketPrefab;
	
	private GameObject tutorialRocket;
	
	public GameObject tutorialRocket2Prefab;
	
	private GameObject tutorialRocket2;
	
	public GameObject tutorialBankPrefab;
	
	private GameObject tutorialBank;
	
	public GameObject trophyAchievedPrefab;
	
	private GameTrophyController trophyController;
	
	public GameObject rateUsPrefab;
	
	public GameObject likeUsPrefab;
	
	public GameObject carOfferPrefab;
	
	public GameObject endlessUnlockedPrefab;
	
	public GameObject powerupsTutorialPrefab;
	
	private GameObject powerupsTutorial;
	
	private PowerupsTutorialController powerupsTutorialController;
	
	public GameObject endlessFailedPrefab;
	
	public GameObject loadingTextPrefab;
	
	/// <summary>
	/// Keeps the second rocket hint from being stacked; RocketTutorial2Timer clears it five seconds
	/// after the hint appears.
	/// </summary>
	private bool rocketTutorial2Shown = false;
	
	/// <summary>
	/// Latches once the level goal is reached, so ShowLevelEnding runs only once while FixedUpdate
	/// keeps calling the check.
	/// </summary>
	private bool levelComplete = false;
	
	private void Awake()
	{
		tk2dCamera tk2dc = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<tk2dCamera>();
		PortingHelper.FixStatusBar(tk2dc);
		
		#region HoTween initialization

		// HOTween is set up before anything else in this scene can create tweens.
		HOTween.Init();
		
		#endregion
		
		// SetLevel must run before the meter pruning below, which reads levelType.
		SetLevel();		
		
		#region Read cameras
		
		cameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
		routeCameraTransform = GameObject.Find(GameParams.ROUTE_CAMERA_NAME).transform;
		
		anchorMiddleCenter = GameUtils.FindChild(cameraTransform.gameObject, "anchor_middle_center").transform;
		anchorUpperRight = GameUtils.FindChild(cameraTransform.gameObject, "anchor_upper_right").transform;
		anchorMiddleRight = GameUtils.FindChild(cameraTransform.gameObject, "anchor_middle_right").transform;
		anchorUpperLeft = GameUtils.FindChild(cameraTransform.gameObject, "anchor_upper_left").transform;
		
		#endregion
		
		#region Read spawn controller
		
		spawnController = this.GetComponent<SpawnController>();
		
		#endregion
		
		roadComposer = this.GetComponent<RoadComposer>();
		
		#region Read hud buttons
		
		pauseButton = GameUtils.FindChild(cameraTransform.gameObject, "pause_button");
		
		rocketButton = GameUtils.FindChild(cameraTransform.gameObject, "rocket_button");
		
		rocketButtonController = rocketButton.GetComponent<RocketButtonController>();
		
		#endregion
		
		#region Read hud meters
		
		coinMeter = GameObject.Find("gp_coin_meter");
		coinMeterController = coinMeter.GetComponent<CoinMeterController>();
		
		diamondMeter = GameObject.Find("gp_diamond_meter");
		diamondMeterController = diamondMeter.GetComponent<DiamondMeterController>();

		distanceMeter = GameObject.Find("gp_dist_meter");
		distanceMeterController = distanceMeter.GetComponent<DistanceMeterController>();
		
		mafiaCarMeter = GameObject.Find("gp_mafiacar_meter");
		mafiaCarMeterController = mafiaCarMeter.GetComponent<MafiaCarMeterController>();
		
		bankCarMeter = GameObject.Find("gp_bankcar_meter");
		bankCarMeterController = bankCarMeter.GetComponent<BankCarMeterController>();
		
		#endregion
		
		finishLine = GameUtils.FindChild(cameraTransform.gameObject, "finish_line");
		
		#region Destroy components wich are not needed
		
		// Only the meters a goal needs survive. Coin, diamond and distance levels drop both car
		// meters, a mafia-car level drops distance and bank, and a bank-car level drops distance
		// and mafia. The coin and diamond meters stay in every mode.
		if(GameState.GAMEPLAY == GameState.Gameplay.LEVELS)
		{
			if(levelType == LevelType.COINS)
			{
				Destroy(mafiaCarMeter);
				Destroy(bankCarMeter);
			}
			else if(levelType == LevelType.DIAMONDS)
			{
				Destroy(mafiaCarMeter);
				Destroy(bankCarMeter);
			}
			else if(levelType == LevelType.DISTANCE)
			{
				Destroy(mafiaCarMeter);
				Destroy(bankCarMeter);
			}
			else if(levelType == LevelType.MAFIA_CAR)
			{
				Destroy(distanceMeter);
				Destroy(bankCarMeter);
			}
			else if(levelType == LevelType.BANK_CAR)
			{
				Destroy(distanceMeter);
				Destroy(mafiaCarMeter);
			}
			
			// The finish line exists only in level mode; it starts hidden until ShowLevelEnding
			// sends it on.
			finishLineController = finishLine.GetComponent<FinishLineController>();
			finishLineController.Hide();
		}
		else
		{
			// Endless mode has no goal, so both car meters and the finish line go.
			// finishLineController stays null, which is fine because CheckIfLevelComplete returns
			// early in endless mode and never reaches ShowLevelEnding.
			Destroy(mafiaCarMeter);
			Destroy(bankCarMeter);
			
			Destroy(finishLine);
		}
		
		#endregion
		
		#region Read controllers
		
		armor = GameUtils.FindChild(cameraTransform.gameObject, "armor");
		armorController = armor.GetComponent<ArmorController>();
		
		storeItemController = this.GetComponent<StoreItemController>();
		
		trophyController = this.GetComponent<GameTrophyController>();
		
		#endregion
		
		faderController = GameUtils.FindChild(cameraTransform.gameObject, "fader").GetComponent<FaderController>();
		
		startCounterController = GameUtils.FindChild(cameraTransform.gameObject, "race_counter").GetComponent<StartCounterController>();
		// The counter stays inactive until StartCounting is called by StartRace or a power-up
		// tutorial handler.
		startCounterController.SetInactive();
		
		#region Powerup icons
		
		// All four power-up icons start hidden; the Show methods below switch them on when a
		// power-up or magnet takes effect.
		gogglesIcon = GameUtils.FindChild(cameraTransform.gameObject, "goggle_icon");
		gogglesIcon.SetActive(false);
		
		magnetPowerupIcon = GameUtils.FindChild(cameraTransform.gameObject, "magnet_powerup_icon");
		magnetPowerupIcon.SetActive(false);
		
		antiRadarPowerupIcon = GameUtils.FindChild(cameraTransform.gameObject, "anti_radar_icon");
		antiRadarPowerupIcon.SetActive(false);
		
		magnetIcon = GameUtils.FindChild(cameraTransform.gameObject, "magnet_icon");
		magnetIcon.SetActive(false);
		
		#endregion
		
		// The speed-up multiplier follows the screen scheme. HD screens use 1.5, other screens
		// apart from 480x320 scale 1.5 by ML_HD_RATIO, and 480x320 keeps whatever value GameState
		// already holds.
		if(PortingHelper.RES == Res.RES_AND_SD_480x320)
		{
			
		}
		else if(PortingHelper.SCHEME_HD)
		{
			GameState.SPEED_UP_MULTIPLIER = 1.5f;
		}
		else
		{
			GameState.SPEED_UP_MULTIPLIER = 1.5f * PortingHelper.ML_HD_RATIO;
		}
		
		// Centres the route camera horizontally, for example x = 480 on a 960-wide screen.
		routeCameraTransform.localPosition = new Vector3(GScreen.width / 2f, 0, 0);
		
		roadComposer.CreateRoad();
		
		#region initial state setup
		
		BannerManager.HideAd(false);
		
		heroControlPressed = false;
		// GameState is reset and then the state, result and screen are set explicitly, so this
		// scene starts from known values rather than those left by a previous race.
		GameState.ResetGameState(GameState.State.GAME_STATE_CREATED);
		SetState(GameState.State.GAME_STATE_CREATED);
		GameState.GAME_RESULT = GameState.GameResult.NO_RESULT;
		SetScreen(GameScreen.GAME);
		
		#endregion
		
		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.ENGINE_THEME);
	}
	
	private void Start()
	{
		// Registered in Start, after every Awake in the scene has run.
		touchController = this.gameObject.GetComponent<TouchController>();
		touchController.AddListener(this);
		
		rocketButtonController.HideButton();
		
		if(GameState.GAMEPLAY == GameState.Gameplay.LEVELS)
		{
			// Level indices 0, 4 and 2 carry the three first-run tutorials, numbered 0, 1 and 2 in
			// that order. Each one runs only until its flow step is recorded as done; any other
			// level, or a finished tutorial, opens the start-level menu.
			if(GameState.CURRENT_LEVEL_NUM == 0)
			{
				if(PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FLOW_TUTORIAL.OVERALL_0))
				{
					ShowStartLevelMenu();
				}
				else
				{
					// Tutorial 0 skips the start menu and creates the hero at once. InitTutorial
					// then adds the overlay whose controller TouchStarted reports turns to.
					GameState.TUTORIAL_NUM = 0;
					GameState.TUTORIAL_ACTIVE = true;
					
					CreateHero();
					
					SetState(GameState.State.GAME_STATE_PREPARE);
					
					InitTutorial();
				}
			}
			else if(GameState.CURRENT_LEVEL_NUM == 4)
			{
				if(PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FLOW_TUTORIAL.OVERALL_1))
				{
					ShowStartLevelMenu();
				}
				else
				{
					GameState.TUTORIAL_NUM = 1;
					GameState.TUTORIAL_ACTIVE = true;
					
					// Tutorials 1 and 2 hold speed and distance still;
					// ShowStartLevelMenuAfterTutorialTimer turns both back on.
					GameState.INCREMENT_SPEED = false;
					GameState.INCREMENT_DISTANCE = false;
					
					CreateHero();
					
					SetState(GameState.State.GAME_STATE_PREPARE);
					
					InitTutorial();
				}
			}
			else if(GameState.CURRENT_LEVEL_NUM == 2)
			{
				if(PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FLOW_TUTORIAL.OVERALL_2))
				{
					ShowStartLevelMenu();
				}
				else
				{
					GameState.TUTORIAL_NUM = 2;
                    GameState.TUTORIAL_ACTIVE = true;

                    GameState.INCREMENT_SPEED = false;
                    GameState.INCREMENT_DISTANCE = false;
					
					CreateHero();
					
					SetState(GameState.State.GAME_STATE_PREPARE);
					
					InitTutorial();
				}
			}
			else
			{
				ShowStartLevelMenu();
			}
		}
		else
		{
			// Endless mode has no start menu or tutorials and starts the race at once.
			StartRace();
		}
	}
	
	/// <summary>
	/// Touches are ignored on the level info menu, while paused, during tutorial freezes and after
	/// the goal is reached.
	/// </summary>
	public void TouchStarted(TouchController.TouchObject touch)
	{	
		if(GameState.CURRENT_STATE == GameState.State.GAME_STATE_LEVEL_INFO)
		{
			return;
		}
		
		if(GameState.CURRENT_STATE == GameState.State.GAME_STATE_PAUSED)
		{
			return;
		}
		
		if(GameState.CURRENT_STATE == GameState.State.GAME_STATE_FREEZE_BUT_MOVING)
		{
		   return;
		}
		
		if(GameState.CURRENT_STATE == GameState.State.GAME_STATE_LEVEL_COMPLETE)
		{
	        return;
		}
		
		heroControlPressed = true;
		
		// The screen splits at its middle, and a touch exactly on the line counts as left. With
		// width 960, x = 480 turns left and x = 481 turns right.
		if(touch.position.x <= (GScreen.width / 2f)) 
		{
			heroController.TurnLeftStarted();
			
			if(GameState.TUTORIAL_ACTIVE && GameState.TUTORIAL_NUM == 0)
			{
				tutorialController.TurnedLeft();
			}
			
			return;
		}
		else 
		{
			heroController.TurnRightStarted();
			
			if(GameState.TUTORIAL_ACTIVE && GameState.TUTORIAL_NUM == 0)
			{
				tutorialController.TurnedRight();
			}
			
			return;
		}
	}
	
	/// <summary>
	/// The release still reaches the hero in the freeze and level-complete states, which
	/// TouchStarted blocks, so a turn begun before them can end.
	/// </summary>
	public void TouchEnded(TouchController.TouchObject touch)
	{
		if(GameState.CURRENT_STATE == GameState.State.GAME_STATE_LEVEL_INFO)
		{
			return;
		}
		
		if(GameState.CURRENT_STATE == GameState.State.GAME_STATE_PAUSED)
		{
			return;
		}
		
		heroControlPressed = false;
		
		heroController.TouchEnded();
	}
	
	/// <summary>
	/// Only the gameplay screen reacts: Back pauses it. The pause menu and every other screen
	/// ignore the key.
	/// </summary>
	public void BackPressed() 
	{
		if(SCREEN == GameScreen.GAME)
		{
			PauseGame();
		}
		else if(SCREEN == GameScreen.PAUSE_MENU)
		{
			return;
		}
	}
	
	/// <summary>
	/// Spawns the hero only when none exists, so StartRace can call this after a tutorial has
	/// already made one.
	/// </summary>
	private void CreateHero() 
	{
		if(hero == null)
		{
		    hero = spawnController.SpawnHero();
		    heroController = hero.GetComponent<HeroController>();		
		}
	}
	
	/// <summary>
	/// Sets LEVEL_INFO, so touches are ignored, then fades the scene and hides the HUD buttons
	/// before adding the start-level menu popup.
	/// </summary>
	public void ShowStartLevelMenu() 
	{
		SetState(GameState.State.GAME_STATE_LEVEL_INFO);
		
		faderController.SetActive();
		
		HideHudButtons();
		
		GameObject o = Instantiate(startLevelMenuPrefab) as GameObject;
		o.transform.parent = anchorMiddleCenter;
	}
	
	/// <summary>
	/// Same as ShowStartLevelMenu, but it first makes the hero's armor visible, so heroController
	/// must already be set, as it is after tutorial 0 creates the hero.
	/// </summary>
	public void ShowStartLevelMenuFromTutorial0()
	{
		heroController.ArmorVisible(true);
		
		SetState(GameState.State.GAME_STATE_LEVEL_INFO);
		
		faderController.SetActive();
		
		HideHudButtons();
		
		GameObject o = Instantiate(startLevelMenuPrefab) as GameObject;
		o.transform.parent = anchorMiddleCenter;
	}
	
	public void ShowStartLevelMenuAfterTutorial(int tutorialNum) 
	{
		StartCoroutine(ShowStartLevelMenuAfterTutorialTimer(tutorialNum));
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so a pause delays this 1.5 second wait. After the wait it
	/// ends the tutorial, restores speed and distance growth, removes a leftover second rocket hint
	/// and opens the start menu.
	/// </summary>
	private IEnumerator ShowStartLevelMenuAfterTutorialTimer(int tutorialNum) 
	{
		yield return new WaitForSeconds(1.5f);
		
		GameState.TUTORIAL_ACTIVE = false;
		
		GameState.INCREMENT_SPEED = true;
		GameState.INCREMENT_DISTANCE = true;
		
		SetState(GameState.State.GAME_STATE_LEVEL_INFO);
		
		faderController.SetActive();
		
		if(tutorialRocket2 != null)
		{
			Destroy(tutorialRocket2);
		}
		
		HideHudButtons();
		
		GameObject startLevelMenu = Instantiate(startLevelMenuPrefab) as GameObject;
		startLevelMenu.transform.parent = anchorMiddleCenter;
		
		// Tutorial 1 is not recorded here; LevelCompleted records it when level 4 is finished. Its
		// mafia kills are cleared so the real level counts from zero. Other tutorials are recorded
		// as done at once.
		if(tutorialNum == 1)
		{
			GameState.MAFIA_CAR_KILLED = 0;
			mafiaCarMeterController.UpdateMeter();
		}
		else
		{
			PlayerFlowManager.FlowTutorialDone(tutorialNum);
		}
	}
	
	/// <summary>
	/// When the before-start shop may show, it gets a longer count of 5 and the HUD buttons stay
	/// hidden. Otherwise the count is 3, and the gameplay screen and buttons show at once.
	/// </summary>
	public void StartRace() 
	{
		faderController.SetInactive();
		
		if(PlayerFlowManager.CanShowBeforeStartShop())
		{
			beforeStartStore = Instantiate(beforeStartStorePrefab) as GameObject;
		    beforeStartStore.transform.parent = anchorMiddleCenter;
		
			startCounterController.CurrentValue = 5;
			
			HideHudButtons();
		}
		else
		{	
			startCounterController.CurrentValue = 3;
		
		    SetScreen(GameScreen.GAME);
            ShowHudButtons();
		}
		
		// Levels 1 and 7 hold the start for their first-run power-up tutorials. The counter,
		// spawning and PREPARE state then wait for TutorialMagnetTaken or TutorialAntiRadarTaken.
		// Level 1 shows the first tutorial part and level 7 the third.
		if(GameState.GAMEPLAY == GameState.Gameplay.LEVELS)
		{
			if(GameState.CURRENT_LEVEL_NUM == 1 && !PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FLOW_TUTORIAL.OVERALL_3))
			{
				powerupsTutorial = Instantiate(powerupsTutorialPrefab) as GameObject;
                powerupsTutorialController = powerupsTutorial.GetComponent<PowerupsTutorialController>();
				powerupsTutorialController.ShowTutorialParts(true, false, false);
				powerupsTutorial.transform.parent = anchorMiddleCenter;
				// HD screens place the tutorial higher, at y = 300 rather than 230.
				if(PortingHelper.SCHEME_HD)
				{	
					powerupsTutorial.transform.localPosition = new Vector3(0, 300, SpawnParams.Z_FADER - 1);
				}
				else
				{
					powerupsTutorial.transform.localPosition = new Vector3(0, 230, SpawnParams.Z_FADER - 1);
				}
			
			    HideHudButtons();
			
			    faderController.SetActive();
			}
			else if(GameState.CURRENT_LEVEL_NUM == 7 && !PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FLOW_TUTORIAL.OVERALL_4))
			{
				powerupsTutorial = Instantiate(powerupsTutorialPrefab) as GameObject;
                powerupsTutorialController = powerupsTutorial.GetComponent<PowerupsTutorialController>();
				powerupsTutorialController.ShowTutorialParts(false, false, true);
				powerupsTutorial.transform.parent = anchorMiddleCenter;
				if(PortingHelper.SCHEME_HD)
				{	
					powerupsTutorial.transform.localPosition = new Vector3(0, 300, SpawnParams.Z_FADER - 1);
				}
				else
				{
					powerupsTutorial.transform.localPosition = new Vector3(0, 230, SpawnParams.Z_FADER - 1);
				}
			
			    HideHudButtons();
			
			    faderController.SetActive();
			}
			else
			{
				StartToSpawn();
				startCounterController.StartCounting();
				
			    SetState(GameState.State.GAME_STATE_PREPARE);
				
				rocketButtonController.HideButton();
			}
			
			// On the very first play the tutorial has made the hero, unless the game was closed on
			// the start menu after it; CreateHero makes one only where none is.
			if(PlayerFlowManager.IsFirstPlay())
			{
				PlayerFlowManager.FirstPlayDone();
			}
			CreateHero();
		}
		else
		{			
			CreateHero();
			
			SetState(GameState.State.GAME_STATE_PREPARE);
			
			// In endless mode the count is 5, replacing the 3 that the no-shop branch above may
			// have set.
			startCounterController.CurrentValue = 5;
		
		    startCounterController.StartCounting();
		
		    StartToSpawn();
		}
	}
	
	/// <summary>
	/// Moves the level 1 power-up tutorial from its first part to its second.
	/// </summary>
	public void TutorialGogglesTaken()
	{
		powerupsTutorialController.ShowTutorialParts(false, true, false);
	}
	
	/// <summary>
	/// Ends the level 1 power-up tutorial and runs the start that StartRace held back: a count of
	/// 3, spawning, the HUD, the counter and the PREPARE state. The flow step is recorded last.
	/// </summary>
	public void TutorialMagnetTaken()
	{
		Destroy(powerupsTutorial);
		
		faderController.SetInactive();
		
		startCounterController.CurrentValue = 3;
		
		StartToSpawn();
		
		ShowHudButtons();
			
		startCounterController.StartCounting();
		
		SetState(GameState.State.GAME_STATE_PREPARE);
		
		PlayerFlowManager.FlowTutorialDone(PlayerFlowManager.FLOW_TUTORIAL.OVERALL_3);
	}
	
	/// <summary>
	/// The same delayed start for the level 7 tutorial, recording its own flow step.
	/// </summary>
	public void TutorialAntiRadarTaken()
	{
		Destroy(powerupsTutorial);
		
		faderController.SetInactive();
		
		startCounterController.CurrentValue = 3;
		
		StartToSpawn();
		
		ShowHudButtons();
			
		startCounterController.StartCounting();
		
		SetState(GameState.State.GAME_STATE_PREPARE);
		
		PlayerFlowManager.FlowTutorialDone(PlayerFlowManager.FLOW_TUTORIAL.OVERALL_4);
	}
	
	/// <summary>
	/// Removes the before-start shop if one was made, shows the HUD and enables speed and distance
	/// growth, which FixedUpdate waits for.
	/// </summary>
	public void CountingDone() 
	{
		Destroy(beforeStartStore);
			
		SetScreen(GameScreen.GAME);
		
		ShowHudButtons();
		
		GameState.INCREMENT_DISTANCE = true;
		GameState.INCREMENT_SPEED = true;
	}
	
	private void HideHudButtons() 
	{
		pauseButton.SetActive(false);
			
		rocketButtonController.HideButton();
	}
	
	/// <summary>
	/// The pause button always comes back; the rocket button comes back only when PlayerFlowManager
	/// allows it.
	/// </summary>
	private void ShowHudButtons() 
	{
		pauseButton.SetActive(true);
			
		if(PlayerFlowManager.CanShowRocketButton())
		{
			rocketButtonController.ShowButton();
		}
	}
	
	/// <summary>
	/// CURRENT_LEVEL_NUM must be a valid index into Level.LEVELS. In endless mode level stays null
	/// and levelType keeps its default value.
	/// </summary>
	private void SetLevel() 
	{
		if(GameState.GAMEPLAY == GameState.Gameplay.LEVELS)
		{
        	level = Level.LEVELS[GameState.CURRENT_LEVEL_NUM];
			
			levelType = level.LevelTypeValue;
		}
	}
	
	public void SetState(GameState.State state) 
	{
		GameState.CURRENT_STATE = state;
		
		Debug.Log("[SetState] CURRENT_STATE -> " + GameState.CURRENT_STATE);
	}
	
	public void StartToSpawn() 
	{
		spawnController.SpawnItems = true;
	}
	
	/// <summary>
	/// A second call while already paused returns early, so the pause popup is made only once. With
	/// timeScale and fixedDeltaTime at 0, physics and FixedUpdate stop, and WaitForSeconds
	/// coroutines such as the tutorial timers stall until ResumeGame restores them.
	/// </summary>
	public void PauseGame() 
	{
		if(GameState.CURRENT_STATE == GameState.State.GAME_STATE_PAUSED)
		{
			return;
		}
		
		SetScreen(GameScreen.PAUSE_MENU);
		
		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.MENU_THEME);
		
		SetState(GameState.State.GAME_STATE_PAUSED);
		
		faderController.SetActive();
		
		HideHudButtons();
		
		Time.timeScale = 0;
		Time.fixedDeltaTime = 0;
		
		GameObject o = Instantiate(gamePausedPrefab) as GameObject;
		o.transform.parent = anchorMiddleCenter;
	}
	
	/// <summary>
	/// Undoes PauseGame. It restores timeScale to 1 and the fixed step to
	/// GameParams.DEFAULT_FIXED_TIMESTEP, sets state PLAY and screen GAME, and returns to the
	/// engine music.
	/// </summary>
	public void ResumeGame() 
	{
		faderController.SetInactive();
		
		ShowHudButtons();
		
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTEP;
		
		SetState(GameState.State.GAME_STATE_PLAY);
		
		// During the tutorial on level index 2, the rocket button is shown even when
		// ShowHudButtons did not show it.
		if(GameState.TUTORIAL_ACTIVE && GameState.CURRENT_LEVEL_NUM == 2)
		{
			rocketButtonController.ShowButton();
		}
		
		SetScreen(GameScreen.GAME);
		
		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.ENGINE_THEME);
	}
	
	/// <summary>
	/// Finishing level 4 records tutorial 1 as done. Spawning stops, the hero is destroyed and the
	/// like/rate counter grows before any popup is chosen.
	/// </summary>
	public void LevelCompleted() 
	{
		if(GameState.CURRENT_LEVEL_NUM == 4)
		{
			PlayerFlowManager.FlowTutorialDone(PlayerFlowManager.FLOW_TUTORIAL.OVERALL_1);
		}
		
		GA.API.Design.NewEvent(AnalyticsParams.DSGN_LEVEL_PASSED_PREFIX + GameState.CURRENT_LEVEL_NUM);
			
		MusicManager.GetInstance().PlaySound("level_completed");
		
		SetScreen(GameScreen.NON_BACK_MENU);
		
		spawnController.SpawnItems = false;
		
		SetState(GameState.State.GAME_STATE_OVER);
		
		GameState.GAME_RESULT = GameState.GameResult.SUCCESS;
		
		faderController.SetActive();
		
		Destroy(hero);
		
		HideHudButtons();
		
		PersistManager.IncrementLikeRateCounter();
		
		trophyController.CheckTrophiesAchieved();
		// Pending trophies come first. The coin meter is lifted to overlay depth while they show,
		// and TrophyShown later puts it back and opens the completed popup.
		if(trophyController.Next())
		{
			SetMeterBeforeFader(coinMeter);
			
			ShowNextTrophy();	
		}
		else
		{
			bool isRateGiven = PersistManager.IsRateGiven();
			bool isLikeGiven = PersistManager.IsGameplayLikeGiven();
			
			// Once both rate and like are given, the plain completed popup follows.
			if(isRateGiven && isLikeGiven)
			{
				GameObject lc = Instantiate(levelCompletedPrefab) as GameObject;
				lc.transform.parent = anchorMiddleCenter;
			}
			else
			{
				// While one is missing, a counter above 3 resets it and shows a single prompt.
				// Switch 0 shows the like prompt and flips to 1 if rating is still missing; switch
				// 1 shows the rate prompt and flips to 0 if the like is still missing. For
				// example, counter 4, switch 0 and no rating shows the like prompt and sets the
				// switch to 1.
				int likeRateCounterValue = PersistManager.GetLikeRateCounter();
				int likeRateStatus = PersistManager.GetLikeRateSwitchValue();
				
			    if(likeRateCounterValue > 3)
			    {
				    PersistManager.ResetLikeRateCounter();
			
					if(likeRateStatus == 0)
					{
				        GameObject likeUs = Instantiate(likeUsPrefab) as GameObject;
		                likeUs.transform.parent = anchorMiddleCenter;
						
						if(!isRateGiven)
						{
						    PersistManager.SetLikeRateSwitchValue(1);
						}
					}
					else if(likeRateStatus == 1)
					{
				        GameObject rateUs = Instantiate(rateUsPrefab) as GameObject;
		                rateUs.transform.parent = anchorMiddleCenter;
						
						if(!isLikeGiven)
						{
						    PersistManager.SetLikeRateSwitchValue(0);
						}
					}
			    }
			    else
			    {
				    GameObject lc = Instantiate(levelCompletedPrefab) as GameObject;
		            lc.transform.parent = anchorMiddleCenter;
			    }
			}
		}
	}
	
	/// <summary>
	/// Puts up the level-completed popup, the step that LevelCompleted skips when it shows a like
	/// or rate prompt.
	/// </summary>
	public void LikeRateUsDone()
	{
		GameObject lc = Instantiate(levelCompletedPrefab) as GameObject;
		lc.transform.parent = anchorMiddleCenter;
	}
	
	/// <summary>
	/// Shows the trophy chosen by GetNextTrophyToShow and adds one to the count of trophies to show
	/// on the menu.
	/// </summary>
	public void ShowNextTrophy() 
	{
		int trophy = trophyController.GetNextTrophyToShow();
		
		GameObject ta = Instantiate(trophyAchievedPrefab) as GameObject;
		ta.GetComponent<TrophyAchievedController>().SetupTrophyInfo(trophy);
		ta.transform.parent = anchorMiddleCenter;
		
		PersistManager.AddTrophyToShowOnMenu();
	}
	
	/// <summary>
	/// Called after a trophy popup. The chain continues while Next() reports more; then the coin
	/// meter returns to Z_HUD and GAME_RESULT picks the follow-up screen. After a success this path
	/// shows no like or rate prompt.
	/// </summary>
	public void TrophyShown() 
	{
		if(trophyController.Next())
		{
			ShowNextTrophy();
		}
		else
		{
			SetMeterBeforeNormal(coinMeter);
			
			if(GameState.GAME_RESULT == GameState.GameResult.SUCCESS)
			{
			    GameObject lc = Instantiate(levelCompletedPrefab) as GameObject;
			    lc.transform.parent = anchorMiddleCenter;
			}
			else if(GameState.GAME_RESULT == GameState.GameResult.FAIL_DESTROY)
			{
				if(PlayerFlowManager.CanShowRevive())
				{
					revive = Instantiate(revivePrefab) as GameObject;
				    revive.transform.parent = anchorMiddleCenter;
				}
				else
				{
					ShowLevelFailedMenu();
				}
			}
			else
			{
				ShowLevelFailedMenu();
			}	
		}
	}
	
	/// <summary>
	/// Same shutdown as LevelCompleted, except that the hero is kept and failResult is stored. Only
	/// FAIL_DESTROY can offer a revive, and only when PlayerFlowManager allows one; any other
	/// result goes straight to the failure menu.
	/// </summary>
	public void HeroFailed(GameState.GameResult failResult) 
	{
		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.MENU_THEME);
		
		SetScreen(GameScreen.NON_BACK_MENU);
		
		GameState.GAME_RESULT = failResult;
		
		spawnController.SpawnItems = false;
		
		SetState(GameState.State.GAME_STATE_OVER);
		
		faderController.SetActive();
		
		HideHudButtons();
		
		trophyController.CheckTrophiesAchieved();
		if(trophyController.Next())
		{
			SetMeterBeforeFader(coinMeter);
			
			ShowNextTrophy();	
		}
		else
		{
			if(GameState.GAME_RESULT == GameState.GameResult.FAIL_DESTROY)
			{
				if(PlayerFlowManager.CanShowRevive())
			    {
			        revive = Instantiate(revivePrefab) as GameObject;
			        revive.transform.parent = anchorMiddleCenter;
				}
				else
				{
					ShowLevelFailedMenu();
				}
			}
			else
			{
				ShowLevelFailedMenu();
			}
		}
	}
	
	/// <summary>
	/// Level mode sends the level-failed event with the level number and shows the level failed
	/// popup. Endless mode sends the endless-play event and shows its own popup.
	/// </summary>
	public void ShowLevelFailedMenu() 
	{
		if(GameState.GAMEPLAY == GameState.Gameplay.LEVELS)
		{
		    GA.API.Design.NewEvent(AnalyticsParams.DSGN_LEVEL_FAILED_PREFIX + GameState.CURRENT_LEVEL_NUM);
		
		    GameObject lc = Instantiate(levelFailedPrefab) as GameObject;
		    lc.transform.parent = anchorMiddleCenter;
		}
		else
		{
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_ENDLESS_PLAY_DONE);
			
			GameObject ef = Instantiate(endlessFailedPrefab) as GameObject;
		    ef.transform.parent = anchorMiddleCenter;
		}
	}
	
	/// <summary>
	/// Reverses HeroFailed for a revive. The result is cleared, the HUD and gameplay screen come
	/// back, spawning restarts, the store items are cleared and the hero is revived.
	/// </summary>
	public void ReviveGame() 
	{
		MusicManager.GetInstance().PlaySound("armor_repair");
		
		GA.API.Design.NewEvent(AnalyticsParams.DSGN_LEVEL_REVIVE_USED_PREFIX + GameState.CURRENT_LEVEL_NUM);

		GameState.GAME_RESULT = GameState.GameResult.NO_RESULT;

		faderController.SetInactive();

		ShowHudButtons();

		SetState(GameState.State.GAME_STATE_PLAY);

		SetScreen(GameScreen.GAME);
		
		spawnController.SpawnItems = true;
		
		storeItemController.ClearItems();
		
		heroController.HeroRevived();
		
		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.ENGINE_THEME);
	}
	
	/// <summary>
	/// Order of precedence: the one-time car offer, then the endless unlock popup. Only when
	/// neither shows does it place the loading text and load the episodes scene.
	/// </summary>
	public void NextLevel()
	{
		SetScreen(GameScreen.NON_BACK_MENU);
		
		bool carOfferPopupShown = false;
		// Car offer
		if(!PersistManager.NewCarOfferPopupShown())
		{
			// The offer needs the popup not shown before, the offer car not bought and a balance
			// of at least NEW_CAR_02_PROMO_PRIZE. ShowNewCarOfferPopup records it so the offer
			// appears once.
			if(!PersistManager.IsCarBought(CarsGarageController.HERO_CAR_INFOS[GameParams.OFFER_CAR_ID].ItemName))
			{
				if(PersistManager.GetGlobalTrashCurrency() >= GameParams.NEW_CAR_02_PROMO_PRIZE)
				{
					GameObject newCarOffer = Instantiate(carOfferPrefab) as GameObject;
                    newCarOffer.transform.parent = anchorMiddleCenter;	
					
					PersistManager.ShowNewCarOfferPopup();
					
					carOfferPopupShown = true;
				}
			}
		}
		
		if(!carOfferPopupShown)
		{
			// Endless unlocks only when it is still locked and the last unlocked level equals
			// LEVEL_NUM_TO_UNLOCK_ENDLESS.
			if(!PersistManager.EndlessUnlocked() && PersistManager.GetLastLevelUnlocked() == GameParams.LEVEL_NUM_TO_UNLOCK_ENDLESS)
		    {
				PersistManager.UnlockEndless();
				
			    GameObject endlessUnlockedPopup = Instantiate(endlessUnlockedPrefab) as GameObject;
		        endlessUnlockedPopup.transform.parent = anchorMiddleCenter;
		    }
		    else
		    {
				Instantiate(loadingTextPrefab, PortingHelper.GetPosForLoadingText(SpawnParams.Z_FADER - 1), Quaternion.identity);
			
				LevelLoader.LoadLevel("episodes");
		    } 
		}
	}
	
	public void TriggerQuickFix() 
	{	
		// A balance equal to the price is enough: with 10 coins and a price of 10 the quick fix is
		// offered.
		bool canSpendCoins = (GameParams.GLOBAL_TRASH_CURRENCY - GameParams.QUICK_FIX_UNIT_PRICE >= 0);
		
		// The quick fix also needs a level index above 7, the armor tutorial done and more than
		// 2000 distance units in this run.
		if(GameState.CURRENT_LEVEL_NUM > 7 && PlayerFlowManager.ARMOR_TUTORIAL_DONE && GameState.CURRENT_DISTANCE > 2000 && canSpendCoins)
		{
			storeItemController.TriggerQuickFix();
		}
	}
	
	/// <summary>
	/// The coin sound plays only for a single coin, so a batch of 5 at once updates the meter
	/// silently. DiamondCollected follows the same rule.
	/// </summary>
	public void CoinCollected(int coinsNum) 
	{
		GameState.COINS_COLLECTED += coinsNum;
		coinMeterController.UpdateMeter();
		
		if(coinsNum == 1)
		{
			MusicManager.GetInstance().PlaySound("coin");
		}
	}
	
	public void DiamondCollected(int diamondsNum) 
	{
		GameState.DIAMONDS_COLLECTED += diamondsNum;
		diamondMeterController.UpdateMeter();
		
		if(diamondsNum == 1)
		{
		    MusicManager.GetInstance().PlaySound("diamond");
		}
	}
	
	/// <summary>
	/// Counts the kill and shakes the route camera by up to 10 units on x and y for 0.3 seconds;
	/// BankCarRobbed does the same for robberies.
	/// </summary>
	public void MafiaCarKilled() 
	{
		GameState.MAFIA_CAR_KILLED++;
		mafiaCarMeterController.UpdateMeter();
		
		iTween.ShakePosition(routeCameraTransform.gameObject, new Vector3(10, 10, 0), 0.3f);
	}
	
	public void BankCarRobbed() 
	{
		GameState.BANK_CAR_ROBBED++;
		bankCarMeterController.UpdateMeter();
		
		iTween.ShakePosition(routeCameraTransform.gameObject, new Vector3(10, 10, 0), 0.3f);
	}
	
	public void ShowGogglesIcon(bool effect)
	{
		gogglesIcon.SetActive(true);
		
		if(effect)
		{
			StartCoroutine(BlinkGogglesIcon());
		}
	}
	
	/// <summary>
	/// Seven toggles 0.1 seconds apart leave the renderer flipped from where it began, so it is
	/// forced on at the end. The magnet and anti-radar power-up icons blink the same way.
	/// </summary>
	private IEnumerator BlinkGogglesIcon() 
	{
		for(int i = 0; i < 7; i++)
		{
			gogglesIcon.renderer.enabled = !gogglesIcon.renderer.enabled;
			yield return new WaitForSeconds(0.1f);
		}
		
		gogglesIcon.renderer.enabled = true;
	}
	
	public void ShowMagnetPowerupIcon(bool effect)
	{
		magnetPowerupIcon.SetActive(true);
		
		if(effect)
		{
			StartCoroutine(BlinkMagnetPowerupIcon());
		}
	}
	
	private IEnumerator BlinkMagnetPowerupIcon() 
	{
		for(int i = 0; i < 7; i++)
		{
			magnetPowerupIcon.renderer.enabled = !magnetPowerupIcon.renderer.enabled;
			yield return new WaitForSeconds(0.1f);
		}
		
		magnetPowerupIcon.renderer.enabled = true;
	}
	
	public void ShowAntiRadarPowerupIcon(bool effect)
	{
		antiRadarPowerupIcon.SetActive(true);
		
		if(effect)
		{
			StartCoroutine(BlinkAntiRadarPowerupIcon());
		}
	}
	
	private IEnumerator BlinkAntiRadarPowerupIcon() 
	{
		for(int i = 0; i < 7; i++)
		{
			antiRadarPowerupIcon.renderer.enabled = !antiRadarPowerupIcon.renderer.enabled;
			yield return new WaitForSeconds(0.1f);
		}
		
		antiRadarPowerupIcon.renderer.enabled = true;
	}
	
	public void ShowMagnetIconAndBlink()
	{
		// The plain magnet icon is activated only when the magnet power-up is off; otherwise the
		// power-up icon is the one that blinks.
		if(!GameState.MAGNET_POWERUP_ACTIVE)
		{
		    magnetIcon.SetActive(true);
		}
		
		StartCoroutine(BlinkMagnetIcon());
	}
	
	/// <summary>
	/// Every 0.3 seconds while MAGNET_ACTIVE holds, toggles whichever icon stands for the magnet.
	/// When the magnet ends, the power-up icon is left visible and the plain icon's renderer is
	/// turned off.
	/// </summary>
	private IEnumerator BlinkMagnetIcon() 
	{
		while(GameState.MAGNET_ACTIVE)
		{
			yield return new WaitForSeconds(0.3f);
			
			if(GameState.MAGNET_POWERUP_ACTIVE)
			{
				magnetPowerupIcon.renderer.enabled = !magnetPowerupIcon.renderer.enabled;
			}
			else
			{
			    magnetIcon.renderer.enabled = !magnetIcon.renderer.enabled;
			}
		}
		
		if(GameState.MAGNET_POWERUP_ACTIVE)
		{
			magnetPowerupIcon.renderer.enabled = true;
		}
		else
		{
		    magnetIcon.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Runs each physics step but counts only in PLAY with distance growth on. Distance is rounded
	/// up each step, so any positive speed adds at least 1: with distance 100 and HERO_SPEED_Y 300,
	/// 100 + 0.3 = 100.3 becomes 101.
	/// </summary>
	private void FixedUpdate() 
	{
		if(!GameState.INCREMENT_DISTANCE)
		{
			return;
		}
		
		if(GameState.CURRENT_STATE != GameState.State.GAME_STATE_PLAY)
		{
			return;
		}
		
		GameState.CURRENT_DISTANCE = Mathf.CeilToInt(GameState.CURRENT_DISTANCE + GameState.HERO_SPEED_Y / 1000f);
		
		// Opposite distance counts only while the hero's lane index is below the value of
		// LANE_NUM_4.
		if(GameState.HERO_LANE_POS < (int)GameState.MainLanes.LANE_NUM_4)
		{
			GameState.CURRENT_OPOSITE_DISTANCE = Mathf.CeilToInt(GameState.CURRENT_OPOSITE_DISTANCE + GameState.HERO_SPEED_Y / 1000f);
			
			Debug.Log("GameState.CURRENT_OPOSITE_DISTANCE -> " + GameState.CURRENT_OPOSITE_DISTANCE);
		}
		
		// The goal is checked after distance is updated in the same step.
		CheckIfLevelComplete();
	}
	
	public void LaunchRocket() 
	{
		// In tutorial 1 the rocket hint is removed on launch; the launch itself needs a hero.
		if(GameState.TUTORIAL_ACTIVE && GameState.TUTORIAL_NUM == 1)
		{
			Destroy(tutorialRocket);
		}
		
		if(heroController != null)
		{
			heroController.LaunchRocket();
			
			MusicManager.GetInstance().PlaySound("rocket_launched");
		}
	}
	
	/// <summary>
	/// Tutorial 0 gets an overlay on the middle anchor at background depth, and its controller is
	/// kept for turn reports. Tutorials 1 and 2 instead spawn the mafia car or bank cars for their
	/// tutorial.
	/// </summary>
	private void InitTutorial() 
	{
		if(GameState.TUTORIAL_ACTIVE)
		{
			GameObject tutorialObject = null;
			
			if(GameState.TUTORIAL_NUM == 0)
			{
				tutorialObject = Instantiate(tutorial0Prefab) as GameObject;
			    tutorialObject.transform.parent = anchorMiddleCenter;
			    tutorialObject.transform.localPosition = new Vector3(0, 0, SpawnParams.Z_BACKGROUND - 1);
			
			    tutorialController = tutorialObject.GetComponent<GameTutorialController>();
			}
			else if(GameState.TUTORIAL_NUM == 1)
			{
				spawnController.SpawnMafiaCarForTutorial();
			}
			else if(GameState.TUTORIAL_NUM == 2)
			{
				spawnController.SpawnBankCarsForTutorial();
			}
		}
	}
	
	public void ShowRocketTutorial() 
	{
		rocketButtonController.ShowButton();
		
		tutorialRocket = Instantiate(tutorialRocketPrefab) as GameObject;
		tutorialRocket.transform.parent = anchorMiddleCenter;
		// HD screens place the rocket hint at y = -140; other screens use -70.
		if(PortingHelper.SCHEME_HD)
		{	
			tutorialRocket.transform.localPosition = new Vector3(0, -140, SpawnParams.Z_FADER - 1);
		}
		else
		{
			tutorialRocket.transform.localPosition = new Vector3(0, -70, SpawnParams.Z_FADER - 1);
		}
	}
	
	/// <summary>
	/// A second call within the five seconds returns early. RocketTutorial2Timer clears the flag,
	/// so the hint can show again later.
	/// </summary>
	public void ShowRocketTutorial2() 
	{
		if(rocketTutorial2Shown)
		{
			return;
		}
		
		rocketTutorial2Shown = true;
		
		tutorialRocket2 = Instantiate(tutorialRocket2Prefab) as GameObject;
		tutorialRocket2.transform.parent = anchorMiddleCenter;
		tutorialRocket2.transform.localPosition = new Vector3(0, 0, SpawnParams.Z_FADER - 1);
		
		StartCoroutine(RocketTutorial2Timer());
	}
	
	private IEnumerator RocketTutorial2Timer()
	{
		yield return new WaitForSeconds(5);
		
		Destroy(tutorialRocket2);
		
		rocketTutorial2Shown = false;
	}
	
	/// <summary>
	/// Freezes play under the fader while the bank hint shows. The hint's button appears after 3
	/// seconds, and DestroyBankCarTutorial restores play.
	/// </summary>
	public void ShowBankTutorial() 
	{
		faderController.SetActive();
		
		SetScreen(GameScreen.NON_BACK_MENU);
		
		HideHudButtons();
		
		tutorialBank = Instantiate(tutorialBankPrefab) as GameObject;
		tutorialBank.transform.parent = anchorMiddleCenter;
		
		tutorialBank.transform.localPosition = new Vector3(0, 0, SpawnParams.Z_FADER - 1);
		
		StartCoroutine(ShowBankTutorialTimer());
	}
	
	private IEnumerator ShowBankTutorialTimer()
	{
		SetState(GameState.State.GAME_STATE_FREEZE_BUT_MOVING);
		
		yield return new WaitForSeconds(3.0f);
		
		tutorialBank.GetComponent<BankCarTutorialController>().ShowButton();
	}
	
	/// <summary>
	/// Restores play, the HUD and the fader, then sets CarController.TUTORIAL_BANKCAR_FLAG_1.
	/// </summary>
	public void DestroyBankCarTutorial()
	{
		SetState(GameState.State.GAME_STATE_PLAY);
		
		faderController.SetInactive();
		
		ShowHudButtons();
		
		Destroy(tutorialBank);
		
		CarController.TUTORIAL_BANKCAR_FLAG_1 = true;
	}
	
	/// <summary>
	/// Runs only during PLAY. Spawning stops at once, and the tutorial starts 0.5 seconds later
	/// only if play, the hero and its racing state still hold.
	/// </summary>
	public void TriggerArmorTutorial()
	{
		if(GameState.CURRENT_STATE != GameState.State.GAME_STATE_PLAY)
		{
			return;
		}
		
		// Pause spawning
		spawnController.SpawnItems = false;
		
		StartCoroutine(StartArmorTutorialTimer());
	}
	
	private IEnumerator StartArmorTutorialTimer()
	{
		yield return new WaitForSeconds(0.5f);
		
		if(GameState.CURRENT_STATE == GameState.State.GAME_STATE_PLAY && hero != null && HeroController.HERO_STATE == HeroState.HERO_RACING)
		{
			StartArmorTutorial();
		}
	}
	
	private void StartArmorTutorial()
	{
		// The tutorial is recorded as done before it shows. Armor is filled, play freezes under
		// the fader, and the armor bar moves to overlay depth beside the hint.
		PlayerFlowManager.ArmorTutorialDone();
		
		// Fill up armor
		armorController.FillupArmor();
		
		SetState(GameState.State.GAME_STATE_FREEZE_BUT_MOVING);
		
		faderController.SetActive();
		
		HideHudButtons();
		
		// Set armor z position greater than fader
		armor.transform.localPosition = new Vector3(armor.transform.localPosition.x, armor.transform.localPosition.y, SpawnParams.Z_FADER - 1);
		
		// Instantiate armor tutorial
		tutorialArmor = Instantiate(tutorialArmorPrefab) as GameObject;
		tutorialArmor.transform.parent = anchorUpperRight;
		// The hint hangs from the upper-right anchor, at (-140, -200) on HD screens and (-100,
		// -110) on others.
		if(PortingHelper.SCHEME_HD)
		{	
			tutorialArmor.transform.localPosition = new Vector3(-140, -200, SpawnParams.Z_FADER - 1);
		}
		else
		{
		    tutorialArmor.transform.localPosition = new Vector3(-100, -110, SpawnParams.Z_FADER - 1);
		}
		
		StartCoroutine(ShowArmorTutorialTimer());
	}
	
	/// <summary>
	/// After 3 seconds, undoes StartArmorTutorial: spawning and play resume, the fader lifts and
	/// the armor returns to Z_HUD.
	/// </summary>
	private IEnumerator ShowArmorTutorialTimer()
	{
		yield return new WaitForSeconds(3.0f);
		
		spawnController.SpawnItems = true;
		
		Destroy(tutorialArmor);
		
		ShowHudButtons();
		
		SetState(GameState.State.GAME_STATE_PLAY);
		
		faderController.SetInactive();
		
		armor.transform.localPosition = new Vector3(armor.transform.localPosition.x, armor.transform.localPosition.y, SpawnParams.Z_HUD);
		
		ShowHudButtons();
	}
	
	/// <summary>
	/// The chosen meter blinks while the coin and diamond meters, or the other two meters, are
	/// tinted white at under half opacity.
	/// </summary>
	public void BlinkDistanceMeter()
	{
		StartCoroutine(BlinkTimer(distanceMeter));
		
		GameUtils.SetColorFromRoot(coinMeter, new Color(1.0f, 1.0f, 1.0f, 0.47058824f));
		GameUtils.SetColorFromRoot(diamondMeter, new Color(1.0f, 1.0f, 1.0f, 0.47058824f));
	}
	
	public void BlinkCoinMeter()
	{
		StartCoroutine(BlinkTimer(coinMeter));
		
		GameUtils.SetColorFromRoot(distanceMeter, new Color(1.0f, 1.0f, 1.0f, 0.47058824f));
		GameUtils.SetColorFromRoot(diamondMeter, new Color(1.0f, 1.0f, 1.0f, 0.47058824f));
	}
	
	public void BlinkDiamondMeter()
	{
		StartCoroutine(BlinkTimer(diamondMeter));
		
		GameUtils.SetColorFromRoot(distanceMeter, new Color(1.0f, 1.0f, 1.0f, 0.47058824f));
		GameUtils.SetColorFromRoot(coinMeter, new Color(1.0f, 1.0f, 1.0f, 0.47058824f));
	}
	
	public void BlinkMafiaCarMeter()
	{
		StartCoroutine(BlinkTimer(mafiaCarMeter));
		
		GameUtils.SetColorFromRoot(coinMeter, new Color(1.0f, 1.0f, 1.0f, 0.47058824f));
		GameUtils.SetColorFromRoot(diamondMeter, new Color(1.0f, 1.0f, 1.0f, 0.47058824f));
	}
	
	public void BlinkBankCarMeter()
	{
		StartCoroutine(BlinkTimer(bankCarMeter));
		
		GameUtils.SetColorFromRoot(coinMeter, new Color(1.0f, 1.0f, 1.0f, 0.47058824f));
		GameUtils.SetColorFromRoot(diamondMeter, new Color(1.0f, 1.0f, 1.0f, 0.47058824f));
	}
	
	/// <summary>
	/// Ten toggles 0.3 seconds apart, starting from hidden, hide and show the meter five times each
	/// over 3 seconds. The meter is then forced active and returned to Z_HUD.
	/// </summary>
	private IEnumerator BlinkTimer(GameObject meter)
	{
		SetMeterBeforeFader(meter);
		
		bool activeFlag = false;
		for(int i = 0; i < 10; i++)
		{
			meter.SetActive(activeFlag);
			activeFlag = !activeFlag;
			
			yield return new WaitForSeconds(0.3f);
		}
		
		meter.SetActive(true);
		
		SetMeterBeforeNormal(meter);
	}
	
	/// <summary>
	/// Changes only z, to Z_FADER - 1, the depth the tutorial overlays use, and keeps x and y.
	/// SetMeterBeforeNormal puts the meter back at Z_HUD.
	/// </summary>
	public void SetMeterBeforeFader(GameObject meter)
	{
		Vector3 pos = meter.transform.localPosition;
		meter.transform.localPosition = new Vector3(pos.x, pos.y, SpawnParams.Z_FADER - 1);
	}
	
	public void SetMeterBeforeNormal(GameObject meter)
	{
		Vector3 pos = meter.transform.localPosition;
		meter.transform.localPosition = new Vector3(pos.x, pos.y, SpawnParams.Z_HUD);
	}
	
	/// <summary>
	/// Each fill-up setter stores the value and redraws that meter at once.
	/// </summary>
	public void SetDistanceFillupValue(float val)
	{
		distanceMeterController.FillupValue = val;
		distanceMeterController.UpdateMeter();
	}
	
	public void SetCoinsFillupValue(float val)
	{
		coinMeterController.FillupValue = val;
		coinMeterController.UpdateMeter();
	}
	
	public void SetDiamondsFillupValue(float val)
	{
		diamondMeterController.FillupValue = val;
		diamondMeterController.UpdateMeter();
	}
	
	public void SetMafiaCarFillupValue(float val)
	{
		mafiaCarMeterController.FillupValue = val;
		mafiaCarMeterController.UpdateMeter();
	}
	
	public void SetBankCarFillupValue(float val)
	{
		bankCarMeterController.FillupValue = val;
		bankCarMeterController.UpdateMeter();
	}
	
	/// <summary>
	/// Skipped in endless mode, during tutorials and once levelComplete is set. Each level type
	/// compares its own counter with the goal using &gt;=, so a distance goal of 3000 ends the
	/// level when CURRENT_DISTANCE reaches exactly 3000.
	/// </summary>
	private void CheckIfLevelComplete()
	{
		if(GameState.GAMEPLAY == GameState.Gameplay.ENDLESS)
		{
			return;
		}
		
		if(GameState.TUTORIAL_ACTIVE)
		{
			return;
		}
		
		if(levelComplete)
		{
			return;
		}
		
		if(levelType == LevelType.DISTANCE)
		{
			if(GameState.CURRENT_DISTANCE >= level.Distance)
			{
				ShowLevelEnding();
			}
		}
		else if(levelType == LevelType.COINS)
		{
			if(GameState.COINS_COLLECTED >= level.Coins)
			{
				ShowLevelEnding();
			}
		}
		else if(levelType == LevelType.DIAMONDS)
		{
			if(GameState.DIAMONDS_COLLECTED >= level.Diamonds)
			{
			    ShowLevelEnding();
			}
		}
		else if(levelType == LevelType.MAFIA_CAR)
		{
			if(GameState.MAFIA_CAR_KILLED >= level.MafiaCars)
			{
			    ShowLevelEnding();
			}
		}
		else if(levelType == LevelType.BANK_CAR)
		{
			if(GameState.BANK_CAR_ROBBED >= level.BankCars)
			{
			    ShowLevelEnding();
			}
		}
	}
	
	/// <summary>
	/// Plays the fanfare on the meter for the level type, then latches levelComplete and sends the
	/// finish line on. LEVEL_COMPLETE stops touches and distance counting, and the hero's colliders
	/// and spawning are switched off.
	/// </summary>
	private void ShowLevelEnding()
	{
		if(levelType == LevelType.DISTANCE)
		{
			distanceMeterController.Fanfare();	
		}
		else if(levelType == LevelType.COINS)
		{
			coinMeterController.Fanfare();
		}
		else if(levelType == LevelType.DIAMONDS)
		{
			diamondMeterController.Fanfare();
		}
		else if(levelType == LevelType.MAFIA_CAR)
		{
			mafiaCarMeterController.Fanfare();
		}
		else if(levelType == LevelType.BANK_CAR)
		{
			bankCarMeterController.Fanfare();
		}
		
		levelComplete = true;
		finishLineController.ShowAndGo();
		SetState(GameState.State.GAME_STATE_LEVEL_COMPLETE);
		
		heroController.RemoveColliders();
		
		spawnController.SpawnItems = false;
	}
	
	public Transform GetAnchorUpperLeft() 
	{
		return anchorUpperLeft;
	}
	
	public Transform GetAnchorMiddleCenter() 
	{
		return anchorMiddleCenter;
	}
	
	/// <summary>
	/// Only raises the counter: from 2 with val 5 it becomes 5, and from 4 with val 3 it stays 4. A
	/// counter at 0 is left alone.
	/// </summary>
	public void SetCounterValueForOfferWall(int val)
	{
		if(startCounterController.CurrentValue == 0)
		{
			return;
		}
		
		if(startCounterController.CurrentValue < val)
		{
			startCounterController.CurrentValue = val;
		}
	}

	/// <summary>
	/// Only lowers the counter: from 5 with val 1 it becomes 1, and from 2 with val 3 it stays 2. A
	/// counter at 0 is left alone.
	/// </summary>
	public void SetCounterValueForFasterExit(int val)
	{
		if(startCounterController.CurrentValue == 0)
		{
			return;
		}
		
		if(startCounterController.CurrentValue > val)
		{
			startCounterController.CurrentValue = val;
		}
	}
	
	/// <summary>
	/// On the revive screen, the revive popup's progress is reset before the coins arrive; the
	/// power-up menu case does nothing.
	/// </summary>
	public void AboutToEarnCoins()
	{
		if(SCREEN == GameScreen.POWER_UP_MENU)
		{
			
		}
		else if(SCREEN == GameScreen.REVIVE_MENU)
		{
		    revive.GetComponent<ReviveController>().ResetProgressValue();		
		}
	}
	
	/// <summary>
	/// Sends the earned coins under the event for the current screen and refreshes the balance
	/// shown there. On NON_BACK_MENU it rewrites the tagged currency meter's text from the stored
	/// balance, when the meter and its value child exist. The coin sound plays on every screen.
	/// </summary>
	public void CoinsEarned(int coins)
	{
		if(SCREEN == GameScreen.POWER_UP_MENU)
		{
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_GAMEPLAY_POWERUP_TAPJOY_COINS_EARNED, coins);
			
		    beforeStartStore.GetComponent<BeforeStartShopController>().UpdateTrashCurrency();
		}
		else if(SCREEN == GameScreen.REVIVE_MENU)
		{
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_GAMEPLAY_REVIVE_TAPJOY_COINS_EARNED, coins);
			
		    ReviveController rc = revive.GetComponent<ReviveController>();
		    rc.ResetProgressValue();
			rc.UpdateTrashCurrency();
		}
		else if(SCREEN == GameScreen.NON_BACK_MENU)
		{
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_GAMEPLAY_AFTER_GAME_TAPJOY_COINS_EARNED, coins);
			
			GameObject currencyMeter = GameObject.FindGameObjectWithTag("currency_meter");
			if(currencyMeter != null)
			{
				GameObject globalTrashCurrencyValueObject = GameUtils.FindChild(currencyMeter, "trash_currency_value");
				if(globalTrashCurrencyValueObject != null)
				{
					tk2dTextMesh text = globalTrashCurrencyValueObject.GetComponent<tk2dTextMesh>();
					text.text = "" + PersistManager.GetGlobalTrashCurrency();
					text.Commit();
				}
			}
		}
		MusicManager.GetInstance().PlaySound("coins_scattering");
	}
	
	/// <summary>
	/// Fades the scene and places the loading text; it does not load a scene itself.
	/// </summary>
	public void ShowLoading()
	{
		faderController.SetActive();
		
		Instantiate(loadingTextPrefab, PortingHelper.GetPosForLoadingText(SpawnParams.Z_FADER - 1), Quaternion.identity);
	}
}
