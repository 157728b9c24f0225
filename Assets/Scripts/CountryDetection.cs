using System;
using System.Globalization;

/// <summary>
/// Finds the player's country from the device's region settings and announces its two-letter code.
/// </summary>
public class CountryDetection : Singleton<CountryDetection>
{
	public static event Action<string> countryLoadedEvent;

	public void LocateNow()
	{
		// The invariant culture has the region "IV", which is no country.
		string country = RegionInfo.CurrentRegion.TwoLetterISORegionName;
		if (country == "IV")
			country = "US";
		if (countryLoadedEvent != null)
			countryLoadedEvent(country);
	}
}
