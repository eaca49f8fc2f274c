/*
 * Shows the result screen after a failed endless run and credits its earnings. Awake adds the
 * coins, plus the diamonds converted at DIAMOND_TO_COIN_CONVERTION_RATIO, to the persisted
 * currency at once, so the animations that follow only display the gain. After the panel slides
 * in, coins, diamond value and distance count up together. When all three finish, the diamond
 * field counts down while its value is added to the coins field. The coins row then slides over,
 * the meter appears and may receive flying coins, the buttons appear, and a new best distance is
 * saved and badged.
 */
using System.Collections;
using UnityEngine;

public class EndlessFailedController : MonoBehaviour {
	private GameObject buttons;
	private GameObject coins;
	private tk2dTextMesh coinsValue;
	private GameObject diamonds;
	private tk2dTextMesh diamondsValue;
	private GameObject distance;
	private tk2dTextMesh distanceValue;
	private GameObject bestDistanceBadge;
	
	private Transform cameraTransform;
	
	// Screen assets
	private GameObject wrecked;
	private GameObject busted;
	
	// Prefabs
	public GameObject fanfareStarPrefab;
	public GameObject currencyMeterPrefab;
	
	private GameObject currencyMeter;
	private tk2dTextMesh trashCurrencyValue;
	private Transform anchorMiddleCenter;
	private Transform anchorUpperRight;
	
	public GameObject coinPrefab;
	
	// Temp vars
	private int currencyGained;
	private GameController gameController;
	private TapjoyManager tapjoyManager;
	
	private float starDelay = 0.5f;
	private float starTime = 0.5f;
	/// <summary>
	/// Total duration, in seconds, of one count animation, which is split into 15 steps.
	/// </summary>
	private float countTime = 0.5f;
	
	/// <summary>
	/// Counts finished stage-0 counters; the third one triggers Recalculate.
	/// </summary>
	private int finishedCounters;
	
	private void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		
		// Find Camera transform
		cameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
		
		tapjoyManager = GameObject.Find(GameParams.TAPJOY_MANAGER_NAME).GetComponent<TapjoyManager>();
		
		// Set assets
		buttons = GameUtils.FindChild(gameObject, "buttons");
		buttons.SetActive(false);
		
		coins = GameUtils.FindChild(gameObject, "coins");
		coinsValue = GameUtils.FindChild(coins, "coins_value").GetComponent<tk2dTextMesh>();
		coinsValue.text = string.Empty;
		coinsValue.Commit();
		
		diamonds = GameUtils.FindChild(gameObject, "diamonds");
		diamondsValue = GameUtils.FindChild(diamonds, "diamonds_value").GetComponent<tk2dTextMesh>();
		diamondsValue.text = string.Empty;
		diamondsValue.Commit();
		
		distance = GameUtils.FindChild(gameObject, "distance");
		distanceValue = GameUtils.FindChild(distance, "distance_value").GetComponent<tk2dTextMesh>();
		distanceValue.text = string.Empty;
		distanceValue.Commit();
		bestDistanceBadge = GameUtils.FindChild(distance, "best_distance_badge");
		bestDistanceBadge.SetActive(false);
		
		wrecked = GameUtils.FindChild(gameObject, "wrecked");
		busted = GameUtils.FindChild(gameObject, "busted");
		wrecked.SetActive(false);
		busted.SetActive(false);
		
		// Currency
		currencyGained = GameState.DIAMONDS_COLLECTED*GameParams.DIAMOND_TO_COIN_CONVERTION_RATIO + GameState.COINS_COLLECTED;
		PersistManager.AddGlobalTrashCurrency(currencyGained);
		
		// Create Currency Meter
		anchorMiddleCenter = GameUtils.FindChild(cameraTransform.gameObject, "anchor_middle_center").transform;
		anchorUpperRight = GameUtils.FindChild(cameraTransform.gameObject, "anchor_upper_right").transform;
		
		currencyMeter = Instantiate(currencyMeterPrefab) as GameObject;
		currencyMeter.transform.parent = anchorUpperRight;
		currencyMeter.transform.localPosition = PortingHelper.GetPosForCurrencyMeterUpperRight(currencyMeter);
		trashCurrencyValue = GameUtils.FindChild(currencyMeter, "trash_currency_value").GetComponent<tk2dTextMesh>();
		// The meter starts at GLOBAL_TRASH_CURRENCY minus the gain and is later rewritten with the
		// full value, so the rise it shows equals currencyGained.
		trashCurrencyValue.text = string.Empty + (GameParams.GLOBAL_TRASH_CURRENCY - currencyGained);
		trashCurrencyValue.Commit();
		currencyMeter.SetActive(false);
		
