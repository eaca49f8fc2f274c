/*
 * Stores player settings and progress in PlayerPrefs through static read/write pairs, and every
 * write is followed by PlayerPrefs.Save so it is flushed at once. Several writers also copy the
 * new value into a GameParams static, and GetMusic and GetSound refresh GameParams on read, so
 * GameParams mirrors storage only for values that passed through those calls. Where a setter
 * compares first (unlocked level, stars, the ACCEL trophy) the stored value only rises; other
 * setters overwrite. Each read names its own default for a missing key, which defines a fresh
 * install: music and sound on, level 1 unlocked, full fuel, first play pending.
 */
using UnityEngine;

public class PersistManager  {

    public PersistManager () {

    }
	
	/* Action on the game */
	
	/* General */
	public static bool GetMusic () {
		// Reading also refreshes GameParams.MUSIC_ENABLED; an unsaved key reads as 1, so music
		// starts enabled.
		GameParams.MUSIC_ENABLED = PlayerPrefs.GetInt (GameParams.MUSIC_ENABLED_NAME, 1) == 1;
		return GameParams.MUSIC_ENABLED;
	}
	
	public static void SetMusic (bool musicEnabled) {
		// Stored as 1 or 0 because PlayerPrefs has no bool type; GameParams is updated too so
		// running code sees the change without another read.
		PlayerPrefs.SetInt (GameParams.MUSIC_ENABLED_NAME, musicEnabled ? 1 : 0);
		GameParams.MUSIC_ENABLED = musicEnabled;
		PlayerPrefs.Save ();
	}
	
	public static bool GetSound () {
		// Same pattern as music: a missing key reads as 1 (on), and each read refreshes
		// GameParams.SOUND_ENABLED.
		GameParams.SOUND_ENABLED = PlayerPrefs.GetInt (GameParams.SOUND_ENABLED_NAME, 1) == 1;
		return GameParams.SOUND_ENABLED;
	}
	
	public static void SetSound (bool soundEnabled) {
		PlayerPrefs.SetInt (GameParams.SOUND_ENABLED_NAME, soundEnabled ? 1 : 0);
		GameParams.SOUND_ENABLED = soundEnabled;
		PlayerPrefs.Save ();
	}
	
	//Get the last level number unlocked
	public static int GetLastLevelUnlocked () {
		// Defaults to 1, so a fresh install has only the first level open.
		return PlayerPrefs.GetInt (GameParams.LAST_LEVEL_UNLOCKED_NAME, 1);
	}

	//Set the new last unlocked level
	public static void SetNewLevelUnlocked (int levelNum) {
		// Only raises progress and always refreshes GameParams. Example: stored 5, levelNum 7
		// writes 7 and sets GameParams to 7; levelNum 3 writes nothing and sets GameParams to 5.
		int lastLevelUnlocked = GetLastLevelUnlocked ();
		
		if (levelNum > lastLevelUnlocked) {
			PlayerPrefs.SetInt (GameParams.LAST_LEVEL_UNLOCKED_NAME, levelNum);
			PlayerPrefs.Save ();
			
			GameParams.LAST_UNLOCKED_LEVEL = levelNum;
		} else {
			GameParams.LAST_UNLOCKED_LEVEL = lastLevelUnlocked;
		}
	}
    //Episodes
    public static bool EpisodeUnlockedNotified(int episodeKey) {
        // The key is the prefix followed by the number, e.g. episode 2 gives the prefix plus "2";
        // each episode has its own flag, 0 until NotifyEpisodeUnlocked writes 1.
        return PlayerPrefs.GetInt(GameParams.EPISODE_UNLOCKED_NOTIFIED_PREFIX + "" + episodeKey, 0) == 1;
    }
    public static void NotifyEpisodeUnlocked(int episodeKey) {
        PlayerPrefs.SetInt(GameParams.EPISODE_UNLOCKED_NOTIFIED_PREFIX + "" + episodeKey, 1);
        PlayerPrefs.Save();
    }
    //Endless
    public static bool EndlessUnlocked() {
        // Endless starts locked (default 0) and UnlockEndless only ever writes 1; there is no way
        // back here.
        return PlayerPrefs.GetInt(GameParams.ENDLESS_UNLOCKED_NAME, 0) == 1;
    }
    public static void UnlockEndless() {
        PlayerPrefs.SetInt(GameParams.ENDLESS_UNLOCKED_NAME, 1);
        PlayerPrefs.Save();
    }
	//Set the new last unlocked level FOR TEST
	public static void SetLevelUnlockedTest (int levelNum) {
		// Overwrites without comparing, so it can lower progress, and unlike SetNewLevelUnlocked
		// it leaves GameParams.LAST_UNLOCKED_LEVEL unchanged.
		PlayerPrefs.SetInt (GameParams.LAST_LEVEL_UNLOCKED_NAME, levelNum);
		PlayerPrefs.Save ();
	}
	
