using UnityEngine;

/// <summary>
/// The generic car datatype Enumerate
/// </summary>
public enum CarType { NORMAL_CAR, MAFIA_CAR, BANK_CAR, POLICE_CAR };

/// <summary>
/// Level types
/// </summary>
public enum LevelType { DISTANCE, COINS, DIAMONDS, MAFIA_CAR, BANK_CAR };

/// <summary>
/// Hero states
/// </summary>
public enum HeroState { HERO_STOPPED, HERO_RACING, HERO_DESTROYED };

/// <summary>
/// Episode
/// </summary>
public enum Episode { MOUNTAIN, CITY, BEACH, COMMING_SOON };
