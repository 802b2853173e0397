// Stand-ins for the phone plug-ins (Flurry analytics, Google Play games, AdMob, AdColony, Tapjoy,
// Google Play billing, EncryptedPlayerPrefs): no service is reachable here, so each logs what was asked.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid {
	public static void logEvent(string eventName) { logEvent(eventName, null, false); }
	public static void logEvent(string eventName, bool isTimed) { logEvent(eventName, null, isTimed); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters) { logEvent(eventName, parameters, false); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) {
		string p = "";
		if (parameters != null) foreach (KeyValuePair<string, string> kv in parameters) p += " " + kv.Key + "=" + kv.Value;
		Debug.Log("Flurry: event " + eventName + (isTimed ? " (timed)" : "") + p);
	}
	public static void endTimedEvent(string eventName) { Debug.Log("Flurry: end timed event " + eventName); }
}

public class NerdGPG {
	static NerdGPG instance;
	// What was sent to the service, for tests: achievement steps added per id, and scores submitted.
	public static Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();
	public static List<KeyValuePair<string, long>> SubmittedScores = new List<KeyValuePair<string, long>>();
	bool initialised, signedIn;

	public static NerdGPG Instance() { return instance ?? (instance = new NerdGPG()); }
	public void init() { initialised = true; Debug.Log("NerdGPG: init"); }
	public void signIn() {
		signedIn = initialised;
		Debug.Log("NerdGPG: sign in " + (signedIn ? "done" : "refused (not initialised)"));
	}
	public bool isSignedIn() { return signedIn; }
	public void incrementAchievement(string achievementId, int numSteps) {
		int n;
		AchievementSteps.TryGetValue(achievementId, out n);
		AchievementSteps[achievementId] = n + numSteps;
		Debug.Log("NerdGPG: increment achievement " + achievementId + " by " + numSteps);
	}
	public void submitScore(string leaderboardId, long score) {
		SubmittedScores.Add(new KeyValuePair<string, long>(leaderboardId, score));
		Debug.Log("NerdGPG: submit score " + score + " to " + leaderboardId);
	}
	public void showAllLeaderBoards() { Debug.Log("NerdGPG: show all leaderboards"); }
	public void showAchievements() { Debug.Log("NerdGPG: show achievements"); }
}

public static class AdMob {
	static bool interstitialLoaded;
	public static void requestInterstital(string androidUnitId, string iosUnitId) {
		// In this stub the interstitial is ready the moment it is requested. The real plug-in
		// reports it ready only once an ad has loaded over the network.
		interstitialLoaded = true;
		Debug.Log("AdMob: interstitial requested (" + androidUnitId + ")");
	}
	public static bool isInterstitalReady() { return interstitialLoaded; }
	public static void showBanner(bool show) { Debug.Log("AdMob: banner " + (show ? "shown" : "hidden")); }
	public static void displayInterstital() {
		Debug.Log("AdMob: interstitial " + (interstitialLoaded ? "shown" : "not loaded"));
		interstitialLoaded = false;
	}
}

public static class AdColony {
	public static void OfferV4VC(bool postPopup, string zoneId) {
		Debug.Log("AdColony: V4VC offer in zone " + zoneId + (postPopup ? " with popup" : ""));
	}
}

public static class TapjoyPlugin {
	public static void ShowOffers() { Debug.Log("Tapjoy: offer wall shown"); }
}

public class GooglePurchase {
	public string productId;
	public string orderId;
	public string developerPayload;
	public override string ToString() { return "GooglePurchase " + productId + " order " + orderId; }
}

public class GoogleSkuInfo {
	public string productId;
	public string title;
	public string price;
	public string description;
}

public static class GoogleIAB {
	// Set only by a test's own call: purchases then succeed instead of being answered unpaid.
	public static bool TestPurchasesSucceed;
	static int orders;

	/// <summary>
	/// The public key is ignored and billing is always reported as supported, whereas the real
	/// billing service can report it unsupported.
	/// </summary>
	public static void init(string publicKey) {
		GoogleIABManager.Ensure();
		Debug.Log("GoogleIAB: init");
		GoogleIABManager.Post(GoogleIABManager.RaiseSupported);
	}

	public static void queryInventory(string[] skus) {
		Debug.Log("GoogleIAB: query inventory " + string.Join(", ", skus));
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus) infos.Add(new GoogleSkuInfo { productId = sku, title = sku, price = "", description = "" });
		GoogleIABManager.Post(() => GoogleIABManager.Raise(new List<GooglePurchase>(), infos));
	}

	public static void purchaseProduct(string sku, string developerPayload = "") {
		Debug.Log("GoogleIAB: purchase " + sku);
		bool paid = TestPurchasesSucceed;
		string order = "order." + (++orders);
		GoogleIABManager.Post(() => {
			if (paid) GoogleIABManager.Raise(new GooglePurchase { productId = sku, orderId = order, developerPayload = developerPayload });
			else GoogleIABManager.RaiseFailed("unpaid: no billing service available for " + sku);
		});
	}
}

// The billing plug-in's event hub; its hidden object delivers the answers a frame after the call.
public class GoogleIABManager : MonoBehaviour {
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	static GoogleIABManager instance;
	static List<Action> pending = new List<Action>(), ready = new List<Action>();

	internal static void Ensure() {
		if (instance != null) return;
		// A fresh world: answers and subscribers left from a world that is gone are dropped.
		pending.Clear();
		ready.Clear();
		billingSupportedEvent = null;
		queryInventorySucceededEvent = null;
		queryInventoryFailedEvent = null;
		purchaseSucceededEvent = null;
		purchaseFailedEvent = null;
		GameObject go = new GameObject("GoogleIABManager");
		DontDestroyOnLoad(go);
		instance = go.AddComponent<GoogleIABManager>();
	}

	internal static void Post(Action answer) {
		Ensure();
		pending.Add(answer);
	}

	internal static void RaiseSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void Raise(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); }
	internal static void Raise(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
	internal static void RaiseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }

	// Answers posted before this Update wait one more frame, so none comes in the frame it was asked.
	void Update() {
		List<Action> due = ready;
		ready = pending;
		pending = new List<Action>();
		foreach (Action a in due) a();
	}
}

// Community script: keeps ints in PlayerPrefs under the same key (no encryption here).
public static class EncryptedPlayerPrefs {
	public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
}
