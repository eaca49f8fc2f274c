/*
 * Shows the in-game store for queued items. TriggerQuickFix, only in the play state, puts a
 * quick-fix item at the front of the queue and shows it at once. ShowItem pops the front item and
 * opens the store for its type. The store is created under the camera's middle anchor on first use
 * and reused afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreItemController : MonoBehaviour {
	public GameObject ingameStorePrefab;
	
	private GameObject ingameStore;
	private InGameStoreController ingameStoreController;
	
	private float createInterval = 25.0f;
	private float showInterval = 25.0f;
	
	private int maxQuickFixCount = 1;
	
	private int currentQuickFixCount;
	private LinkedList<InGameStoreItem> itemsToShow;
	
	private Transform cameraTransform;
	
	private void Awake() {
		itemsToShow = new LinkedList<InGameStoreItem>();
		
		cameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
	}
	
	private void ShowIngameStore(InGameStoreController.StoreType type) {
		// The store is created only once; later calls just set it up again and show it.
		if(ingameStore == null) {
			Transform anchorCenterMiddle = GameUtils.FindChild(cameraTransform.gameObject, "anchor_middle_center").transform;
		
			ingameStore = Instantiate(ingameStorePrefab) as GameObject;
			ingameStore.transform.parent = anchorCenterMiddle;
			
			ingameStoreController = ingameStore.GetComponent<InGameStoreController>();
			ingameStoreController.SetOutOfScreenPosition();
		}
		
		ingameStoreController.SetupStore(type);
		ingameStoreController.Show();
	}
	
	private void CreateItem(InGameStoreController.StoreType type, bool first) {
		InGameStoreItem item = new InGameStoreItem(type);
		if(first) {
			itemsToShow.AddFirst(item);
		} else {
			itemsToShow.AddLast(item);
		}
	}
	
	public void ClearItems() {
		itemsToShow.Clear();
	}
	
	public void TriggerQuickFix() {
		if(GameState.CURRENT_STATE != GameState.State.GAME_STATE_PLAY) {
			return;
		}
		
		CreateItem(InGameStoreController.StoreType.QUICK_FIX, true);
		ShowItem();
	}

	private void ShowItem() {
		if(GameState.CURRENT_STATE != GameState.State.GAME_STATE_PLAY) {
			return;
		}
		
		// Needs a non-empty list, since First is null when the list is empty. TriggerQuickFix
		// always adds an item before calling this.
		InGameStoreItem item = itemsToShow.First.Value;		
		ShowIngameStore(item.type);
		
		itemsToShow.RemoveFirst();
	}
}
