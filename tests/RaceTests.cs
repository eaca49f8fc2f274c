using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The race, from the map's level icon: start menu, before-start shop, steering, traffic, pickups,
/// rockets, police radars and the finish. Traffic and pickups come from the game's own random draws,
/// the same on every run, so the touches are timed to them.
/// </summary>
public class RaceTests {

	/// <summary>A player past the first play and the level tutorials, with `level` unlocked (so selected on the map).</summary>
	static GameRun Player(int level, int coins = 700) {
		return new GameRun().Saved(() => {
			PersistManager.FirstPlayDone();
			PersistManager.ArmorTutorialDone();
			PersistManager.ShowFuelPopup();
			for(int tutorial = 0; tutorial <= 4; tutorial++) PersistManager.FlowTutorialDone(tutorial);
			PersistManager.SetLevelUnlockedTest(level);
			PersistManager.IncreasePowerupsForFreeCounter(); // not the every-10th free round
			PersistManager.AddGlobalTrashCurrency(coins - GameParams.INITIAL_GLOBAL_TRASH_CURRENCY);
		});
	}

	/// <summary>Boot, the menu's race button and the level's icon on the map; the start menu's race button comes at 11 s.</summary>
	static string Start(int level) {
		string[] episodes = { "mountain", "city", "beach" };
		return "wait 4; tap 1_race_button; wait 2; tap " + episodes[(level - 1) / 10] + "_level_" + ((level - 1) % 10 + 1) + "/selected; wait 5; tap race_button; ";
	}

	/// <summary>The start of the race (levels 2 and up leave the shop at once): 11.6 s.</summary>
	static string Race(int level) {
		return Start(level) + (level > 1 ? "wait 0.5; tap exit_button; " : "");
	}

	/// <summary>The n-th `screen` and what the game printed after it, up to the next one (0: before the first).</summary>
	static string From(GameRun run, int n) {
		return run.Output.Split("scene: ")[n];
	}

	[Fact]
	public void TheStartMenuShowsTheLevelsGoalAndRewardAndRaceStartsTheCountdown() {
		GameRun run = Player(1).Play("wait 4; tap 1_race_button; wait 2; tap mountain_level_1/selected; wait 5; screen; tap race_button; wait 1; screen; wait 4; screen");
		string menu = From(run, 1);
		Assert.Contains("start_level_menu(Clone)/level_num_value: 1", menu);
		Assert.Contains("level_info/distance/part_3: 800 M", menu);
		Assert.Contains("level_reward/reward_value: 10", menu);
		Assert.Contains("race_counter/count_value: 2", From(run, 2));
		Assert.DoesNotContain("start_level_menu", From(run, 2));
		Assert.True(int.Parse(run.Text("gp_dist_meter/dist_value")) > 0);
	}

	[Fact]
	public void TheShopSellsBoostersForTheirPriceAndShortOfCoinsShowsTheNeedAndTheOfferWall() {
		GameRun run = Player(8).Play(Start(8) + "wait 0.5; screen; tap goggle_booster; tap magnet_booster; tap anti_radar_booster; wait 0.5; screen; tap exit_button; wait 2; screen");
		Assert.Contains("anti_radar_booster/item_price/item_price_value: " + GameParams.ANTIRADAR_UNIT_PRICE, From(run, 1));
		string bought = From(run, 2);
		Assert.Contains("goggle_booster/tick: ACTIVE", bought);
		Assert.Contains("magnet_booster/tick: ACTIVE", bought);
		Assert.DoesNotContain("anti_radar_booster/tick", bought);
		Assert.Contains("anti_radar_booster/item_need_coins: NEED MORE COINS", bought);
		Assert.Contains("gp_currency_meter/trash_currency_value: 100", bought);
		Assert.Contains("[TAPJOY] HandleViewOpened of view type OFFERWALL", From(run, 1));
		Assert.Contains("anchor_upper_left/goggle_icon: GOGGLES", bought);
		Assert.Equal(100, run.SavedInt(GameParams.GLOBAL_COINS_NAME));
		Assert.Contains("SCREEN -> GAME", From(run, 2));
		Assert.DoesNotContain("before_start_shop", From(run, 3));
	}

	[Fact]
	public void TouchesOnTheLeftOrRightHalfSteerLaneByLaneWhileTheTopThirdDoesNot() {
		// The hero starts in lane 8; lanes 1 to 3 carry oncoming traffic, and the game counts the
		// distance driven there.
		GameRun run = Player(1).Play(Start(1) + "wait 4; touch 100 1200; wait 1; release 100 1200; screen; "
			+ "touch 100 200; wait 1.3; release 100 200; wait 0.5; screen; touch 650 200; wait 1; release 650 200; wait 0.5; screen; wait 1; screen");
		const string OPPOSITE = "CURRENT_OPOSITE_DISTANCE";
		Assert.DoesNotContain(OPPOSITE, From(run, 0));
		Assert.Contains(OPPOSITE, From(run, 1));
		Assert.DoesNotContain(OPPOSITE, From(run, 3));
		Assert.DoesNotContain("COLLIDES", run.Output);
	}