	//Get the stars for the given level
	public static int GetStarsForLevel (int levelNum) {
		// One key per level, prefix plus level number; a level never scored reads 0.
		return PlayerPrefs.GetInt (GameParams.LEVEL_STAR_NUM_PREFIX + levelNum, 0);
	}
	
	//Set the stars for the given level
	public static void SetStarsForLevel (int levelNum, int stars) {
		int currentStars = GetStarsForLevel (levelNum);
		// Keeps the best result only: stored 3 with stars 2 writes nothing, stored 1 with stars 3
		// writes 3.
		if (stars > currentStars) {
			PlayerPrefs.SetInt (GameParams.LEVEL_STAR_NUM_PREFIX + levelNum, stars);
			PlayerPrefs.Save ();
		}
	}

	public static bool RewardConsumed () {
		int lastLevelUnlocked = GetLastLevelUnlocked ();
		// True once progress is at least two levels past the current one, e.g. current 5 and last
		// unlocked 7, or once the level has stars: a level completed before pays no reward again,
		// even the last one or one left without Next.
		return lastLevelUnlocked > GameState.CURRENT_LEVEL_NUM + 1 || GetStarsForLevel(GameState.CURRENT_LEVEL_NUM + 1) > 0;
	}
	
	//Get the best distance in endless
	public static int GetEndlessBestDistance () {
		// Separate key from GetBestDistance below; the two are not linked.
		return PlayerPrefs.GetInt (GameParams.ENDLESS_BEST_DISTANCE_NAME, 0);
	}
	
	//Set the new best distance
	public static void SetEndlessBestDistance (int bestDistance) {
		// Overwrites unconditionally, so comparing with the current best is the caller's job.
		PlayerPrefs.SetInt (GameParams.ENDLESS_BEST_DISTANCE_NAME, bestDistance);
		PlayerPrefs.Save ();
	}
	
	/* Currency */
	
	//Get the fuel level
	public static int GetFuelLevel () {
		// A missing key reads as GameParams.MAX_FUEL_LEVEL, so a new player starts full.
		return PlayerPrefs.GetInt (GameParams.FUEL_LEVEL_NAME, GameParams.MAX_FUEL_LEVEL);
	}
	
	//SEt the fuel level for the give one
	public static void SetFuelLevel (int fuelLevel) {
		// Clamped only from below: -3 is stored as 0, while values above the maximum are stored as
		// given.
		if (fuelLevel < 0) {
			fuelLevel = 0;
		}
		PlayerPrefs.SetInt (GameParams.FUEL_LEVEL_NAME, fuelLevel);
		GameParams.FUEL_LEVEL = fuelLevel;
		PlayerPrefs.Save ();
	}
	
	//Get the curency global account
	public static int GetGlobalTrashCurrency () {
		return PlayerPrefs.GetInt (GameParams.GLOBAL_COINS_NAME, GameParams.INITIAL_GLOBAL_TRASH_CURRENCY);
	}
	
	//Add some currency to your global account
	public static void AddGlobalTrashCurrency (int currencyToAdd) {
		// Read, add and write back; a negative amount subtracts and the result is stored with no
		// lower bound. Example: balance 50 plus -20 stores 30 and mirrors 30 into
		// GameParams.GLOBAL_TRASH_CURRENCY.
		int globalTrashCurrency = PlayerPrefs.GetInt (GameParams.GLOBAL_COINS_NAME, GameParams.INITIAL_GLOBAL_TRASH_CURRENCY);
		globalTrashCurrency += currencyToAdd;
		PlayerPrefs.SetInt (GameParams.GLOBAL_COINS_NAME, globalTrashCurrency);
		PlayerPrefs.Save ();

		GameParams.GLOBAL_TRASH_CURRENCY = globalTrashCurrency;
	}
	
