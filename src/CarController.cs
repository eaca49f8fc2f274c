/*
 * Moves one traffic car down the road relative to the hero and handles what happens when it is
 * hit. Awake caches the sprite size and the exploder callback. Start adds parts by car type, so
 * CarTypeValue must be set before Start runs. LaneNum and Oposite must be set before
 * SetInitPosition or SetInitPositionForTutorial places the car and turns on drive. Update then
 * moves the car, shares static flags with the other tutorial cars, reads GameState for speed and
 * phase, and checks about every half second whether the car has left the play area.
 */
using System;
using UnityEngine;
using System.Collections;

public class CarController : AbstractItemController {
	
	private float _speedY;		
	public float SpeedY {
		get {
			return _speedY;
		}
		
		set {
			_speedY = value;
		}
	}
	
	private int _laneNum;
	public  int LaneNum
    {
        get
        {
            return _laneNum;
        }
        set
        {
            _laneNum = value;
        }
    }
	
	private bool _oposite;
	public bool Oposite {
		get {
			return _oposite;
		}
		set {
			_oposite = value;
		}
	}
	
	/// <summary>
	/// These static flags are shared by every car. FLAG_0 makes the bank tutorial show only once.
	/// While FLAG_1 is false, a type 2 tutorial car stops near the top of the screen.
	/// </summary>
	public static bool TUTORIAL_BANKCAR_FLAG_0 = false;
    public static bool TUTORIAL_BANKCAR_FLAG_1 = false;

    private int _tutorialType;
    public int TutorialType
    {
        get
        {
            return _tutorialType;
        }
        set
        {
            _tutorialType = value;
        }
    }
	
	/// <summary>
	/// Once-only guard, so this car calls ShowRocketTutorial a single time.
	/// </summary>
	private bool tutorialMafiaCarSet = false;
	
	// size of sprite in pixels
	private float spriteWidth; 
	private float spriteHeight;
	private tk2dSprite carSprite;
	/// <summary>
	/// Stays false until a SetInitPosition variant runs, so Update moves nothing before that.
	/// CheckDestroy clears it again before the car is removed.
	/// </summary>
	private bool drive = false;
	
	private CarType _carTypeValue;
	public CarType CarTypeValue {
		get {
			return _carTypeValue;
		}
		set {
			_carTypeValue = value;
		}
	}
	
	private GameObject targetAim = null;
	private TargetAimController targetAimController = null;
	private GameObject locked = null;

	private ExploderController exploderController;

	private GameObject radarField;
	private GameObject radarWave; 

	private PoliceLightsController policeLightsController;
	private RadarFieldController radarFieldController;

	public bool visible;
	/// <summary>
	/// Builds up frame time so that CheckDestroy runs about every 0.5 s instead of every frame.
	/// </summary>
	private float destoryInterval;


	void Awake () {
        base.Awake ();
		uuid_ = Guid.NewGuid ().ToString ();
		cameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<Transform>();
		
        carSprite = GetComponent<tk2dSprite>();
		// The bounds are cached once. The spawn offsets, the visibility and removal margins, and
		// the explosion size all use them.
		spriteWidth = carSprite.GetBounds ().size.x;
		spriteHeight = carSprite.GetBounds ().size.y;

		exploderController = GetComponent <ExploderController>();
		exploderController.complexExplosionComplete = new ExploderController.ComplexExplosionComplete (ComplexExplosionComplete);
	}
	
	void Start () {
		if (_carTypeValue == CarType.POLICE_CAR) {

			radarField = GameUtils.FindChild (this.gameObject, "radar_field");
			radarFieldController = radarField.GetComponent<RadarFieldController> ();
			radarWave = GameUtils.FindChild (this.gameObject, "radar_wave");

			// When the antiradar powerup is on, the radar objects are destroyed. Update checks the
			// same flag before it touches them.
			if (GameState.ANTIRADAR_POWERUP_ACTIVE) {
				Destroy (radarField);
				Destroy (radarWave);
			} else {
				radarFieldController.heroBusted = new RadarFieldController.HeroBusted (HeroBusted);
			}

	    	
			policeLightsController = GameUtils.FindChild (this.gameObject, "police_lights").GetComponent <PoliceLightsController>();
			policeLightsController.BlinkInterval = 1f;
		} else if (_carTypeValue ==  CarType.MAFIA_CAR) {
			targetAim = GameUtils.FindChild (this.gameObject, "target_aim");
			targetAimController = targetAim.GetComponent <TargetAimController>();
			
			locked = GameUtils.FindChild (this.gameObject, "locked");
			locked.SetActive (false);
		}
	}
	
