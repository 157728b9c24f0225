// Stand-in for an ad network's plug-in (image ads, video ads, an offer wall): it registers itself with AdManager, records
// what it is asked to cache and show, and reports the network's events on the Messenger bus once its events are added.
using System.Collections.Generic;
using UnityEngine;

public class AdNetworkProvider : MonoBehaviour, IAdProvider, IAdOfferWallProvider
{
	// The id AdManager and its ad info know the network by.
	public string providerName;
	// Whether the network has ads to give out; without, a show is passed on to the fallback provider.
	public bool filled = true;
	// What the networks were asked and reported, in order: "<name>: <what>".
	public static List<string> record = new List<string>();
	static Dictionary<string, AdNetworkProvider> networks = new Dictionary<string, AdNetworkProvider>();
	static bool passing;

	IAdProvider imageFallback, videoFallback;
	string rewardKey;
	bool listening;

	// Registers once, as a plug-in's object kept across level loads does: the copy a reloaded scene brings goes away.
	void Awake()
	{
		AdNetworkProvider kept;
		if (networks.TryGetValue(providerName, out kept) && kept != null)
		{
			Destroy(gameObject);
			return;
		}
		networks[providerName] = this;
		DontDestroyOnLoad(gameObject);
		Singleton<AdManager>.instance.AddProvider(providerName, this);
	}

	void Note(string what)
	{
		record.Add(providerName + ": " + what);
		Debug.Log("ad network " + providerName + ": " + what);
	}

	void Report(string eventName)
	{
		if (!listening)
			return;
		Note("event " + eventName);
		Messenger.Broadcast(eventName);
	}

	static string Name(IAdProvider p) { return p is AdNetworkProvider ? ((AdNetworkProvider)p).providerName : "none"; }

	// An ad the network has no fill for goes to the fallback, one step only, so two empty networks don't loop.
	bool PassOn(IAdProvider fallback, string what, System.Action<IAdProvider> show)
	{
		if (filled)
			return false;
		Note("no fill for " + what + ", fallback " + Name(fallback));
		if (fallback != null && !passing)
		{
			passing = true;
			show(fallback);
			passing = false;
		}
		return true;
	}

	public void InitProvider() { Note("init"); }
	public void AddEvents() { listening = true; }
	public void RemoveEvents() { listening = false; }

	public void SetFallbackProvider(IAdProvider imageAdProvider, IAdProvider videoAdProvider)
	{
		imageFallback = imageAdProvider;
		videoFallback = videoAdProvider;
		Note("fallbacks image " + Name(imageAdProvider) + ", video " + Name(videoAdProvider));
	}

	public void SetRewardKey(string key)
	{
		rewardKey = key;
		Note("reward key " + key);
	}

	public void CacheAd(string adSpace)
	{
		Note("cache " + adSpace);
		if (filled)
			Report(EventName.AdManager.AdsAvailable);
	}

	public void ShowAd(string adSpace)
	{
		if (PassOn(imageFallback, "image ad " + adSpace, p => p.ShowAd(adSpace)))
			return;
		Note("show image ad " + adSpace);
		Report(EventName.AdManager.AdOpened);
		Report(EventName.AdManager.AdClosed);
	}

	public void ShowVideoAd(string adSpace)
	{
		if (!filled)
			Report(EventName.AdManager.VideoAdNotAvailable);
		if (PassOn(videoFallback, "video ad " + adSpace, p => p.ShowVideoAd(adSpace)))
			return;
		Note("show video ad " + adSpace);
		Report(EventName.AdManager.VideoAdOpened);
		Report(EventName.AdManager.VideoAdStarted);
		if (rewardKey != null)
			Report(EventName.AdManager.GiveReward);
		Report(EventName.AdManager.VideoAdClosed);
	}

	public void ShowOfferWall()
	{
		Note("show offer wall");
		Report(EventName.AdManager.AdOpened);
		Report(EventName.AdManager.AdClosed);
	}
}
