using System.Collections.Generic;

/// <summary>
/// A dictionary that non-generic subclasses (DictionaryIntFloat) make serializable.
/// </summary>
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
