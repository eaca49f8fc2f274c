/*
 * Shows a car's speed rating as up to seven markers. Awake caches the children speed_1 to speed_7
 * in order, and SetSpeedPoints then shows a prefix of them.
 */
using UnityEngine;

public class CarSpeedController: MonoBehaviour {

	private GameObject[] speedPoints;

	private void Awake() {
		speedPoints = new GameObject[7];
		speedPoints[0] = GameUtils.FindChild(this.gameObject, "speed_1");
		speedPoints[1] = GameUtils.FindChild(this.gameObject, "speed_2");
		speedPoints[2] = GameUtils.FindChild(this.gameObject, "speed_3");
		speedPoints[3] = GameUtils.FindChild(this.gameObject, "speed_4");
		speedPoints[4] = GameUtils.FindChild(this.gameObject, "speed_5");
		speedPoints[5] = GameUtils.FindChild(this.gameObject, "speed_6");
		speedPoints[6] = GameUtils.FindChild(this.gameObject, "speed_7");
	}

	/// <summary>
	/// Marker i (counting from 1) is active when i &lt;= points. For example, 5 shows speed_1 to
	/// speed_5 and hides speed_6 and speed_7; 0 or less hides all, and 7 or more shows all.
	/// </summary>
	public void SetSpeedPoints(int points) {
		for(int i = 1; i <= speedPoints.Length; i++) {
			if(i > points) {
				speedPoints[i - 1].SetActive(false);
			}	
			else {
				speedPoints[i - 1].SetActive(true);
			}
		}
	}
}
