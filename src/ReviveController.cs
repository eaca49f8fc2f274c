/*
 * Offers a paid revive with a countdown bar. The price grows with revives in a row, and a currency
 * meter in the upper right shows the balance. The bar starts draining once the slide-in tween
 * ends. When the bar empties or Exit is tapped, the level-failed menu is shown. Revive either
 * spends currency and resumes play or, when the balance is short, opens offers. The flags
 * doProgress, doRevive and doExit gate the timer and the two buttons against repeats.
 */
using UnityEngine;

public class ReviveController : MonoBehaviour {
	
	tk2dClippedSprite progressSprite;
	tk2dTextMesh revivePrice;

	Color reviveGreenColor;
	GameObject reviveNeedCoins;
	
	GameController gameController;
	
	public GameObject currencyMeterPrefab;
	GameObject currencyMeter;
	tk2dTextMesh trashCurrencyValue;
	
	Transform cameraTransform;
	int revivePriceValue;
	
	TapjoyManager tapjoyManager;
	
	float refreshDelta;
	float barDelta;
	float progressValue = 1.0f;
	
	bool doProgress, doRevive, doExit;
	
	void Awake()
	{
		cameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		
		progressSprite = GameUtils.FindChild(gameObject, "revive_value").GetComponent<tk2dClippedSprite>();
		revivePrice = GameUtils.FindChild(gameObject, "item_price_value").GetComponent<tk2dTextMesh>();
		
		// For example, with a unit price of 100, the first revive costs 100 and the third in a row
		// costs 300.
		revivePriceValue = GameParams.REVIVE_UNIT_PRICE * (GameState.REVIVES_IN_ROW + 1);
		revivePrice.text = "" + revivePriceValue;
		// Keeps the label's starting colour so UpdateTrashCurrency can restore it after showing
		// red.
		reviveGreenColor = revivePrice.color;
		reviveNeedCoins = GameUtils.FindChild(gameObject, "item_need_coins");
		revivePrice.Commit();
		
		Transform anchorUpperRight = GameUtils.FindChild(cameraTransform.gameObject, "anchor_upper_right").transform;
		
		currencyMeter = (GameObject)Instantiate(currencyMeterPrefab);
		currencyMeter.transform.parent = anchorUpperRight;
		currencyMeter.transform.localPosition = PortingHelper.GetPosForCurrencyMeterUpperRight(currencyMeter);
		currencyMeter.SetActive(true);
		
		trashCurrencyValue = GameUtils.FindChild(currencyMeter, "trash_currency_value").GetComponent<tk2dTextMesh>();
		UpdateTrashCurrency();
		
		GameController.SetScreen(GameController.GameScreen.REVIVE_MENU);
	}
	
	void Start() {
		tapjoyManager = GameObject.Find(GameParams.TAPJOY_MANAGER_NAME).GetComponent<TapjoyManager>();
		
		// The ClipRect width is the remaining fraction of the bar, from 1 (full) down to 0.
		progressSprite.ClipRect = new Rect(0, 0, progressValue, 1);
		
		transform.localPosition = new Vector3(GScreen.width * 3 / 2, 0, SpawnParams.Z_INGAME_MENU);
		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "StartProgress", "space", Space.World));
	}
	
	public void StartProgress()
	{
		doProgress = true;
	}
	
	void FixedUpdate() {
		if(doProgress == false) return;
		
		UpdateProgress();
	}
	
	void UpdateProgress()
	{
		// At 0.003 per fixed step, a full bar empties in about 334 steps.
		progressValue -= 0.003f;
		
		if(progressValue <= 0) {
			doProgress = false;
			Exit();
		} else {
			progressSprite.ClipRect = new Rect(0, 0, progressValue, 1);
		}
	}
	
	// BUTTONS
	public void Exit()
	{
		// Guards against both the timer and a tap calling Exit.
		if(doExit) return;
		doExit = true;
		
		gameController.ShowLevelFailedMenu();
		Destroy(gameObject);
		Destroy(currencyMeter);
	}
	
	public void Revive()
	{
		if(doRevive) return;
		doRevive = true;
		
		if(GameParams.GLOBAL_TRASH_CURRENCY >= revivePriceValue) {
			PersistManager.AddGlobalTrashCurrency(-revivePriceValue);
			// Raises the price of the next revive in this streak.
			GameState.REVIVES_IN_ROW++;
			trashCurrencyValue.text = "" + GameParams.GLOBAL_TRASH_CURRENCY;
			trashCurrencyValue.Commit();
			gameController.ReviveGame();
			Destroy(gameObject);
			Destroy(currencyMeter);
		} else {
			// When the balance is short, doRevive stays true until ResetProgressValue clears it,
			// so further taps do nothing meanwhile.
			tapjoyManager.ShowOffers();
		}
	}
	
	// PRIVATE
	public void UpdateTrashCurrency()
	{
		// Refreshes the balance and the affordability display. It can be called again after the
		// balance changes.
		trashCurrencyValue.text = "" + GameParams.GLOBAL_TRASH_CURRENCY;
		trashCurrencyValue.Commit();
		
		if(GameParams.GLOBAL_TRASH_CURRENCY >= revivePriceValue) {
			reviveNeedCoins.SetActive(false);
			revivePrice.color = reviveGreenColor;
		} else {
			reviveNeedCoins.SetActive(true);
			revivePrice.color = Color.red;
		}
	}
	
	public void ResetProgressValue()
	{
		doRevive = false;
		
		Debug.Log("ResetProgressValue 1");
		
		// Refills the bar only if more than a tenth remains. A nearly empty bar keeps running
		// down.
		if(progressValue > 0.1f) {
			Debug.Log("ResetProgressValue 2");
			
			progressValue = 1;
		}
	}
}
