/*
 * A persistent object plus static helpers that show interstitial ads through Adunion4Unity, either
 * on every call or only on every Nth call. Gameplay and menu use separate counters. All helpers do
 * nothing while GameParams.INTERSTITIAL_ENABLED is false, and the counters then stay unchanged.
 */
using UnityEngine;


public class InterstitialManager : MonoBehaviour {
	
	/// <summary>
	/// Starting at -5 with a threshold of 20, the first gameplay ad comes on call 25 and then every
	/// 20th call. The menu counter starts at 10 with a threshold of 3, so its first call shows an
	/// ad and then every third call does.
	/// </summary>
	public static int CB_COUNTER = -5;
	public static int SHOW_CB_THRESHOLD = 20;
	
	public static int CB_COUNTER_FOR_MENU = 10;
	public static int SHOW_CB_THRESHOLD_FOR_MENU = 3;

	void OnEnable() {

    }
	
	// Use this for initialization
	void Start () {
		
		DontDestroyOnLoad(this.gameObject);
		
		Debug.Log("Chartboost manager started !");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public static void ShowInterstial(string adunionDescription) {
		
		if(!GameParams.INTERSTITIAL_ENABLED) {
			return;
		}

        Adunion4Unity.Instance.showInterstitialAd(adunionDescription);

        return;
	}
	
	public static void ShowInterstialSometimes(string adunionDescription) {
		
		if(!GameParams.INTERSTITIAL_ENABLED) {
			return;
		}
		
		CB_COUNTER++;
		
		if(CB_COUNTER >= SHOW_CB_THRESHOLD) {
			Adunion4Unity.Instance.showInterstitialAd(adunionDescription);
			
			CB_COUNTER = 0;
		}
	}
	
	public static void ShowInterstialSometimesForMenu(string adunionDescription) {
		
		if(!GameParams.INTERSTITIAL_ENABLED) {
			return;
		}
		
		CB_COUNTER_FOR_MENU++;
		
		if(CB_COUNTER_FOR_MENU >= SHOW_CB_THRESHOLD_FOR_MENU) {
			Adunion4Unity.Instance.showInterstitialAd(adunionDescription);
			
			CB_COUNTER_FOR_MENU = 0;
		}
	}
}
