/*
 * Static global state shared by every controller in a race: the game phase, hero speed and
 * position, counters, powerup flags and result. Update methods across the game read CURRENT_STATE
 * to decide whether to move. ResetGameState prepares these values for a new race.
 */
using UnityEngine;

public class GameState {

	public enum State {
		GAME_STATE_CREATED,
		GAME_STATE_LEVEL_INFO,
		GAME_STATE_PREPARE,
		GAME_STATE_PLAY,
		GAME_STATE_FREEZE_BUT_MOVING,
		GAME_STATE_LEVEL_COMPLETE,
		GAME_STATE_BUSTED,
		GAME_STATE_PAUSED,
		GAME_STATE_OVER
	}; 

	public enum Gameplay {
		LEVELS,
		ENDLESS
	}

	public enum Road {
		BEACH,
		CITY,
		MOUNTAIN
	}

	public enum MainLanes {
		/// <summary>
		/// The only member, with the value 4.
		/// </summary>
		LANE_NUM_4 = 4
	}

	public enum GameResult {
		NO_RESULT,
		FAIL_DESTROY,
		FAIL_BUSTED,
		SUCCESS
	}

	public static Gameplay GAMEPLAY = Gameplay.LEVELS;
	public static GameResult GAME_RESULT = GameResult.NO_RESULT;
	public static Road CURRENT_ROUTE = Road.CITY;
	public static bool TUTORIAL_ACTIVE = false;
	public static int TUTORIAL_NUM = 0;

	// size of car in pixels
	public static float HERO_SPRITE_HEIGHT;
	public static float HERO_SPRITE_WIDTH;

	public static float STARTING_HERO_SPEED_Y = 300.0f;
	/// <summary>
	/// Cars move relative to this speed, and the road camera scrolls at this speed times
	/// SPEED_UP_MULTIPLIER.
	/// </summary>
	public static float HERO_SPEED_Y = 0.0f;
	public static float CURRENT_HERO_MAX_SPEED = 0.0f;		// max speed returned by speedometer for the current level
	public static float HERO_SPEED_Y_INCREMENT = 2.0f;		// increment for inertial speed up change
	public static float HERO_SPEED_Y_STARTING_INCREMENT = 3.0f;		// increment for inertial speed up change
	public static float FASTER_DISTANCE = 1000; // meters
	public static float HERO_X_POS = 0.0f;
	public static float HERO_Y_POS = 0.0f;
	public static int HERO_LANE_POS = 8; 
	public static int CURRENT_LEVEL_NUM = 0;		// current level number
	public static float SPEED_UP_MULTIPLIER = 1.0f;
	public static float SPEED_UP_INCREMENT = 0.1f;
	
	public static int NEXT_DIFFICULTY_LEVEL_ROUTE_THRESHOLD = 1500;

	/// <summary>
	/// Update methods check this phase before moving anything.
	/// </summary>
	public static State CURRENT_STATE;

	public static int COINS_COLLECTED = 0;
	public static int DIAMONDS_COLLECTED = 0;

	// Hero powerups
	public static bool MAGNET_ACTIVE = false;
	
	// Boost
	public static bool BOOST_ACTIVE = false;
	/// <summary>
	/// Static initializers run in text order, so this takes HERO_SPEED_Y's initial 0.
	/// </summary>
	public static float HERO_SPEED_Y_BEFORE_BOOST = HERO_SPEED_Y;
	public static float BOOST_DEST_DISTANCE = 0.0f;
	public static bool BOOST_USED = false;
	public static float BOOST_POWERUP_DISTANCE = 0.0f; // if greater than 0, so this counter was activated in game
	
	public static int MAFIA_CAR_KILLED = 0;
	public static int BANK_CAR_ROBBED = 0;	
	public static int CURRENT_ARMOR;
	public static int HERO_MAX_ARMOR;
	public static bool HERO_IMMORTAL = false;
	public static float POST_BOOST_IMMORTAL_TIME = 3.0f;

	public static int CURRENT_DISTANCE = 0;	
	public static int CURRENT_OPOSITE_DISTANCE = 0;
	public static int CURRENT_ROCKETS_NUM = 0;
	
	
	// Powerups
	public static bool GOGGLES_ACTIVE = false;
	public static bool MAGNET_POWERUP_ACTIVE = false;

	public static bool ANTIRADAR_POWERUP_ACTIVE = false;

	// sequential respawns
	public static int REVIVES_IN_ROW = 0;

	public static bool INCREMENT_DISTANCE = true;
	public static bool INCREMENT_SPEED = true;

	/**
	 * Resets current game state before 
	 */ 
	public static void ResetGameState (State state) {
		// The speed is zeroed first, so HERO_SPEED_Y_BEFORE_BOOST below becomes 0. The route,
		// gameplay mode, level number, rockets, max speed, speed multiplier, boost powerup
		// distance and game result are left as they are.
		HERO_SPEED_Y = 0;
		CURRENT_DISTANCE = 0;
		CURRENT_STATE = state;		
		
		COINS_COLLECTED = 0;
		DIAMONDS_COLLECTED = 0;
		MAGNET_ACTIVE = false;
		BOOST_ACTIVE = false;
		HERO_SPEED_Y_BEFORE_BOOST = HERO_SPEED_Y;
		BOOST_DEST_DISTANCE = 0.0f;
		HERO_IMMORTAL = false;
		// GameParams.SELECTED_CAR must be a valid index into HERO_CAR_INFOS. The armor then starts
		// full.
		HERO_MAX_ARMOR = CarsGarageController.HERO_CAR_INFOS[GameParams.SELECTED_CAR].ArmorPoints;		
		CURRENT_ARMOR = HERO_MAX_ARMOR;
		GOGGLES_ACTIVE = false;
		MAGNET_POWERUP_ACTIVE = false;
		ANTIRADAR_POWERUP_ACTIVE = false;
		MAFIA_CAR_KILLED = 0;
		BANK_CAR_ROBBED = 0;
		REVIVES_IN_ROW = 0;
		BOOST_USED = false;
		CURRENT_OPOSITE_DISTANCE = 0;
		HERO_LANE_POS = 8;
		TUTORIAL_ACTIVE = false;
	}
}
