// Stand-in for the Adunion ad SDK's Unity plugin (Adunion4Unity), not the SDK: no ad is shown and no link
// is opened; each request is printed ("[Adunion] showBannerAd 7").
using UnityEngine;

public class Adunion4Unity {
	static Adunion4Unity instance;
	public static Adunion4Unity Instance { get { return instance ?? (instance = new Adunion4Unity()); } }

	public void showBannerAd(int position) { EngineHost.Log("[Adunion] showBannerAd " + position); }
	public void closeBannerAd() { EngineHost.Log("[Adunion] closeBannerAd"); }
	public void showInterstitialAd(string place) { EngineHost.Log("[Adunion] showInterstitialAd " + place); }
	public void linkTo(string link) { EngineHost.Log("[Adunion] linkTo " + link); }
}
