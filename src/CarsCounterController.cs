using UnityEngine;

public class CarsCounterController : MonoBehaviour {

	private tk2dTextMesh carsNumCounter;

	/// <summary>
	/// Counts unequipped cars priced at or below the saved coins; with zero such cars the whole
	/// badge is hidden, else it is shown.
	/// </summary>
	public void SetCarsCounter() {
		int carsCounter = 0;
		int coins = PersistManager.GetGlobalTrashCurrency();
		foreach (HeroCarInfo info in CarsGarageController.HERO_CAR_INFOS) {
			if(!info.Equipped && coins >= info.Price) {
				carsCounter++;
			}
		}
		if(carsCounter == 0) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		// Looked up on each call, only after the count is known to be non-zero.
		carsNumCounter = GameUtils.FindChild(this.gameObject, "cars_counter_num").GetComponent<tk2dTextMesh>();
		carsNumCounter.text = string.Empty + carsCounter;
		carsNumCounter.Commit();
	}

	public void Reset() {
		gameObject.SetActive(false);
	}
}