    //Buy Car
    public static void BuyCar(string carKey) {
        // The car key itself is the PlayerPrefs key, so each car keeps its own owned flag.
        PlayerPrefs.SetInt(carKey, 1);
        PlayerPrefs.Save();
    }
    public static bool IsCarBought(string carKey) {
        return PlayerPrefs.GetInt(carKey, 0) == 1;
    }

    //Select Car
    public static void SelectCar(int selectIndex) {
        PlayerPrefs.SetInt(GameParams.CAR_SELECTED_NAME, selectIndex);
        PlayerPrefs.Save();
    }
    public static bool CarSelected(int selectIndex) {
        // No default is passed, so PlayerPrefs returns 0 for a missing key and index 0 counts as
        // selected until SelectCar has run.
        return PlayerPrefs.GetInt(GameParams.CAR_SELECTED_NAME) == selectIndex;
    }

    //Armor
    public static bool IsArmorTutorialDone() {
        return PlayerPrefs.GetInt(GameParams.ARMOR_TUTORIAL_NAME, 0) == 1;
    }
    public static void ArmorTutorialDone() {
        PlayerPrefs.SetInt(GameParams.ARMOR_TUTORIAL_NAME, 1);
        PlayerPrefs.Save();
    }

    //Tutorial
    public static bool IsFirstPlay() {
        // Defaults to 1, so play counts as first until FirstPlayDone stores 0.
        return PlayerPrefs.GetInt(GameParams.FIRST_PLAY_NAME, 1) == 1;
    }
    public static void FirstPlayDone() {
        PlayerPrefs.SetInt(GameParams.FIRST_PLAY_NAME, 0);
        PlayerPrefs.Save();
    }

    //Flow Tutorial
    public static bool IsFlowTutorialDone(int tutorialNum) {
        // One key per tutorial number, prefix plus number; the same keys are written by
        // FlowTutorialDone and FlowTutoriaUndone.
        return PlayerPrefs.GetInt(GameParams.TUTORIAL_DONE_PREFIX_NAME + tutorialNum, 0) == 1;
    }
    public static void FlowTutorialDone(int tutorialNum) {
        PlayerPrefs.SetInt(GameParams.TUTORIAL_DONE_PREFIX_NAME + tutorialNum, 1);
        PlayerPrefs.Save();
    }
    public static void FlowTutoriaUndone(int tutorialNum) {
        // Writes 0, so IsFlowTutorialDone returns false again for that number.
        PlayerPrefs.SetInt(GameParams.TUTORIAL_DONE_PREFIX_NAME + tutorialNum, 0);
        PlayerPrefs.Save();
    }
	
	/* Trophies */
	public static bool IsScrolledUp () {
		return PlayerPrefs.GetInt (GameParams.TROPHIES_SCROLLED_UP, 0) == 1;
	}
	public static void ScrolledUpDone () {
		PlayerPrefs.SetInt (GameParams.TROPHIES_SCROLLED_UP, 1);
		PlayerPrefs.Save ();
	}
	
