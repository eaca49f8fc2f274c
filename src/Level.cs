/*
 * Static table of the thirty levels. CreateLevels must run before LEVELS is read: it fills slots 0
 * to 29, gives each one goal field matching its type plus one side criterion, and then sets the
 * rewards. Distance levels set CriteriumMaxCoins, and every other type sets CriteriumMinDistance.
 * Slot i holds the level whose LevelNum is i + 1.
 */
using UnityEngine;

public class Level {

	/// <summary>
	/// The slots stay null until CreateLevels runs.
	/// </summary>
	public static Level[] LEVELS = new Level[30];

	/// <summary>
	/// One-based, so it is one more than the index of the array slot that holds the level.
	/// </summary>
	private int _levelNum; //start from 1
	public int LevelNum { get { return _levelNum;} set{_levelNum = value;} }
	
	private LevelType _levelType;
	public LevelType LevelTypeValue { get { return _levelType;} set{_levelType = value;} }
	
	private float _distance;
	public float Distance { get { return _distance; } set{ _distance = value;} }
	
	private int _coins;
	public int Coins { get { return _coins; } set{ _coins = value;} }
	
	private int _diamonds;
	public int Diamonds { get { return _diamonds; } set{ _diamonds = value;} }
	
	private int _mafiaCars;
	public int MafiaCars { get { return _mafiaCars;} set{ _mafiaCars = value;} }
	
	private int _bankCars;
	public int BankCars { get { return _bankCars;} set{ _bankCars = value;} }

	private int _reward;
	public int Reward { get { return _reward;} set{ _reward = value;} }
		
	/// <summary>
	/// Default for any level that leaves it unset; only the DISTANCE levels override it.
	/// </summary>
	private int _criteriumMaxCoins = 100;
	public int CriteriumMaxCoins { get { return _criteriumMaxCoins;} set{ _criteriumMaxCoins = value;} }
	
	/// <summary>
	/// All shown non-distance levels override this, so only the distance levels keep the default of
	/// 1000.
	/// </summary>
	private int _criteriumMinDistance = 1000;
	public int CriteriumMinDistance { get { return _criteriumMinDistance;} set{ _criteriumMinDistance = value;} }
		
	public Level(int levelNum, LevelType levelType) {
		_levelNum = levelNum;
		_levelType = levelType;
	}
	
