using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// Keeps providers by name. The overloads without a name use the main image or main video provider.
/// Every Cache and Show call does nothing while activated is false.
/// </summary>
public class AdManager : Singleton<AdManager> {

	Dictionary<string, IAdProvider> adProviders = new Dictionary<string, IAdProvider>();
	
	public TextAsset defaultData;
	public string onlineDataPath;

	bool eventsAdded = false;
	
	IAdProvider mainAdProvider;
	IAdProvider mainVideoAdProvider;

	AdInfo adInfo;

	[SerializeField] bool activated;

	public bool Activated
	{
		get{ return activated;}
		set{ activated = value;}
	}

	Http http = new Http();
	
	void Awake()
	{
		DontDestroyOnLoad(this);
		http.OnResponseReceived+= OnResponseReceived;
		http.OnErrorReceived+= OnErrorReceived;
	}
	
	/// <summary>
	/// Only responses that contain an XML declaration are parsed. Anything else leaves the current
	/// main and fallback providers as they are.
	/// </summary>
	void OnResponseReceived(string result)
	{
        DebugManager.cBug(this, result);
        if (result.Contains("<?xml")) // coulnd't find a better way to check for invalid result. The server URL needed to deliver xml. When offline it delivers GoDaddy HTML Code
		{
			ParseData(result);
		}
	}
	
	void OnErrorReceived(string error)
	{
        DebugManager.cBug(this, error);
	}
	
	public void SetMainAdProvider(IAdProvider adProvider)
	{
		mainAdProvider = adProvider;
	}
	
	public void SetMainVideoAdProvider(IAdProvider adProvider)
	{
		mainVideoAdProvider = adProvider;
	}
	
	/// <summary>
	/// Initialize all ad providers.
	/// It's recommended to cache all ad providers from one network at the same time.
	/// </summary>
	public void InitProviders()
	{
		// When no provider is registered, AddEvents is not run either, so eventsAdded keeps its
		// previous value.
		if (adProviders.Count == 0) 
		{
            DebugManager.cBugWarning(this, "AdProviders List is empty. No AdProviders were initialized!");
			return;
		}
		
		foreach (IAdProvider adProvider in adProviders.Values)
		{
			adProvider.InitProvider();
		}

		// This runs even if OnEnable already hooked events, so providers may get AddEvents more
		// than once.
		AddEvents();
	}
	
	void OnEnable()
	{
		// Providers registered after this point get no events until InitProviders runs or the
		// object is re-enabled.
		if (!eventsAdded) AddEvents();
	}
	
	void OnDisable()
	{
		if (eventsAdded)
		{
			foreach (IAdProvider adProvider in adProviders.Values)
			{
				adProvider.RemoveEvents();
			}
		}
		
		// Cleared unconditionally so the next OnEnable hooks events again.
		eventsAdded = false;
	}
	
	void AddEvents()
	{
		eventsAdded = true;
		
		foreach (IAdProvider adProvider in adProviders.Values)
		{
			adProvider.AddEvents();
		}
	}
	
	/// <summary>
	/// Adds an ad provider.
	/// </summary>
	/// <param name="adProviderName">The ad provider's name.</param>
	/// <param name="adProvider">The ad provider object.</param>
	public void AddProvider(string adProviderName, IAdProvider adProvider)
	{
		// Dictionary.Add throws on a duplicate name, so each name can be registered only once.
		adProviders.Add(adProviderName, adProvider);
	}
	
	/// <summary>
	/// An unknown name is ignored without a log.
	/// </summary>
	public void SetFallbackAdProvider(string adProviderName, IAdProvider imageAdProvider, IAdProvider videoAdProvider)
	{
		if (adProviders.ContainsKey(adProviderName))
		{
			adProviders[adProviderName].SetFallbackProvider(imageAdProvider, videoAdProvider);
		}
	}
	
	/// <summary>
	/// Set the main provider's reward key.
	/// </summary>
	/// <param name="rewardKey">Reward key.</param>
	public void SetRewardKey(string rewardKey)
	{
		DebugManager.cBug(this, "SetRewardKey: " + rewardKey);

		if (mainAdProvider != null)
		{
			mainAdProvider.SetRewardKey(rewardKey);
		}
	}
	
	/// <summary>
	/// Caches ads from the main provider.
	/// </summary>
	public void CacheAd(string adSpace)
	{
		if (activated && mainAdProvider != null) mainAdProvider.CacheAd(adSpace);
	}
	
	/// <summary>
	/// Shows a full screen ad from the main provider.
	/// </summary>
	public void ShowAd(string adSpace)
	{
		if (activated && mainAdProvider != null) mainAdProvider.ShowAd(adSpace);
	}
	
	/// <summary>
	/// Shows a video ad from the main provider.
	/// </summary>
	public void ShowVideoAd(string adSpace)
	{
		if (activated && mainVideoAdProvider != null) mainVideoAdProvider.ShowVideoAd(adSpace);
	}
	
