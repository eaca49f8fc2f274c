/*
 * Tests of endless mode, trophies, the like and rate prompts, the new-car offer and the tutorials.
 * Each test drives a scripted GameRun that starts from saved progress. The constants, Player,
 * Times and Drive build the saved state and the command scripts. Screens, In, Count and Int pick
 * values out of the output, in which each screen dump starts with "scene: " and each text line
 * reads "text <path>: <value>". One test calls SpawnParams directly and sets GameState's static
 * fields itself.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>Endless mode, trophies, the like/rate prompts, the car offer and the tutorials.</summary>
public class ExtrasTests {

	/// <summary>
	/// Every script starts with this four-second wait on the main menu.
	/// </summary>
	const string MENU = "wait 4; ";
	/// <summary>From the menu through the map into the level of the last one unlocked, up to its start menu.</summary>
	const string MAP = MENU + "tap 1_race_button; wait 1; tap race_button; wait 6; ";
	/// <summary>
	/// Taps the race button of the start menu that is on screen and waits one second.
	/// </summary>
	const string START = "tap start_level_menu(Clone)/race_button; wait 1; ";
	/// <summary>
	/// A press and release at the same point, at x 600 (right) or at x 100 (left), each at y 300.
	/// </summary>
	const string RIGHT = "touch 600 300; release 600 300; ", LEFT = "touch 100 300; release 100 300; ";

	/// <summary>A player past the first play and the tutorials (but those numbered in `todo`, and the armour one unless `armour`).</summary>
	static GameRun Player(int lastUnlocked, int coins = 400, Action more = null, int[] todo = null, bool armour = true) {
		return new GameRun().Saved(() => {
			PersistManager.FirstPlayDone();
			PersistManager.SetNewLevelUnlocked(lastUnlocked);
			// Adds the difference from the starting currency, so the saved total comes to `coins`:
			// with coins 400 and nothing spent, the tests read 400 back.
			PersistManager.AddGlobalTrashCurrency(coins - GameParams.INITIAL_GLOBAL_TRASH_CURRENCY);
			for(int i = 0; i <= 4; i++) if(todo == null || !todo.Contains(i)) PersistManager.FlowTutorialDone(i);
			if(armour) PersistManager.ArmorTutorialDone();
			if(more != null) more();
		});
	}

	static string Times(int n, string commands) {
		// Repeats the commands n times: Times(2, "wait 1; ") gives "wait 1; wait 1; ".
		return string.Concat(Enumerable.Repeat(commands, n));
	}

	/// <summary>Drives on for `seconds`, firing rockets and reviving after each crash.</summary>
	static string Drive(int seconds) {
		// Drive(60) gives 60 rounds of a rocket tap, a revive tap and one second of waiting.
		return Times(seconds, "tap rocket_button; tap revive_button; wait 1; ");
	}

	static string[] Screens(GameRun run) {
		// Skip(1) drops the text before the first "scene: ", so screens[0] is the dump made by the
		// first screen command.
		return run.Output.Split("scene: ").Skip(1).ToArray();
	}

	/// <summary>The text shown for an object path ending in `path` on one screen.</summary>
	static string In(string screen, string path) {
		// First throws when no text line on the screen has the path, which fails the test. The
		// value is whatever follows the first ": ".
		string line = screen.Split('\n').First(l => l.StartsWith("text ") && l.Contains(path + ": "));
		return line.Substring(line.IndexOf(": ") + 2).TrimEnd('\r');
	}

	static int Count(GameRun run, string text) {
		// Splitting on the text gives one more piece than there are occurrences: "a x b x" split
		// on "x" gives three pieces, so the count is 2.
		return run.Output.Split(text).Length - 1;
	}

	static int Int(string text) {
		// int.Parse throws on text that is not a whole number, which fails the test.
		return int.Parse(text);
	}

	[Fact]
	public void ReachingLevelTenUnlocksEndlessWithAPopupAfterNext() {
		// A million coins pay for the booster and for every revive over 150 seconds of driving.
		GameRun run = Player(9, 1000000, () => PersistManager.ShowNewCarOfferPopup());
		run.Play(MAP + START + "tap anti_radar_booster; tap exit_button; " + Drive(150) + "wait 6; tap next_button; wait 5; screen");
		// Level events count from zero: passing level 9 logs level_passed_8.
		Assert.Contains("[GA] event level_passed_8", run.Output);
		Assert.Equal(1, run.SavedInt(GameParams.ENDLESS_UNLOCKED_NAME));
		Assert.Equal("episodes_HD", run.Scene());
	}

	[Fact]
	public void AnEndlessRaceEndsOnTheEndlessFailedScreenThatKeepsCoinsAndBestDistance() {
		// The saved best distance starts at 50. The test plays two endless runs, using the restart
		// button between them.
		GameRun run = Player(10, 400, () => PersistManager.SetEndlessBestDistance(50));
		run.Play(MENU + "tap endless_button; wait 2; screen; tap exit_button; wait 40; screen; tap restart_button; wait 2; tap exit_button; wait 40; screen; "
			+ "tap menu_button; wait 4; tap trophies_button; wait 1; screen");
		string[] screens = Screens(run);
		Assert.Contains("before_start_shop(Clone)/anti_radar_booster/item_name: ANTI-RADAR", screens[0]);
		// screens[0] is the shop before the first run starts; screens[1] and screens[2] are the
		// failed screens of the two runs.
		Assert.Contains("race_counter/count_value: 4", screens[0]);
		Assert.Equal(2, Count(run, "[GA] event endless_play_done"));
		Assert.Equal("main_menu_HD", run.Scene());
		int[] coins = { Int(In(screens[1], "endless_failed(Clone)/coins/coins_value")), Int(In(screens[2], "endless_failed(Clone)/coins/coins_value")) };
		int best = Math.Max(Int(In(screens[1], "distance/distance_value")), Int(In(screens[2], "distance/distance_value")));
		// The saved coins are 400 plus the coins that both failed screens show. The saved best is
		// the larger of the two distances shown, and it is also the number the main menu displays.
		Assert.Equal(400 + coins.Sum(), run.SavedInt(GameParams.GLOBAL_COINS_NAME));
		Assert.Equal(best, run.SavedInt(GameParams.ENDLESS_BEST_DISTANCE_NAME));
		Assert.Equal("" + best, run.Text("endless_race_best_distance"));
	}

	[Fact]
	public void EndlessSpawnsComeFasterForEachThousandMetres() {
		// Sets static game state directly, with no GameRun.
		GameState.GAMEPLAY = GameState.Gameplay.ENDLESS;
		SpawnParams.SetupParams();
		float obstacles = SpawnParams.SPAWN_OBSTACLE_TIME;
		GameState.CURRENT_DISTANCE = 999;
		// At 999 metres no thousand has been passed yet, so the obstacle time keeps its starting
		// value.
		SpawnParams.UpdateEndlessSpawnParams();
		Assert.Equal(obstacles, SpawnParams.SPAWN_OBSTACLE_TIME);
		GameState.CURRENT_DISTANCE = 1001;
		SpawnParams.UpdateEndlessSpawnParams();
		// Called twice past 1001 metres, the update takes off one chunk only: each thousand counts
		// once.
		SpawnParams.UpdateEndlessSpawnParams();
		// The last argument compares the two times to 3 decimal places.
		Assert.Equal(obstacles - SpawnParams.SPAWN_OBSTACLE_CHUNK_TIME, SpawnParams.SPAWN_OBSTACLE_TIME, 3);
		// The next endless run counts its thousands from the start again.
		SpawnParams.SetupParams();
		SpawnParams.UpdateEndlessSpawnParams();
		Assert.Equal(obstacles - SpawnParams.SPAWN_OBSTACLE_CHUNK_TIME, SpawnParams.SPAWN_OBSTACLE_TIME, 3);
	}

	[Fact]
	public void ARaceAddsToTheTrophyTotalsAndATierReachedShowsItsPopupAndReward() {
		// The saved distance total starts 100 short of TROPHY_DIST_1, so any run longer than 100
		// metres reaches the first distance tier.
		GameRun run = Player(10, 400, () => PersistManager.AppendTrophyTotalValue(GameParams.TROPHY_DIST_1 - 100, Trophy.TrophyType.DIST));
		run.Play(MENU + "tap endless_button; wait 2; tap goggle_booster; tap exit_button; " + Times(40, "wait 1; screen; ") + "tap menu_button; wait 4; screen");
		int popup = run.Output.IndexOf("trophy_achieved(Clone)/title: Tourist");
		// InRange also fails when the popup is missing (-1). Otherwise it checks that the popup
		// shows before the failed screen.
		Assert.InRange(popup, 0, run.Output.IndexOf("endless_failed(Clone)"));
		string coins = run.Text("endless_failed(Clone)/coins/coins_value");
		Assert.True(Int(coins) >= 100);
		Assert.Equal(400 + Int(coins), run.SavedInt(GameParams.GLOBAL_COINS_NAME));
		Assert.Equal(GameParams.TROPHY_DIST_1 - 100 + Int(run.Text("distance/distance_value")), PersistManager.GetTrophyTotalValue(Trophy.TrophyType.DIST));
		Assert.Equal(1, PersistManager.GetTrophyTotalValue(Trophy.TrophyType.GOGGLES));
		Assert.True(PersistManager.GetTrophyTotalValue(Trophy.TrophyType.ACCEL) > 0);
		// The trophy and the new best distance.
		Assert.Equal("2", run.Text("trophy_counter/trophy_counter_num"));
	}

	[Fact]
	public void EveryFourthLevelAsksToLikeThenToRate() {
		// Three increments are saved, so the level that follows is the fourth and brings up the
		// like prompt.
		Action fourth = () => { for(int i = 0; i < 3; i++) PersistManager.IncrementLikeRateCounter(); };
		GameRun run = Player(4, 100000, fourth);
		run.Play(MAP + START + "tap exit_button; " + Drive(60) + "screen; tap like_button; wait 6; screen");
		Assert.Equal("300", run.Text("like_us(Clone)/likeus_reward_value"));
		Assert.Contains("[OpenURL] " + FacebookController.FAN_PAGE, run.Output);
		Assert.Equal("LEVEL COMPLETED", run.Text("level_completed(Clone)/title"));
		int revives = Count(run, "[GA] event level_revive_");
		// Each revive costs one unit more than the one before it, so n revives cost unit ×
		// n(n+1)/2; for 3 revives that is 6 units.
		int paid = GameParams.REVIVE_UNIT_PRICE * revives * (revives + 1) / 2;
		Assert.Equal(100000 - paid + 300 + Int(run.Text("level_completed(Clone)/coins/coins_value")), run.SavedInt(GameParams.GLOBAL_COINS_NAME));
		Assert.Equal(1, run.SavedInt(GameParams.GAMEPLAY_LIKE_GIVEN_NAME));
		Assert.Equal(0, run.SavedInt(GameParams.LIKE_RATE_COUNTER_NAME));

		// Saved adds three more increments for the next run, so this time the rate prompt shows.
		run.Saved(fourth).Play(MAP + START + "tap exit_button; " + Drive(60) + "screen; tap rate_button; wait 6; screen");
		Assert.Contains("[Adunion] linkTo gamescore", run.Output);
		Assert.Equal(1, run.SavedInt(GameParams.RATE_GIVEN_NAME));
		Assert.Equal("LEVEL COMPLETED", run.Text("level_completed(Clone)/title"));
		// Completed before, the level pays its reward no more: only the coins and diamonds.
		Assert.Equal(Int(run.Text("gp_coin_meter/coin_value")) + GameParams.DIAMOND_TO_COIN_CONVERTION_RATIO * Int(run.Text("gp_diamond_meter/diamond_value")),
			Int(run.Text("level_completed(Clone)/coins/coins_value")));
	}

	[Fact]
	public void WithHalfItsPriceTheSecondCarIsOfferedOnceAndShownInTheGarageAtHalfPrice() {
		GameRun run = Player(4, 100000);
		// The coins left after 60 seconds of revives must still cover half the second car's price
		// for the offer to show.
		run.Play(MAP + START + "tap exit_button; " + Drive(60) + "wait 6; tap next_button; wait 1; tap show_button; wait 2; screen");
		Assert.Equal(1, run.SavedInt(GameParams.NEW_CAR_OFFER_SHOWN));
		Assert.Equal("main_menu_HD", run.Scene());
		Assert.Equal("Falcon", run.Text("car_name"));
		Assert.Equal("1500", run.Text("car_prize"));
	}

	[Fact]
	public void TheFirstRaceTeachesSteeringRightThenLeftThenShowsTheStartMenu() {
		// A new GameRun with nothing saved, so this is the first race ever played.
		GameRun run = new GameRun().Play(MENU + "tap 1_race_button; wait 2; screen; " + RIGHT + "wait 1.5; screen; " + LEFT + "wait 1.5; screen");
		string[] screens = Screens(run);
		// screens[0] is before any touch, screens[1] follows the right tap, and screens[2] follows
		// the left tap.
		Assert.Contains("tutorial_0(Clone)/wing_right: TAP RIGHT", screens[0]);
		Assert.DoesNotContain("wing_left", screens[0]);
		Assert.Contains("tutorial_0(Clone)/wing_left: TAP LEFT", screens[1]);
		Assert.DoesNotContain("tutorial_0", screens[2]);
		Assert.Contains("start_level_menu(Clone)/level_num_value: 1", screens[2]);
		Assert.Equal(1, run.SavedInt(GameParams.TUTORIAL_DONE_PREFIX_NAME + 0));

		// Closed on the start menu and started again, the game goes on to the race.
		run.Play(MENU + "tap 1_race_button; wait 2; screen; wait 3; tap race_button; wait 8; screen");
		Assert.DoesNotContain("tutorial_0", Screens(run)[0]);
		Assert.True(Int(run.Text("gp_dist_meter/dist_value")) > 0);
	}

	[Fact]
	public void TheShopTeachesGogglesAndMagnetOnLevelTwoAndTheAntiRadarOnLevelEight() {
		// Tutorials 3 (goggles and magnet) and 4 (anti-radar) stay to be done.
		GameRun run = Player(2, 400, null, new[] { 3, 4 });
		run.Play(MAP + START + "screen; tap goggle_booster; screen; tap magnet_booster; wait 2; screen");
		string[] screens = Screens(run);
		Assert.Contains("powerups_tutorial(Clone)/goggles: TAKE THE GOGGLES", screens[0]);
		Assert.DoesNotContain("magnet_booster", screens[0]);
		Assert.Contains("powerups_tutorial(Clone)/magnet: TAKE THE MAGNET", screens[1]);
		Assert.DoesNotContain("powerups_tutorial", screens[2]);
		Assert.Equal(1, run.SavedInt(GameParams.TUTORIAL_DONE_PREFIX_NAME + 3));
		// Taking the boosters during the tutorial leaves the 400 coins untouched.
		Assert.Equal(400, run.SavedInt(GameParams.GLOBAL_COINS_NAME));

		run.Saved(() => PersistManager.SetNewLevelUnlocked(8)).Play(MAP + START + "screen; tap anti_radar_booster; wait 2; screen");
		Assert.Contains("powerups_tutorial(Clone)/antiradar: TAKE THE ANTI-RADAR", Screens(run)[0]);
		Assert.Equal(1, run.SavedInt(GameParams.TUTORIAL_DONE_PREFIX_NAME + 4));
		Assert.Equal(400, run.SavedInt(GameParams.GLOBAL_COINS_NAME));
	}

	[Fact]
	public void LevelThreeTeachesBankCarsAndLevelFiveRocketsEachOnce() {
		// Tutorials 1 (rockets) and 2 (bank cars) stay to be done.
		GameRun run = Player(3, 100000, null, new[] { 1, 2 });
		run.Play(MENU + "tap 1_race_button; wait 1; tap race_button; wait 15; screen; wait 3; tap ok_button; wait 8; screen");
		Assert.Contains("tutorial_bank(Clone)/text: HIT BANK CARS", Screens(run)[0]);
		Assert.Contains("start_level_menu(Clone)/level_num_value: 3", Screens(run)[1]);
		Assert.Equal(1, run.SavedInt(GameParams.TUTORIAL_DONE_PREFIX_NAME + 2));

		run.Saved(() => PersistManager.SetNewLevelUnlocked(5)).Play(MENU + "tap 1_race_button; wait 1; tap race_button; wait 15; screen; tap rocket_button; wait 10; screen; "
			+ START + "tap exit_button; " + Drive(90));
		Assert.Contains("tutorial_rocket(Clone): TAP TO FIRE", Screens(run)[0]);
		Assert.Contains("start_level_menu(Clone)/level_num_value: 5", Screens(run)[1]);
		Assert.Contains("[GA] event level_passed_4", run.Output);
		Assert.Equal(1, run.SavedInt(GameParams.TUTORIAL_DONE_PREFIX_NAME + 1));

		run.Play(MAP + "screen");
		Assert.Contains("start_level_menu(Clone)/level_num_value: 5", Screens(run)[0]);

		// Left from the pause menu, the rocket tutorial keeps no other level from finishing.
		GameRun left = Player(5, 100000, null, new[] { 1 });
		// Escape pauses the race and menu_button leaves it. The first tap on level 4 selects it
		// and the second tap starts it.
		left.Play(MENU + "tap 1_race_button; wait 1; tap race_button; wait 15; key escape; tap menu_button; wait 3; tap mountain_level_4/unlocked; wait 1; "
			+ "tap mountain_level_4/selected; wait 6; " + START + "tap exit_button; " + Drive(60));
		Assert.Contains("[GA] event level_passed_3", left.Output);
	}

	[Fact]
	public void TheFirstSideHitTeachesTheArmourOnce() {
		// The fixed seed gives the same steering on every run: 600 half-second steps, each a left
		// tap, a right tap or nothing, each followed by a revive tap.
		System.Random random = new System.Random(1);
		string steering = string.Concat(Enumerable.Range(0, 600).Select(i => new[] { LEFT, RIGHT, "" }[random.Next(3)] + "tap revive_button; wait 0.5; "));
		GameRun run = Player(9, 10000000, null, null, false).Play(MAP + START + "tap anti_radar_booster; tap exit_button; " + steering);
		Assert.Equal(1, run.SavedInt(GameParams.ARMOR_TUTORIAL_NAME));
		// The armour tutorial is left undone (armour false), and the game enters the
		// freeze-but-moving state exactly once.
		Assert.Equal(1, Count(run, "CURRENT_STATE -> GAME_STATE_FREEZE_BUT_MOVING"));
	}
}
