/*
 * Runs the powerup shop shown before a level starts, with goggles, magnet and anti-radar items
 * that are bought with the persisted trash currency, granted free, or replaced by Tapjoy offers
 * when the player can't pay. Awake caches each item's child objects and colours the prices against
 * the current balance. Start slides the panel in, picks the layout and the free-or-paid mode from
 * level and tutorial progress, then colours the prices again. Each Buy method checks its GameState
 * flag, then tries tutorial, free, paid and offers in that order, and ends with UpdatePrices. The
 * free mode is kept in powerupsForFree and is shared by all three Buy methods.
 */
using UnityEngine;

public class BeforeStartShopController : MonoBehaviour {
	private GameController gameController;
	private GameObject currencyMeter;
	private tk2dTextMesh trashCurrencyValue;
	
	private GameObject gogglesPowerup;
	private GameObject gogglesItemPrice;
	private tk2dTextMesh gogglesItemPriceValue;
	private GameObject gogglesItemFree;
	private GameObject gogglesItemNeedCoins;
	private GameObject tickGoggles;
	
	private GameObject magnetPowerup;
	private GameObject magnetItemPrice;
	private tk2dTextMesh magnetItemPriceValue;
	private GameObject magnetItemFree;
	private GameObject magnetItemNeedCoins;
	private GameObject tickMagnet;
	
	private GameObject antiRadarPowerup;
	private GameObject antiRadarItemPrice;
	private tk2dTextMesh antiRadarItemPriceValue;
	private GameObject antiRadarItemFree;
	private GameObject antiRadarItemNeedCoins;
	private GameObject tickAntiRadar;
	
	private TapjoyManager tapjoyManager;
	
	/// <summary>
	/// Normal price colour, read from the goggles price text in Awake before any repaint, so
	/// UpdatePrices can restore it after turning a price red.
	/// </summary>
	private Color greenColor;
	
	/// <summary>
	/// Set once in Start and never cleared; while true, every Buy method grants its item without
	/// charging and UpdatePrices hides the need-coins markers.
	/// </summary>
	private bool powerupsForFree;
	
	public enum Type {
		GOGGLES,
		GOGGLES_MAGNET,
		ALL
	}
	
	private Type _type = Type.ALL;
	
	public Type TypeValue {
		get {
			return _type;
		}
		
		set {
			this._type = value;
		}
	}
	
	/// <summary>
	/// The chained lookups use each result directly, so every named child must exist under the shop
	/// object. Ticks and need-coins markers start hidden and are shown only by a purchase or by
	/// UpdatePrices.
	/// </summary>
	private void Awake() {
		gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
		
		gogglesPowerup = GameUtils.FindChild(gameObject, "goggle_booster");
		gogglesItemPrice = GameUtils.FindChild(gogglesPowerup, "item_price");
		gogglesItemPriceValue = GameUtils.FindChild(gogglesItemPrice, "item_price_value").GetComponent<tk2dTextMesh>();
		greenColor = gogglesItemPriceValue.color;
		gogglesItemFree = GameUtils.FindChild(gogglesPowerup, "item_free");
		gogglesItemNeedCoins = GameUtils.FindChild(gogglesPowerup, "item_need_coins");
		tickGoggles = GameUtils.FindChild(gogglesPowerup, "tick");

		magnetPowerup = GameUtils.FindChild(gameObject, "magnet_booster");
		magnetItemPrice = GameUtils.FindChild(magnetPowerup, "item_price");
		magnetItemPriceValue = GameUtils.FindChild(magnetItemPrice, "item_price_value").GetComponent<tk2dTextMesh>();
		magnetItemFree = GameUtils.FindChild(magnetPowerup, "item_free");
		magnetItemNeedCoins = GameUtils.FindChild(magnetPowerup, "item_need_coins");
		tickMagnet = GameUtils.FindChild(magnetPowerup, "tick");
		
		antiRadarPowerup = GameUtils.FindChild(gameObject, "anti_radar_booster");
		antiRadarItemPrice = GameUtils.FindChild(antiRadarPowerup, "item_price");
		antiRadarItemPriceValue = GameUtils.FindChild(antiRadarItemPrice, "item_price_value").GetComponent<tk2dTextMesh>();
		antiRadarItemFree = GameUtils.FindChild(antiRadarPowerup, "item_free");
		antiRadarItemNeedCoins = GameUtils.FindChild(antiRadarPowerup, "item_need_coins");
		tickAntiRadar = GameUtils.FindChild(antiRadarPowerup, "tick");
		
		currencyMeter = GameUtils.FindChild(gameObject, "gp_currency_meter");
		trashCurrencyValue = GameUtils.FindChild(currencyMeter, "trash_currency_value").GetComponent<tk2dTextMesh>();
		
		tickGoggles.SetActive(false);
		tickMagnet.SetActive(false);
		tickAntiRadar.SetActive(false);
		
		gogglesItemNeedCoins.SetActive(false);
		magnetItemNeedCoins.SetActive(false);
		antiRadarItemNeedCoins.SetActive(false);
		
		SetPrices();
		UpdateTrashCurrency();
		// powerupsForFree is still false here, so this first pass colours every price by balance;
		// Start repeats it once the free mode is known.
		UpdatePrices();
		
		GameController.SetScreen(GameController.GameScreen.POWER_UP_MENU);
    }
	
