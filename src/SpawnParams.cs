/*
 * Static spawn intervals, depth values and unlock rules shared by gameplay code. SetupParams seeds
 * the intervals at the start of a run. In levels mode they come from the current level number. In
 * endless mode they start at their maxima, and UpdateEndlessSpawnParams shortens the police and
 * obstacle intervals for each 1000 units of distance until they reach their minima. The CanSpawn
 * methods gate each spawn type by mode and by level or distance. The position helpers place
 * collectibles on a lane anchor just above the top of the screen.
 */
using UnityEngine;

public class SpawnParams {
	
	/* ### EPISODE ### */
	
	public static float SPAWN_POLICE_CAR_TIME;
	/// <summary>
	/// This field and SPAWN_POLICE_CAR_TIME above have no initializer, so both are 0 until
	/// SetupParams runs.
	/// </summary>
	public static float SPAWN_OBSTACLE_TIME;

	/// <summary>
	/// The level from which police cars appear in levels mode; it is also the zero point of the
	/// police interval formula in SetupParams.
	/// </summary>
	public static int POLICE_CAR_SPAWN_INIT_LEVEL = 6;
	
	//Police Car Spawn Time
		
		//Minimum
		private static float SPAWN_POLICE_CAR_MIN_TIME = 2.5f;
		//Maximum
		private static float SPAWN_POLICE_CAR_MAX_TIME = 8f;
	
		//Chunk - Amount of time to chunk away from max time
		private static float SPAWN_POLICE_CAR_CHUNK_TIME = 0.3f;
	
	//Mafia Car Spawn Time
		
		public static float SPAWN_MAFIA_CAR_TIME = 7f;
	
	//Obstacle Spawn Time
	
		//Minimum
		public static float SPAWN_OBSTACLE_MIN_TIME = 5f;
		//Maximum
		public static float SPAWN_OBSTACLE_MAX_TIME = 8f;
	
		//Chunk - Amount of time to chunk away from max time
		public static float SPAWN_OBSTACLE_CHUNK_TIME = 0.3f;
	
	/// <summary>
	/// SetupParams overwrites this and SPAWN_MAFIA_CAR_TIME in endless mode. In levels mode it
	/// overwrites only the one matching the level type, and the other keeps whatever value it last
	/// held.
	/// </summary>
	public static float SPAWN_BANK_CAR_TIME = 10f;
	
	
	/* ### ENDLESS ### */
	
	private static int updateIndex = 1;
	
	
	/* ### COMMON ### */
	
	public static float Z_ROUTE_VALUE = 200;
	public static float Z_CARS_VALUE = 100;
	public static float Z_BACKGROUND = 500;
	public static float Z_GAME_ACTION = 200;
	public static float Z_ITEM_VALUE = Z_GAME_ACTION + 0.01f; // the new z for the coins is incremented a bit due to problems of depth in 3D
	public static float Z_ROCKET_VALUE = Z_GAME_ACTION - 5f; // the new z for the rocket is subtract a bit due to problems of depth in 3D
	public static float Z_OBSTACLES_BRIDGE = 110;
	public static float Z_OBSTACLES = 100;
	public static float Z_HUD = 50;
	public static float Z_FADER = 40;
	public static float Z_INGAME_MENU = 30;
		
	public static float SPAWN_COINS_TIME = 3f;
	public static float COIN_SPRITE_HEIGHT = -1f;
	public static float SINGLE_COINS_IN_ROW = 3;
	
	public static float SPAWN_MAGNET_TIME = 5f;

	public static float SPAWN_DIAMOND_TIME = 10f;
	
	public static float SPAWN_BOOST_TIME = 6f;
	
	public static float SPAWN_QUICKFIX_TIME = 11f;
	
	/****************************************************************************************/
	public static Vector3 GetRandomCollectiblePosition() {

		// Random.Range with int arguments excludes the maximum, so lanes 0 to 12 are picked and
		// LANE_ANCHOR_POINTS needs at least 13 entries. y sits a tenth of a screen above the top,
		// e.g. height 1000 gives 1100.
		float x = GameParams.LANE_ANCHOR_POINTS[Random.Range(0,13)];
		float y = GScreen.height + (GScreen.height / 10f);
		float z = Z_ITEM_VALUE;
		return new Vector3(x, y, z);
	}
		
