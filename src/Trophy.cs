/*
 * Holds the static trophy table. InitTrophies fills a fixed array of 21 TrophyInfo entries, each
 * built by CreateTrophyInfo, and GetTrophyInfoById reads them back by one-based id. The entries
 * form seven groups of three tiers; each tier pays 100, 200 or 500 and has level 1, 2 or 3, and
 * its description embeds the GameParams threshold for that tier. InitTrophies must run before any
 * lookup, or entries are default structs with null texts and zero values.
 */
using UnityEngine;

public class Trophy
{
    /// <summary>
    /// The array below is sized from this value when the class is initialized, so changing it later
    /// does not resize TROPHIES.
    /// </summary>
    public static int TROPHY_NUM = 21;

    public static TrophyInfo[] TROPHIES = new TrophyInfo[TROPHY_NUM];

    /// <summary>
    /// Lists the seven categories in the same order as the groups of three in InitTrophies.
    /// </summary>
    public enum TrophyType { DIST, COINS, OPO, KILL, ACCEL, GOGGLES, DIAMONDS };

    /// <summary>
    /// Each entry sits at index id minus one, which the lookup relies on. Descriptions capture the
    /// GameParams values at the moment this runs.
    /// </summary>
    public static void InitTrophies() {

        TROPHIES[0] = CreateTrophyInfo(1, "Tourist",
            "Reach " + GameParams.TROPHY_DIST_1 + " meters",
            100, 1);

        TROPHIES[1] = CreateTrophyInfo(2, "Traveler",
            "Reach " + GameParams.TROPHY_DIST_2 + " meters",
            200, 2);

        TROPHIES[2] = CreateTrophyInfo(3, "Globetrotter",
            "Reach " + GameParams.TROPHY_DIST_3 + " meters",
            500, 3);

        TROPHIES[3] = CreateTrophyInfo(4, "Penny catcher",
            "Collect " + GameParams.TROPHY_COINS_1 + " coins",
            100, 1);

        TROPHIES[4] = CreateTrophyInfo(5, "Money Collector",
            "Collect " + GameParams.TROPHY_COINS_2 + " coins",
            200, 2);

        TROPHIES[5] = CreateTrophyInfo(6, "Rockefeller",
            "Collect " + GameParams.TROPHY_COINS_3 + " coins",
            500, 3);

        TROPHIES[6] = CreateTrophyInfo(7, "Insane",
            "Reach " + GameParams.TROPHY_OPO_1 + " on the oposite lane",
            100, 1);

        TROPHIES[7] = CreateTrophyInfo(8, "Loco",
            "Reach " + GameParams.TROPHY_OPO_2 + " on the oposite lane",
            200, 2);

        TROPHIES[8] = CreateTrophyInfo(9, "Fearless",
            "Reach " + GameParams.TROPHY_OPO_3 + " on the oposite lane",
            500, 3);

        TROPHIES[9] = CreateTrophyInfo(10, "Eliminator",
            "Kill " + GameParams.TROPHY_KILL_1 + " mafia cars",
            100, 1);

        TROPHIES[10] = CreateTrophyInfo(11, "Predator",
            "Kill " + GameParams.TROPHY_KILL_2 + " mafia cars",
            200, 2);

        TROPHIES[11] = CreateTrophyInfo(12, "Terminator",
            "Kill " + GameParams.TROPHY_KILL_3 + " mafia cars",
            500, 3);

        TROPHIES[12] = CreateTrophyInfo(13, "Rusher",
            "Accelerate to " + GameParams.TROPHY_MAX_SPEED_1 + " km/h",
            100, 1);

        TROPHIES[13] = CreateTrophyInfo(14, "Speed master",
            "Accelerate to " + GameParams.TROPHY_MAX_SPEED_2 + " km/h",
            200, 2);

        TROPHIES[14] = CreateTrophyInfo(15, "Fast Furious",
            "Accelerate to " + GameParams.TROPHY_MAX_SPEED_3 + " km/h",
            500, 3);

        TROPHIES[15] = CreateTrophyInfo(16, "Peeper",
            "Use GOGGLES " + GameParams.TROPHY_GOGGLES_1 + " times",
            100, 1);

        TROPHIES[16] = CreateTrophyInfo(17, "Spy",
            "Use GOGGLES " + GameParams.TROPHY_GOGGLES_2 + " times",
            200, 2);

        TROPHIES[17] = CreateTrophyInfo(18, "Goggle master",
            "Use GOGGLES " + GameParams.TROPHY_GOGGLES_3 + " times",
            500, 3);

        TROPHIES[18] = CreateTrophyInfo(19, "Scrounger",
            "Collect " + GameParams.TROPHY_DIAMONDS_1 + " diamonds",
            100, 1);

        TROPHIES[19] = CreateTrophyInfo(20, "Nouveau Riche",
            "Collect " + GameParams.TROPHY_DIAMONDS_2 + " diamonds",
            200, 2);

        TROPHIES[20] = CreateTrophyInfo(21, "Jeweller",
            "Collect " + GameParams.TROPHY_DIAMONDS_3 + " diamonds",
            500, 3);
    }

    /// <summary>
    /// Returns a struct by value, so each array slot holds its own copy.
    /// </summary>
    public static TrophyInfo CreateTrophyInfo(int id, string title, string desc, int reward, int trophyLevel) {

        TrophyInfo trophy = new TrophyInfo();
        trophy.id = id;
        trophy.title = title;
        trophy.desc = desc;
        trophy.reward = reward;
        trophy.trophyLevel = trophyLevel;

        return trophy;
    }

    /// <summary>
    /// Ids run from 1 to 21. For example, id 14 reads TROPHIES[13], Speed master, with reward 200
    /// and level 2. Id 0 or any id above 21 throws IndexOutOfRangeException.
    /// </summary>
    public static TrophyInfo GetTrophyInfoById(int id) {
        return TROPHIES[id - 1];
    }
}
