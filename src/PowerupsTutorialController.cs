/*
 * Shows any mix of three tutorial parts, goggles, magnet and anti-radar, all of which start hidden
 * in Awake.
 */
using UnityEngine;

public class PowerupsTutorialController : MonoBehaviour {
	
	GameObject goggles, magnet, antiRadar;

	void Awake () {
		goggles = GameUtils.FindChild(gameObject, "goggles");
		magnet = GameUtils.FindChild(gameObject, "magnet");
		antiRadar = GameUtils.FindChild(gameObject, "antiradar");
		
		goggles.SetActive(false);
		magnet.SetActive(false);
		antiRadar.SetActive(false);
	}
	
	/// <summary>
	/// Needs Awake to have run first, since it uses the children found there. Each flag sets its
	/// own part's visibility.
	/// </summary>
	public void ShowTutorialParts(bool showGoggles, bool showMagnet, bool showAntiRadar)
	{
		goggles.SetActive(showGoggles);
		magnet.SetActive(showMagnet);
		antiRadar.SetActive(showAntiRadar);
	}
}
