/*
 * Keeps global game state and tuning in static fields: publisher feature flags, identifier
 * strings, prices, trophy thresholds and the road lane layout. InitParams fills the runtime values
 * from PersistManager. It then calls SetPubParams to derive the feature flags from PUB_TYPE and
 * SetRoadMargins to build lane geometry for the current art scheme. Until InitParams runs, level,
 * fuel and currency hold their initializer values, the flags are false and LANE_ANCHOR_POINTS is
 * null.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;


/// <summary>
/// Every member is static, so values are shared by all code and persist across scene loads for the
/// life of the app.
/// </summary>
public class GameParams {

    /// <summary>
    /// Selects which branch of SetPubParams sets the feature flags, so changing it switches ads,
    /// rating and free coins together.
    /// </summary>
    public static PubType PUB_TYPE = PubType.QUATANEX_ANDROID;

    /// <summary>
    /// These default to false until SetPubParams assigns them.
    /// </summary>
    public static bool	   FACEBOOK_ENABLED;
	public static bool	   RATE_US_ENABLED;
	public static bool	   BANNER_ENABLED;
	public static bool	   INTERSTITIAL_ENABLED;
	public static bool	   GIVE_FREE_COINS;
	
	public static bool RES_ON_MOBILE = true;
	public static bool TEST_NO_HERO_COLLISION = false; // if true => hero can't be hit
	public static bool MUSIC_ENABLED = true;
    public static bool SOUND_ENABLED = true;
	/// <summary>
	/// Evaluated once, when the class is first initialized. It is true on Android and iOS players
	/// and false in the editor and on desktop.
	/// </summary>
	public static bool TOUCHABLE =
        Application.platform == RuntimePlatform.Android
        || Application.platform == RuntimePlatform.IPhonePlayer;

    // Trophies
    public static float TROPHY_TOTAL_DIST;
    public static float TROPHY_TOTAL_COINS;
    public static float TROPHY_TOTAL_OPO;
    public static float TROPHY_TOTAL_KILL;
    public static float TROPHY_TOTAL_MAX_SPEED;
    public static float TROPHY_TOTAL_GOGGLES;
    public static float TROPHY_TOTAL_DIAMONDS;
	
	// Game currency
	public static int GLOBAL_TRASH_CURRENCY = INITIAL_GLOBAL_TRASH_CURRENCY;
	
	public static string MAIN_CAMERA_NAME = "main_camera";
    public static string ROUTE_CAMERA_NAME = "route_camera";
	public static string MENU_CAMERA_NAME = "menu_camera";
	public static string TAPJOY_MANAGER_NAME = "tapjoy_manager";

    // Main
	public static string MENU_RACE_BUTTON_NAME = "1_race_button";
	public static string MENU_CHESS_NAME = "chess_stripe";
	public static string MENU_GAME_LOGO_NAME = "game_logo";
	public static string MENU_RACE_BTN_PULS_NAME = "_MENU_RACE_BTN_PULS_NAME_";
	
	// Episode
	public static string EPISODE_EP_CAM_NAME = "episode_camera";
	public static string EPISODE_RACE_BTN_PULS_NAME = "_EPISODE_RACE_BTN_PULS_NAME_";
	
	// Endless
	public static string LAST_LEVEL_UNLOCKED_NAME = "_LAST_LEVEL_UNLOCKED_NAME_";
	public static string EPISODE_UNLOCKED_NOTIFIED_PREFIX = "_EPISODE_UNLOCKED_NOTIFIED_PREFIX_";
	public static string ENDLESS_UNLOCKED_NAME = "_ENDLESS_UNLOCKED_NAME_";
	public static string ENDLESS_BEST_DISTANCE_NAME = "_ENDLESS_BEST_DISTANCE_NAME_";
	public static int LEVEL_NUM_TO_UNLOCK_ENDLESS = 10;

    public static string LEVEL_STAR_NUM_PREFIX = "level_star_num_";
    /// <summary>
    /// Both start at level 1. InitParams replaces them with the saved last-unlocked level, so
    /// SELECTED_LEVEL begins equal to LAST_UNLOCKED_LEVEL.
    /// </summary>
    public static int LAST_UNLOCKED_LEVEL = 1;
    public static int SELECTED_LEVEL = 1;
    public static int SELECTED_CAR = 0;

    public static int MAX_FUEL_LEVEL = 7;
    /// <summary>
    /// Static initializers run top to bottom, so this copies the 7 from MAX_FUEL_LEVEL. Moving this
    /// line above that field would make it 0. InitParams later overwrites it with the saved fuel
    /// level.
    /// </summary>
    public static int FUEL_LEVEL = MAX_FUEL_LEVEL;
    public static string FUEL_LEVEL_NAME = "_FUEL_LEVEL_NAME_";

    public static string CAR_GROUP_OBJECT_NAME = "cars";
    public static string HERO_TAG_NAME = "hero";
    public static string GAME_CONTROLLER_NAME = "game_manager";
    public static string MAIN_BACKGROUND_NAME = "main_bg";
    public static string GAME_LOGO_NAME = "game_logo";

    public static int DIAMOND_TO_COIN_CONVERTION_RATIO = 3;
	/// <summary>
	/// Because this is a const, the initializer of GLOBAL_TRASH_CURRENCY above can read 400 even
	/// though it is declared later. A plain static field here would still read 0 at that point.
	/// </summary>
	public const int INITIAL_GLOBAL_TRASH_CURRENCY = 400;
	public static int GOOGLES_UNIT_PRICE = 300;
    public static int MAGNET_UNIT_PRICE = 300;
    public static int ANTIRADAR_UNIT_PRICE = 300;
    public static int QUICK_FIX_UNIT_PRICE = 200;
    public static int FILL_TANK_PRICE = 500;
    public static int REVIVE_UNIT_PRICE = 400;
	
	/// <summary>
	/// 0.02 s means 50 physics steps per second, which is Unity's default fixed timestep.
	/// </summary>
	public static float DEFAULT_FIXED_TIMESTEP = 0.02f;
	
	public static string UPPER_LEFT_ANCHOR_NAME = "upper_left_anchor";
    public static string UPPER_RIGHT_ANCHOR_NAME = "upper_right_anchor";
	public static string MIDDLE_LEFT_ANCHOR_NAME = "middle_left_anchor";
	public static string LOWER_RIGHT_ANCHOR_NAME = "lower_right_anchor";
	public static string LOWER_LEFT_ANCHOR_NAME = "lower_left_anchor";
	
	public static string TUTORIAL_DONE_PREFIX_NAME = "_TUTORIAL_DONE_PREFIX_NAME_";	
	public static string ARMOR_TUTORIAL_NAME = "_ARMOR_TUTORIAL_NAME_";
    public static string FIRST_PLAY_NAME = "_FIRST_PLAY_NAME_";
    public static string TUTORIAL_DISTANCE_NAME = "_TUTORIAL_DISTANCE_NAME_";
    public static string TUTORIAL_COINS_NAME = "_TUTORIAL_COINS_NAME_";
    public static string TUTORIAL_DIAMONDS_NAME = "_TUTORIAL_DIAMONDS_NAME_";
	public static string TUTORIAL_MAFIA_CAR_NAME = "_TUTORIAL_MAFIA_CAR_NAME_";
	public static string TUTORIAL_BANK_CAR_NAME = "_TUTORIAL_BANK_CAR_NAME_";
	
	public static string TROPHIES_SCROLLED_UP = "_TROPHIES_SCROLLED_UP_";	
	public static string TROPHIES_NUM_TO_SHOW_ON_MENU= "_TROPHIES_NUM_TO_SHOW_ON_MENU_";

    // Settings
    public static string MUSIC_ENABLED_NAME = "music_enabled";
    public static string SOUND_ENABLED_NAME = "sound_enabled";
    public static string CAR_SELECTED_NAME = "car_selected";
    public static string GLOBAL_COINS_NAME = "global_coins";
    public static string LIKE_GIVEN_NAME = "like_given";
	
	// Like & Rate
	public static string GAMEPLAY_LIKE_GIVEN_NAME = "_GAMEPLAY_LIKE_GIVEN_NAMES_";
	public static int LIKEUS_COIN_AWARD = 300;	
	public static string LIKE_RATE_COUNTER_NAME = "_LIKE_RATE_COUNTER_NAME_";
	
	public static string LIKE_RATE_SWITCH_VALUE_NAME = "_LIKE_RATE_SWITCH_VALUE_NAME_";
	
	
	public static string RATE_GIVEN_NAME = "rate_given";
    public static string BEST_DISTANCE_NAME = "best_distance";
    public static string TUTORIAL_DONE_NAME = "tutorial_done";
	public static string FUEL_POPUP_SHOWN_NAME = "_fuel_popup_shown_";

    // New Car
    public static int NEW_CAR_02_PROMO_PRIZE = 0;
    public static string NEW_CAR_OFFER_SHOWN = "_NEW_CAR_OFFER_SHOWN_";
    public static int OFFER_CAR_ID = 0;
    public static bool SHOW_PROMO_CAR_IN_GARAGE = false;
	
	// Free Powerups
	public static string GET_POWERUPS_FOR_FREE_COUNTER_NAME = "_GET_POWERUPS_FOR_FREE_COUNTER_NAME_";
	
	// Trophies
    public static float TROPHY_DIST_1 = 50000;
    public static float TROPHY_DIST_2 = 100000;
    public static float TROPHY_DIST_3 = 200000;
	
	// Budget
	public static float TROPHY_COINS_1 = 4000;
    public static float TROPHY_COINS_2 = 10000;
    public static float TROPHY_COINS_3 = 20000;	
	
	public static float TROPHY_OPO_1 = 2000;
	public static float TROPHY_OPO_2 = 4000;
	public static float TROPHY_OPO_3 = 7000;
	
	public static float TROPHY_KILL_1 = 100;
	public static float TROPHY_KILL_2 = 250;
	public static float TROPHY_KILL_3 = 500;
	
	public static float TROPHY_MAX_SPEED_1 = 280;
	public static float TROPHY_MAX_SPEED_2 = 310;
	public static float TROPHY_MAX_SPEED_3 = 350;
	
	public static float TROPHY_GOGGLES_1 = 5;
	public static float TROPHY_GOGGLES_2 = 20;
	public static float TROPHY_GOGGLES_3 = 100;
	
	public static float TROPHY_DIAMONDS_1 = 200;
	public static float TROPHY_DIAMONDS_2 = 500;
    public static float TROPHY_DIAMONDS_3 = 1000;
	
	/// <summary>
	/// Sets all five flags from PUB_TYPE and then logs each one. The three non-premium types enable
	/// every feature and GARVIVIO_PREMIUM_ANDROID disables every feature. Any other value leaves
	/// the flags as they were.
	/// </summary>
	public static void SetPubParams() {
		
		if(PUB_TYPE == PubType.QUATANEX_ANDROID) {
			
			FACEBOOK_ENABLED = true;
			RATE_US_ENABLED = true;
			BANNER_ENABLED = true;
			INTERSTITIAL_ENABLED = true;
			GIVE_FREE_COINS = true;
		}
		else if(PUB_TYPE == PubType.GARVIVIO_ANDROID) {
			
			FACEBOOK_ENABLED = true;
			RATE_US_ENABLED = true;
			BANNER_ENABLED = true;
			INTERSTITIAL_ENABLED = true;
			GIVE_FREE_COINS = true;
			
		} else if(PUB_TYPE == PubType.GARVIVIO_IOS) {
			
			FACEBOOK_ENABLED = true;
			RATE_US_ENABLED = true;
			BANNER_ENABLED = true;
			INTERSTITIAL_ENABLED = true;
			GIVE_FREE_COINS = true;
			
		} else if(PUB_TYPE == PubType.GARVIVIO_PREMIUM_ANDROID) {
			
			FACEBOOK_ENABLED = false;
			RATE_US_ENABLED = false;
			BANNER_ENABLED = false;
			INTERSTITIAL_ENABLED = false;
			GIVE_FREE_COINS = false;
		}
		
		Debug.Log("[SetPubParams] PUB_TYPE -> " + PUB_TYPE);
		Debug.Log("[SetPubParams] FACEBOOK_ENABLED -> " + FACEBOOK_ENABLED);
		Debug.Log("[SetPubParams] RATE_US_ENABLED -> " + RATE_US_ENABLED);
		Debug.Log("[SetPubParams] BANNER_ENABLED -> " + BANNER_ENABLED);
		Debug.Log("[SetPubParams] INTERSTITIAL_ENABLED -> " + INTERSTITIAL_ENABLED);
		Debug.Log("[SetPubParams] GIVE_FREE_COINS -> " + GIVE_FREE_COINS);
		
	}

    /// <summary>
    /// Lane geometry in the road art's horizontal units, filled by SetRoadMargins; these stay zero
    /// until it runs.
    /// </summary>
    public static float ROAD_LEFT_MARGIN;
    public static float ROAD_RIGHT_MARGIN;
    public static float ROAD_LANE_WIDTH;
    public static int ROAD_LANE_NUM;

    /// <summary>
    /// Holds the centre x of each lane, with index 0 at the left; it is null until SetRoadMargins
    /// has run.
    /// </summary>
    public static float[] LANE_ANCHOR_POINTS;

    /// <summary>
    /// Picks the layout by PortingHelper.SCHEME_HD. Each anchor is a lane's left edge plus half the
    /// lane width: in HD, lane 0 is 4 + 26 = 30 and lane 13 is 714 + 26 = 740; in SD, lane 0 is 2 +
    /// 16 = 18 and lane 13 is 428 + 16 = 444. Left edges are listed by hand and are not evenly
    /// spaced. In both schemes the right margin is the last left edge plus the width minus one (714
    /// + 52 − 1 = 765, 428 + 32 − 1 = 459).
    /// </summary>
    public static void SetRoadMargins()
    {
        if (PortingHelper.SCHEME_HD)
        {
            ROAD_LANE_WIDTH = 52;
            // Floor matches perfectly -> remove the trail transparent pixel space
            ROAD_LEFT_MARGIN = 4;
            ROAD_RIGHT_MARGIN = 765;
            ROAD_LANE_NUM = 14;

            // The array is sized from ROAD_LANE_NUM, so a lane count change needs matching entries
            // in both branches.
            LANE_ANCHOR_POINTS = new float[ROAD_LANE_NUM];
            LANE_ANCHOR_POINTS[0] = (ROAD_LEFT_MARGIN) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[1] = (59) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[2] = (109) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[3] = (167) + (ROAD_LANE_WIDTH / 2);

            LANE_ANCHOR_POINTS[4] = (219) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[5] = (274) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[6] = (329) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[7] = (384) + (ROAD_LANE_WIDTH / 2);

            LANE_ANCHOR_POINTS[8] = (439) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[9] = (494) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[10] = (549) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[11] = (604) + (ROAD_LANE_WIDTH / 2);

            LANE_ANCHOR_POINTS[12] = (659) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[13] = (714) + (ROAD_LANE_WIDTH / 2);
        }
        else
        {
            ROAD_LANE_WIDTH = 32;
            // Floor matches perfectly -> remove the trail transparent pixel space
            ROAD_LEFT_MARGIN = 2;
            ROAD_RIGHT_MARGIN = 459;
            ROAD_LANE_NUM = 14;

            LANE_ANCHOR_POINTS = new float[ROAD_LANE_NUM];
            LANE_ANCHOR_POINTS[0] = (ROAD_LEFT_MARGIN) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[1] = (34) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[2] = (68) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[3] = (102) + (ROAD_LANE_WIDTH / 2);

            LANE_ANCHOR_POINTS[4] = (132) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[5] = (164) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[6] = (197) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[7] = (230) + (ROAD_LANE_WIDTH / 2);

            LANE_ANCHOR_POINTS[8] = (263) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[9] = (296) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[10] = (329) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[11] = (362) + (ROAD_LANE_WIDTH / 2);

            LANE_ANCHOR_POINTS[12] = (395) + (ROAD_LANE_WIDTH / 2);
            LANE_ANCHOR_POINTS[13] = (428) + (ROAD_LANE_WIDTH / 2);
        }
    }

    /// <summary>
    /// Must run before code reads the flags, prices loaded here or LANE_ANCHOR_POINTS, since these
    /// are unset until then. It loads saved progress, fuel and currency, selects the last unlocked
    /// level, derives flags and lane geometry, then loads each trophy total.
    /// </summary>
    public static void InitParams() {
		
		LAST_UNLOCKED_LEVEL = PersistManager.GetLastLevelUnlocked();
		
		SELECTED_LEVEL = LAST_UNLOCKED_LEVEL;

        FUEL_LEVEL = PersistManager.GetFuelLevel();
        GLOBAL_TRASH_CURRENCY = PersistManager.GetGlobalTrashCurrency();
		
		// SetPubParams reads only PUB_TYPE and SetRoadMargins reads only PortingHelper.SCHEME_HD,
		// so neither depends on the values loaded above.
		SetPubParams();

        SetRoadMargins();

        TROPHY_TOTAL_DIST = PersistManager.GetTrophyTotalValue(Trophy.TrophyType.DIST);
        TROPHY_TOTAL_COINS = PersistManager.GetTrophyTotalValue(Trophy.TrophyType.COINS);
        TROPHY_TOTAL_OPO = PersistManager.GetTrophyTotalValue(Trophy.TrophyType.OPO);
        TROPHY_TOTAL_KILL = PersistManager.GetTrophyTotalValue(Trophy.TrophyType.KILL);
        // The max-speed total is read from the ACCEL trophy type.
        TROPHY_TOTAL_MAX_SPEED = PersistManager.GetTrophyTotalValue(Trophy.TrophyType.ACCEL);
        TROPHY_TOTAL_GOGGLES = PersistManager.GetTrophyTotalValue(Trophy.TrophyType.GOGGLES);
        TROPHY_TOTAL_DIAMONDS = PersistManager.GetTrophyTotalValue(Trophy.TrophyType.DIAMONDS);
    }
}
