/*
 * Adds the race's losing-side prefabs. It looks up the game controller on the manager, and the
 * level-completed controller on an already assigned prefab, so it depends on Gameplay having added
 * both. The quick-fix store goes to the store item controller. The revive screen, level failed and
 * pause menu go to the game controller. Level failed copies its fanfare star and coin from the
 * level-completed controller rather than taking them as arguments.
 */
using UnityEngine;

public static partial class Scenes {

	/// <summary>The race's losing side: the quick fix offer, the revive screen, level failed and the pause menu.</summary>
	static void LosingPrefabs(GameObject gameManager) {
		float k = gpK;
		GameController game = gameManager.GetComponent<GameController>();
		// Reading this prefab only works after Gameplay has set levelCompletedPrefab, which is why
		// LosingPrefabs runs after that assignment.
		LevelCompletedController done = game.levelCompletedPrefab.GetComponent<LevelCompletedController>();

		GameObject store = Obj("ingame_store");
		Text("title", store, "QUICK FIX");
		// The price text is a child of the buy button itself.
		Text("price", Button("buy_button", store, store, "Buy", 160 * k, 80 * k));
		store.AddComponent<InGameStoreController>();
		// Goes to the store item controller rather than the game controller. That component was
		// added to the manager before this runs.
		gameManager.GetComponent<StoreItemController>().ingameStorePrefab = Prefab(store);

		GameObject revive = Obj("revive");
		Text("title", revive, "REVIVE");
		// The revive bar is a clipped sprite 300 wide, at HD scale.
		Obj("revive_value", revive).AddComponent<tk2dClippedSprite>().size = new Vector2(300 * k, 30 * k);
		Text("item_price_value", Button("revive_button", revive, revive, "Revive", 200 * k, 80 * k));
		Text("item_need_coins", revive, "NEED MORE COINS");
		Button("exit_button", revive, revive, "Exit");
		revive.AddComponent<ReviveController>().currencyMeterPrefab = GpCurrencyMeter();
		game.revivePrefab = Prefab(revive);

		GameObject failed = FailedScreen("level_failed", 150 * k);
		LevelFailedController failedController = failed.AddComponent<LevelFailedController>();
		// Shares the same star and flying coin prefabs as level completed.
		failedController.fanfareStarPrefab = done.fanfareStarPrefab;
		failedController.coinPrefab = done.coinPrefab;
		failedController.currencyMeterPrefab = GpCurrencyMeter();
		game.levelFailedPrefab = Prefab(failed);

		GameObject pause = Obj("pause_menu");
		Text("title", pause, "PAUSED");
		Button("resume_button", pause, pause, "Resume");
		Button("menu_button", pause, pause, "GoToMenu");
		pause.AddComponent<PauseMenuController>();
		game.gamePausedPrefab = Prefab(pause);
	}

	/// <summary>The result of a lost race: wrecked or busted, the run's coins and diamonds, restart, menu and get coins.</summary>
	static GameObject FailedScreen(string name, float diamondsX) {
		GameObject failed = Obj(name);
		Text("wrecked", failed, "WRECKED");
		Text("busted", failed, "BUSTED");
		GameObject coins = Obj("coins", failed, -150 * gpK);
		Sprite("coins_icon", coins, 40 * gpK, 40 * gpK);
		Text("coins_value", coins);
		Text("diamonds_value", Obj("diamonds", failed, diamondsX));
		GameObject buttons = Obj("buttons", failed);
		// All three buttons target the screen root, where the controller added by the caller
		// receives the messages.
		Button("restart_button", buttons, failed, "Restart");
		Button("menu_button", buttons, failed, "GoToMenu");
		Button("get_coins_button", buttons, failed, "GetCoins");
		return failed;
	}
}
