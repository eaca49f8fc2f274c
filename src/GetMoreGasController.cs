/*
 * Runs the get-more-gas popup that EpisodeController opens when the tank is empty. The popup has
 * two stages. Stage one holds the paid fill; stage two, reached through GetFreeGas, holds the free
 * options. Every action delegates the refill and the closing to EpisodeController.
 */
using UnityEngine;

public class GetMoreGasController : MonoBehaviour {
	
	private GameObject stage1;
	private GameObject stage2;
	
	private EpisodeController episodeController;
	
	private GameObject gasLike;
	
	private tk2dTextMesh fillTankPrice;
	
	private void Awake() {
		stage1 = GameUtils.FindChild(gameObject, "stage_1");
		stage2 = GameUtils.FindChild(gameObject, "stage_2");
		
		episodeController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<EpisodeController>();	
		
		fillTankPrice = GameUtils.FindChild(gameObject, "buy_gas_price_value").GetComponent<tk2dTextMesh>();
		fillTankPrice.text = string.Empty + GameParams.FILL_TANK_PRICE;
		fillTankPrice.Commit();
		
		gasLike = GameUtils.FindChild(gameObject, "gas_like");
		// Once a like is recorded, the like option is dimmed to alpha 100/255 and its button
		// component removed, so it can no longer be pressed.
		if(PersistManager.IsLikeGiven()) {
			GameUtils.SetColorFromRoot(gasLike, new Color(1.0f, 1.0f, 1.0f, 100.0f / 255.0f));
			Destroy(gasLike.GetComponent<tk2dButton>());
		}
		
		// Stage two stays hidden until GetFreeGas swaps the stages.
		stage2.SetActive(false);
	}
	
	// Use this for initialization
	private void Start () {
		transform.localPosition = new Vector3(GScreen.width * 3 / 2, 0, SpawnParams.Z_INGAME_MENU);
		
		iTween.MoveTo(gameObject, 
			iTween.Hash( "x", 0, 
				"time", 0.7f,
				"easetype", iTween.EaseType.easeOutBack, 
				"islocal", true,
				"oncomplete", "PopupOnScreen",
				"space", Space.Self
			)
		);
	}
	
	/// <summary>
	/// The refill and any charge happen in EpisodeController.FillTank, which deducts the price only
	/// when the balance covers it.
	/// </summary>
	public void FillTank() {
		Debug.Log("FillTank invoked");
		
		int currencyValue = PersistManager.GetGlobalTrashCurrency();
		
		Debug.Log("currencyValue -> " + currencyValue);
		
		if(currencyValue >= GameParams.FILL_TANK_PRICE) {
		}
		else {
			Debug.Log("SHOW TAPJOY");
		}
		
		episodeController.FillTank();
	}
	
	public void GetFreeGas() {
		Debug.Log("GetFreeGas invoked");
		stage1.SetActive(false);
		stage2.SetActive(true);
	}
	
	/// <summary>
	/// After the page opens, the tank fills, the like is persisted, and the option is pushed back
	/// to z 5 with its button removed. This matches how Awake disables it on later visits.
	/// </summary>
	public void LikeForGas() {
		Debug.Log("LikeForGas invoked");
		
		Application.OpenURL(FacebookController.FAN_PAGE);
		
		episodeController.FillTank();
		
		PersistManager.GiveLike();
		
		gasLike.transform.localPosition = new Vector3(gasLike.transform.localPosition.x, gasLike.transform.localPosition.y, 5);
		Destroy(gasLike.GetComponent<tk2dButton>());
	}
	
	public void GetGameForGas() {
		Debug.Log("GetGameForGas invoked");
		
		Adunion4Unity.Instance.linkTo("moregame");
		
		// This option refills a single unit and closes the popup.
		episodeController.FillTank(1);
	}
	
	public void Exit() {
		episodeController.HideGetMoreGasPopup();
	}
}
