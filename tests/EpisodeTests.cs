/*
 * Tests of the episode map: each test saves some progress, plays a command script that goes from
 * the main menu onto the map, and then checks the scene, the texts shown, the output lines and the
 * saved values. Map builds the saved state and the opening commands that all the tests share.
 * Errors picks the last word of each error line, so a test can list the taps it expects to fail.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>The episode map, reached from the main menu's race button after the first play.</summary>
public class EpisodeTests {

	/// <summary>
	/// Saves the first play as done, levels up to lastUnlocked as unlocked, three stars on level 2
	/// and one on level 14, then waits four seconds, taps the race button and waits one second
	/// before `commands`.
	/// </summary>
	static GameRun Map(int lastUnlocked, string commands, string size = "720x1280") {
		return new GameRun().Saved(() => {
			PersistManager.FirstPlayDone();
			PersistManager.SetNewLevelUnlocked(lastUnlocked);
			PersistManager.SetStarsForLevel(2, 3);
			PersistManager.SetStarsForLevel(14, 1);
		}).Play("wait 4; tap 1_race_button; wait 1; " + commands, size);
	}

	static string[] Errors(GameRun run) {
		// Keeps the last word of each line that starts with "error: " and drops a trailing '\r',
		// so a line ending in "arrow_left" gives "arrow_left".
		return run.Output.Split('\n').Where(l => l.StartsWith("error: ")).Select(l => l.Substring(l.LastIndexOf(' ') + 1).TrimEnd('\r')).ToArray();
	}

	[Fact]
	public void MapOpensOnTheFurthestUnlockedEpisodeWithLevelStatesAndSavedStars() {
		// Opened on the city: one Left reaches the mountain, which has no left arrow.
		GameRun run = Map(15, "screen; tap arrow_left; wait 1; tap arrow_left");
		// Level 14 shows as city_level_4 and level 15 as city_level_5, so the city's levels start
		// at 11. Level 16 is not unlocked and is never listed.
		Assert.Equal("episodes_HD", run.Scene());
		Assert.Equal("2", run.Text("mountain_level_2/unlocked/level_num/num"));
		Assert.Equal("*", run.Text("mountain_level_2/stars/star3_value"));
		Assert.Equal("*", run.Text("city_level_4/stars/star1_value"));
		Assert.Null(run.Text("city_level_4/stars/star2_value"));
		Assert.Equal("15", run.Text("city_level_5/selected/level_num/num"));
		Assert.DoesNotContain("city_level_6", run.Output);
		Assert.Equal(new[] { "arrow_left" }, Errors(run));
	}

	[Fact]
	public void ArrowsPageThroughTheEpisodesToTheComingSoonPageAndBack() {
		GameRun run = Map(1, "tap arrow_right; tap arrow_right; wait 1; tap arrow_right; wait 1; tap arrow_right; wait 1; "
			+ "tap arrow_right; tap back_button; tap arrow_left; wait 1; tap arrow_left; wait 1; tap arrow_left; wait 1; tap arrow_left");
		// Hidden while the camera slides, on the coming-soon page, and on the mountain.
		Assert.Equal(new[] { "arrow_right", "arrow_right", "back_button", "arrow_left" }, Errors(run));
	}

	[Fact]
	public void TappingAnUnlockedLevelSelectsItAndTappingItAgainStartsItsRace() {
		// After the first tap, level 12 is selected and level 15 falls back to unlocked. The
		// second tap on the selected level loads the race, whose start menu shows 12.
		GameRun run = Map(15, "tap city_level_2/unlocked; wait 1; screen; tap city_level_2/selected; wait 3; screen");
		Assert.Equal("12", run.Text("city_level_2/selected/level_num/num"));
		Assert.Equal("15", run.Text("city_level_5/unlocked/level_num/num"));
		Assert.Equal("gameplay_HD", run.Scene());
		Assert.Equal("12", run.Text("start_level_menu(Clone)/level_num_value"));
	}

	[Fact]
	public void ALockedLevelDoesNothing() {
		// At 480x854 the map loads as episodes_ML rather than episodes_HD. A tap on a locked level
		// logs no error, leaves level 3 selected and puts no PunchCompleted in the output.
		GameRun run = Map(3, "tap mountain_level_5/locked; wait 2; screen", "480x854");
		Assert.Empty(Errors(run));
		Assert.Equal("episodes_ML", run.Scene());
		Assert.Equal("3", run.Text("mountain_level_3/selected/level_num/num"));
		Assert.DoesNotContain("PunchCompleted", run.Output);
	}

	[Fact]
	public void BackButtonAndEscapeReturnToTheMainMenu() {
		GameRun run = Map(5, "tap back_button; wait 2; tap 1_race_button; wait 1; key escape; wait 2; screen");
		Assert.Empty(Errors(run));
		Assert.Equal("main_menu_HD", run.Scene());
	}

	[Fact]
	public void EpisodeUnlockedPopupShowsOnceAndClosesThenLevelsTakeTaps() {
		// Level 11 is the city's first level, so opening the map on it brings up the new-episode
		// popup. The two screen dumps are the last two parts after splitting on "scene: ".
		GameRun run = Map(11, "screen; wait 3; tap mountain_level_2/unlocked; wait 1; screen");
		string[] screens = run.Output.Split("scene: ");
		Assert.Contains("episode_unlocked_popup(Clone): NEW EPISODE UNLOCKED", screens[screens.Length - 2]);
		Assert.DoesNotContain("episode_unlocked_popup", screens[screens.Length - 1]);
		Assert.Equal("2", run.Text("mountain_level_2/selected/level_num/num"));
		Assert.Equal(1, run.SavedInt(GameParams.EPISODE_UNLOCKED_NOTIFIED_PREFIX + "1"));

		// Played again with what the first run saved: the notice flag stored under
		// EPISODE_UNLOCKED_NOTIFIED_PREFIX + "1" keeps the popup from showing a second time.
		run.Play("wait 4; tap 1_race_button; wait 1; screen");
		Assert.Equal("episodes_HD", run.Scene());
		Assert.DoesNotContain("episode_unlocked_popup", run.Output);
	}

	[Fact]
	public void RateUsOnTheMapOpensTheRatingLink() {
		GameRun run = Map(1, "screen; tap rate_button");
		// Only the output after the last map dump is searched, so the rating link has to come from
		// the map's own rate button.
		Assert.Contains("[Adunion] linkTo gamescore", run.Output.Substring(run.Output.LastIndexOf("scene: episodes_HD")));
	}
}