	private void Start() {
		tapjoyManager = GameObject.Find(GameParams.TAPJOY_MANAGER_NAME).GetComponent<TapjoyManager>();
		if (PortingHelper.SCHEME_HD) {
			// The panel starts one and a half screen widths to the right and eases to local x 0
			// over 0.7 seconds; only the y offset differs for the HD scheme.
			transform.localPosition = new Vector3(GScreen.width*3/2, -180, SpawnParams.Z_INGAME_MENU);
		} else {
			transform.localPosition = new Vector3(GScreen.width*3/2, -100, SpawnParams.Z_INGAME_MENU);
		}
        iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "MenuOnScreen", "space", Space.Self));
		

		// This compares the GAMEPLAY value with the LEVELS enum value. Any other
		// value takes the else branch, which uses the every-5th free rule.
		if (GameState.GAMEPLAY == GameState.Gameplay.LEVELS) {
			// Goggles tutorial on level 1: goggles and magnet take the centred two-slot layout
			// marked free, but only goggles is visible. BuyGogglesPowerup reveals the magnet. The
			// currency meter and exit button are hidden, and the panel is closed by the timed
			// Destroy in BuyMagnetPowerup.
			if (GameState.CURRENT_LEVEL_NUM == 1 && !PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FlowTutorialStep.GOGGLES)) {
				if (PortingHelper.SCHEME_HD) {
					gogglesPowerup.transform.localPosition = new Vector3(-120, -70, gogglesPowerup.transform.localPosition.z);
					magnetPowerup.transform.localPosition = new Vector3(120, -70, magnetPowerup.transform.localPosition.z);
				} else {
					gogglesPowerup.transform.localPosition = new Vector3(-80, -40, gogglesPowerup.transform.localPosition.z);
					magnetPowerup.transform.localPosition = new Vector3(80, -40, magnetPowerup.transform.localPosition.z);
				}
				gogglesItemPrice.SetActive(false);
				gogglesItemNeedCoins.SetActive(false);
				gogglesItemFree.SetActive(true);

				magnetItemPrice.SetActive(false);
				magnetItemNeedCoins.SetActive(false);
				magnetItemFree.SetActive(true);
				
				magnetPowerup.SetActive(false);
				antiRadarPowerup.SetActive(false);

				currencyMeter.SetActive(false);
				GameUtils.FindChild(gameObject, "exit_button").SetActive(false);
			} else if (GameState.CURRENT_LEVEL_NUM == 7 && !PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FlowTutorialStep.PROMO_POWERUP)) {
				gogglesItemPrice.SetActive(true);
				gogglesItemFree.SetActive(false);
				
				magnetItemPrice.SetActive(true);
				magnetItemFree.SetActive(false);
				
				antiRadarItemPrice.SetActive(false);
				antiRadarItemFree.SetActive(true);
				GameUtils.FindChild(gameObject, "exit_button").SetActive(false);
			} else {
				// Powerups for free counter
				int powerupsForFreeCount = PersistManager.GetPowerupsForFreeCounter();
				// The counter is read before it is incremented, so stored values 0, 10, 20 and so
				// on make this visit free: a stored 10 grants free powerups and saves 11.
				if (powerupsForFreeCount % 10 == 0) {
					powerupsForFree = true;
				}
				PersistManager.IncreasePowerupsForFreeCounter();
				
				gogglesItemPrice.SetActive(!powerupsForFree);
				gogglesItemFree.SetActive(powerupsForFree);
				
				magnetItemPrice.SetActive(!powerupsForFree);
				magnetItemFree.SetActive(powerupsForFree);
				
				antiRadarItemPrice.SetActive(!powerupsForFree);
				antiRadarItemFree.SetActive(powerupsForFree);
				
				// Before level 7 only goggles and magnet are offered, moved to the same centred
				// positions as in the level 1 tutorial.
				if (GameState.CURRENT_LEVEL_NUM < 7) {
					if (PortingHelper.SCHEME_HD) {
						// Center the two items if game levels before 7
						gogglesPowerup.transform.localPosition = new Vector3(-120, -70, gogglesPowerup.transform.localPosition.z);
						magnetPowerup.transform.localPosition = new Vector3(120, -70, magnetPowerup.transform.localPosition.z);
					} else {
						// Center the two items if game levels before 7
						gogglesPowerup.transform.localPosition = new Vector3(-80, -40, gogglesPowerup.transform.localPosition.z);
						magnetPowerup.transform.localPosition = new Vector3(80, -40, magnetPowerup.transform.localPosition.z);
					}
					antiRadarPowerup.SetActive(false);
				}
			}
		} else {
			// Powerups for free counter
			int powerupsForFreeCount = PersistManager.GetPowerupsForFreeCounter();
			// Uses the same read-then-increment persisted counter as the levels branch, but every
			// fifth visit is free here: stored 0, 5 and 10 qualify.
			if (powerupsForFreeCount % 5 == 0) {
				powerupsForFree = true;
			}
			PersistManager.IncreasePowerupsForFreeCounter();
			
			gogglesItemPrice.SetActive(!powerupsForFree);
			gogglesItemFree.SetActive(powerupsForFree);
			
			magnetItemPrice.SetActive(!powerupsForFree);
			magnetItemFree.SetActive(powerupsForFree);
			
			antiRadarItemPrice.SetActive(!powerupsForFree);
			antiRadarItemFree.SetActive(powerupsForFree);
		}
		
		// Colours the prices again now that powerupsForFree and the visible labels are settled.
		UpdatePrices();
    }
	
	/// <summary>
	/// Shows the balance held in GameParams.GLOBAL_TRASH_CURRENCY; BuyItem calls this after each
	/// charge.
	/// </summary>
	public void UpdateTrashCurrency() {
		trashCurrencyValue.text = string.Empty + GameParams.GLOBAL_TRASH_CURRENCY;
		trashCurrencyValue.Commit();		
	}
	
	/// <summary>
	/// Writes the fixed unit prices once, from Awake; UpdatePrices later changes only their colour
	/// and the need-coins markers.
	/// </summary>
	private void SetPrices() {
		gogglesItemPriceValue.text = string.Empty + GameParams.GOOGLES_UNIT_PRICE;
		gogglesItemPriceValue.Commit();
		
		magnetItemPriceValue.text = string.Empty + GameParams.MAGNET_UNIT_PRICE;
		magnetItemPriceValue.Commit();
		
		antiRadarItemPriceValue.text = string.Empty + GameParams.ANTIRADAR_UNIT_PRICE;
		antiRadarItemPriceValue.Commit();
	}
	
	/// <summary>
	/// An item turns red and shows its need-coins marker when the balance is below its price and
	/// the item is not already active. It gets greenColor back and loses the marker when the
	/// balance covers the price. An active item the player can't afford keeps its previous look,
	/// and items in a running tutorial are left alone. Example: with balance 40 and price 50,
	/// inactive goggles turn red; once the balance reaches 60 they turn green.
	/// </summary>
	private void UpdatePrices() {
		if (!powerupsForFree) {
			bool tutorialGogglesActive = GameState.CURRENT_LEVEL_NUM == 1 && !PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FlowTutorialStep.GOGGLES);
			bool tutorialPromoActive = GameState.CURRENT_LEVEL_NUM == 7 && !PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FlowTutorialStep.PROMO_POWERUP);
			
			// Goggles
			if (!tutorialGogglesActive) {
				if ((GameParams.GLOBAL_TRASH_CURRENCY < GameParams.GOOGLES_UNIT_PRICE) &&
					!GameState.GOGGLES_ACTIVE) {
					gogglesItemPriceValue.color = Color.red;
					gogglesItemNeedCoins.SetActive(true);
					gogglesItemPriceValue.Commit();
				}
				if (GameParams.GLOBAL_TRASH_CURRENCY >= GameParams.GOOGLES_UNIT_PRICE) {
					gogglesItemPriceValue.color = greenColor;
					gogglesItemNeedCoins.SetActive(false);
				}
				
				// Magnet
				if ((GameParams.GLOBAL_TRASH_CURRENCY < GameParams.MAGNET_UNIT_PRICE) &&
					!GameState.MAGNET_POWERUP_ACTIVE) {
					magnetItemPriceValue.color = Color.red;
					magnetItemNeedCoins.SetActive(true);
					magnetItemPriceValue.Commit();
				}
				if (GameParams.GLOBAL_TRASH_CURRENCY >= GameParams.MAGNET_UNIT_PRICE) {
					magnetItemPriceValue.color = greenColor;
					magnetItemNeedCoins.SetActive(false);
				}
			}
			
			// Anti Radar
			if (!tutorialPromoActive) {
				if ((GameParams.GLOBAL_TRASH_CURRENCY < GameParams.ANTIRADAR_UNIT_PRICE) &&
					!GameState.ANTIRADAR_POWERUP_ACTIVE) {
					antiRadarItemPriceValue.color = Color.red;
					antiRadarItemNeedCoins.SetActive(true);
					antiRadarItemPriceValue.Commit();
				}
				if (GameParams.GLOBAL_TRASH_CURRENCY >= GameParams.ANTIRADAR_UNIT_PRICE) {
					antiRadarItemPriceValue.color = greenColor;
					antiRadarItemNeedCoins.SetActive(false);
				}
			}
		} else {
			// In free mode no marker is shown and the powerup sound plays, so it plays again on
			// every Buy call that gets past the already-active check.
			gogglesItemNeedCoins.SetActive(false);
			magnetItemNeedCoins.SetActive(false);
			antiRadarItemNeedCoins.SetActive(false);

			MusicManager.GetInstance().PlaySound("power_up_revive");
		}
	}

	/// <summary>
	/// Charges by adding the negated price, then refreshes the meter.
	/// </summary>
	private void BuyItem(int amount) {
		PersistManager.AddGlobalTrashCurrency(-amount);
		UpdateTrashCurrency();
	}
	
	/// <summary>
	/// Returns early if goggles are already active, so a second tap neither charges nor
	/// re-animates. Sources are tried in order: the level 1 goggles tutorial, free mode, a paid
	/// purchase that logs an analytics event named with the level number, and otherwise the offer
	/// wall, which activates nothing.
	/// </summary>
	public void BuyGogglesPowerup() {
		if (GameState.GOGGLES_ACTIVE) {
			return;
		}
		bool powerupActivated = false;
		if (GameState.CURRENT_LEVEL_NUM == 1 && !PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FlowTutorialStep.GOGGLES)) {
			powerupActivated = true;
			gameController.TutorialGogglesTaken();
			// Reveals the magnet item that Start hid for the tutorial.
			magnetPowerup.SetActive(true);
		} else if (powerupsForFree) {
			powerupActivated = true;
		} else if (GameParams.GLOBAL_TRASH_CURRENCY >= GameParams.GOOGLES_UNIT_PRICE) {
			BuyItem(GameParams.GOOGLES_UNIT_PRICE);
			powerupActivated = true;
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_LEVEL_PAID_GOGGLE_POWERUP_USED + GameState.CURRENT_LEVEL_NUM);
		} else {
			tapjoyManager.ShowOffers();
		}
		if (powerupActivated) {
			GameState.GOGGLES_ACTIVE = true;
			gameController.ShowGogglesIcon(true);
			gogglesItemFree.SetActive(false);
			PunchTick(tickGoggles);

			MusicManager.GetInstance().PlaySound("power_up_revive");
		}
		UpdatePrices();
	}
	
	/// <summary>
	/// Follows the same order as BuyGogglesPowerup. During the level 1 tutorial the magnet is
	/// granted, GameController is told it was taken, and the panel is destroyed one second later.
	/// </summary>
	public void BuyMagnetPowerup() {
		if (GameState.MAGNET_POWERUP_ACTIVE) {
			return;
		}
		bool powerupActivated = false;
		if (GameState.CURRENT_LEVEL_NUM == 1 && !PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FlowTutorialStep.GOGGLES)) {
			powerupActivated = true;
		} else if (powerupsForFree) {
			powerupActivated = true;
		} else if (GameParams.GLOBAL_TRASH_CURRENCY >= GameParams.MAGNET_UNIT_PRICE) {
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_LEVEL_PAID_MAGNET_POWERUP_USED + GameState.CURRENT_LEVEL_NUM);
			BuyItem(GameParams.MAGNET_UNIT_PRICE);
			powerupActivated = true;
		} else {
			tapjoyManager.ShowOffers();
		}
		if (powerupActivated) {
			GameState.MAGNET_POWERUP_ACTIVE = true;
			gameController.ShowMagnetPowerupIcon(true);
			magnetItemFree.SetActive(false);
			PunchTick(tickMagnet);

			MusicManager.GetInstance().PlaySound("power_up_revive");
		}
		if (GameState.CURRENT_LEVEL_NUM == 1 && !PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FlowTutorialStep.GOGGLES)) {
			gameController.TutorialMagnetTaken();
			Destroy(gameObject, 1);
		}
		UpdatePrices();
	}
	
	/// <summary>
	/// Follows the same order, but the tutorial case is the level 7 promo, which destroys the panel
	/// after 1.5 seconds; activation here plays no sound.
	/// </summary>
	public void BuyAntiRadarPowerup() {
		if (GameState.ANTIRADAR_POWERUP_ACTIVE) {
			return;
		}
		bool powerupActivated = false;
		if (GameState.CURRENT_LEVEL_NUM == 7 && !PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FlowTutorialStep.PROMO_POWERUP)) {
			powerupActivated = true;
		} else if (powerupsForFree) {
			powerupActivated = true;
		} else if (GameParams.GLOBAL_TRASH_CURRENCY >= GameParams.ANTIRADAR_UNIT_PRICE) {
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_LEVEL_PAID_ANTIRADAR_POWERUP_USED + GameState.CURRENT_LEVEL_NUM);
			BuyItem(GameParams.ANTIRADAR_UNIT_PRICE);
			powerupActivated = true;
		} else {
			tapjoyManager.ShowOffers();
		}
		if (powerupActivated) {
			GameState.ANTIRADAR_POWERUP_ACTIVE = true;
			gameController.ShowAntiRadarPowerupIcon(true);
			antiRadarItemFree.SetActive(false);
			PunchTick(tickAntiRadar);
		}
		if (GameState.CURRENT_LEVEL_NUM == 7 && !PlayerFlowManager.IsFlowTutorialDone(PlayerFlowManager.FlowTutorialStep.PROMO_POWERUP)) {
			gameController.TutorialAntiRadarTaken();
			Destroy(gameObject, 1.5f);
		}
		UpdatePrices();
	}
	
	/// <summary>
	/// Leaves without buying: passes 1 to SetCounterValueForFasterExit and destroys the panel
	/// immediately.
	/// </summary>
	public void Exit() {
		gameController.SetCounterValueForFasterExit(1);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Makes a hidden tick visible and bounces its scale by 1.5 over 0.7 seconds.
	/// </summary>
	public void PunchTick(GameObject tick) {
		tick.SetActive(true);
		iTween.PunchScale(tick, iTween.Hash("x", 1.5f, "y", 1.5f, "z", 1.5f, "time", 0.7f, "easetype", iTween.EaseType.linear, "islocal", true, "space", Space.Self));
	}
}
