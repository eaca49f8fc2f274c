/*
 * Base for items that scroll past the player. Awake finds the game controller object by name and
 * caches its SpawnController and GameController. DestoryItem uses the spawn controller to
 * unregister the item before destroying it.
 */
using UnityEngine;

public abstract class AbstractItemController : MonoBehaviour {

	protected float checkInterval;
	
	protected string uuid_;
	protected string Uuid {
        get {
            return this.uuid_;
        }
    }
    
	protected SpawnController spawnController;
	protected GameController gameController;
	
	protected Transform cameraTransform;

	public void Awake() {
		GameObject gameControllerObject = GameObject.Find(GameParams.GAME_CONTROLLER_NAME);
		spawnController = gameControllerObject.GetComponent<SpawnController>();
		gameController = gameControllerObject.GetComponent<GameController>();
	}
	
	public void DestoryItem() {
		spawnController.RemoveSpawnedItem(gameObject);
		Destroy(gameObject);
	}
	
	public bool IsOutOfBottom() {
		// The margin is a tenth of the screen height. With a height of 1000, an item counts as out
		// once it is below y = -100, and IsOutOfTop is true once it is above 1100.
		return transform.position.y < -GScreen.height / 10f;
	}
	
	public bool IsOutOfTop() {
		return transform.position.y > GScreen.height + GScreen.height / 10f;
	}	
}