	public static Vector3 GetCollectiblePosition(int laneNum) {
		float x = GameParams.LANE_ANCHOR_POINTS[laneNum];
		float y = GScreen.height + (GScreen.height / 10f);
		float z = Z_ITEM_VALUE;
		return new Vector3(x, y, z);
	}
	
	/// <summary>
	/// The caller supplies y, for example to stack coins in a row. laneNum must be a valid index
	/// into LANE_ANCHOR_POINTS.
	/// </summary>
	public static Vector3 GetCollectiblePosition(int laneNum, float y) {
		float x = GameParams.LANE_ANCHOR_POINTS[laneNum];
		float z = Z_ITEM_VALUE;
		return new Vector3(x, y, z);
	}
	
	/****************************************************************************************/
	
	public static bool CanSpawnMafia() {
		if(GameState.GAMEPLAY == GameState.Gameplay.ENDLESS) return true;
		else return (GameState.CURRENT_LEVEL_NUM >= 4);
	}

	/****************************************************************************************/
	
	public static bool CanSpawnDiamonds() {
		if(GameState.GAMEPLAY == GameState.Gameplay.ENDLESS) return true;
		else return (GameState.CURRENT_LEVEL_NUM >= 2);
	}
	
	/****************************************************************************************/

	public static bool CanSpawnMagnets() {
		// In levels mode this is true for any non-negative level number; CanSpawnBridgeObstacles
		// below behaves the same way.
		if(GameState.GAMEPLAY == GameState.Gameplay.ENDLESS) return true;
		else return (GameState.CURRENT_LEVEL_NUM >= 0);
	}
	
	/****************************************************************************************/
	
	public static bool CanSpawnBankCar() {
		if(GameState.GAMEPLAY == GameState.Gameplay.ENDLESS) return true;
		else return (GameState.CURRENT_LEVEL_NUM >= 2);
	}
	
	/****************************************************************************************/
	
	public static bool CanSpawnBridgeObstacles() {
		if(GameState.GAMEPLAY == GameState.Gameplay.ENDLESS) return true;
		else return (GameState.CURRENT_LEVEL_NUM >= 0);
	}
	
	/****************************************************************************************/
	
	public static bool CanSpawnCloudObstacles() {
		if(GameState.GAMEPLAY == GameState.Gameplay.ENDLESS) return true;
		else return (GameState.CURRENT_LEVEL_NUM >= 4);
	}
	
	/****************************************************************************************/
	
	public static bool CanSpawnPoliceCar() {
		// Endless mode unlocks police cars by distance, after 2000 units, and not by level.
		if(GameState.GAMEPLAY == GameState.Gameplay.ENDLESS) return (GameState.CURRENT_DISTANCE > 2000);
		else return (GameState.CURRENT_LEVEL_NUM >= POLICE_CAR_SPAWN_INIT_LEVEL);
	}
	
	/****************************************************************************************/
	
	public static bool CanSpawnPlaneObstacles() {
		// This method has no endless branch, so CURRENT_LEVEL_NUM decides the result in both
		// modes.
		return (GameState.CURRENT_LEVEL_NUM >= 7);
	}
	
	/****************************************************************************************/
	
