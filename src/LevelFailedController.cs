/*
 * Runs the level-failed screen. In Awake it adds this run's coins, plus diamonds converted to
 * coins, to the global currency. It then slides the panel in from the right, counts the coins and
 * diamonds up, folds the diamond value into the coin total, and reveals the currency meter and the
 * buttons. Control passes through tween and coroutine callbacks: Start's tween calls MenuOnScreen,
 * two stage-0 counts report to IncrementDone, which starts Recalculate once both finish, and
 * Recalculate's stage-1 count calls CountingDone, whose tween calls AfterCounting. When the energy
 * system is shown, Restart spends fuel through FuelController, whose callbacks lead to RestartGame
 * or NoFuel. Each exit destroys this panel and loads a scene behind the loading screen.
 */
using UnityEngine;
using System.Collections;

public class LevelFailedController : MonoBehaviour {
	
	GameObject buttons;
	GameObject coins;
	tk2dTextMesh coinsValue;
	GameObject diamonds;
	tk2dTextMesh diamondsValue;
	Transform cameraTransform;
	/// <summary>
	/// Result banners. At most one is turned on, chosen in Start from GameState.GAME_RESULT.
	/// </summary>
	GameObject wrecked, busted;
	public GameObject fanfareStarPrefab;
	public GameObject currencyMeterPrefab;
	GameObject currencyMeter;
	tk2dTextMesh trashCurrencyValue;
	Transform anchorMiddleCenter;
	Transform anchorUpperRight;
	public GameObject coinPrefab;
	/// <summary>
	/// This run's coins plus diamonds times the conversion ratio. AfterCounting uses it to decide
	/// whether the coin flight plays.
	/// </summary>
	int currencyGained;
	
	float starDelay = 0.5f;
	float starTime = 0.5f;
	/// <summary>
	/// Length of each count animation, split across 15 steps by the counters.
	/// </summary>
	float countTime = 0.5f;
	public GameObject fuelPrefab;
	GameObject fuel;
	FuelController fuelController;
	
	void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		cameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
		tapjoyManager = GameObject.Find(GameParams.TAPJOY_MANAGER_NAME).GetComponent<TapjoyManager>();
		
		buttons = GameUtils.FindChild(gameObject, "buttons");
		// The buttons stay hidden until counting ends, so they cannot be tapped mid-animation.
		buttons.SetActive(false);
		
		coins = GameUtils.FindChild(gameObject, "coins");
		coinsValue = GameUtils.FindChild(coins, "coins_value").GetComponent<tk2dTextMesh>();
		
		diamonds = GameUtils.FindChild(gameObject, "diamonds");
		diamondsValue = GameUtils.FindChild(diamonds, "diamonds_value").GetComponent<tk2dTextMesh>();
		
		// The labels start blank and are filled only by the counting coroutines.
		coinsValue.text = "";
		coinsValue.Commit();
		diamondsValue.text = "";
		diamondsValue.Commit();
		
		wrecked = GameUtils.FindChild(gameObject, "wrecked");
		busted = GameUtils.FindChild(gameObject, "busted");
		wrecked.SetActive(false);
		busted.SetActive(false);
		
		// For example, with a ratio of 10, 3 diamonds and 12 coins give 42. The sum is credited
		// here, once per screen, before any animation runs.
		currencyGained = GameState.DIAMONDS_COLLECTED * GameParams.DIAMOND_TO_COIN_CONVERTION_RATIO + GameState.COINS_COLLECTED;
		PersistManager.AddGlobalTrashCurrency(currencyGained);
		
		anchorMiddleCenter = GameUtils.FindChild(cameraTransform.gameObject, "anchor_middle_center").transform;
		anchorUpperRight = GameUtils.FindChild(cameraTransform.gameObject, "anchor_upper_right").transform;
		
		currencyMeter = (GameObject)Instantiate(currencyMeterPrefab);
		currencyMeter.transform.parent = anchorUpperRight;
		currencyMeter.transform.localPosition = PortingHelper.GetPosForCurrencyMeterUpperRight(currencyMeter);
		
		trashCurrencyValue = GameUtils.FindChild(currencyMeter, "trash_currency_value").GetComponent<tk2dTextMesh>();
		// Shows the balance less this run's gain. The full balance is written only when counting
		// ends.
		trashCurrencyValue.text = "" + (GameParams.GLOBAL_TRASH_CURRENCY - currencyGained);
		trashCurrencyValue.Commit();
		
		// Kept hidden until AfterCounting.
		currencyMeter.SetActive(false);
		
		if(PlayerFlowManager.CanShowEnergySystem()) {
			fuel = (GameObject)Instantiate(fuelPrefab);
			fuelController = fuel.GetComponent<FuelController>();
			
			fuel.transform.parent = anchorMiddleCenter;
			fuel.transform.localPosition = new Vector3(-290, 590, SpawnParams.Z_INGAME_MENU - 1);
			fuel.SetActive(false);
			
			// These run when Restart's UseFuel finishes: RestartGame on success, NoFuel when no
			// fuel is left.
			fuelController.fuelUsedComplete = RestartGame;
			fuelController.noFuelComplete = NoFuel;
		}
		