		GameController.SetScreen(GameController.GameScreen.NON_BACK_MENU);
	}
	
	private void Start() {
		// One banner is shown, chosen by how the run ended; any other result leaves both hidden.
		if (GameState.GAME_RESULT == GameState.GameResult.FAIL_DESTROY) {
			wrecked.SetActive(true);
		} else if (GameState.GAME_RESULT == GameState.GameResult.FAIL_BUSTED) {
			busted.SetActive(true);
		}
		
		// Move Menu on the scene
		transform.localPosition = new Vector3(GScreen.width*3/2, 0, SpawnParams.Z_INGAME_MENU);
        iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "MenuOnScreen", "space", Space.Self));
    }
	
	private void MenuOnScreen() {
		// Play level failed sound
        MusicManager.GetInstance().PlaySound("level_failed");
		
		// The menu theme starts 2.5 seconds after the panel lands, after the failure sound has
		// begun.
		StartCoroutine(MainThemeTimer());
		CountFieldValues();
    }
	
	private IEnumerator MainThemeTimer() {
		yield return new WaitForSeconds(2.5f);
		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.MENU_THEME);
	}
	
	private void CountFieldValues() {
		// All three counters start at once with stage 0, so IncrementDone runs three times and the
		// third call starts Recalculate. The counting sound plays only when coins reach 5, the
		// threshold at which IncrementFieldValue animates.
		StartCoroutine(IncrementFieldValue(0, coinsValue, 0, GameState.COINS_COLLECTED, 0));
		StartCoroutine(IncrementFieldValue(0, diamondsValue, 0, GameState.DIAMONDS_COLLECTED*GameParams.DIAMOND_TO_COIN_CONVERTION_RATIO, 0));
		StartCoroutine(IncrementFieldValue(0, distanceValue, 0, GameState.CURRENT_DISTANCE, 0));
		
		if (GameState.COINS_COLLECTED >= 5) {
			MusicManager.GetInstance().PlaySound("calculating_points");
		}
	}
	
	/// <summary>
	/// Shows startValue + maxValue. It counts up from startValue in 15 steps over countTime
	/// seconds, unless the total is under 5, in which case it appears at once. stage picks the
	/// follow-up: 0 reports to IncrementDone, 1 calls CountingDone, and any other value does
	/// nothing.
	/// </summary>
	private IEnumerator IncrementFieldValue(float delay, tk2dTextMesh textValue, int startValue, int maxValue, int stage) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		if (startValue + maxValue < 5) {
			textValue.text = string.Empty + (startValue + maxValue);
			textValue.Commit();
		} else {
			float tempValue = startValue;
			float time = countTime;
			float iterations = 15;
			float chunkedTime = time / iterations;
			// maxValue / iterations is float division, so each step is rounded up. For example,
			// 100 gives steps of 7, and the shown value stops at the total rather than reach 105.
			float chunkedValue = Mathf.Ceil(maxValue / iterations);
			for (int i=0;i<iterations;i++) {
				tempValue += chunkedValue;
				textValue.text = string.Empty + Mathf.Min(tempValue, startValue + maxValue);
				textValue.Commit();
				yield return new WaitForSeconds(chunkedTime);
			}
			textValue.text = string.Empty + (startValue + maxValue);
			textValue.Commit();
		}
		if (stage == 0) {
			IncrementDone();
		} else if (stage == 1) {
			CountingDone();
		}
	}
	
	/// <summary>
	/// Counts maxValue down to 0 in 15 steps; the shown value stops at 0.
	/// </summary>
	private IEnumerator DecrementFieldValue(float delay, tk2dTextMesh textValue, int maxValue) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		// Zero is written at once. Otherwise, for example, 3 steps down by Ceil(3/15) = 1, giving
		// 2, 1, 0, and holds 0 for the remaining steps.
		if (maxValue == 0) {
			textValue.text = string.Empty + maxValue;
			textValue.Commit();
		} else {
			float tempValue = maxValue;
			float time = countTime;
			float iterations = 15;
			float chunkedTime = time / iterations;
			float chunkedValue = Mathf.Ceil(maxValue / iterations);
			for (int i=0;i<iterations;i++) {
				tempValue -= chunkedValue;
				textValue.text = string.Empty + Mathf.Max(tempValue, 0);
				textValue.Commit();
				yield return new WaitForSeconds(chunkedTime);
			}
			textValue.text = string.Empty + 0;
			textValue.Commit();
		}
	}
	
	private void IncrementDone() {
		finishedCounters++;
		if (finishedCounters == 3) {
			Recalculate();
		}
	}
	
	/// <summary>
	/// Second stage: the diamond field counts the raw diamond count down to 0 while coins count up
	/// from COINS_COLLECTED by the converted diamond value. Only the coins counter carries stage 1,
	/// so it alone calls CountingDone.
	/// </summary>
	private void Recalculate() {
		StartCoroutine(DecrementFieldValue(0, diamondsValue, GameState.DIAMONDS_COLLECTED));
		StartCoroutine(IncrementFieldValue(0, coinsValue, GameState.COINS_COLLECTED, GameState.DIAMONDS_COLLECTED*GameParams.DIAMOND_TO_COIN_CONVERTION_RATIO, 1));
		
		if (GameState.COINS_COLLECTED >= 5) {
			MusicManager.GetInstance().PlaySound("calculating_points");
		}
	}
	
	private void CountingDone() {
		// The emptied diamond row is hidden and the coins row eases to local x 0; oncompletetarget
		// sends the callback to this object because the tween runs on the coins child.
		diamonds.SetActive(false);
		iTween.MoveTo(coins, iTween.Hash("x", 0, "delay", 0.1f, "time", 1f, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "oncomplete", "AfterCounting", "oncompletetarget", gameObject, "space", Space.Self));
	}
	
	private void AfterCounting() {
		// Show Start Level button
		currencyMeter.SetActive(true);
		// Gains above 10 get the flying-coin animation, which shows the buttons itself when it
		// ends; smaller gains update the meter and show the buttons at once.
		if (currencyGained > 10) {
			StartCoroutine(AnimateCoinsFlowToCounter());
		} else {
			trashCurrencyValue.text = string.Empty + GameParams.GLOBAL_TRASH_CURRENCY;
			trashCurrencyValue.Commit();
			buttons.SetActive(true);
		}
		
		// Check the distance meters
		float bestDistance = PersistManager.GetEndlessBestDistance();
		// A run beyond the stored best is saved as the new best, the badge is punched into view,
		// and a trophy is queued for the menu.
		if (GameState.CURRENT_DISTANCE > bestDistance) {
			// new record distance!
			PersistManager.SetEndlessBestDistance(GameState.CURRENT_DISTANCE);
			PunchObject(bestDistanceBadge);
			PersistManager.AddTrophyToShowOnMenu();
		}
	}
	
	/// <summary>
	/// Launches five coins 0.1 seconds apart from the coins icon toward the meter, each followed by
	/// a 20-star burst. It then shows the gamegift interstitial and, 0.4 seconds later, writes the
	/// final balance and shows the buttons.
	/// </summary>
	private IEnumerator AnimateCoinsFlowToCounter() {
		// Coins fly to the currency meter
		Vector3 startPos = GameUtils.FindChild(coins, "coins_icon").transform.localPosition;
		startPos = new Vector3(startPos.x, startPos.y, SpawnParams.Z_INGAME_MENU - 2);
	
		MusicManager.GetInstance().PlaySound("coins_scattering");
		
		Vector2 destPoint = PortingHelper.GetFlyingCoinsPointUpperRight(currencyMeter);
		
		for (int i=0; i<5; i++) {
			GameObject coin = Instantiate(coinPrefab) as GameObject;
			coin.transform.parent = anchorUpperRight;
			coin.transform.localPosition = startPos;
			
			iTween.MoveTo(coin, iTween.Hash("x", destPoint.x, "y", destPoint.y, "islocal", true, "time", 0.5f, "oncomplete", "FanfareCoinDone", "oncompletetarget", coin, "space", Space.Self));
			
			yield return new WaitForSeconds(0.1f);
			
			Fanfare();
		}
		
		InterstitialManager.ShowInterstial("gamegift");
		
		// Set updated value to counter
		yield return new WaitForSeconds(0.4f);
		trashCurrencyValue.text = string.Empty + GameParams.GLOBAL_TRASH_CURRENCY;
		trashCurrencyValue.Commit();
		
		buttons.SetActive(true);
	}
	
	private void Fanfare() {
		Vector3 startPos = currencyMeter.transform.localPosition;
		startPos = new Vector3(startPos.x, startPos.y, SpawnParams.Z_INGAME_MENU - 2);
		
		for (int i=0; i<20; i++) {
			GameObject star = Instantiate(fanfareStarPrefab) as GameObject;
			star.transform.parent = anchorMiddleCenter;
			star.transform.localPosition = startPos;
			
			// Random.Range with ints excludes the upper bound, so each star lands -200 to 199
			// units from the start on each axis.
			float destX = startPos.x + Random.Range(-200, 200);
			float destY = startPos.y + Random.Range(-200, 200);
			
			iTween.MoveTo(star, iTween.Hash("x", destX, "y", destY, "islocal", true, "time", 1.0f, "ignoretimescale", true, "space", Space.Self));
		}
	}
	
	/// <summary>
	/// Hides the buttons first so they are gone while the scene loads.
	/// </summary>
	private void Restart() {
		buttons.SetActive(false);
		RestartGame();
	}
	
	/// <summary>
	/// RestartGame, NoFuel and GoToMenu each destroy the panel, show loading and load a scene;
	/// Unity defers Destroy to the end of the frame, so the calls after it still run.
	/// </summary>
	private void RestartGame() {
		Destroy(gameObject);
		gameController.ShowLoading();
		LevelLoader.LoadLevel("gameplay");
    }
	
	private void NoFuel() {
		Destroy(gameObject);
		gameController.ShowLoading();
		LevelLoader.LoadLevel("gameplay");
	}
	
	private void GoToMenu() {
		Destroy(gameObject);
		gameController.ShowLoading();
		LevelLoader.LoadLevel("main_menu");
    }
	
	public void PunchObject(GameObject go) {
		go.SetActive(true);
		iTween.PunchScale(go, iTween.Hash("x", 1.5f, "y", 1.5f, "z", 1.5f, "time", 0.7f, "easetype", iTween.EaseType.linear, "islocal", true, "space", Space.Self));
	}
	
	public void GetCoins() {
		Debug.Log("GET COINS INVOKED");
		tapjoyManager.ShowOffers();
	}
}