	/// <summary>
	/// A car going the same way as the hero and faster than it starts 1.5 sprite heights below the
	/// screen, so it overtakes. A slower car starts above the screen, so the hero catches up. For
	/// example, with a sprite height of 100, a faster car starts at y -150 and a slower one at
	/// GScreen.height + 150. An oncoming car always starts above and is turned around.
	/// </summary>
	public void SetInitPosition(float speedY) {		

		SpeedY = speedY;
						
		if (!_oposite) {
			float startY = 0.0f;
			if (_speedY > GameState.HERO_SPEED_Y) {
				startY = -spriteHeight*3/2;
			} else {
				startY =  GScreen.height + spriteHeight*3/2;
			}
			
			transform.position = new Vector3(GameParams.LANE_ANCHOR_POINTS[_laneNum],startY, SpawnParams.Z_GAME_ACTION);
		} else {
			float startY = GScreen.height + spriteHeight*3/2;
			
			// rotate car to look as coming
			transform.rotation = new Quaternion(180, 0, 0, 0);
			
			transform.position = new Vector3(GameParams.LANE_ANCHOR_POINTS[_laneNum],startY, SpawnParams.Z_GAME_ACTION);
		}
		
		drive = true;				
	}
		
	/// <summary>
	/// The tutorial version always starts above the screen and does not turn the car, whatever
	/// Oposite is.
	/// </summary>
	public void SetInitPositionForTutorial(float speedY) {		
		SpeedY = speedY;
		
		float startY = GScreen.height + spriteHeight*3/2;
		
		transform.position = new Vector3(GameParams.LANE_ANCHOR_POINTS[_laneNum],startY, SpawnParams.Z_GAME_ACTION);
		
		drive = true;
	}
			
	/// <summary>
	/// The removal timer advances even before drive is set. Movement is relative: the car moves up
	/// by (speedY - HERO_SPEED_Y) per second. For example, a speed of 200 against a hero speed of
	/// 300 moves the car down 100 units per second. In BUSTED, neither movement branch runs, so the
	/// car holds still.
	/// </summary>
	void Update() {
		if (GameState.CURRENT_STATE != GameState.State.GAME_STATE_PLAY && 
			GameState.CURRENT_STATE != GameState.State.GAME_STATE_LEVEL_COMPLETE && 
			GameState.CURRENT_STATE != GameState.State.GAME_STATE_BUSTED &&
			GameState.CURRENT_STATE != GameState.State.GAME_STATE_OVER) {
			return;
		}

		destoryInterval += Time.deltaTime;

		if (!drive) {
			return;
		}
		
		float y = transform.localPosition.y;	
		
		if (GameState.CURRENT_STATE == GameState.State.GAME_STATE_PLAY || GameState.CURRENT_STATE == GameState.State.GAME_STATE_OVER) {
			// Type 0 is normal traffic. Types 1 and 2 are tutorial cars that stop part way down
			// the screen.
			if (_tutorialType == 0)
			{
				transform.Translate(Vector3.up*(_speedY-GameState.HERO_SPEED_Y)*Time.deltaTime, Space.World);
			}
			else if (_tutorialType == 1)
			{
				// The car stops once y falls to three quarters of the screen height. On a 960-high
				// screen that is 720. The rocket tutorial is then requested once.
				if (y > GScreen.height - GScreen.height / 4.0f)
				{
					transform.Translate(Vector3.up*(_speedY-GameState.HERO_SPEED_Y)*Time.deltaTime, Space.World);
				}
				else
				{
					transform.Translate(Vector3.up*0*Time.deltaTime, Space.World);
					if (!tutorialMafiaCarSet)
					{
						tutorialMafiaCarSet = true;
						gameController.ShowRocketTutorial();
					}
				}
			}
			else if (_tutorialType == 2)
			{				
				// Same stop point as type 1. The bank tutorial opens once through the shared
				// FLAG_0, and the car keeps going only once FLAG_1 has been set.
				if (!TUTORIAL_BANKCAR_FLAG_1)
				{
					if (y > GScreen.height - GScreen.height / 4.0f)
					{
						transform.Translate(Vector3.up * (_speedY - GameState.HERO_SPEED_Y) * Time.deltaTime, Space.World);					
					}
					else
					{
						transform.Translate(Vector3.up * 0 * Time.deltaTime, Space.World);
						if (!TUTORIAL_BANKCAR_FLAG_0)
						{
							TUTORIAL_BANKCAR_FLAG_0 = true;
							gameController.ShowBankTutorial();
						}
					}
				}
				else 
				{
					transform.Translate(Vector3.up * (_speedY - GameState.HERO_SPEED_Y) * Time.deltaTime, Space.World);
				}
			}			
		} else if (GameState.CURRENT_STATE == GameState.State.GAME_STATE_LEVEL_COMPLETE ||
			GameState.CURRENT_STATE == GameState.State.GAME_STATE_FREEZE_BUT_MOVING) {			
			// The car holds its place: a zero translation.
			transform.Translate(Vector3.up * 0 * Time.deltaTime, Space.World);
		} 		
		
		// rotate radar wave and move radar field if it is not switched off
		if (_carTypeValue == CarType.POLICE_CAR && !GameState.ANTIRADAR_POWERUP_ACTIVE) {			
			// The wave spins 30 degrees per second, and the field drifts up 0.05 units per second.
			radarWave.transform.Rotate (Vector3.back, Time.deltaTime*30, Space.Self);
			radarField.transform.Translate(Vector3.up*Time.deltaTime*0.05f ,Space.World);
		}
		
		// Visible spans from y 0 to half a sprite above the top edge. This test uses the local y,
		// while CheckDestroy uses the world y.
		if (y < 0 || y > GScreen.height + spriteHeight / 2) {
			visible = false;
		} else {
			visible = true;
		}
		
		if (destoryInterval > 0.5f) {
			destoryInterval = 0;
			CheckDestroy ();
		}
	}
	
