/*
 * Shows a car's armor rating as up to seven markers. Awake caches the children armor_1 to armor_7
 * in order, and SetArmorPoints then shows a prefix of them.
 */
using UnityEngine;

public class CarArmorController: MonoBehaviour {

	private GameObject[] armorPoints;

	private void Awake() {
		armorPoints = new GameObject[7];
		armorPoints[0] = GameUtils.FindChild(this.gameObject, "armor_1");
		armorPoints[1] = GameUtils.FindChild(this.gameObject, "armor_2");
		armorPoints[2] = GameUtils.FindChild(this.gameObject, "armor_3");
		armorPoints[3] = GameUtils.FindChild(this.gameObject, "armor_4");
		armorPoints[4] = GameUtils.FindChild(this.gameObject, "armor_5");
		armorPoints[5] = GameUtils.FindChild(this.gameObject, "armor_6");
		armorPoints[6] = GameUtils.FindChild(this.gameObject, "armor_7");
	}

	/// <summary>
	/// Marker i (counting from 1) is active when i &lt;= points. For example, 3 shows armor_1 to
	/// armor_3 and hides the other four; 0 or less hides all, and 7 or more shows all.
	/// </summary>
	public void SetArmorPoints(int points) {
		for(int i = 1; i <= armorPoints.Length; i++) {
			if(i > points) {
				armorPoints[i - 1].SetActive(false);
			}	
			else {
				armorPoints[i - 1].SetActive(true);
			}
		}
	}
}