	public static void SetupParams() {
		
		if(GameState.GAMEPLAY == GameState.Gameplay.LEVELS) {
		
			//UPDATE SPAWN POLICE CAR TIME
			SPAWN_POLICE_CAR_TIME = SPAWN_POLICE_CAR_MAX_TIME - ((GameState.CURRENT_LEVEL_NUM - POLICE_CAR_SPAWN_INIT_LEVEL) * SPAWN_POLICE_CAR_CHUNK_TIME);
	 		// Police interval = 8 - (level - 6) * 0.3. Level 10 gives 6.8, level 26 gives 2.0,
	 		// which is clamped to 2.5. Levels below 6 give values above 8, e.g. level 0 gives 9.8.
	 		if(SPAWN_POLICE_CAR_TIME < SPAWN_POLICE_CAR_MIN_TIME) SPAWN_POLICE_CAR_TIME = SPAWN_POLICE_CAR_MIN_TIME;
			
			//UPDATE SPAWN OBSTACLE TIME
			SPAWN_OBSTACLE_TIME = SPAWN_OBSTACLE_MAX_TIME - ((GameState.CURRENT_LEVEL_NUM) * SPAWN_OBSTACLE_CHUNK_TIME);
	 		// Obstacle interval = 8 - level * 0.3. Level 5 gives 6.5, level 10 gives about 5, and
	 		// higher levels are clamped to 5.
	 		if(SPAWN_OBSTACLE_TIME < SPAWN_OBSTACLE_MIN_TIME) SPAWN_OBSTACLE_TIME = SPAWN_OBSTACLE_MIN_TIME;	
			
			Debug.Log("[SpawnParams - LEVEL] SPAWN_OBSTACLE_TIME -> " + SPAWN_OBSTACLE_TIME);
			
			//Bankcar and Mafia car
			Level theLevel = Level.LEVELS[GameState.CURRENT_LEVEL_NUM];

			// Level 5 is the cut-off: earlier mafia or bank levels spawn their car every 3.5 s,
			// and later ones every 5 s.
			if(theLevel.LevelTypeValue == LevelType.MAFIA_CAR) {
				if (GameState.CURRENT_LEVEL_NUM  < 5) {
					SPAWN_MAFIA_CAR_TIME = 3.5f;
				} else {
					SPAWN_MAFIA_CAR_TIME = 5f;
				}
			} else if(theLevel.LevelTypeValue == LevelType.BANK_CAR) {
				if (GameState.CURRENT_LEVEL_NUM  < 5) {
					SPAWN_BANK_CAR_TIME = 3.5f;
	 			} else {
	 				SPAWN_BANK_CAR_TIME = 5f;
	 			}
			}
			
			//COINS
			if (GameState.CURRENT_LEVEL_NUM  < 5) {
				SPAWN_COINS_TIME = 2f;
			} else {
				SPAWN_COINS_TIME = 3f;
			}
			
		//FOR ENDLESS
		} else {
			// Endless runs start from the maximum intervals. SPAWN_COINS_TIME is not reset here
			// and keeps its last value.
			SPAWN_POLICE_CAR_TIME = SPAWN_POLICE_CAR_MAX_TIME;
			SPAWN_OBSTACLE_TIME = SPAWN_OBSTACLE_MAX_TIME;
			SPAWN_MAFIA_CAR_TIME = 5f;
			SPAWN_BANK_CAR_TIME = 7f;
			// Reset so that the first endless speed-up happens once distance passes 1000.
			updateIndex = 1;
		}
	}
	
	/****************************************************************************************/
	
	public static void UpdateEndlessSpawnParams() {
		
		// Fires once for each 1000 distance units passed. SetupParams puts updateIndex back to 1
		// for each endless run.
		if(GameState.CURRENT_DISTANCE > updateIndex * 1000) {

			// Distance 1001 raises updateIndex to 2, which moves the next threshold to 2000. Each
			// call applies at most one step, even if several thresholds were passed since the last
			// call.
			updateIndex = updateIndex + 1;

			//UPDATE SPAWN POLICE CAR TIME
			SPAWN_POLICE_CAR_TIME = SPAWN_POLICE_CAR_TIME - SPAWN_POLICE_CAR_CHUNK_TIME;
	 		// Starting from 8, the police interval reaches the 2.5 minimum on the 19th step; the
	 		// obstacle interval reaches about 5 after 10 steps and is then held there.
	 		if(SPAWN_POLICE_CAR_TIME < SPAWN_POLICE_CAR_MIN_TIME) SPAWN_POLICE_CAR_TIME = SPAWN_POLICE_CAR_MIN_TIME;

			//UPDATE SPAWN OBSTACLE TIME
			SPAWN_OBSTACLE_TIME = SPAWN_OBSTACLE_TIME - SPAWN_OBSTACLE_CHUNK_TIME;
	 		if(SPAWN_OBSTACLE_TIME < SPAWN_OBSTACLE_MIN_TIME) SPAWN_OBSTACLE_TIME = SPAWN_OBSTACLE_MIN_TIME;	
			
			Debug.Log("[SpawnParams - ENDLESS] SPAWN_OBSTACLE_TIME -> " + SPAWN_OBSTACLE_TIME);
		}	
	}
}