	private void CheckDestroy () {				
		float y = transform.position.y;
		
		bool destroy = false;
				
		// The car is removed 5 sprite heights past either edge. For example, with a height of 100,
		// that is below -500 or above the screen height + 500. This margin is wider than the
		// 1.5-height spawn offset, so a new car is not removed at once.
		if (y > GScreen.height + spriteHeight*5 || y < -spriteHeight*5) {             
			destroy = true;
		} 
		
		if (destroy) {
			drive = false;			
			DestoryItem();
		}
	}
	
	/// <summary>
	/// A car touching another car is removed even while the hero is immortal. Hero contacts count
	/// only while the hero is in HERO_RACING.
	/// </summary>
	void OnTriggerEnter(Collider other) { 
		string tag = other.gameObject.tag;
		
		if (tag == "car") {
			DestoryItem();
		}
		
		if (!GameState.HERO_IMMORTAL) {
			if (tag == "hero") {
				if (HeroController.HERO_STATE != HeroState.HERO_RACING) {
					return;
				}				

				if (_carTypeValue == CarType.BANK_CAR) {
					// The collider is removed first, so later contacts with this car do not pay
					// out again.
					Destroy (GetComponent(typeof(BoxCollider)));

					// The integer Range excludes its upper bound, so diamonds are 0 to 4 and coins
					// 16 to 20. The total is always 20; for example, 3 diamonds gives 17 coins.
					int diamonds = UnityEngine.Random.Range (0, 5);
					int coins = 20 - diamonds;

					gameController.CoinCollected(coins); 
					gameController.DiamondCollected(diamonds);
					spawnController.SpawnItemsFromActiveCar(coins, diamonds, transform.position.x, transform.position.y);
					
					Explode ();
					MusicManager.GetInstance().PlaySound("bankcar_hit");	                    
				}
			}
			
			// A crash with the hero's collider explodes a car of any type.
			if (tag == "hero_col") {
				if (HeroController.HERO_STATE != HeroState.HERO_RACING) {
					return;
				}
				
				Destroy (GetComponent(typeof(BoxCollider)));
				Explode ();
				MusicManager.GetInstance().PlaySound("car_crash");
			}			
		}
	}

	/// <summary>
	/// The exploder calls this when its explosion ends, and only then is the car removed.
	/// </summary>
	public void ComplexExplosionComplete () {
		DestoryItem ();
	}

	/// <summary>
	/// Hides the car sprite and has the exploder draw an explosion sized by the cached bounds. A
	/// mafia car also loses its aim markers.
	/// </summary>
	public void Explode() {		
		carSprite.renderer.enabled = false;
		exploderController.Explode (transform, spriteWidth, spriteHeight);
		
		if (_carTypeValue == CarType.MAFIA_CAR) {
			Destroy (locked);
			Destroy (targetAim);
		}
	}
	
	/// <summary>
	/// Only a mafia car has these parts, because Start creates them for MAFIA_CAR alone. After
	/// marking the car locked, a rocket is spawned at the car 0.6 s later.
	/// </summary>
	public void ActivateTargetAim() {
		targetAimController.Locked = true;
		locked.SetActive (true);
		
		StartCoroutine (SpawnRocketDownTimer ());
	}

	private IEnumerator SpawnRocketDownTimer () {
		yield return new WaitForSeconds (.6f);
		spawnController.SpawnRocketDown (gameObject.transform);		
	}
	
	/// <summary>
	/// The radar field calls this through its delegate. It halves the blink interval from 1 s to
	/// 0.5 s.
	/// </summary>
	public void HeroBusted () {
		policeLightsController.BlinkInterval = .5f;
	}
	
	public void MafiaCarKilled() {
		// Gives 5 to 14 coins (the upper bound is excluded) and no diamonds.
		int coins = UnityEngine.Random.Range (5, 15);
		gameController.CoinCollected(coins);
		spawnController.SpawnItemsFromActiveCar(coins, 0, transform.position.x, transform.position.y);
		MusicManager.GetInstance().PlaySound("car_crash");
	}
}
