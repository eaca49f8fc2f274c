using System.Collections;
using UnityEngine;

/// <summary>
/// The in-race store offer (a quick fix that refills the armor). It is created once by
/// StoreItemController and reused: it slides in on Show and slides out again instead of being
/// destroyed.
/// </summary>
public class InGameStoreController : MonoBehaviour {

	public enum StoreType { QUICK_FIX }

	private StoreType storeType;
	private ArmorController armorController;
	private tk2dTextMesh price;
	private bool onScreen;

	void Awake() {
		Transform cameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
		armorController = GameUtils.FindChild(cameraTransform.gameObject, "armor").GetComponent<ArmorController>();
		price = GameUtils.FindChild(gameObject, "price").GetComponent<tk2dTextMesh>();
	}

	public void SetOutOfScreenPosition() {
		transform.localPosition = new Vector3(GScreen.width * 3/2, 0, SpawnParams.Z_INGAME_MENU);
	}

	public void SetupStore(StoreType type) {
		storeType = type;
		price.text = "" + GameParams.QUICK_FIX_UNIT_PRICE;
		price.Commit();
	}

	public void Show() {
		SetOutOfScreenPosition();
		onScreen = true;
		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncomplete", "StoreOnScreen", "space", Space.Self));
	}

	void StoreOnScreen() {
		StartCoroutine(ShowTimer());
	}

	IEnumerator ShowTimer() {
		yield return new WaitForSeconds(5f);
		Hide();
	}

	// BUTTONS
	/// <summary>
	/// Buys only while the race is on: a wrecked car is past fixing, and the tap just hides the offer.
	/// </summary>
	public void Buy() {
		if(!onScreen) return;

		if(storeType == StoreType.QUICK_FIX && GameState.CURRENT_STATE == GameState.State.GAME_STATE_PLAY
			&& GameParams.GLOBAL_TRASH_CURRENCY >= GameParams.QUICK_FIX_UNIT_PRICE) {
			PersistManager.AddGlobalTrashCurrency(-GameParams.QUICK_FIX_UNIT_PRICE);
			armorController.FillupArmor();
			MusicManager.GetInstance().PlaySound("armor_repair");
			GA.API.Design.NewEvent(AnalyticsParams.DSGN_LEVEL_PAID_QUICKFIX_POWERUP_USED + GameState.CURRENT_LEVEL_NUM);
		}
		Hide();
	}

	void Hide() {
		if(!onScreen) return;
		onScreen = false;
		iTween.MoveTo(gameObject, iTween.Hash("x", GScreen.width * 3/2, "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc, "islocal", true, "space", Space.Self));
	}
}
