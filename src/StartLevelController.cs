/*
 * Level menu shown before a race. Awake picks animation timings, shorter right after a failed
 * level. SetStartMenu fills in the level number, shows only the goal panel for the level's type
 * with its target, and hides the goal parts, reward and race button. Start slides the menu in, and
 * when that finishes the three goal parts appear one after another, then the reward if it is still
 * unclaimed. Finally the matching meter blinks and the race button is enabled; Race starts the
 * race and destroys the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartLevelController : MonoBehaviour {
	
	/// <summary>
	/// Read in Awake to pick the shorter timings; this class only ever clears it, in Race.
	/// </summary>
	public static bool AFTER_LEVEL_FAILED = false;
	
	private GameController gameController;
	
	private GameObject raceButton;
	
	private bool showReward;
	private GameObject reward;
	private tk2dTextMesh rewardValue;
	
	private GameObject levelInfo;
	private GameObject distance;
	private GameObject collectCoins;
	private GameObject collectDiamonds;
	private GameObject killMafiaCar;
	private GameObject robBankCar;
	private Level level;
	
	private GameObject part1;
	private GameObject part2;
	private GameObject part3;
	
	/// <summary>
	/// These defaults are overwritten in Awake on both branches.
	/// </summary>
	private float levelPartDelay = 0.7f;
	private float levelPartTime = 0.4f;
	private float showRewardTime = 0.5f;
	
	private void Awake () {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		
		// After a failed level the timings are shortened: 0.7 becomes 0.35, 0.4 becomes 0.3 and
		// 0.5 becomes 0.25.
		if(AFTER_LEVEL_FAILED) {
			levelPartDelay = 0.35f;
			levelPartTime = 0.3f;
			showRewardTime = 0.25f;
		} else {
			levelPartDelay = 0.7f;
			levelPartTime = 0.4f;
			showRewardTime = 0.5f;
		}
		
		SetStartMenu();
	}
	
	private void SetStartMenu() {
		tk2dTextMesh levelNum = GameUtils.FindChild(gameObject, "level_num_value").GetComponent<tk2dTextMesh>();
		// CURRENT_LEVEL_NUM is zero-based: it indexes LEVELS directly and is shown plus one.
		levelNum.text = "" + (GameState.CURRENT_LEVEL_NUM + 1);
		levelNum.Commit();
		
		// Level.CreateLevels must already have run, or this slot is null.
		level = Level.LEVELS[GameState.CURRENT_LEVEL_NUM];
		
		raceButton = GameUtils.FindChild(gameObject, "race_button");
		
		reward = GameUtils.FindChild(gameObject, "level_reward");
		rewardValue = GameUtils.FindChild(reward, "reward_value").GetComponent<tk2dTextMesh>();
		
		levelInfo = GameUtils.FindChild(gameObject, "level_info");
		distance = GameUtils.FindChild(levelInfo, "distance");
		collectCoins = GameUtils.FindChild(levelInfo, "collect_coins");
		collectDiamonds = GameUtils.FindChild(levelInfo, "collect_diamonds");
		killMafiaCar = GameUtils.FindChild(levelInfo, "kill_mafia_car");
		robBankCar = GameUtils.FindChild(levelInfo, "rob_bank_car");
		
		// All five panels start hidden so that only the one matching the level type gets
		// activated.
		distance.SetActive(false);
		collectCoins.SetActive(false);
		collectDiamonds.SetActive(false);
		killMafiaCar.SetActive(false);
		robBankCar.SetActive(false);
		
		if(level.LevelTypeValue == LevelType.DISTANCE) {
			distance.SetActive(true);
			AsignAndHideLevelInfoParts(distance);
		} else if(level.LevelTypeValue == LevelType.COINS) {
			collectCoins.SetActive(true);
			AsignAndHideLevelInfoParts(collectCoins);
		} else if(level.LevelTypeValue == LevelType.DIAMONDS) {
			collectDiamonds.SetActive(true);
			AsignAndHideLevelInfoParts(collectDiamonds);
		} else if(level.LevelTypeValue == LevelType.MAFIA_CAR) {
			killMafiaCar.SetActive(true);
			AsignAndHideLevelInfoParts(killMafiaCar);
		} else if(level.LevelTypeValue == LevelType.BANK_CAR) {
			robBankCar.SetActive(true);
			AsignAndHideLevelInfoParts(robBankCar);
		}
		
		// Only the reward text is filled in here; the object stays hidden until ShowReward
		// activates it.
		showReward = !PersistManager.RewardConsumed();
		if(!showReward) {
			reward.SetActive(false);
		} else {
			rewardValue.text = "" + Level.LEVELS[GameState.CURRENT_LEVEL_NUM].Reward;
			rewardValue.Commit();
		}
		
		raceButton.SetActive(false);
		// Both are hidden whatever showReward is. ShowReward and ShowRaceTimer turn them back on
		// later.
		reward.SetActive(false);
		
		GameController.SetScreen(GameController.GameScreen.NON_BACK_MENU); 
	}
	
	/// <summary>
	/// Caches the chosen panel's three parts in fields that the reveal methods use later. It writes
	/// the goal count into part 3 for distance, coin and diamond levels, and into part 2 for car
	/// levels, then hides all three. For level 1, part 3 reads "800 M".
	/// </summary>
	private void AsignAndHideLevelInfoParts(GameObject root) {
		part1 = GameUtils.FindChild(root, "part_1");
		part2 = GameUtils.FindChild(root, "part_2");
		part3 = GameUtils.FindChild(root, "part_3");
		
		if(level.LevelTypeValue == LevelType.DISTANCE) {
			part3.GetComponent<tk2dTextMesh>().text = "" + level.Distance + " M";
			part3.GetComponent<tk2dTextMesh>().Commit();
		} else if(level.LevelTypeValue == LevelType.COINS) {
			part3.GetComponent<tk2dTextMesh>().text = "" + level.Coins;
			part3.GetComponent<tk2dTextMesh>().Commit();
		} else if(level.LevelTypeValue == LevelType.DIAMONDS) {
			part3.GetComponent<tk2dTextMesh>().text = "" + level.Diamonds;
			part3.GetComponent<tk2dTextMesh>().Commit();
		} else if(level.LevelTypeValue == LevelType.MAFIA_CAR) {
			part2.GetComponent<tk2dTextMesh>().text = "" + level.MafiaCars;
			part2.GetComponent<tk2dTextMesh>().Commit();
		} else if(level.LevelTypeValue == LevelType.BANK_CAR) {
			part2.GetComponent<tk2dTextMesh>().text = "" + level.BankCars;
			part2.GetComponent<tk2dTextMesh>().Commit();
		}
		
		part1.SetActive(false);
		part2.SetActive(false);
		part3.SetActive(false);
	}
	
	private void Start () {
		// Starts one and a half screen widths to the right, so the menu slides in from off screen.
		transform.localPosition = new Vector3(GScreen.width * 3f / 2f, 0, SpawnParams.Z_INGAME_MENU);
		
		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "MenuOnScreen", "space", Space.Self));
	}
	
	private void MenuOnScreen() {
		if(level.LevelTypeValue == LevelType.DISTANCE) {
			ShowLevelInfoParts(distance);
		} else if(level.LevelTypeValue == LevelType.COINS) {
			ShowLevelInfoParts(collectCoins);
		} else if(level.LevelTypeValue == LevelType.DIAMONDS) {
			ShowLevelInfoParts(collectDiamonds);
		} else if(level.LevelTypeValue == LevelType.MAFIA_CAR) {
			ShowLevelInfoParts(killMafiaCar);
		} else if(level.LevelTypeValue == LevelType.BANK_CAR) {
			ShowLevelInfoParts(robBankCar);
		}
	}
	
	/// <summary>
	/// Uses the part fields cached by AsignAndHideLevelInfoParts. With the default timings, part 1
	/// appears at once, part 2 after 0.7 s and part 3 after 1.4 s, finishing at 1.8 s. After a
	/// failure the delays are 0, 0.35 and 0.7 s, finishing at 1.0 s.
	/// </summary>
	private void ShowLevelInfoParts(GameObject root) {
		ShowLevelPart(part1, 0, false);
		ShowLevelPart(part2, levelPartDelay, false);
		ShowLevelPart(part3, levelPartDelay * 2, true);
	}
	
	private void ShowLevelPart(GameObject levelPart, float delay, bool last) {
		// A zero delay shows the part at once; a positive delay goes through a coroutine that
		// waits first.
		if(delay > 0) {
			StartCoroutine(ShowLevelPartDelayed(levelPart, delay, last));
		} else {
			// Each part starts at ten times its size and shrinks back to normal.
			levelPart.transform.localScale = new Vector3(10, 10, 10);
			levelPart.SetActive(true);
			if(last) {
				// Only the last part reports completion. oncompletetarget sends the callback to
				// this menu object, because the tween runs on the part.
				iTween.ScaleTo(
					levelPart, 
					iTween.Hash("x", 1, "y", 1, "z", 1, "delay", delay, "time", levelPartTime, "easetype", iTween.EaseType.linear, "islocal", true, "oncomplete", "LevelPartsShown", "oncompletetarget", gameObject, "space", Space.Self)
				);
			} else {
				iTween.ScaleTo(
					levelPart, 
					iTween.Hash("x", 1, "y", 1, "z", 1, "delay", delay, "time", levelPartTime, "easetype", iTween.EaseType.linear, "islocal", true, "space", Space.Self)
				);
			}
			MusicManager.GetInstance().PlaySound("whoosh_star");
		}
	}
	
	private IEnumerator ShowLevelPartDelayed(GameObject levelPart, float delay, bool last) {
		yield return new WaitForSeconds(delay);
		
		levelPart.transform.localScale = new Vector3(10, 10, 10);
		levelPart.SetActive(true);
		if(last) {
			iTween.ScaleTo(
				levelPart, 
				iTween.Hash("x", 1, "y", 1, "z", 1, "time", levelPartTime, "easetype", iTween.EaseType.linear, "islocal", true, "oncomplete", "LevelPartsShown", "oncompletetarget", gameObject, "space", Space.Self)
			);
		} else {
			iTween.ScaleTo(
				levelPart, 
				iTween.Hash("x", 1, "y", 1, "z", 1, "time", levelPartTime, "easetype", iTween.EaseType.linear, "islocal", true, "space", Space.Self)
			);
		}
		
		MusicManager.GetInstance().PlaySound("whoosh_star");
	}
	
	private void LevelPartsShown() {
		if(showReward) {
			ShowReward();
		} else {
			ShowRewardDone();
		}
	}
	
	private void ShowReward() {
		// The reward starts two screen widths to the right and slides to x = 0 before
		// ShowRewardDone runs.
		reward.transform.localPosition = new Vector3(GScreen.width * 2, reward.transform.localPosition.y, reward.transform.localPosition.z);
		reward.SetActive(true);
		iTween.MoveTo(
			reward, 
			iTween.Hash("x", 0, "time", showRewardTime, "easetype", iTween.EaseType.easeOutCubic, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "ShowRewardDone", "space", Space.Self)
		);
	}
	
	/// <summary>
	/// Reached either after the reward slide ends or straight from LevelPartsShown when no reward
	/// is shown.
	/// </summary>
	private void ShowRewardDone() {
		if(level.LevelTypeValue == LevelType.DISTANCE) {
			gameController.BlinkDistanceMeter();
			gameController.SetDistanceFillupValue(level.Distance);
		} else if(level.LevelTypeValue == LevelType.COINS) {
			gameController.BlinkCoinMeter();
			gameController.SetCoinsFillupValue(level.Coins);
		} else if(level.LevelTypeValue == LevelType.DIAMONDS) {
			gameController.BlinkDiamondMeter();
			gameController.SetDiamondsFillupValue(level.Diamonds);
		} else if(level.LevelTypeValue == LevelType.MAFIA_CAR) {
			gameController.BlinkMafiaCarMeter();
			gameController.SetMafiaCarFillupValue(level.MafiaCars);
		} else if(level.LevelTypeValue == LevelType.BANK_CAR) {
			gameController.BlinkBankCarMeter();
			gameController.SetBankCarFillupValue(level.BankCars);
		}
		
		StartCoroutine(ShowRaceTimer());
	}
		
	private IEnumerator ShowRaceTimer() {
		yield return new WaitForSeconds(0.5f);
		
		raceButton.SetActive(true);	   
	}
	
	/// <summary>
	/// Clears the failed flag so the next menu uses the full timings, then hands control to the
	/// game controller and removes the menu.
	/// </summary>
	public void Race() {
		AFTER_LEVEL_FAILED = false;
		
		gameController.StartRace();
		
		MusicManager.GetInstance().PlaySound("start_race");
		
		Destroy(gameObject);
	}

}
