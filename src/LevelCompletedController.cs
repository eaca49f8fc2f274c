/*
 * Runs the level-completed panel: Awake rates the run with stars, saves those stars, adds the
 * gained currency to the persisted total and sets every field empty or hidden. The animation then
 * runs as a callback chain. The panel slides in, then the coin, diamond and optional reward
 * counters count up. Once all have finished, the stars grow in one by one. The last star's tween
 * starts Recalculate, which counts diamonds and reward down into the coin total. Then the coins
 * row moves, the currency meter appears, coins fly to it with star bursts, and finally the buttons
 * show.
 */
using UnityEngine;

public class LevelCompletedController : MonoBehaviour {

	/// <summary>
	/// The second and third stars start after starDelay*2 and starDelay*3 (1 s and 1.5 s); the
	/// first always starts after 0.3 s.
	/// </summary>
	private float starDelay = 0.5f;
	private float starTime = 0.5f;
	/// <summary>
	/// A counter spends this long over iterationsNum steps: 0.3 / 20 = 0.015 s per step.
	/// </summary>
	private float countTime = 0.3f;

	private int iterationsNum = 20;

	private GameObject star1;
	private GameObject star2;	
	private GameObject star3;
	
	private GameObject buttons;

	private GameObject coins;
	private tk2dTextMesh coinsValue;
		
	private GameObject diamonds;
	private tk2dTextMesh diamondsValue;

	private GameObject reward;
	private tk2dTextMesh rewardValue;

	/// <summary>
	/// Decides whether the reward row is counted, shown and added to currencyGained, and whether
	/// IncrementDone waits for three counters or two.
	/// </summary>
	private bool showReward;

	private int passedLevel;

	private Level level;
	
	/// <summary>
	/// The coin value of the whole run; it is saved in Awake and later drives whether coins fly to
	/// the meter.
	/// </summary>
	private int currencyGained;

	private Transform cameraTransform;

	public GameObject fanfareStarPrefab;
	private tk2dTextMesh levelNumValue;
	public GameObject currencyMeterPrefab;
	private GameObject currencyMeter;
	private tk2dTextMesh trashCurrencyValue;
	private Transform anchorMiddleCenter;
	private Transform anchorUpperRight;
	public GameObject coinPrefab;
	
	private GameController gameController;
	
	private TapjoyManager tapjoyManager;
	
	/// <summary>
	/// All saving, both stars and currency, happens here before any animation runs.
	/// </summary>
	void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		
		cameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
		
		tapjoyManager = GameObject.Find(GameParams.TAPJOY_MANAGER_NAME).GetComponent<TapjoyManager>();
		
		star1 = GameUtils.FindChild(gameObject, "star_1_value");
		star2 = GameUtils.FindChild(gameObject, "star_2_value");
		star3 = GameUtils.FindChild(gameObject, "star_3_value");
		
		// Stars stay hidden until ShowStars activates them.
		star1.SetActive(false);
		star2.SetActive(false);
		star3.SetActive(false);
		
		buttons = GameUtils.FindChild(gameObject, "buttons");
		// Buttons appear only at the end of AfterCounting or AnimateCoinsFlowToCounter.
		buttons.SetActive(false);
		
		coins = GameUtils.FindChild(gameObject, "coins");
		coinsValue = GameUtils.FindChild(coins, "coins_value").GetComponent<tk2dTextMesh>();
		// Counters stay blank until the count-up starts after the slide-in.
		coinsValue.text = string.Empty;
		coinsValue.Commit();
		diamonds = GameUtils.FindChild(gameObject, "diamonds");
		diamondsValue = GameUtils.FindChild(diamonds, "diamonds_value").GetComponent<tk2dTextMesh>();
		diamondsValue.text = string.Empty;
		diamondsValue.Commit();
		reward = GameUtils.FindChild(gameObject, "level_completed_reward");
		rewardValue = GameUtils.FindChild(reward, "reward_value").GetComponent<tk2dTextMesh>();
		rewardValue.text = string.Empty;
		rewardValue.Commit();
		// The reward row and bonus appear only while the reward is unconsumed; the stars saved
		// below mark it consumed.
		showReward = !PersistManager.RewardConsumed();
		
		if (!showReward)
			reward.SetActive(false);
		
