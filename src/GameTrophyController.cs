/*
 * Works out which trophies a race has newly earned. For each category, the gain since the last
 * check is added to a stored total from GameParams. The result is compared against three
 * thresholds, and the persisted total is advanced by the same gain. Trophy IDs that pass, and are
 * not yet recorded as achieved, go into a queue. Callers drain that queue with Next and
 * GetNextTrophyToShow. CheckTrophiesAchieved may run more than once per race, and raceAdded keeps
 * each gain from being counted twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTrophyController : MonoBehaviour {
	
	/// <summary>
	/// Used as a queue: AddFirst puts IDs in, and GetNextTrophyToShow takes them from Last. For
	/// example, if 1 is added and then 4, 1 is shown first.
	/// </summary>
	private LinkedList<int> trophiesAchieved;	
	
	/// <summary>
	/// What this race has added so far to each saved total. A revived race is checked at each
	/// crash and at its end with the same running values, and adds only what it has not added yet.
	/// </summary>
	private Dictionary<Trophy.TrophyType, float> raceAdded;
	
	void Awake () {
		trophiesAchieved = new LinkedList<int> ();
		raceAdded = new Dictionary<Trophy.TrophyType, float> ();
	}
	
	/// <summary>
	/// Returns how far raceValue exceeds the largest value already added for this type, and stores
	/// the new maximum. TryGetValue leaves 0 for a type not yet seen. For example, a distance of
	/// 800 returns 800. A later check at 1300 returns 500. A value below the stored maximum returns
	/// 0 and leaves the stored value alone.
	/// </summary>
	private float NotYetAdded (float raceValue, Trophy.TrophyType trophyType) {
		float added;
		raceAdded.TryGetValue (trophyType, out added);
		raceAdded [trophyType] = Mathf.Max (added, raceValue);
		return Mathf.Max (raceValue - added, 0);
	}
	
	/**
	 * So it is the distance that belongs to current level
	 */ 
	private void CheckTotalDistanceAchieved () {
		
		float playerDistance = NotYetAdded (GameState.CURRENT_DISTANCE, Trophy.TrophyType.DIST);
		float totalDistance = GameParams.TROPHY_TOTAL_DIST + playerDistance;		
		
		// Each tier is tested on its own, so one race can queue several tiers at once. They are
		// shown in the order 1, 2, 3.
		if (!PersistManager.IsTrophyAchieved (1) && totalDistance >= GameParams.TROPHY_DIST_1) {
			trophiesAchieved.AddFirst (1);
		}
		if (!PersistManager.IsTrophyAchieved (2) && totalDistance >= GameParams.TROPHY_DIST_2) {
			trophiesAchieved.AddFirst (2);
		}
		if (!PersistManager.IsTrophyAchieved (3) && totalDistance >= GameParams.TROPHY_DIST_3) {
			trophiesAchieved.AddFirst (3);
		}
		
		// Only the gain is appended, so the persisted total does not count repeated checks twice.
		PersistManager.AppendTrophyTotalValue (playerDistance, Trophy.TrophyType.DIST);
	}
	
	private void CheckTotalCoinsAchieved () {
		
		float playerValue = NotYetAdded (GameState.COINS_COLLECTED, Trophy.TrophyType.COINS);
		float totalValue = GameParams.TROPHY_TOTAL_COINS + playerValue;		
		
		if (!PersistManager.IsTrophyAchieved (4) && totalValue >= GameParams.TROPHY_COINS_1) {
			trophiesAchieved.AddFirst (4);
		}
		if (!PersistManager.IsTrophyAchieved (5) && totalValue >= GameParams.TROPHY_COINS_2) {
			trophiesAchieved.AddFirst (5);
		}
		if (!PersistManager.IsTrophyAchieved (6) && totalValue >= GameParams.TROPHY_COINS_3) {
			trophiesAchieved.AddFirst (6);
		}
		
		PersistManager.AppendTrophyTotalValue (playerValue, Trophy.TrophyType.COINS);
	}
	
	private void CheckTotalOpositeDistanceAchieved () { 
		float playerDistance = NotYetAdded (GameState.CURRENT_OPOSITE_DISTANCE, Trophy.TrophyType.OPO);
		float totalDistance = GameParams.TROPHY_TOTAL_OPO + playerDistance;       		
		
		if (!PersistManager.IsTrophyAchieved (7) && totalDistance >= GameParams.TROPHY_OPO_1) {
			trophiesAchieved.AddFirst (7);
		}
		if (!PersistManager.IsTrophyAchieved (8) && totalDistance >= GameParams.TROPHY_OPO_2) {
			trophiesAchieved.AddFirst (8);
		}
		if (!PersistManager.IsTrophyAchieved (9) && totalDistance >= GameParams.TROPHY_OPO_3) {
			trophiesAchieved.AddFirst (9);
		}
		
		PersistManager.AppendTrophyTotalValue (playerDistance, Trophy.TrophyType.OPO);
	}
	
	private void CheckTotalKillAchieved () { 
		float playerValue = NotYetAdded (GameState.MAFIA_CAR_KILLED, Trophy.TrophyType.KILL);
		float totalValue = GameParams.TROPHY_TOTAL_KILL + playerValue;       		
		
		if (!PersistManager.IsTrophyAchieved (10) && totalValue >= GameParams.TROPHY_KILL_1) {
			trophiesAchieved.AddFirst (10);
		}
		if (!PersistManager.IsTrophyAchieved (11) && totalValue >= GameParams.TROPHY_KILL_2) {
			trophiesAchieved.AddFirst (11);
		}
		if (!PersistManager.IsTrophyAchieved (12) && totalValue >= GameParams.TROPHY_KILL_3) {
			trophiesAchieved.AddFirst (12);
		}
		
		PersistManager.AppendTrophyTotalValue (playerValue, Trophy.TrophyType.KILL);
	}
	
	private void CheckTotalMaxSpeedAchieved () { 	
		
		// The speed is converted and rounded up; for example, a converted 250.2 becomes 251. It is
		// compared directly and does not pass through NotYetAdded.
		float playerSpeed = Mathf.Ceil ( GameState.CURRENT_HERO_MAX_SPEED * SpeedometerController.SPEED_CONVERTION_RATIO );
		
		Debug.Log ("[CheckTotalMaxSpeedAchieved] GameState.CURRENT_HERO_MAX_SPEED -> " + GameState.CURRENT_HERO_MAX_SPEED );
		Debug.Log ("[CheckTotalMaxSpeedAchieved] maxSpeed -> " + playerSpeed );

		if (!PersistManager.IsTrophyAchieved (13) && playerSpeed >= GameParams.TROPHY_MAX_SPEED_1) {
			trophiesAchieved.AddFirst (13);
		}
		if (!PersistManager.IsTrophyAchieved (14) && playerSpeed >= GameParams.TROPHY_MAX_SPEED_2) {
			trophiesAchieved.AddFirst (14);
		}
		if (!PersistManager.IsTrophyAchieved (15) && playerSpeed >= GameParams.TROPHY_MAX_SPEED_3) {
			trophiesAchieved.AddFirst (15);
		}
		
		PersistManager.AppendTrophyTotalValue (playerSpeed, Trophy.TrophyType.ACCEL);
	}
	
	private void CheckTotalGogglesAchieved () { 
		
		// This adds at most 1 per run: once goggles are found active at a check.
		float playerValue = NotYetAdded (GameState.GOGGLES_ACTIVE ? 1 : 0, Trophy.TrophyType.GOGGLES); 
		float totalValue = GameParams.TROPHY_TOTAL_GOGGLES + playerValue;       
		
		if (!PersistManager.IsTrophyAchieved (16) && totalValue >= GameParams.TROPHY_GOGGLES_1) {
			trophiesAchieved.AddFirst (16);
		}
		if (!PersistManager.IsTrophyAchieved (17) && totalValue >= GameParams.TROPHY_GOGGLES_2) {
			trophiesAchieved.AddFirst (17);
		}
		if (!PersistManager.IsTrophyAchieved (18) && totalValue >= GameParams.TROPHY_GOGGLES_3) {
			trophiesAchieved.AddFirst (18);
		}

		PersistManager.AppendTrophyTotalValue (playerValue, Trophy.TrophyType.GOGGLES);
	}
	
	private void CheckTotalDiamondsAchieved () { 
		float playerValue = NotYetAdded (GameState.DIAMONDS_COLLECTED, Trophy.TrophyType.DIAMONDS);
		float totalValue = GameParams.TROPHY_TOTAL_DIAMONDS + playerValue;       		
		
		if (!PersistManager.IsTrophyAchieved (19) && totalValue >= GameParams.TROPHY_DIAMONDS_1) {
			trophiesAchieved.AddFirst (19);
		}
		if (!PersistManager.IsTrophyAchieved (20) && totalValue >= GameParams.TROPHY_DIAMONDS_2) {
			trophiesAchieved.AddFirst (20);
		}
		if (!PersistManager.IsTrophyAchieved (21) && totalValue >= GameParams.TROPHY_DIAMONDS_3) {
			trophiesAchieved.AddFirst (21);
		}
		
		PersistManager.AppendTrophyTotalValue (playerValue, Trophy.TrophyType.DIAMONDS);
	}

	/// <summary>
	/// Call this first: on an empty list, Last is null, and GetNextTrophyToShow would throw.
	/// </summary>
	public bool Next () {
		return trophiesAchieved.Count > 0;
	}

	public int GetNextTrophyToShow () {
		int next = trophiesAchieved.Last.Value;
		trophiesAchieved.RemoveLast ();

		return next;
	}

	/// <summary>
	/// Each check appends to persisted totals what the race has gained since the last check (the
	/// max speed is kept as a record).
	/// </summary>
	public void CheckTrophiesAchieved () {
		// The call order sets the queue order: distance trophies come out before coins, and so on
		// down to diamonds.
		CheckTotalDistanceAchieved ();
		CheckTotalCoinsAchieved ( );
		CheckTotalOpositeDistanceAchieved ( );
		
		CheckTotalKillAchieved ( );
		CheckTotalMaxSpeedAchieved ( );
		CheckTotalGogglesAchieved ( );
		
		CheckTotalDiamondsAchieved ( );
	}
	
}
