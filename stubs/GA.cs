// Stand-in for the GameAnalytics Unity SDK (GA), not the SDK: nothing is sent; each design event is printed
// ("[GA] event NAME", "[GA] event NAME 300").
using System.Globalization;
using UnityEngine;

public static class GA {
	public static readonly GA_API API = new GA_API();
}

public class GA_API {
	public readonly GA_Design Design = new GA_Design();
}

public class GA_Design {
	public void NewEvent(string eventName) { EngineHost.Log("[GA] event " + eventName); }
	public void NewEvent(string eventName, float eventValue) { EngineHost.Log("[GA] event " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture)); }
}
