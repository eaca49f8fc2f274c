/*
 * Each frame, in the play, freeze-but-moving, level-complete, busted and over states only, moves
 * the item down at the hero's speed times the speed-up multiplier. Once the item is below the
 * screen, it is removed through DestoryItem.
 */
using UnityEngine;

public abstract class AbstractStaticItemController : AbstractItemController {

	public void Update()
	{	
		if(GameState.CURRENT_STATE != GameState.State.GAME_STATE_PLAY && 
				GameState.CURRENT_STATE != GameState.State.GAME_STATE_FREEZE_BUT_MOVING &&
				GameState.CURRENT_STATE != GameState.State.GAME_STATE_LEVEL_COMPLETE &&
				GameState.CURRENT_STATE != GameState.State.GAME_STATE_BUSTED &&
				GameState.CURRENT_STATE != GameState.State.GAME_STATE_OVER) {
			return;
		}

		transform.Translate(Vector3.down * Time.deltaTime * GameState.HERO_SPEED_Y * GameState.SPEED_UP_MULTIPLIER, Space.Self);
		
		checkInterval += Time.deltaTime;
		// The bottom check runs at most once every half second of game time, not on every frame.
		if(checkInterval > 0.5f) {
			checkInterval = 0;
			
			if(IsOutOfBottom()) {
				DestoryItem();
			}
		}
	}	
}
