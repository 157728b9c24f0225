using System.Collections.Generic;

public static class DictionaryExtension
{
	/// <summary>
	/// Sets the value of key, adding the key if it is not there yet.
	/// </summary>
	public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
	{
		dict[key] = value;
	}
}