	[Fact]
	public void TrafficFirstCostsArmourThenACrashIntoTheInnerColliderDestroysTheHero() {
		// The hero turns into lane 9 ahead of a slower car, and runs into its back.
		GameRun run = Player(1).Play(Start(1) + "wait 11.3; touch 650 200; release 650 200; wait 5; screen");
		string race = From(run, 0);
		int hit = race.IndexOf("[UpdateArmor] I -> 1 | GameState.CURRENT_ARMOR -> 1"), crash = race.IndexOf("[HeroColliderController] COLLIDES WITH ->car<-");
		Assert.True(hit > 0 && crash > hit);
		Assert.True(race.IndexOf("HeroDestroyed") > crash);
		Assert.True(race.IndexOf("[GA] event level_failed_0") > crash);
	}

	[Fact]
	public void AMagnetPullsDiamondsAndCoinsFromOtherLanesOntoTheMeters() {
		// Level 6: a magnet comes down lane 5 and a diamond down lane 7.
		GameRun run = Player(6).Play(Race(6) + "wait 5; touch 100 200; wait 0.6; release 100 200; wait 5.2; screen; wait 4; screen");
		Assert.Contains("Diamond collected.", From(run, 0));
		Assert.Contains("magnet_icon: MAGNET ON", From(run, 1));
		Assert.Equal("1", run.Text("gp_diamond_meter/diamond_value"));
		Assert.Equal("2", run.Text("gp_coin_meter/coin_value"));
	}

	[Fact]
	public void APoliceRadarBustsTheHeroUnlessTheAntiRadarWasBought() {
		// Level 19: a police car comes down the lane next to the hero's.
		GameRun busted = Player(19).Play(Start(19) + "wait 0.5; tap exit_button; wait 13; screen; wait 6; screen");
		Assert.Contains("police_car(Clone)/radar_wave: RADAR", From(busted, 1));
		Assert.Contains("CURRENT_STATE -> GAME_STATE_BUSTED", From(busted, 1));
		Assert.Equal("BUSTED", busted.Text("level_failed(Clone)/busted"));
		Assert.DoesNotContain("REVIVE_MENU", busted.Output);
		GameRun free = Player(19).Play(Start(19) + "wait 0.5; tap anti_radar_booster; tap exit_button; wait 13; screen; wait 4; screen");
		Assert.DoesNotContain("radar_wave", free.Output);
		Assert.DoesNotContain("BUSTED", free.Output);
	}

	[Fact]
	public void TheRocketButtonKillsTheNearestMafiaCarAndTheMeterCountsIt() {
		GameRun run = Player(5).Play(Race(5) + "wait 4.5; tap rocket_button; wait 0.3; screen; wait 2; screen");
		Assert.Contains("mafia_car_1(Clone)/locked: LOCKED", From(run, 1));
		Assert.Contains("[FlyDownDone]", From(run, 1));
		Assert.Equal("1 / 2", run.Text("gp_mafiacar_meter/mafiacar_value"));
	}

	[Fact]
	public void RobbingTwoBankCarsFinishesLevel3WithStarsCoinsAndTheNextLevel() {
		// Bank cars come down lane 13, then lane 10. The hero robs the first one in lane 13, then steps left lane by
		// lane as the cars ahead in lanes 13, 12 and 11 come down on it, and robs the next one in lane 10.
		string Right(int lanes) => string.Concat(Enumerable.Repeat("touch 650 200; release 650 200; ", lanes));
		string Left(int lanes) => string.Concat(Enumerable.Repeat("touch 100 200; release 100 200; ", lanes));
		GameRun run = Player(3).Play(Race(3) + "wait 6.5; " + Right(5) + "wait 2.6; " + Left(1) + "wait 5.5; " + Left(1) + "wait 1.5; " + Left(1)
			+ "wait 14; screen; tap next_button; wait 2; screen");
		string done = From(run, 1);
		Assert.Contains("gp_bankcar_meter/bankcar_value: 2 / 2", done);
		Assert.Contains("level_completed(Clone)/star_3_value: *", done);
		// 36 coins and 4 diamonds, most from the two robberies, the level's reward of 30 and 3 coins a diamond.
		Assert.Contains("level_completed(Clone)/coins/coins_value: " + (36 + 4 * 3 + 30), done);
		Assert.Equal(3, run.SavedInt(GameParams.LEVEL_STAR_NUM_PREFIX + 3));
		Assert.Equal(700 + 36 + 4 * 3 + 30, run.SavedInt(GameParams.GLOBAL_COINS_NAME));
		Assert.Equal(4, run.SavedInt(GameParams.LAST_LEVEL_UNLOCKED_NAME));
		Assert.Equal("episodes_HD", run.Scene());
	}
}