	public static void AppendTrophyTotalValue (float updateVal, Trophy.TrophyType trophyType) {
		// This type-to-key mapping is repeated in GetTrophyTotalValue; both must name the same
		// keys or reads and writes drift apart.
		string trophyKey = string.Empty;
		
		if (trophyType == Trophy.TrophyType.DIST) {
			trophyKey = "trophy_dist";
		} else if (trophyType == Trophy.TrophyType.COINS) {
			trophyKey = "trophy_coins";
		} else if (trophyType == Trophy.TrophyType.KILL) {
			trophyKey = "trophy_kill";
		} else if (trophyType == Trophy.TrophyType.OPO) {
			trophyKey = "trophy_opo";
		} else if (trophyType == Trophy.TrophyType.ACCEL) {
			trophyKey = "trophy_accel";
		} else if (trophyType == Trophy.TrophyType.GOGGLES) {
			trophyKey = "trophy_goggles";
		} else if (trophyType == Trophy.TrophyType.DIAMONDS) {
			trophyKey = "trophy_diamonds";
		}
		
		float newValue = PlayerPrefs.GetFloat (trophyKey, 0);
		// ACCEL keeps the maximum, all others accumulate. Example: ACCEL stored 80 with update 60
		// stays 80; DIST stored 100 with update 25 becomes 125.
		if (trophyType == Trophy.TrophyType.ACCEL) {
			if (updateVal > newValue) {
				newValue = updateVal;
			}
		} else {
			newValue += updateVal;
		}
		
		PlayerPrefs.SetFloat (trophyKey, newValue);
		PlayerPrefs.Save ();
		
		// Mirrors the stored total into GameParams, which IsTrophyAchieved reads; ACCEL lands in
		// TROPHY_TOTAL_MAX_SPEED.
		if (trophyType == Trophy.TrophyType.DIST) {
			GameParams.TROPHY_TOTAL_DIST = newValue;
		} else if (trophyType == Trophy.TrophyType.COINS) {
			GameParams.TROPHY_TOTAL_COINS = newValue;
		} else if (trophyType == Trophy.TrophyType.KILL) {
			GameParams.TROPHY_TOTAL_KILL = newValue;
		} else if (trophyType == Trophy.TrophyType.OPO) {
			GameParams.TROPHY_TOTAL_OPO = newValue;
		} else if (trophyType == Trophy.TrophyType.ACCEL) {
			GameParams.TROPHY_TOTAL_MAX_SPEED = newValue;
		} else if (trophyType == Trophy.TrophyType.GOGGLES) {
			GameParams.TROPHY_TOTAL_GOGGLES = newValue;
		} else if (trophyType == Trophy.TrophyType.DIAMONDS) {
			GameParams.TROPHY_TOTAL_DIAMONDS = newValue;
		}
	}
	
	public static float GetTrophyTotalValue (Trophy.TrophyType trophyType) {
		string trophyKey = string.Empty;
		
		if (trophyType == Trophy.TrophyType.DIST) {
			trophyKey = "trophy_dist";
		} else if (trophyType == Trophy.TrophyType.COINS) {
			trophyKey = "trophy_coins";
		} else if (trophyType == Trophy.TrophyType.KILL) {
			trophyKey = "trophy_kill";
		} else if (trophyType == Trophy.TrophyType.OPO) {
			trophyKey = "trophy_opo";
		} else if (trophyType == Trophy.TrophyType.ACCEL) {
			trophyKey = "trophy_accel";
		} else if (trophyType == Trophy.TrophyType.GOGGLES) {
			trophyKey = "trophy_goggles";
		} else if (trophyType == Trophy.TrophyType.DIAMONDS) {
			trophyKey = "trophy_diamonds";
		}
		
		// Read-only counterpart of the mapping above; it does not refresh the GameParams totals.
		return PlayerPrefs.GetFloat (trophyKey, 0);
	}
	