		passedLevel = GameState.CURRENT_LEVEL_NUM;
		levelNumValue = GameUtils.FindChild(gameObject, "level_num_value").GetComponent<tk2dTextMesh>();
		// CURRENT_LEVEL_NUM is the zero-based index into Level.LEVELS, so it is shown plus one.
		levelNumValue.text = string.Empty + (GameState.CURRENT_LEVEL_NUM + 1);
		levelNumValue.Commit();

		level = Level.LEVELS[GameState.CURRENT_LEVEL_NUM];

		// Needs level set on the line before; the call also stores the star count.
		starsToShow = CalculateStars();

		// For 3 diamonds at a ratio of 10, 12 coins and a reward of 50, this gives 30 + 12 + 50 =
		// 92; without the reward it gives 42.
		if (showReward)
			currencyGained = GameState.DIAMONDS_COLLECTED * GameParams.DIAMOND_TO_COIN_CONVERTION_RATIO 
				+ GameState.COINS_COLLECTED + level.Reward;
		else
			currencyGained = GameState.DIAMONDS_COLLECTED * GameParams.DIAMOND_TO_COIN_CONVERTION_RATIO 
				+ GameState.COINS_COLLECTED;

		PersistManager.AddGlobalTrashCurrency(currencyGained);

		anchorUpperRight = GameUtils.FindChild(cameraTransform.gameObject, "anchor_upper_right").transform;
		currencyMeter = Instantiate(currencyMeterPrefab) as GameObject;
		currencyMeter.transform.parent = anchorUpperRight;
		currencyMeter.transform.localPosition = PortingHelper.GetPosForCurrencyMeterUpperRight(currencyMeter);
		trashCurrencyValue = GameUtils.FindChild(currencyMeter, "trash_currency_value").GetComponent<tk2dTextMesh>();
		// Until the coin flow ends, the meter shows the global value minus currencyGained;
		// AfterCounting or AnimateCoinsFlowToCounter then sets it to the full global value.
		trashCurrencyValue.text = string.Empty + (GameParams.GLOBAL_TRASH_CURRENCY - currencyGained);
		trashCurrencyValue.Commit();
		currencyMeter.SetActive(false);
		
		anchorMiddleCenter = GameUtils.FindChild(cameraTransform.gameObject, "anchor_middle_center").transform;
		