	/// <summary>
	/// Each level sets only the goal property for its own type and the other goal fields stay zero,
	/// so callers must read the one that matches LevelTypeValue.
	/// </summary>
	public static void CreateLevels() {
		Level level;
			
		level = new Level(1, LevelType.DISTANCE);
		level.Distance = 800;
		level.CriteriumMaxCoins = 2;
		LEVELS[0] = level;
		
		level = new Level(2, LevelType.COINS);
		level.Coins = 20;
		level.CriteriumMinDistance = 1500;
		LEVELS[1] = level;
		
		level = new Level(3, LevelType.BANK_CAR);
		level.BankCars = 2;
		level.CriteriumMinDistance = 2000;
		LEVELS[2] = level;
		
		level = new Level(4, LevelType.DISTANCE);
		level.Distance = 1500;
		level.CriteriumMaxCoins = 30;
		LEVELS[3] = level;
		
		level = new Level(5, LevelType.MAFIA_CAR);
		level.MafiaCars = 2;
		level.CriteriumMinDistance = 2000;
		LEVELS[4] = level;
		
		level = new Level(6, LevelType.DIAMONDS);
		level.Diamonds = 10;
		level.CriteriumMinDistance = 2000;
		LEVELS[5] = level;
		
		level = new Level(7, LevelType.BANK_CAR);
		level.BankCars = 4;
		level.CriteriumMinDistance = 2300;
		LEVELS[6] = level;
		
		level = new Level(8, LevelType.COINS);
		level.Coins = 150;
		level.CriteriumMinDistance = 3150;
		LEVELS[7] = level;
		
		level = new Level(9, LevelType.MAFIA_CAR);
		level.MafiaCars = 5;
		level.CriteriumMinDistance = 2600;
		LEVELS[8] = level;
		
		level = new Level(10, LevelType.DIAMONDS);
		level.Diamonds = 15;
		level.CriteriumMinDistance = 3500;
		LEVELS[9] = level;

		level = new Level(11, LevelType.BANK_CAR);
		level.BankCars = 8;
		level.CriteriumMinDistance = 3400;
		LEVELS[10] = level;
		
		level = new Level(12, LevelType.DISTANCE);
		level.Distance = 6000;
		level.CriteriumMaxCoins = 300;
		LEVELS[11] = level;
		
		level = new Level(13, LevelType.MAFIA_CAR);
		level.MafiaCars = 7;
		level.CriteriumMinDistance = 3900;
		LEVELS[12] = level;
		
		level = new Level(14, LevelType.COINS);
		level.Coins = 250;
		level.CriteriumMinDistance = 5100;
		LEVELS[13] = level;
		
		level = new Level(15, LevelType.BANK_CAR);
		level.BankCars = 12;
		level.CriteriumMinDistance = 4500;
		LEVELS[14] = level;
		
		level = new Level(16, LevelType.DISTANCE);
		level.Distance = 9000;
		level.CriteriumMaxCoins = 460;
		LEVELS[15] = level;
		
		level = new Level(17, LevelType.COINS);
		level.Coins = 350;
		level.CriteriumMinDistance = 5400;
		LEVELS[16] = level;
		
		level = new Level(18, LevelType.DISTANCE);
		level.Distance = 11000;
		level.CriteriumMaxCoins = 530;
		LEVELS[17] = level;
		
		level = new Level(19, LevelType.DIAMONDS);
		level.Diamonds = 25;
		level.CriteriumMinDistance = 5200;
		LEVELS[18] = level;
		
		level = new Level(20, LevelType.MAFIA_CAR);
		level.MafiaCars = 9;
		level.CriteriumMinDistance = 5300;
		LEVELS[19] = level;
		
		level = new Level(21, LevelType.DISTANCE);
		level.Distance = 12500;
		level.CriteriumMaxCoins = 480;
		LEVELS[20] = level;
		
		level = new Level(22, LevelType.BANK_CAR);
		level.BankCars = 18;
		level.CriteriumMinDistance = 7000;
		LEVELS[21] = level;
		
		level = new Level(23, LevelType.COINS);
		level.Coins = 460;
		level.CriteriumMinDistance = 8500;
		LEVELS[22] = level;
		
		level = new Level(24, LevelType.MAFIA_CAR);
		level.MafiaCars = 13;
		level.CriteriumMinDistance = 6000;
		LEVELS[23] = level;
		
		level = new Level(25, LevelType.DIAMONDS);
		level.Diamonds = 35;
		level.CriteriumMinDistance = 8500;
		LEVELS[24] = level;
		
		level = new Level(26, LevelType.BANK_CAR);
		level.BankCars = 21;
		level.CriteriumMinDistance = 9850;
		LEVELS[25] = level;
		
		level = new Level(27, LevelType.DISTANCE);
		level.Distance = 15000;
		level.CriteriumMaxCoins = 750;
		LEVELS[26] = level;

		level = new Level(28, LevelType.MAFIA_CAR);
		level.MafiaCars = 16;
		level.CriteriumMinDistance = 8000;
		LEVELS[27] = level;
		
		level = new Level(29, LevelType.COINS);
		level.Coins = 600;
		level.CriteriumMinDistance = 9000;
		LEVELS[28] = level;
		
		level = new Level(30, LevelType.BANK_CAR);
		level.BankCars = 28;
		level.CriteriumMinDistance = 11300;
		LEVELS[29] = level;
		
		// rewards
		
		int reward = 10;
		// rewardStep starts at 1 and goes up by one per slot, so it works as the level number.
		int rewardStep = 1; //mul
		// The loop walks the slots in order, so slot i gets 10 * (i + 1): level 1 earns 10, level
		// 12 earns 120 and level 30 earns 300. A null slot would throw here, so every slot must be
		// filled before this loop runs.
		foreach(Level _level in LEVELS) {
			_level.Reward = reward * rewardStep;
			rewardStep++;
		}
		
		Debug.Log("Levels created.");
	}
}
