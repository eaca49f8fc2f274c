/*
 * Shows the selected car's armor as a row of pip objects tied to GameState.CURRENT_ARMOR. Awake
 * keeps one child per armor point, UpdateArmor hides pips beyond the current count, and
 * FillupArmor refills the count and shows them all again.
 */
using UnityEngine;

/// <summary>
/// Armor controller.
/// </summary>
public class ArmorController : MonoBehaviour {
	
	private GameObject[] armorItems = null;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		HeroCarInfo heroCarInfo = CarsGarageController.HERO_CAR_INFOS[GameParams.SELECTED_CAR];
		int armorPoints = heroCarInfo.ArmorPoints;
		armorItems = new GameObject[armorPoints];
		// Children are named armor1 to armor7. With 3 armor points, armor1-3 are kept at indexes
		// 0-2 and armor4-7 are destroyed.
		for(int i = 1; i <= 7; i++) {
			GameObject go = GameUtils.FindChild(this.gameObject, "armor" + i);
			if(i <= armorPoints) { 
				go.SetActive(true);
				armorItems[i-1] = go;
			} else {
				Destroy(go);
			}
		}
	}
	
	/// <summary>
	/// Updates the armor.
	/// </summary>
	public void UpdateArmor() {
		for(int i = 0; i < armorItems.Length; i++) {
			Debug.Log("[UpdateArmor] I -> " + i + " | GameState.CURRENT_ARMOR -> " + GameState.CURRENT_ARMOR);
			// Index i is hidden when i >= CURRENT_ARMOR. With 5 pips and armor 3, indexes 3 and 4
			// vanish, and armorActive stops a pip from vanishing twice.
			if(i > GameState.CURRENT_ARMOR - 1) { 
				GameObject armorValue = GameUtils.FindChild(armorItems[i], "armor_value");
				ArmorValueController valueController = armorValue.GetComponent<ArmorValueController>();
				if(valueController.armorActive) {
					valueController.Vanish();
					valueController.armorActive = false;
				}
			}
		}
	}	
	
	/// <summary>
	/// Fillups the armor.
	/// </summary>
	public void FillupArmor() {
		GameState.CURRENT_ARMOR = GameState.HERO_MAX_ARMOR;
		for(int i = 0; i < armorItems.Length; i++) {
			GameObject armorValue = GameUtils.FindChild(armorItems[i], "armor_value");
			ArmorValueController valueController = armorValue.GetComponent<ArmorValueController>();
			if(!valueController.armorActive) {
				valueController.Activate();
			}
		}
	}	
	
}
