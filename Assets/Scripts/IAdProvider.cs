/// <summary>
/// An ad network as AdManager drives it: image and video ads per ad space, with fallback providers.
/// </summary>
public interface IAdProvider
{
	void InitProvider();
	void AddEvents();
	void RemoveEvents();
	void SetFallbackProvider(IAdProvider imageAdProvider, IAdProvider videoAdProvider);
	void SetRewardKey(string rewardKey);
	void CacheAd(string adSpace);
	void ShowAd(string adSpace);
	void ShowVideoAd(string adSpace);
}
