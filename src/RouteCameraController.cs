/*
 * Makes a repeating road look endless. The road camera scrolls down at hero speed times
 * SPEED_UP_MULTIPLIER, and jumps back up by one road part height once it passes below minus that
 * height. Awake picks the part height from the screen scheme and stores it in a static field.
 */
using UnityEngine;
using System.Collections.Generic;

public class RouteCameraController : MonoBehaviour {
	
	public static float ROAD_RESET_LENGTH;

	private GameController gameController;
	
	private Vector3 startPosition;

	private static float HD_ROAD_PART_HEIGHT = 704;
	private static float ML_ROAD_PART_HEIGHT = 422;

	public struct RouteItem {
		public int indexId;
		public GameObject go;
		public tk2dSprite[] parts;
	};	
	
	private RouteItem activeRouteItem;
	private RouteItem nextRouteItem;
	
	private Dictionary<int, RouteItem> routes = new Dictionary<int, RouteItem>();
	
	void Awake() {
		if (PortingHelper.SCHEME_HD) {
            ROAD_RESET_LENGTH = HD_ROAD_PART_HEIGHT;
        } else {
        	ROAD_RESET_LENGTH = ML_ROAD_PART_HEIGHT;
        }
        gameController = GameObject.Find (GameParams.GAME_CONTROLLER_NAME).GetComponent <GameController>();

		// The start z is kept, so that every reset returns the camera to the same depth.
		startPosition = transform.localPosition;
	}

	private void ResetRoadCamera() {
		// Adds one part height rather than restoring the start y, so the overshoot is kept. For
		// example, with 422, a y of -425 becomes -3.
		transform.localPosition = new Vector3(
			transform.localPosition.x, 
			transform.localPosition.y + ROAD_RESET_LENGTH, 
			startPosition.z); 
	}	
	
	void Update () { 
		if (GameState.CURRENT_STATE != GameState.State.GAME_STATE_LEVEL_INFO && 
			GameState.CURRENT_STATE != GameState.State.GAME_STATE_PREPARE && 
			GameState.CURRENT_STATE != GameState.State.GAME_STATE_PLAY && 
			GameState.CURRENT_STATE != GameState.State.GAME_STATE_FREEZE_BUT_MOVING &&
			GameState.CURRENT_STATE != GameState.State.GAME_STATE_LEVEL_COMPLETE &&
			GameState.CURRENT_STATE != GameState.State.GAME_STATE_BUSTED &&
			GameState.CURRENT_STATE != GameState.State.GAME_STATE_OVER) {
			return;
		}	
		
		// The camera moves only in the play-related phases listed above. In any other phase it
		// stays put.
		transform.Translate(Vector3.down*Time.deltaTime*GameState.HERO_SPEED_Y*GameState.SPEED_UP_MULTIPLIER ,Space.Self);
					
			
		if (transform.localPosition.y <= -ROAD_RESET_LENGTH) {
			ResetRoadCamera();
		}
	}			
}
