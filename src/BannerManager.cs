/*
 * Keeps one persistent banner-ad object across scene loads and offers a static switch that closes
 * or shows the banner.
 */
using UnityEngine;


public class BannerManager : MonoBehaviour {
	
	void Awake() {
		
		// Destroys itself when an object named ad_manager is already in the scene.
		GameObject adManager = GameObject.Find("ad_manager");
		if(adManager != null) {
			
			Destroy(this.gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
		
		DontDestroyOnLoad(this.gameObject);
		
		Debug.Log("AdBanner manager started !");
	}
	
	public static void HideAd(bool shouldHide) {
		
		if(!GameParams.BANNER_ENABLED) {
			return;
		}
		
		if(shouldHide) {
			
            Adunion4Unity.Instance.closeBannerAd();
		} else {

            Adunion4Unity.Instance.showBannerAd(7);
		}
	}
}
