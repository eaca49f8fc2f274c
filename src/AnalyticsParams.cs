/// <summary>
/// Holds analytics event-name strings as public static fields, grouped into level results, paid
/// powerups, reward and button taps, and screen visits. Values ending in an underscore read as
/// prefixes; the others are complete names. They are plain static fields, not constants, so any
/// code can reassign them at runtime.
/// </summary>
public class AnalyticsParams {
	
	public static string DSGN_LEVEL_PASSED_PREFIX = "level_passed_";
	public static string DSGN_LEVEL_FAILED_PREFIX = "level_failed_";
	public static string DSGN_LEVEL_REVIVE_USED_PREFIX = "level_revive_";

	// Packaged powerups
	public static string DSGN_LEVEL_PAID_GOGGLE_POWERUP_USED = "goggle_powerup_";
	public static string DSGN_LEVEL_PAID_MAGNET_POWERUP_USED = "magnet_powerup_";
	public static string DSGN_LEVEL_PAID_ANTIRADAR_POWERUP_USED = "antiradar_powerup_";
	public static string DSGN_LEVEL_PAID_QUICKFIX_POWERUP_USED = "quickfix_powerup_";
	
	// Buttons
	public static string DSGN_GETCOINS_TAPJOY_COINS_EARNED = "shop_tapjoy_coins";
	public static string DSGN_GAMEPLAY_POWERUP_TAPJOY_COINS_EARNED = "powerup_tapjoy_coins";
	public static string DSGN_GAMEPLAY_REVIVE_TAPJOY_COINS_EARNED = "revive_tapjoy_coins";
	public static string DSGN_GAMEPLAY_AFTER_GAME_TAPJOY_COINS_EARNED = "after_game_tapjoy_coins";

	public static string DSGN_GETCOINS_FB_LIKE_TAPPED = "getcoins_fblike_tapped";
	public static string DSGN_GAMPLAY_FB_LIKE_TAPPED = "game_fblike_tapped";
	public static string DSGN_GAMPLAY_RATE_TAPPED = "game_rate_tapped";
	public static string DSGN_ENDLESS_PLAY_DONE = "endless_play_done";
	public static string DSGN_CAR_BOUGHT_PREFIX = "car_buy_";
	
	// Screen visits
	public static string DSGN_TROPHY_SCREEN_ENTERED = "trophy_screen_entered"; 
	/// <summary>
	/// The string recorded for this field is endless_game_started, not a screen-entered name, so
	/// searches in the analytics data must use that value.
	/// </summary>
	public static string DSGN_ENDLESS_SCREEN_ENTERED = "endless_game_started"; 
	public static string CARS_SCREEN_ENTERED = "cars_screen_entered";

}
