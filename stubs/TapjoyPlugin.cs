// Stand-in for the Tapjoy SDK's Unity plugin (TapjoyPlugin), not the SDK: nothing is paid. Each request is
// printed ("[Tapjoy] ShowOffers") and answered at once through the plugin's events: a connect succeeds, the
// balance is 0, the offer wall opens and the player closes it at the next frame (viewOpened, then viewClosed). No points are ever earned.
// Compiled into src/Game.csproj (not Stubs.csproj): it uses the game's TapjoyViewType.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TapjoyEvent {}

public static class TapjoyPlugin {
#pragma warning disable 67 // the events this stand-in never raises
	public static event Action connectCallSucceeded, connectCallFailed, getTapPointsFailed, showOffersFailed;
	public static event Action videoAdStarted, videoAdFailed, videoAdCompleted;
	public static event Action<int> getTapPointsSucceeded, tapPointsEarned;
	public static event Action<TapjoyViewType> viewOpened, viewClosed;
#pragma warning restore 67

	public static void EnableLogging(bool enable) {}

	public static void RequestTapjoyConnect(string appID, string secretKey) {
		RequestTapjoyConnect(appID, secretKey, null);
	}

	public static void RequestTapjoyConnect(string appID, string secretKey, Dictionary<string, string> flags) {
		EngineHost.Log("[Tapjoy] RequestTapjoyConnect " + appID);
		if(connectCallSucceeded != null) connectCallSucceeded();
	}

	public static void GetTapPoints() {
		EngineHost.Log("[Tapjoy] GetTapPoints");
		if(getTapPointsSucceeded != null) getTapPointsSucceeded(0);
	}

	public static void ShowOffers() {
		EngineHost.Log("[Tapjoy] ShowOffers");
		if(viewOpened != null) viewOpened(TapjoyViewType.OFFERWALL);
		new GameObject("tapjoy_offer_wall").AddComponent<OfferWallView>();
	}

	// The offer wall's view: the player closes it at the next frame.
	class OfferWallView : MonoBehaviour {
		void Update() {
			Destroy(gameObject);
			if(viewClosed != null) viewClosed(TapjoyViewType.OFFERWALL);
		}
	}

	public static void ShowDefaultEarnedCurrencyAlert() {
		EngineHost.Log("[Tapjoy] ShowDefaultEarnedCurrencyAlert");
	}
}
