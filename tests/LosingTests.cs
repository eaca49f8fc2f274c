using System.Linq;
using Xunit;

/// <summary>
/// The race's losing side on level 12, played from the main menu: armour, the quick fix offer, the
/// revive screen, level failed, busted and pause. Random is seeded, so the same touches give the same race.
/// </summary>
public class LosingTests {

	/// <summary>From the main menu to the race of level 12: map, start menu, the shop before the start.</summary>
	const string RACE = "wait 4; tap 1_race_button; wait 2; tap city_level_2/selected; wait 7; tap race_button; wait 1; ";
	const string LEFT = "touch 100 400; release 100 400; ", RIGHT = "touch 600 400; release 600 400; ";
	/// <summary>With no touch the hero runs into a car at distance 823 and the revive screen is up 18.1 s after the start.</summary>
	const string CRASH = "tap exit_button; wait 18.5; ";

	static GameRun Racer(int coins = 1000) {
		return new GameRun().Saved(() => {
			PersistManager.FirstPlayDone();
			for(int i = 0; i < 5; i++) PersistManager.FlowTutorialDone(i);
			PersistManager.ArmorTutorialDone();
			PersistManager.SetNewLevelUnlocked(12);
			PersistManager.AddGlobalTrashCurrency(coins - GameParams.INITIAL_GLOBAL_TRASH_CURRENCY);
		});
	}

	static string After(GameRun run, string mark) {
		return run.Output.Substring(run.Output.IndexOf(mark));
	}

	[Fact]
	public void PastDistance2000AtArmour1TheQuickFixOfferTakes200CoinsAndFillsTheArmourButNotOnceTheCarIsWrecked() {
		// Anti-radar keeps the police away; the hero waits in lane 7 until the cars beside lane 5 have gone by (its
		// wobble on reaching lane 5 would graze them), then turns right into lane 6 past distance 2000: at 12.9 s
		// it scrapes a car going by (armour 2 -> 1), at 12 s it scrapes the car ahead and runs into it at once.
		const string TO_LANE_5 = "tap anti_radar_booster; tap exit_button; wait 14.7; " + LEFT + "wait 14.6; " + LEFT + LEFT;
		GameRun run = Racer().Play(RACE + TO_LANE_5 + "wait 12.9; " + RIGHT + "wait 0.1; screen; tap buy_button; wait 3");
		Assert.Equal("" + GameParams.QUICK_FIX_UNIT_PRICE, run.Text("ingame_store(Clone)/buy_button/price"));
		Assert.Equal(1000 - GameParams.QUICK_FIX_UNIT_PRICE, run.SavedInt(GameParams.GLOBAL_COINS_NAME));
		// The next car takes one of two pips again.
		Assert.Contains("[UpdateArmor] I -> 0 | GameState.CURRENT_ARMOR -> 1", After(run, "[GA] event quickfix_powerup_11"));

		GameRun wrecked = Racer(400).Play(RACE + TO_LANE_5 + "wait 12; " + RIGHT + "wait 0.1; screen; tap buy_button; wait 3; tap revive_button");
		Assert.Contains("ingame_store(Clone)/buy_button/price", After(wrecked, "GAME_STATE_OVER"));
		Assert.DoesNotContain("quickfix_powerup", wrecked.Output);
		Assert.Contains("[GA] event level_revive_11", wrecked.Output);
		Assert.Equal(0, wrecked.SavedInt(GameParams.GLOBAL_COINS_NAME));
	}

	[Fact]
	public void ReviveTakes400CoinsAndTheRaceGoesOnWithFullArmourTheNextCosts800OrOpensTheOfferWall() {
		GameRun run = Racer().Play(RACE + CRASH + "tap revive_button; wait 10; screen; tap revive_button");
		string revived = After(run, "[GA] event level_revive_11");
		Assert.Contains("CURRENT_STATE -> GAME_STATE_PLAY", revived);
		Assert.Contains("[UpdateArmor] I -> 0 | GameState.CURRENT_ARMOR -> 1", revived);
		Assert.Equal("800", run.Text("revive(Clone)/revive_button/item_price_value"));
		Assert.Equal("NEED MORE COINS", run.Text("revive(Clone)/item_need_coins"));
		Assert.Contains("[Tapjoy] ShowOffers", After(run, "item_need_coins"));
		Assert.Equal(600, run.SavedInt(GameParams.GLOBAL_COINS_NAME));
		// Checked at both crashes, the race adds its distance to the trophy total once.
		Assert.Equal(float.Parse(run.Text("gp_dist_meter/dist_value")), PersistManager.GetTrophyTotalValue(Trophy.TrophyType.DIST));
	}

	[Fact]
	public void AfterTheReviveTimeoutLevelFailedBanksTheRunsCoinsAndDiamondsAndRestartRacesTheLevelAgain() {
		// The hero takes the diamond in lane 5 and comes back to lane 8 to crash at 17.7 s.
		GameRun run = Racer().Play(RACE + "tap exit_button; wait 9.5; " + LEFT + LEFT + LEFT + "wait 2; " + RIGHT + RIGHT + RIGHT + "wait 18; screen; tap restart_button; wait 2; screen");
		// Two coins and one diamond (3 coins).
		Assert.Contains("level_failed(Clone)/coins/coins_value: 5", run.Output);
		Assert.Contains("level_failed(Clone)/wrecked: WRECKED", run.Output);
		Assert.Equal(1005, run.SavedInt(GameParams.GLOBAL_COINS_NAME));
		Assert.Equal("12", run.Text("start_level_menu(Clone)/level_num_value"));
	}

	[Fact]
	public void ExitFromReviveShowsLevelFailedWhoseGetCoinsOpensTheOfferWallAndMenuGoesToTheMap() {
		GameRun run = Racer().Play(RACE + CRASH + "tap exit_button; wait 3; tap get_coins_button; tap menu_button; wait 2; screen");
		Assert.Contains("[Tapjoy] ShowOffers", After(run, "GET COINS INVOKED"));
		Assert.Equal("episodes_HD", run.Scene());
	}

	[Fact]
	public void PauseStopsTheRaceResumeGoesOnAndMenuLeavesForTheMapWithTimeRunning() {
		GameRun run = Racer().Play(RACE + "tap exit_button; wait 3; tap pause_button; screen; wait 2; screen; tap resume_button; wait 1; screen; "
			+ "key escape; tap menu_button; wait 2; tap city_level_2/selected; wait 3; screen");
		string[] distances = run.Output.Split('\n').Where(l => l.Contains("dist_value: ")).Select(l => l.Substring(l.IndexOf(": ") + 2).Trim()).ToArray();
		Assert.Equal(distances[0], distances[1]);
		Assert.NotEqual(distances[1], distances[2]);
		Assert.Contains("pause_menu(Clone)/title: PAUSED", run.Output);
		// The map's level start runs on tweens in scaled time.
		Assert.Equal("12", run.Text("start_level_menu(Clone)/level_num_value"));
	}
}
