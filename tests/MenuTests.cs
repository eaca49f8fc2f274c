/*
 * Runs the splash and main menu in a separate game process per test, each with its own prefs file,
 * and checks printed screen text, log lines and saved values. MENU's 4 s wait lets the splash
 * reach the main menu before any tap. Setup goes through PersistManager in the test process before
 * Play, and SavedInt reads the file the game left behind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The splash and the main menu: garage, coins, trophies, popups, settings, links and ads.</summary>
public class MenuTests {

	const string MENU = "wait 4; ";

	/// <summary>A player past the first race, with `coins` saved.</summary>
	static GameRun Returning(int coins = 400) {
		return new GameRun().Saved(() => {
			PersistManager.FirstPlayDone();
			PersistManager.AddGlobalTrashCurrency(coins - GameParams.INITIAL_GLOBAL_TRASH_CURRENCY);
		});
	}

	/// <summary>
	/// Output from the first occurrence of mark to the end, trimmed so EndsWith can test the last
	/// log line; a missing mark makes Substring throw and fails the test.
	/// </summary>
	static string After(GameRun run, string mark) {
		return run.Output.Substring(run.Output.IndexOf(mark)).TrimEnd();
	}

	/// <summary>
	/// The screen size picks the scheme: 720x1280 loads the HD menu, 480x854 the ML one.
	/// </summary>
	[Theory]
	[InlineData("720x1280", "main_menu_HD", 800)]
	[InlineData("480x854", "main_menu_ML", 480)]
	public void TheSplashLoadsTheMainMenuOfTheSchemeShowingTheSavedCoins(string size, string scene, int nativeWidth) {
		GameRun run = Returning(1234).Play(MENU + "screen", size);
		Assert.Equal(scene, run.Scene());
		// The scheme's native width holds the whole road (its last lane is centred at 740 on HD).
		Assert.Contains("NATIVE_RESOLUTION_X -> " + nativeWidth, run.Output);
		Assert.Equal("1234", run.Text("currency_meter/trash_currency_value"));
	}

	[Fact]
	public void MusicAndSoundOffAreSavedAndReadAgainAtTheNextStart() {
		// A fresh run has no saved coins or first play; only the two toggles are needed here.
		GameRun run = new GameRun().Play(MENU + "tap music_button; tap sound_button");
		Assert.Equal(0, run.SavedInt(GameParams.MUSIC_ENABLED_NAME));
		Assert.Equal(0, run.SavedInt(GameParams.SOUND_ENABLED_NAME));
		// The second Play reuses the same prefs file, so the game starts with music off and this
		// tap turns it back on.
		run.Play(MENU + "tap music_button");
		Assert.Contains("[SetMusic] Params.MUSIC_ENABLED -> False", run.Output);
		Assert.Equal(1, run.SavedInt(GameParams.MUSIC_ENABLED_NAME));
	}

	[Fact]
	public void TheGarageBrowsesTheFiveCars() {
		// A screen before each of the four right arrows and one after the last gives five car
		// names in order; the last price shown is the fifth car's.
		GameRun run = Returning().Play(MENU + "tap garage_button" + string.Concat(Enumerable.Repeat("; screen; tap arrow_right", 4)) + "; screen");
		Assert.Equal(new[] { "Cobra", "Falcon", "Python", "Shark", "Piranha" },
			run.Output.Split('\n').Where(l => l.Contains("/car_name: ")).Select(l => l.Substring(l.IndexOf(": ") + 2)));
		Assert.Equal("7000", run.Text("car_prize"));
	}

	[Fact]
	public void BuyingACarTakesItsPriceAndSelectsIt() {
		// One arrow selects the second car; 3500 - 500 leaves its price at 3000, and it is saved
		// as owned and selected as index 1.
		GameRun run = Returning(3500).Play(MENU + "tap garage_button; tap arrow_right; tap function_button; wait 1; screen");
		Assert.Equal(500, run.SavedInt(GameParams.GLOBAL_COINS_NAME));
		Assert.Equal(1, run.SavedInt("shop_hero_2"));
		Assert.Equal(1, run.SavedInt(GameParams.CAR_SELECTED_NAME));
		Assert.Equal("500", run.Text("trash_currency_value"));
	}

	[Fact]
	public void AnOwnedCarIsSelectedInTheGarage() {
		// Saved can be called again on the same run to add setup; the third car is owned, so the
		// button selects it as index 2 instead of buying.
		GameRun run = Returning().Saved(() => PersistManager.BuyCar("shop_hero_3"));
		run.Play(MENU + "tap garage_button; tap arrow_right; tap arrow_right; tap function_button");
		Assert.Equal(2, run.SavedInt(GameParams.CAR_SELECTED_NAME));
	}

	[Fact]
	public void BuyingWithoutEnoughCoinsOpensTheGetCoinsPopup() {
		// 400 coins fall short of the second car, so nothing is paid or owned; NotEqual also
		// passes when the key was never written.
		GameRun run = Returning(400).Play(MENU + "tap garage_button; tap arrow_right; tap function_button; wait 1; screen; tap close_button; key escape");
		Assert.Equal("300", run.Text("get_coins(Clone)/like_button/like_value"));
		Assert.Equal(400, run.SavedInt(GameParams.GLOBAL_COINS_NAME));
		Assert.NotEqual(1, run.SavedInt("shop_hero_2"));
		// Closing it goes back to the garage, whose Escape goes back to the menu.
		Assert.EndsWith("SCREEN -> CARS\nSCREEN -> MAIN_MENU", After(run, "SCREEN -> MAIN_MENU_GET_COINS_POPUP"));
	}

	[Fact]
	public void RacingFromTheGarageLoadsTheEpisodeMap() {
		Assert.Equal("episodes_HD", Returning().Play(MENU + "tap garage_button; tap function_button; wait 1; screen").Scene());
	}

	[Fact]
	public void TheFirstRaceFromTheGarageGoesStraightToTheRace() {
		// Without FirstPlayDone the garage's race button skips the map.
		Assert.Equal("gameplay_HD", new GameRun().Play(MENU + "tap garage_button; tap function_button; wait 1; screen").Scene());
	}

	[Fact]
	public void LikingTheFanPageGivesCoinsOnce() {
		// 400 + 300 for the like gives 700; the second tap prints an error line instead of paying
		// again.
		GameRun run = Returning().Play(MENU + "tap free_coins_button; wait 1; tap like_button; wait 1; tap like_button");
		Assert.Contains("[OpenURL] " + FacebookController.FAN_PAGE, run.Output);
		Assert.Contains("error: tap like_button", run.Output);
		Assert.Equal(700, run.SavedInt(GameParams.GLOBAL_COINS_NAME));
		Assert.Equal(1, run.SavedInt(GameParams.LIKE_GIVEN_NAME));
	}

	[Fact]
	public void TheMenuGoesOnAfterTheOfferWallCloses() {
		// The endless tap opens the locked popup, and wait 4 lets it leave so the log ends on the
		// main menu.
		GameRun run = Returning().Play(MENU + "tap free_coins_button; wait 1; tap offer_wall_button; tap close_button; tap sound_button; tap endless_button; wait 4");
		string after = After(run, "[Tapjoy] ShowOffers");
		Assert.Contains("HandleViewClosed", after);
		// Closed, the popup leaves the main menu's own buttons working.
		Assert.Equal(0, run.SavedInt(GameParams.SOUND_ENABLED_NAME));
		// The locked popup leaves by itself only while time runs.
		Assert.EndsWith("SCREEN -> MAIN_MENU", after);
	}

	[Fact]
	public void TheTrophyScreenShowsProgressAndClearsTheCounter() {
		GameRun run = Returning().Saved(() => {
			PersistManager.UnlockEndless();
			PersistManager.SetEndlessBestDistance(4321);
			PersistManager.AddTrophyToShowOnMenu();
		});
		// The first screen catches the counter before the trophy screen clears it; the scroll sets
		// the scrolled-up flag.
		run.Play(MENU + "screen; tap trophies_button; scroll trophy_list; screen");
		Assert.Equal("1", run.Text("trophy_counter/trophy_counter_num"));
		Assert.Equal("4321", run.Text("endless_race_best_distance"));
		Assert.Equal("Tourist", run.Text("trophy_1/title"));
		Assert.Equal(0, run.SavedInt(GameParams.TROPHIES_NUM_TO_SHOW_ON_MENU));
		Assert.Equal(1, run.SavedInt(GameParams.TROPHIES_SCROLLED_UP));
	}

	[Fact]
	public void TheLockedEndlessButtonShowsThePopupAndTheMenuComesBack() {
		// The 3 s wait lets the locked popup go, so the garage tap works.
		GameRun run = Returning().Play(MENU + "tap endless_button; wait 1; screen; wait 3; tap garage_button");
		Assert.Equal("REACH " + GameParams.LEVEL_NUM_TO_UNLOCK_ENDLESS + " LEVEL TO UNLOCK !", run.Text("endless_locked(Clone)/text"));
		Assert.EndsWith("SCREEN -> CARS", run.Output.TrimEnd());
	}

	[Fact]
	public void EscapeAsksToExitNoStaysAndYesQuits() {
		// No closes the exit popup and exit_button reopens it; Yes quits before the final screen
		// prints, so Scene() is null.
		GameRun run = Returning().Play(MENU + "key escape; wait 1; tap no_button; wait 1; tap exit_button; wait 1; tap yes_button; screen");
		Assert.Contains("About to exit game.", run.Output);
		Assert.Null(run.Scene());
	}

	[Fact]
	public void TheFacebookAndMoreGamesLinksOpenThroughTheStandIns() {
		// The more games button is reached through the exit popup opened from the menu.
		GameRun run = Returning().Play(MENU + "tap facebook_button; tap exit_button; wait 1; tap exit_popup(Clone)/more_games_button");
		Assert.Contains("[OpenURL] " + FacebookController.FAN_PAGE, run.Output);
		Assert.Contains("[Adunion] linkTo moregame", run.Output);
	}

	[Fact]
	public void TheSplashStartsTheAdManagersAndTheMenuAsksForTheBannerAndInterstitial() {
		GameRun run = Returning().Play(MENU);
		Assert.Contains("AdBanner manager started !", run.Output);
		Assert.Contains("Chartboost manager started !", run.Output);
		Assert.Contains("[Adunion] showInterstitialAd gamestart", run.Output);
		Assert.Contains("[Adunion] showBannerAd 7", run.Output);
	}
}