	/// <summary>
	/// Compares the GameParams totals, not storage, so they must have been loaded first. Ids run in
	/// groups of three per type: 1-3 distance, 4-6 coins, 7-9 OPO, 10-12 kill, 13-15 max speed,
	/// 16-18 goggles, 19-21 diamonds; any other id is false.
	/// </summary>
	public static  bool IsTrophyAchieved (int id) {
		
		if (id == 1) {
			return GameParams.TROPHY_TOTAL_DIST >= GameParams.TROPHY_DIST_1;
		} else if (id == 2) {
			return GameParams.TROPHY_TOTAL_DIST >= GameParams.TROPHY_DIST_2;
		} else if (id == 3) {
			return GameParams.TROPHY_TOTAL_DIST >= GameParams.TROPHY_DIST_3;
		} else if (id == 4) {
			return GameParams.TROPHY_TOTAL_COINS >= GameParams.TROPHY_COINS_1;
		} else if (id == 5) {
			return GameParams.TROPHY_TOTAL_COINS >= GameParams.TROPHY_COINS_2;
		} else if (id == 6) {
			return GameParams.TROPHY_TOTAL_COINS >= GameParams.TROPHY_COINS_3;
		} else if (id == 7) {
			return GameParams.TROPHY_TOTAL_OPO >= GameParams.TROPHY_OPO_1;
		} else if (id == 8) {
			return GameParams.TROPHY_TOTAL_OPO >= GameParams.TROPHY_OPO_2;
		} else if (id == 9) {
			return GameParams.TROPHY_TOTAL_OPO >= GameParams.TROPHY_OPO_3;
		} else if (id == 10) {
			return GameParams.TROPHY_TOTAL_KILL >= GameParams.TROPHY_KILL_1;
		} else if (id == 11) {
			return GameParams.TROPHY_TOTAL_KILL >= GameParams.TROPHY_KILL_2;
		} else if (id == 12) {
			return GameParams.TROPHY_TOTAL_KILL >= GameParams.TROPHY_KILL_3;
		} else if (id == 13) {
			return GameParams.TROPHY_TOTAL_MAX_SPEED >= GameParams.TROPHY_MAX_SPEED_1;
		} else if (id == 14) {
			return GameParams.TROPHY_TOTAL_MAX_SPEED >= GameParams.TROPHY_MAX_SPEED_2;
		} else if (id == 15) {
			return GameParams.TROPHY_TOTAL_MAX_SPEED >= GameParams.TROPHY_MAX_SPEED_3;
		} else if (id == 16) {
			return GameParams.TROPHY_TOTAL_GOGGLES >= GameParams.TROPHY_GOGGLES_1;
		} else if (id == 17) {
			return GameParams.TROPHY_TOTAL_GOGGLES >= GameParams.TROPHY_GOGGLES_2;
		} else if (id == 18) {
			return GameParams.TROPHY_TOTAL_GOGGLES >= GameParams.TROPHY_GOGGLES_3;
		} else if (id == 19) {
			return GameParams.TROPHY_TOTAL_DIAMONDS >= GameParams.TROPHY_DIAMONDS_1;
		} else if (id == 20) {
			return GameParams.TROPHY_TOTAL_DIAMONDS >= GameParams.TROPHY_DIAMONDS_2;
		} else if (id == 21) {
			return GameParams.TROPHY_TOTAL_DIAMONDS >= GameParams.TROPHY_DIAMONDS_3;
		} else {
			return false;
		}
	}
	
	public static void AddTrophyToShowOnMenu () {
		// Read, increment and write back; ResetTrophiesNum sets the count back to 0.
		int trophiesNum = PersistManager.GetTrophiesNumToShowOnMenu ();
		trophiesNum++;
		PlayerPrefs.SetInt (GameParams.TROPHIES_NUM_TO_SHOW_ON_MENU, trophiesNum);
		PlayerPrefs.Save ();
	}
	
	public static void ResetTrophiesNum () {
		PlayerPrefs.SetInt (GameParams.TROPHIES_NUM_TO_SHOW_ON_MENU, 0);
		PlayerPrefs.Save ();
	}
	
	public static int GetTrophiesNumToShowOnMenu () {
		return PlayerPrefs.GetInt (GameParams.TROPHIES_NUM_TO_SHOW_ON_MENU, 0);
	}
	
	/* Like and rate */
	//Notify and Menu indicator
	public static int GetLikeRateSwitchValue () {
		// The switch value is stored as a raw int and given no meaning here; a missing key reads
		// 0.
		return PlayerPrefs.GetInt(GameParams.LIKE_RATE_SWITCH_VALUE_NAME, 0);
	}
	public static void SetLikeRateSwitchValue (int switchValue) {
		PlayerPrefs.SetInt (GameParams.LIKE_RATE_SWITCH_VALUE_NAME, switchValue);
		PlayerPrefs.Save ();
	}
	public static void IncrementLikeRateCounter () {
		// Read, increment and write back; ResetLikeRateCounter returns it to 0.
		int counter = GetLikeRateCounter ();
		counter++;

		PlayerPrefs.SetInt (GameParams.LIKE_RATE_COUNTER_NAME, counter);
		PlayerPrefs.Save ();
	}

