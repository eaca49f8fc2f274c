/*
 * Controls one level icon on the episode screen. The icon shows locked, unlocked or selected, with
 * a number label and up to three stars. Tapping an unlocked icon plays a punch animation and then
 * makes it the selection through EpisodeController.SetSelected. Tapping the selected icon plays a
 * punch and then asks for a race. Both taps set the shared BUTTONS_BLOCKED lock while the
 * animation runs.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {
	
	private GameObject locked;
	private GameObject unlocked;
	private GameObject selected;
	
	private GameObject levelNum;
	
	private GameObject stars;
	private GameObject star1Value;
	private GameObject star2Value;
	private GameObject star3Value;
	
	private tk2dButton buttonForUnlocked;
	private tk2dButton buttonForSelected;
	
	private float _spriteHeight;
	
	private EpisodeController episodeController;
	
	/// <summary>
	/// EpisodeController.SetRaceButton reads this to place the race button above the icon.
	/// </summary>
	public float SpriteHeight {
		get { return _spriteHeight; }
		
		set { _spriteHeight = value; }
	}
	
	/// <summary>
	/// A 1-based level number that must be set before Awake, because Awake already writes it into
	/// the label.
	/// </summary>
	public int rawLevelNum;
	
	private void Awake() {
		episodeController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<EpisodeController>();	
		
		locked = GameUtils.FindChild(gameObject, "locked");
		selected = GameUtils.FindChild(gameObject, "selected");
		unlocked = GameUtils.FindChild(gameObject, "unlocked");
		
		levelNum = GameUtils.FindChild(gameObject, "level_num");
		tk2dTextMesh textMesh = GameUtils.FindChild(levelNum, "num").GetComponent<tk2dTextMesh>();
		textMesh.text = string.Empty + rawLevelNum;
		textMesh.Commit();
		
		// The locked sprite's height is used as the icon height for all states.
		_spriteHeight = locked.GetComponent<tk2dSprite>().GetBounds().size.y;
		
		Camera mainCamera = GameObject.Find(GameParams.MAIN_CAMERA_NAME).camera;
		
		buttonForUnlocked = unlocked.GetComponent<tk2dButton>();
		buttonForUnlocked.viewCamera = mainCamera;
		buttonForUnlocked.targetObject = gameObject;
		
		buttonForSelected = selected.GetComponent<tk2dButton>();
		buttonForSelected.viewCamera = mainCamera;
		buttonForSelected.targetObject = gameObject;

		buttonForUnlocked.ButtonDownEvent += UnlockedButtonDown;
		
		stars = GameUtils.FindChild(gameObject, "stars");
		star1Value = GameUtils.FindChild(stars, "star1_value");
		star2Value = GameUtils.FindChild(stars, "star2_value");
		star3Value = GameUtils.FindChild(stars, "star3_value");
		
		// Every part starts hidden, and SetLevelState in Start turns on the parts that fit.
		locked.SetActive(false);
		selected.SetActive(false);
		unlocked.SetActive(false);
		levelNum.SetActive(false);
		stars.SetActive(false);
	}
	
	/// <summary>
	/// Input is locked for the 0.7 s punch. PunchCompleted does the selection and releases the
	/// lock.
	/// </summary>
	public void UnlockedButtonDown(tk2dButton button) {
		
		if(EpisodeController.BUTTONS_BLOCKED) {
			return;
		}
		
		EpisodeController.BUTTONS_BLOCKED = true;
		
		Debug.Log("Down");
		
		float punchTargetScale = 1.0f;
		
		iTween.PunchScale(unlocked, 
			iTween.Hash( "amount", new Vector3(1.1f, 1.1f, 1.1f),
				"x", punchTargetScale,
				"y", punchTargetScale,
				"z", punchTargetScale,
				"time", 0.7f,
				"easetype", iTween.EaseType.linear, 
				"islocal", true,
				"oncompletetarget", gameObject, 
				"oncomplete", "PunchCompleted",
				"space", Space.Self
			)
		);
	}
	
	/// <summary>
	/// SetSelected redraws the old selection as unselected. This call then redraws this icon, which
	/// now equals SELECTED_LEVEL, as selected.
	/// </summary>
	private void PunchCompleted() {
		Debug.Log("PunchCompleted");
		episodeController.SetSelected(rawLevelNum);
		
		SetLevelState();
		
		EpisodeController.BUTTONS_BLOCKED = false;
	}
	
	private void Start() {
		SetLevelState();
	}
	
	/// <summary>
	/// A level is locked when its number is above LAST_UNLOCKED_LEVEL. Locked levels get no number
	/// or stars. The label is reparented under whichever sprite is showing, so it moves and scales
	/// with that sprite.
	/// </summary>
	public void SetLevelState() {
		bool isLocked = rawLevelNum > GameParams.LAST_UNLOCKED_LEVEL;
				
		if(isLocked) {
			locked.SetActive(true);
			buttonForUnlocked.enabled = false;
		}
		else {
			if(rawLevelNum == GameParams.SELECTED_LEVEL) {
				selected.SetActive(true);
				levelNum.SetActive(true);
				
				unlocked.SetActive(false);
				buttonForUnlocked.enabled = false;
				levelNum.transform.parent = selected.transform;
			}
			else {
				unlocked.SetActive(true);
				levelNum.SetActive(true);
				selected.SetActive(false);
				buttonForUnlocked.enabled = true;
				
				levelNum.transform.parent = unlocked.transform;
			}

			SetStars();
		}
	}
	
	/// <summary>
	/// Stars are filled from the left. Counts other than 0 to 3 leave the star children as they
	/// were.
	/// </summary>
	private void SetStars() {
		stars.SetActive(true);
		int starsNum = PersistManager.GetStarsForLevel(rawLevelNum);
		
		if(starsNum == 0) {
			star1Value.SetActive(false);
			star2Value.SetActive(false);
			star3Value.SetActive(false);
		}
		else if(starsNum == 1) {
			star1Value.SetActive(true);
			star2Value.SetActive(false);
			star3Value.SetActive(false);
		}
		else if(starsNum == 2) {
			star1Value.SetActive(true);
			star2Value.SetActive(true);
			star3Value.SetActive(false);
		}
		else if(starsNum == 3) {
			star1Value.SetActive(true);
			star2Value.SetActive(true);
			star3Value.SetActive(true);
		}
	}
	
	public void Select() {
		
	}
	
	public void StartRace() {
		
		Debug.Log("StartRace -> EpisodeController.BUTTONS_BLOCKED -> " + EpisodeController.BUTTONS_BLOCKED);
		
		if(EpisodeController.BUTTONS_BLOCKED) {
			return;
		}
		
		EpisodeController.BUTTONS_BLOCKED = true;
		
		float punchTargetScale = 1.0f;
		
		iTween.PunchScale(selected, 
			iTween.Hash( "amount", new Vector3(1.1f, 1.1f, 1.1f),
				"x", punchTargetScale,
				"y", punchTargetScale,
				"z", punchTargetScale,
				"time", 0.7f,
				"easetype", iTween.EaseType.linear, 
				"islocal", true,
				"oncompletetarget", gameObject, 
				"oncomplete", "StartRacePunchCompleted",
				"space", Space.Self
			)
		);
	}
	
	/// <summary>
	/// The lock must be cleared before the call, because RequestStartRace returns at once while
	/// BUTTONS_BLOCKED is true.
	/// </summary>
	public void StartRacePunchCompleted() {
		EpisodeController.BUTTONS_BLOCKED = false;
		episodeController.RequestStartRace();
	}
}