		GameController.SetScreen(GameController.GameScreen.NON_BACK_MENU);
	}
	
	void Start() {
		if(GameState.GAME_RESULT == GameState.GameResult.FAIL_DESTROY) {
			wrecked.SetActive(true);
		} else if(GameState.GAME_RESULT == GameState.GameResult.FAIL_BUSTED) {
			busted.SetActive(true);
		}
		
		// Starts 1.5 screen widths to the right, so the tween slides it in to x 0.
		transform.localPosition = new Vector3(GScreen.width * 3 / 2, 0, SpawnParams.Z_INGAME_MENU);
		
		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "MenuOnScreen", "space", Space.World));
	}
	
	void MenuOnScreen()
	{
		StartCoroutine(MainThemeTimer());
		CountFieldValues();
	}
	
	IEnumerator MainThemeTimer()
	{
		yield return new WaitForSeconds(1);
		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.MENU_THEME);
	}
	
	void CountFieldValues()
	{
		// Both counts run at once with stage 0. The diamond row shows its coin value, not the
		// diamond count.
		StartCoroutine(IncrementFieldValue(0, coinsValue, 0, GameState.COINS_COLLECTED, 0));
		StartCoroutine(IncrementFieldValue(0, diamondsValue, 0, GameState.DIAMONDS_COLLECTED * GameParams.DIAMOND_TO_COIN_CONVERTION_RATIO, 0));
		// The sound plays only when the coin total reaches 5, the threshold below which
		// IncrementFieldValue writes the number without stepping.
		if(GameState.COINS_COLLECTED >= 5) MusicManager.GetInstance().PlaySound("calculating_points");
	}
	
	/// <summary>
	/// Counts from startValue up to startValue + maxValue over countTime in 15 steps. The shown
	/// number stops at the total, e.g. maxValue 20 gives steps of ceil(20/15) = 2 that reach 20
	/// after 10 steps. Stage 0 reports to IncrementDone, stage 1 to CountingDone, and any other
	/// stage reports nothing.
	/// </summary>
	IEnumerator IncrementFieldValue(float delay, tk2dTextMesh textValue, int startValue, int maxValue, int stage)
	{
		if(delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		
		// Totals under 5 are written at once without steps, but the stage callback below still
		// fires.
		if(startValue + maxValue < 5) {
			textValue.text = "" + (startValue + maxValue);
			textValue.Commit();
		} else {
			float tempValue = startValue;
			
			float time = countTime;
			float iterations = 15.0f;
			float chunkedTime = time / iterations;
			// Ceil keeps each step at least 1 for a positive total, so the count cannot stall at
			// zero.
			float chunkedValue = Mathf.Ceil(maxValue / iterations);
			
			for(int i = 0; i < iterations; i++) {
				tempValue += chunkedValue;
				textValue.text = "" + Mathf.Min(tempValue, startValue + maxValue);
				textValue.Commit();
				yield return new WaitForSeconds(chunkedTime);
			}
			textValue.text = "" + (startValue + maxValue);
			textValue.Commit();
		}
		
		if(stage == 0) {
			IncrementDone();
		}
		if(stage == 1) {
			CountingDone();
		}
	}
	
	/// <summary>
	/// Counts down to 0 in 15 steps, and the shown number stops at 0. This
	/// has no completion callback, so the increment running beside it drives the flow.
	/// </summary>
	IEnumerator DecrementFieldValue(float delay, tk2dTextMesh textValue, int maxValue)
	{
		if(delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		
		if(maxValue == 0) {
			textValue.text = "" + maxValue;
			textValue.Commit();
		} else {
			float tempValue = maxValue;
			
			float time = countTime;
			float iterations = 15.0f;
			float chunkedTime = time / iterations;
			// For example, maxValue 7 gives steps of 1. The label shows 6 down to 0, and the
			// remaining steps stay clamped at 0.
			float chunkedValue = Mathf.Ceil(maxValue / iterations);
			
			for(int i = 0; i < iterations; i++) {
				tempValue -= chunkedValue;
				textValue.text = "" + Mathf.Max(tempValue, 0);
				textValue.Commit();
				yield return new WaitForSeconds(chunkedTime);
			}
			textValue.text = "" + 0;
			textValue.Commit();
		}
	}
	
	/// <summary>
	/// Counts finished stage-0 runs. Recalculate starts on the second one only.
	/// </summary>
	int incCountIndex;
	void IncrementDone()
	{
		incCountIndex++;
		if(incCountIndex == 2) {
			Recalculate();
		}
	}
	
	void Recalculate()
	{
		StartCoroutine(DecrementFieldValue(0, diamondsValue, GameState.DIAMONDS_COLLECTED));
		// Starts at COINS_COLLECTED, where the first coin count ended, and adds the diamonds' coin
		// value. Stage 1 leads to CountingDone.
		StartCoroutine(IncrementFieldValue(0, coinsValue, GameState.COINS_COLLECTED, GameState.DIAMONDS_COLLECTED * GameParams.DIAMOND_TO_COIN_CONVERTION_RATIO, 1));
		if(GameState.COINS_COLLECTED >= 5) MusicManager.GetInstance().PlaySound("calculating_points");
	}
	
	void CountingDone()
	{
		// Only the coin row remains, and it tweens to x 0. oncompletetarget sends AfterCounting
		// back to this panel rather than to the coin row.
		diamonds.SetActive(false);
		iTween.MoveTo(coins, iTween.Hash("x", 0, "delay", 0.1f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "oncomplete", "AfterCounting", "oncompletetarget", gameObject, "space", Space.World));
	}
	
	void AfterCounting()
	{
		currencyMeter.SetActive(true);
		if(PlayerFlowManager.CanShowEnergySystem()) {
			fuel.SetActive(true);
		}
		// A gain of 10 or less skips the flying coins and sets the balance and buttons directly.
		if(currencyGained > 10) {
			StartCoroutine(AnimateCoinsFlowToCounter());
		} else {
			trashCurrencyValue.text = "" + GameParams.GLOBAL_TRASH_CURRENCY;
			trashCurrencyValue.Commit();
			buttons.SetActive(true);
		}
	}
	
	IEnumerator AnimateCoinsFlowToCounter()
	{
		Vector3 startPos = GameUtils.FindChild(coins, "coins_icon").transform.localPosition;
		startPos = new Vector3(startPos.x, startPos.y, SpawnParams.Z_INGAME_MENU - 2);
		
		MusicManager.GetInstance().PlaySound("coins_scattering");
		Vector2 destPoint = PortingHelper.GetFlyingCoinsPointUpperRight(currencyMeter);
		// Five coins launch 0.1 s apart, and each launch is followed by a Fanfare burst at the
		// meter.
		for(int i = 0; i < 5; i++) {
			GameObject coin = (GameObject)Instantiate(coinPrefab);
			coin.transform.parent = anchorMiddleCenter;
			coin.transform.localPosition = startPos;
			iTween.MoveTo(coin, iTween.Hash("x", destPoint.x, "y", destPoint.y, "islocal", true, "time", 0.5f, "oncomplete", "FanfareCoinDone", "oncompletetarget", coin, "space", Space.World));
			yield return new WaitForSeconds(0.1f);
			Fanfare();
		}
		
		// The interstitial is requested only past level 3, and only on this coin-flight path.
		if(GameState.CURRENT_LEVEL_NUM > 3) {
			InterstitialManager.ShowInterstial("gamegift");
		}
		
		// Together with the last 0.1 s wait, this covers the 0.5 s coin flight before the final
		// balance and the buttons appear.
		yield return new WaitForSeconds(0.4f);
		trashCurrencyValue.text = "" + GameParams.GLOBAL_TRASH_CURRENCY;
		trashCurrencyValue.Commit();
		buttons.SetActive(true);
	}
	
	void Fanfare()
	{
		Vector3 meterPos = currencyMeter.transform.localPosition;
		meterPos = new Vector3(meterPos.x, meterPos.y, SpawnParams.Z_INGAME_MENU - 2);
		// Each call spawns twenty stars that fly to random points around the meter, with a tween
		// that ignores time scale.
		for(int i = 0; i < 20; i++) {
			GameObject star = (GameObject)Instantiate(fanfareStarPrefab);
			star.transform.parent = anchorUpperRight;
			star.transform.localPosition = meterPos;
			
			// Integer Random.Range excludes its upper bound, so offsets run from -200 to 199.
			float randomX = meterPos.x + Random.Range(-200, 200);
			float randomY = meterPos.y + Random.Range(-200, 200);
			
			iTween.MoveTo(star, iTween.Hash("x", randomX, "y", randomY, "islocal", true, "time", 1.0f, "ignoretimescale", true, "space", Space.World));
		}
	}

	// BUTTONS
	void Restart()
	{
		// Hiding the buttons blocks a second tap while fuel is spent or the scene loads.
		buttons.SetActive(false);
		
		if(PlayerFlowManager.CanShowEnergySystem()) {
			// The outcome arrives through the callbacks set in Awake, not as a return value.
			fuelController.UseFuel();
		} else {
			RestartGame();
		}
	}
	
	void RestartGame()
	{
		// Flags the next scene that it follows a failed level. NoFuel loads the same scene without
		// setting this flag.
		StartLevelController.AFTER_LEVEL_FAILED = true;
		Destroy(gameObject);
		gameController.ShowLoading();
		LevelLoader.LoadLevel("gameplay");
	}
	
	void NoFuel()
	{
		Debug.Log("NoFuel !!");
		Destroy(gameObject);
		gameController.ShowLoading();
		LevelLoader.LoadLevel("gameplay");
	}
	
	void GoToMenu()
	{
		Destroy(gameObject);
		gameController.ShowLoading();
		LevelLoader.LoadLevel("episodes");
	}
	
	// GET COINS
	GameController gameController;
	TapjoyManager tapjoyManager;
	public void GetCoins()
	{
		Debug.Log("GET COINS INVOKED") ;
		// Opens the offers screen through the manager found in Awake.
		tapjoyManager.ShowOffers();
	}
}