	public static void ResetLikeRateCounter () {
		PlayerPrefs.SetInt (GameParams.LIKE_RATE_COUNTER_NAME, 0);
		PlayerPrefs.Save ();
	}

	public static int GetLikeRateCounter () {
		return PlayerPrefs.GetInt (GameParams.LIKE_RATE_COUNTER_NAME, 0);
	}

	//Like
	public static void GiveLike () {
		// One-way flag: once written as 1 nothing here clears it.
		PlayerPrefs.SetInt (GameParams.LIKE_GIVEN_NAME, 1);
		PlayerPrefs.Save ();

	}
	public static bool IsLikeGiven () {
		return PlayerPrefs.GetInt (GameParams.LIKE_GIVEN_NAME, 0) == 1;
	}
	
	//Gameplay Like
	public static void GiveGameplayLike () {
		PlayerPrefs.SetInt (GameParams.GAMEPLAY_LIKE_GIVEN_NAME, 1);
		PlayerPrefs.Save ();
	}
	public static bool IsGameplayLikeGiven () {
		return PlayerPrefs.GetInt (GameParams.GAMEPLAY_LIKE_GIVEN_NAME, 0) == 1;
	}
	
	public static void GiveRate () {
		PlayerPrefs.SetInt (GameParams.RATE_GIVEN_NAME, 1);
		PlayerPrefs.Save ();
	}
	public static bool IsRateGiven () {
		return PlayerPrefs.GetInt (GameParams.RATE_GIVEN_NAME, 0) == 1;
	}

	//Distance
	public static int GetBestDistance () {
		// Distinct from the endless best distance above; this setter also overwrites
		// unconditionally.
		return PlayerPrefs.GetInt (GameParams.BEST_DISTANCE_NAME, 0);
	}
	public static void SetBestDistance (int newBestDistance) {
		PlayerPrefs.SetInt (GameParams.BEST_DISTANCE_NAME, newBestDistance);
		PlayerPrefs.Save ();
	}
	
	//Flow Tutorial
	public static bool IsFlowTutorialDone () {
		// This overload reads the single TUTORIAL_DONE_NAME key, not the numbered keys used by the
		// overload that takes a tutorial number.
		return PlayerPrefs.GetInt (GameParams.TUTORIAL_DONE_NAME, 0) == 1;
	}
	public static void SetTutorialDone () {
		PlayerPrefs.SetInt (GameParams.TUTORIAL_DONE_NAME, 1);
		PlayerPrefs.Save ();
	}
	
	//Fuel popup
	public static bool FuelPopupShown () {
		// One-shot flag: false until ShowFuelPopup stores 1.
		return PlayerPrefs.GetInt (GameParams.FUEL_POPUP_SHOWN_NAME, 0) == 1;
	}
	public static void ShowFuelPopup () {
		PlayerPrefs.SetInt (GameParams.FUEL_POPUP_SHOWN_NAME, 1);
		PlayerPrefs.Save ();
	}
	
	//New Car offer popup
	public static bool NewCarOfferPopupShown () {
		// One-shot flag: false until ShowNewCarOfferPopup stores 1.
		return PlayerPrefs.GetInt (GameParams.NEW_CAR_OFFER_SHOWN, 0) == 1;
	}
	public static void ShowNewCarOfferPopup () {
		PlayerPrefs.SetInt (GameParams.NEW_CAR_OFFER_SHOWN, 1);
		PlayerPrefs.Save ();
	}

	//Powerups for free popup
	public static int GetPowerupsForFreeCounter () {
		return PlayerPrefs.GetInt (GameParams.GET_POWERUPS_FOR_FREE_COUNTER_NAME, 0);
	}
	public static void IncreasePowerupsForFreeCounter () {
		// Read, increment and write back; nothing here resets it.
		int counter = GetPowerupsForFreeCounter ();
		counter++;
		PlayerPrefs.SetInt (GameParams.GET_POWERUPS_FOR_FREE_COUNTER_NAME, counter);
		PlayerPrefs.Save ();
	}
}
