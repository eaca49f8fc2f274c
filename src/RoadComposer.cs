/*
 * Builds the scrolling background. CreateRoad first calls SetCurrentRoad to pick the route, then
 * stacks four copies of that route's road prefab under the route camera. SetCurrentRoad picks by
 * level number in level mode and at random otherwise.
 */
using System;
using UnityEngine;

public class RoadComposer : MonoBehaviour {
	
	public static float REAL_TILED_ROAD_PART_HEIGHT = -1;
	
	public GameObject beachRoadPrefab;
	public GameObject cityRoadPrefab;
	public GameObject mountainRoadPrefab;
	
	private void Start () {
		
	}
	
	private void Update () {
		
	}
	
	public void CreateRoad() {
		
		SetCurrentRoad();
		
		GameState.Road route = GameState.CURRENT_ROUTE;
		
		Transform routeCameraTransform = GameObject.Find(GameParams.ROUTE_CAMERA_NAME).transform;
		
		GameObject tiledRoad = null;
		
		switch(route) {
		case GameState.Road.BEACH:
			tiledRoad = beachRoadPrefab; break;
		case GameState.Road.CITY:
			tiledRoad = cityRoadPrefab; break;
		case GameState.Road.MOUNTAIN:
			tiledRoad = mountainRoadPrefab; break;
		}
	
		for(int i = 1; i <= 4; i++) {
			Vector3 position = new Vector3();
			
			GameObject road = Instantiate(tiledRoad) as GameObject;
			road.transform.parent = routeCameraTransform;
			
			float height = road.GetComponent<tk2dBaseSprite>().GetBounds().size.y;
			
			position.x = 0;
			// Each tile sits one tile height higher than the last, less 2 units per earlier seam
			// so the tiles overlap. The whole stack is shifted down by half the gap between the
			// cropped target height and the screen height. With a height of 512 and no gap, i = 1
			// gives 512 and i = 2 gives 1022.
			position.y = height * i - (i - 1) * 2 - (PortingHelper.TARGET_CROPPED_HEIGHT - GScreen.height) / 2f;
			position.z = SpawnParams.Z_BACKGROUND;
			
			road.transform.localPosition = position;
		}
	}
	
	public static void SetCurrentRoad() {
		if(GameState.GAMEPLAY == GameState.Gameplay.LEVELS) {
			
			// Zero-based level number: 0–9 give mountain, 10–19 give city, and 20 and above give
			// beach.
			if(GameState.CURRENT_LEVEL_NUM < 10) {
				GameState.CURRENT_ROUTE = GameState.Road.MOUNTAIN;	
			} else if(GameState.CURRENT_LEVEL_NUM >= 10 && GameState.CURRENT_LEVEL_NUM < 20) {
				GameState.CURRENT_ROUTE = GameState.Road.CITY;
			} else if(GameState.CURRENT_LEVEL_NUM >= 20) {
				GameState.CURRENT_ROUTE = GameState.Road.BEACH;
			}
			
		} else {
			int lastLevelUnlocked = PersistManager.GetLastLevelUnlocked();
			
			if(lastLevelUnlocked < 19) {
				// The integer Random.Range excludes its upper bound, so rand runs from 1 to 99.
				// Here 51–99 give mountain and 1–50 give city; beach can only come up once 19 or
				// more levels are unlocked.
				int rand = UnityEngine.Random.Range(1, 100);
				
				if(rand > 50) {
					GameState.CURRENT_ROUTE = GameState.Road.MOUNTAIN;
				} else {
					GameState.CURRENT_ROUTE = GameState.Road.CITY;
				}
			} else {
				int rand = UnityEngine.Random.Range(1, 100);
				
				if(rand < 33) { //1, 32
					GameState.CURRENT_ROUTE = GameState.Road.BEACH;
				} else if(rand >= 33 && rand < 66) { //33, 65
					GameState.CURRENT_ROUTE = GameState.Road.MOUNTAIN;
				} else if(rand >= 66) { //66, 99
					GameState.CURRENT_ROUTE = GameState.Road.CITY;
				}
			}
		}
	}
}