		GameController.SetScreen(GameController.GameScreen.NON_BACK_MENU);
	}
	
	void Start() {
		// Places the panel 1.5 screen widths to the right, then slides it to x = 0 over 0.7 s; the
		// tween's completion calls MenuOnScreen, which starts the chain.
		transform.localPosition 
			= new Vector3(GScreen.width * 3f / 2f, 0f, SpawnParams.Z_INGAME_MENU);
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", 0,
			"time", 0.7f,
			"easetype", iTween.EaseType.easeOutQuint,
			"islocal", true,
			"oncomplete", "MenuOnScreen",
			"space", Space.Self
		));
	}
	
	void MenuOnScreen() {
		// Music starts after half a second, while counting begins at once.
		StartCoroutine(MainThemeTimer());
		
		CountFieldValues();
	}
	
	System.Collections.IEnumerator MainThemeTimer() {
		yield return new WaitForSeconds(0.5f);
		
		MusicManager.GetInstance().PlayMusic(MusicManager.MusicType.MENU_THEME);
	}
	
	/// <summary>
	/// Always returns 1 to 3. Distance levels rate by the coins collected, other levels by a shorter distance.
	/// </summary>
	int CalculateStars() {
		int stars = 3;

		if (level.LevelTypeValue == LevelType.DISTANCE) 
		{
			// With CriteriumMaxCoins = 30: 30 or more coins give 3 stars, 15 to 29 give 2, and
			// fewer give 1. The halving uses integer division, so 31 also halves to 15.
			if (GameState.COINS_COLLECTED >= level.CriteriumMaxCoins)
				stars = 3;
			else if (GameState.COINS_COLLECTED >= level.CriteriumMaxCoins/2)
				stars = 2;
			else
				stars = 1;
		}
		else
		{
			// Here a lower distance is better: with CriteriumMinDistance = 100, up to 100 gives 3
			// stars, up to 200 gives 2, and more gives 1.
			if (GameState.CURRENT_DISTANCE <= level.CriteriumMinDistance)
				stars = 3;
			else if (GameState.CURRENT_DISTANCE <= level.CriteriumMinDistance*2)
				stars = 2;
			else
				stars = 1;
		}
		
		// Stars are stored under the one-based level number.
		PersistManager.SetStarsForLevel(GameState.CURRENT_LEVEL_NUM+1, stars);
		
		return stars;
	}
	
	private int starsToShow;
	/// <summary>
	/// Counts finished stage-0 counters; IncrementDone compares it with the number started.
	/// </summary>
	private int incCountIndex = 0;
	
	/// <summary>
	/// Only the last star passes last = true, so StarsShown and the rest of the chain run once
	/// whatever the count.
	/// </summary>
	void ShowStars() {
		if (starsToShow == 1) {
			AnimateStar(star1, 0.3f, true);
		} else if (starsToShow == 2) {
			AnimateStar(star1, 0.3f
			                         	, false);
			AnimateStar(star2, starDelay*2f
			                         	, true);
		} else if (starsToShow == 3) {
			AnimateStar(star1, 0.3f
			                         	, false);
			AnimateStar(star2, starDelay*2f
			                         	, false);
			AnimateStar(star3, starDelay*3f
			                         	, true);
		}
	}
	
	/// <summary>
	/// A positive delay defers the work to AnimateStarDelayed; otherwise the star is shown and
	/// tweened at once.
	/// </summary>
	void AnimateStar(GameObject star, float delay, bool last) {
		if (delay > 0f) {
			StartCoroutine(AnimateStarDelayed(star, delay, last));
		} else {
			// Each star appears at ten times its size and shrinks to 1 over starTime.
			star.transform.localScale = new Vector3(10,10,10);
			star.SetActive(true);
			
			if (last)
				iTween.ScaleTo(star, iTween.Hash(
					"x", 1,
					"y", 1,
					"z", 1,
					"delay", delay,
					"time", starTime,
					"easetype", iTween.EaseType.linear,
					"islocal", true,
					"oncomplete", "StarsShown",
					"oncompletetarget", gameObject,
					"space", Space.Self
				));
			else
				iTween.ScaleTo(star, iTween.Hash(
					"x", 1,
					"y", 1,
					"z", 1,
					"delay", delay,
					"time", starTime,
					"easetype", iTween.EaseType.linear,
					"islocal", true,
					"space", Space.Self
				));
			
			MusicManager.GetInstance().PlaySound("whoosh_star");
		}
	}
	
	System.Collections.IEnumerator AnimateStarDelayed(GameObject star, float delay, bool last) {
		yield return new WaitForSeconds(delay);
		
		star.transform.localScale = new Vector3(10,10,10);
		star.SetActive(true);
		
		if (last)
			iTween.ScaleTo(star, iTween.Hash(
				"x", 1,
				"y", 1,
				"z", 1,
				"time", starTime,
				"easetype", iTween.EaseType.linear,
				"islocal", true,
				"oncomplete", "StarsShown",
				"oncompletetarget", gameObject,
				"space", Space.Self
			));
		else
			iTween.ScaleTo(star, iTween.Hash(
				"x", 1,
				"y", 1,
				"z", 1,
				"time", starTime,
				"easetype", iTween.EaseType.linear,
				"islocal", true,
				"space", Space.Self
			));
		
		MusicManager.GetInstance().PlaySound("whoosh_star");
	}
	
	void StarsShown() {
		Recalculate();
	}
	
	/// <summary>
	/// Each counter counts from 0 with stage 0, and each reports to IncrementDone when it ends.
	/// </summary>
	void CountFieldValues() {
		StartCoroutine(IncrementFieldValue(0f, coinsValue, 0, GameState.COINS_COLLECTED, 0));
		StartCoroutine(IncrementFieldValue(0f, diamondsValue, 0, GameState.DIAMONDS_COLLECTED, 0));			
		if (showReward)
			StartCoroutine(IncrementFieldValue(0f, rewardValue, 0, Level.LEVELS[GameState.CURRENT_LEVEL_NUM].Reward, 0));
		
		if (GameState.COINS_COLLECTED >= 5)
			MusicManager.GetInstance().PlaySound("calculating_points");
	}
	
	//stages: 0 - increment, 1 - counting
	System.Collections.IEnumerator IncrementFieldValue(float delay, tk2dTextMesh textValue, int startValue, int maxValue, int stage) {
		if (delay > 0f)
			yield return new WaitForSeconds(delay);
		
		if (startValue + maxValue < 5) {
			textValue.text = string.Empty + (startValue + maxValue);
			textValue.Commit();
		} else {
			float tempValue = startValue;
			
			float time = countTime;
			float iterations =  iterationsNum;
	        float chunkedTime = time / iterations;
			// iterations is a float, so this is float division rounded up. For 45, steps of 3 would
			// go past 45, so the shown value stops at the total.
			float chunkedValue = Mathf.Ceil(maxValue/iterations);
	        // Always runs 20 steps, so a count takes about 0.3 s whatever the total. For example,
	        // 100 rises in steps of 5.
	        for( int i = 0; i < iterations; i++ ) {
	            tempValue = tempValue + chunkedValue;
				textValue.text = string.Empty + Mathf.Min(tempValue, startValue + maxValue);
				textValue.Commit();
	            yield return new WaitForSeconds(chunkedTime);
	        }
			// Ensures the exact total is left even if rounded steps fall short.
			textValue.text = string.Empty + (startValue + maxValue);
			textValue.Commit();
		}
		
		// Stage 0 feeds the star trigger. Stage 1 is used only by the coin count in Recalculate,
		// so CountingDone runs once.
		if (stage == 0)
			IncrementDone();
		if (stage == 1)
			CountingDone();
	}
	
	/// <summary>
	/// Counts maxValue down to 0 with no completion callback. Unlike the increment, small values
	/// still animate: 3 goes 2, 1, 0, then stays 0.
	/// </summary>
	System.Collections.IEnumerator DecrementFieldValue(float delay, tk2dTextMesh textValue, int maxValue) {
		if (delay > 0f)
			yield return new WaitForSeconds(delay);
		
		if (maxValue == 0)
		{
			textValue.text = string.Empty + maxValue;
			textValue.Commit();
		}
		else
		{
			float tempValue = maxValue;
			float time = countTime;
			float iterations =  iterationsNum;
	        float chunkedTime = time / iterations;
			float chunkedValue = Mathf.Ceil(maxValue/iterations);
	        for( int i = 0; i < iterations; i++ ) {
	            tempValue = tempValue - chunkedValue;
				// Clamps so steps rounded up never show a negative value.
				textValue.text = string.Empty + Mathf.Max(tempValue, 0);
				textValue.Commit();
	            yield return new WaitForSeconds(chunkedTime);
	        }
			textValue.text = string.Empty + 0;
			textValue.Commit();
		}
	}
	
	void IncrementDone() {
		incCountIndex++;
		// The stars start only after the last counter reports: three with the reward row, two
		// without.
		if (incCountIndex == (showReward ? 3 : 2))
			ShowStars();
	}
	
	/// <summary>
	/// Diamonds and reward count down while coins count up from COINS_COLLECTED by their coin
	/// value, so the coin field ends at currencyGained. In the 92 example it rises from 12 by 80.
	/// </summary>
	void Recalculate() {
		if (showReward)
			StartCoroutine(DecrementFieldValue(0f, rewardValue, Level.LEVELS[GameState.CURRENT_LEVEL_NUM].Reward));
		StartCoroutine(DecrementFieldValue(0f, diamondsValue, GameState.DIAMONDS_COLLECTED));
		if (showReward)
			StartCoroutine(IncrementFieldValue(0f, coinsValue, GameState.COINS_COLLECTED, GameState.DIAMONDS_COLLECTED * GameParams.DIAMOND_TO_COIN_CONVERTION_RATIO 
			                                   + Level.LEVELS[GameState.CURRENT_LEVEL_NUM].Reward, 1));
		else
			StartCoroutine(IncrementFieldValue(0f, coinsValue, GameState.COINS_COLLECTED, GameState.DIAMONDS_COLLECTED * GameParams.DIAMOND_TO_COIN_CONVERTION_RATIO, 1));
		
		
		if (GameState.COINS_COLLECTED >= 5)
			MusicManager.GetInstance().PlaySound("calculating_points");
	}
	
	/// <summary>
	/// Hides the emptied rows and, after 0.5 s, slides the coins row to x = 0; the tween's
	/// completion calls AfterCounting.
	/// </summary>
	void CountingDone() {
		reward.SetActive(false);
		diamonds.SetActive(false);
		
		iTween.MoveTo(coins, iTween.Hash(
			"x", 0, 
			"delay", 0.5f,
			"time", 1f,
			"easetype", iTween.EaseType.easeOutBack,
			"islocal", true,
			"oncomplete", "AfterCounting",
			"oncompletetarget", gameObject,
			"space", Space.Self
		));
		
	}
	
	void AfterCounting() {		
		currencyMeter.SetActive(true);
		
		// With nothing gained no coins fly; the meter gets its final value and the buttons show at
		// once.
		if (currencyGained > 0)
			StartCoroutine(AnimateCoinsFlowToCounter());
		else {
			trashCurrencyValue.text = string.Empty + GameParams.GLOBAL_TRASH_CURRENCY;
			trashCurrencyValue.Commit();
			buttons.SetActive(true);
		}
	}
	
	System.Collections.IEnumerator AnimateCoinsFlowToCounter() {
		// Coins start at the coins icon, with z set 2 below the menu's.
		Vector3 startPos = GameUtils.FindChild(coins, "coins_icon").transform.localPosition;
		startPos = new Vector3(startPos.x, startPos.y, SpawnParams.Z_INGAME_MENU - 2f);
		
		MusicManager.GetInstance().PlaySound("coins_scattering");
		
		Vector2 destPoint = PortingHelper.GetFlyingCoinsPointUpperRight(currencyMeter);
		
		// Five coins launch 0.1 s apart, each followed by a 20-star Fanfare burst, so 100 stars in
		// all. Each coin's tween calls FanfareCoinDone on that coin, which destroys it.
		for (int i=0; i < 5; i++) {
			GameObject coin = Instantiate(coinPrefab) as GameObject;
			coin.transform.parent = anchorMiddleCenter;
			coin.transform.localPosition = startPos;
			
			iTween.MoveTo(coin, iTween.Hash(
				"x", destPoint.x,
				"y", destPoint.y,
				"islocal", true,
				"time", 0.5f,
				"oncomplete", "FanfareCoinDone",
				"oncompletetarget", coin,
				"space", Space.Self
			));
			
			yield return new WaitForSeconds(0.1f);
			
			Fanfare();
		}
		
		//Show interstitial
		InterstitialManager.ShowInterstial("gamegift");
		
		// The last coin launched 0.1 s before the loop ended, so 0.4 s more matches its 0.5 s
		// flight before the meter updates.
		yield return new WaitForSeconds(0.4f);
		
		trashCurrencyValue.text = string.Empty + GameParams.GLOBAL_TRASH_CURRENCY;
		trashCurrencyValue.Commit();
		buttons.SetActive(true);
	}
	
	void Fanfare() {
		// Stars share anchorUpperRight with the meter, so its local position is where they start.
		Vector3 startPos = currencyMeter.transform.localPosition;
		startPos = new Vector3(startPos.x, startPos.y, SpawnParams.Z_INGAME_MENU - 2f);
		
		for (int i = 0; i < 20; i++)
		{
			GameObject star = Instantiate(fanfareStarPrefab) as GameObject;
		
			star.transform.parent = anchorUpperRight;
			star.transform.localPosition = startPos;

			// Integer Random.Range excludes the maximum, so offsets run from -200 to 199 units.
			float randomOffX = startPos.x + Random.Range(-200, 200);
			float randomOffY = startPos.y + Random.Range(-200, 200);
			
			// ignoretimescale keeps the burst moving even when time scale is changed, matching the
			// real-time fade on the stars.
			iTween.MoveTo(star, iTween.Hash(
				"x", randomOffX,
				"y", randomOffY,
				"islocal", true,
				"time", 1f,
				"ignoretimescale", true,
				"space", Space.Self
			));
		}
	}
	
	private void NextLevel() {
		// The index is capped at 29, so advancing from 29 stays at 29. The unlock below uses the
		// one-based number.
		GameState.CURRENT_LEVEL_NUM++;
		
		if (GameState.CURRENT_LEVEL_NUM > 29)
			GameState.CURRENT_LEVEL_NUM = 29;
		
		PersistManager.SetNewLevelUnlocked(GameState.CURRENT_LEVEL_NUM+1);
		
		// The panel is destroyed before the game controller loads the next level.
		Destroy(gameObject);
		
		gameController.NextLevel();
	}

	public void GetCoins() {
		Debug.Log("GET COINS INVOKED");
		
		// Opens offers through the manager found in Awake.
		tapjoyManager.ShowOffers();
	}
}
