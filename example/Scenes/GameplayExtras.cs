/*
 * Builds the race's tutorial prefabs and the endless run's result screen, and assigns them to the
 * game controller. The result screen starts from the same FailedScreen layout as level failed,
 * adds a distance block, and reuses the star and flying coin passed in. It needs gpK set and the
 * Gp helpers available, so it runs at the end of Gameplay.
 */
using UnityEngine;

public static partial class Scenes {

	/// <summary>The race's tutorials and the endless run's result screen.</summary>
	static void GpExtras(GameController game, GameObject star, GameObject flyingCoin) {
		float k = gpK;
		GameObject steer = Obj("tutorial_0");
		Text("wing_left", steer, "TAP LEFT TO TURN LEFT");
		Text("wing_right", steer, "TAP RIGHT TO TURN RIGHT");
		Sprite("tutorial_line", steer, 4 * k, 600 * k);
		steer.AddComponent<GameTutorialController>();
		game.tutorial0Prefab = Prefab(steer);
		game.tutorialArmorPrefab = Prefab(Text("tutorial_armor", null, "ARMOR PROTECTS YOUR CAR"));
		game.tutorialRocketPrefab = Prefab(Text("tutorial_rocket", null, "TAP TO FIRE A ROCKET"));
		game.tutorialRocket2Prefab = Prefab(Text("tutorial_rocket_2", null, "GET IN THE MAFIA CAR'S LANE"));
		// Only the bank tutorial is a popup with a button, Ok, aimed at its own controller.
		GameObject bank = GpPopup<BankCarTutorialController>("tutorial_bank", "Ok");
		Text("text", bank, "HIT BANK CARS TO ROB THEM");
		game.tutorialBankPrefab = Prefab(bank);
		GameObject powerups = Obj("powerups_tutorial");
		Text("goggles", powerups, "TAKE THE GOGGLES");
		Text("magnet", powerups, "TAKE THE MAGNET");
		Text("antiradar", powerups, "TAKE THE ANTI-RADAR");
		powerups.AddComponent<PowerupsTutorialController>();
		game.powerupsTutorialPrefab = Prefab(powerups);

		// The endless screen keeps its diamonds at x = 0, where level failed uses 150 * gpK.
		GameObject failed = FailedScreen("endless_failed", 0);
		GameObject distance = Obj("distance", failed, 0, -100 * k);
		Text("distance_value", distance);
		Text("best_distance_badge", distance, "NEW BEST");
		EndlessFailedController result = failed.AddComponent<EndlessFailedController>();
		result.fanfareStarPrefab = star;
		result.coinPrefab = flyingCoin;
		// This screen gets its own currency meter prefab, separate from the other end screens.
		result.currencyMeterPrefab = GpCurrencyMeter();
		game.endlessFailedPrefab = Prefab(failed);
	}
}