	/// <summary>
	/// Shows an offerwall from the main provider.
	/// </summary>
	public void ShowOfferWall()
	{
		// A main provider that does not implement IAdOfferWallProvider makes this call do nothing.
		if (activated && mainAdProvider != null && (mainAdProvider is IAdOfferWallProvider))
		{
			IAdOfferWallProvider provider = mainAdProvider as IAdOfferWallProvider;
			provider.ShowOfferWall();
		}
	}
	/// <summary>
	/// Set the reward key of a specific ad provider.
	/// </summary>
	/// <param name="providerName">The name of the provider.</param>
	public void SetRewardKey(string providerName, string rewardKey)
	{
		if (adProviders.ContainsKey(providerName))
		{
			adProviders[providerName].SetRewardKey(rewardKey);
		}
	}
	
	/// <summary>
	/// Caches ads from a specific ad provider.
	/// </summary>
	/// <param name="providerName">The name of the provider.</param>
	public void CacheAd(string providerName, string adSpace)
	{
		if (activated && adProviders.ContainsKey(providerName))
		{
			adProviders[providerName].CacheAd(adSpace);
		}
	}
	
	/// <summary>
	/// Shows a full screen ad from a specific ad provider.
	/// </summary>
	/// <param name="providerName">The name of the provider.</param>
	public void ShowAd(string providerName, string adSpace)
	{
		if (activated && adProviders.ContainsKey(providerName))
		{
			adProviders[providerName].ShowAd(adSpace);
		}
	}
	
	/// <summary>
	/// Shows a video ad from a specific ad provider.
	/// </summary>
	/// <param name="providerName">The name of the provider.</param>
	public void ShowVideoAd(string providerName, string adSpace)
	{
		if (activated && adProviders.ContainsKey(providerName))
		{
			adProviders[providerName].ShowVideoAd(adSpace);
		}
	}
	
	/// <summary>
	/// Show an offerwall from a specific ad provider.
	/// </summary>
	/// <param name="providerName">The name of the provider.</param>
	public void ShowOfferWall(string providerName)
	{
		if (activated && adProviders.ContainsKey(providerName) && adProviders[providerName] is IAdOfferWallProvider)
		{
			IAdOfferWallProvider provider = adProviders[providerName] as IAdOfferWallProvider;
			provider.ShowOfferWall();
		}
	}

	public void LoadOfflineData()
	{
        DebugManager.cBug(this, "LoadOfflineData");
		// defaultData must be assigned in the inspector, or this throws.
		ParseData(defaultData.text);
	}

	public void LoadOnlineData()
	{
        DebugManager.cBug(this, "LoadOnlineData");
		// Asynchronous. The result arrives through OnResponseReceived or OnErrorReceived.
		http.Get(onlineDataPath);
	}

	/// <summary>
	/// Fallbacks are applied per entry, and then the main providers are picked. An entry is applied
	/// only if its id and both fallback ids are registered. Otherwise an error is logged and that
	/// entry is skipped. An exception stops parsing, but settings applied before it stay.
	/// </summary>
	private void ParseData(string xmlText)
	{
		try
		{	
			ParseAdInfoXml parserAdInfo = new ParseAdInfoXml();
			adInfo = parserAdInfo.parseAdInfo(xmlText);
			
			foreach (AdInfoEntry entry in adInfo.entrys)
			{                
                DebugManager.cBug(this, "id: " + entry.id);
                DebugManager.cBug(this, "active: " + entry.active);
                DebugManager.cBug(this, "imageAdFallback: " + entry.imageAdFallback);
                DebugManager.cBug(this, "videoAdFallback: " + entry.videoAdFallback);
				if (adProviders.ContainsKey(entry.id))
				{
					if (adProviders.ContainsKey(entry.imageAdFallback))
					{
						if (adProviders.ContainsKey(entry.videoAdFallback))
						{
							adProviders[entry.id].SetFallbackProvider(adProviders[entry.imageAdFallback],adProviders[entry.videoAdFallback]);
						}
						else
						{
                            DebugManager.cBugError(this, entry.videoAdFallback + " is not a valid AdProvider Id");
						}
					}
					else
					{
                        DebugManager.cBugError(this, entry.imageAdFallback + " is not a valid AdProvider Id");
					}
				}
				else
				{
                    DebugManager.cBugError(this, entry.id + " is not a valid AdProvider Id");
				}
			}
			
			// An unregistered main id keeps the previously set main provider.
			if (adProviders.ContainsKey(adInfo.mainImageAdProvider))
			{
				mainAdProvider = adProviders[adInfo.mainImageAdProvider];
			}
			else
			{
                DebugManager.cBugError(this, adInfo.mainImageAdProvider + " is not a valid AdProvider Id");			
			}
			
			if (adProviders.ContainsKey(adInfo.mainVideoAdProvider))
			{
				mainVideoAdProvider = adProviders[adInfo.mainVideoAdProvider];
			}
			else
			{
                DebugManager.cBugError(this, adInfo.mainVideoAdProvider + " is not a valid AdProvider Id");			
			}
			
            DebugManager.cBug(this, adInfo.mainImageAdProvider);
            DebugManager.cBug(this, adInfo.mainVideoAdProvider);
		}
		catch (System.Exception e)
		{
			DebugManager.cBugError(this, "ParseData failed: " + e.Message);
		} 
	}
}
