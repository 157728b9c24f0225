using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Save tables and value codecs. A table is a Hashtable of int values, kept in PlayerPrefs under
/// the table name as "key=value;key=value;". createNewTable and addValue fill a pending table, and
/// save merges it into the stored one, so each module writes only its own keys.
/// nE/nD (int) and fE/fD (float) encode a value with a per-instance key and give it back exactly.
/// </summary>
public class gCodec : Singleton<gCodec>
{
	// The three parts of the competition pass phrase, set in the inspector.
	public string p1;
	public string p2;
	public string p3;

	static Hashtable newTable = new Hashtable();

	/// <summary>
	/// The stored table with its values as int, or null if nothing was saved under tableName.
	/// </summary>
	public static Hashtable load(string tableName)
	{
		if (!PlayerPrefs.HasKey(tableName))
			return null;

		Hashtable table = new Hashtable();
		foreach (string pair in PlayerPrefs.GetString(tableName).Split(';'))
		{
			int split = pair.LastIndexOf('=');
			int value;
			if (split > 0 && int.TryParse(pair.Substring(split + 1), out value))
				table[pair.Substring(0, split)] = value;
		}
		return table;
	}

	public static void createNewTable()
	{
		newTable = new Hashtable();
	}

	public static void addValue(string key, int value)
	{
		newTable[key] = value;
	}

	/// <summary>
	/// Keys of the pending table replace the stored ones; all other stored keys are kept.
	/// </summary>
	public static void save(string tableName)
	{
		Hashtable table = load(tableName);
		if (table == null)
			table = new Hashtable();
		foreach (DictionaryEntry entry in newTable)
			table[entry.Key] = entry.Value;

		StringBuilder text = new StringBuilder();
		foreach (DictionaryEntry entry in table)
			text.Append(entry.Key).Append('=').Append(entry.Value).Append(';');
		PlayerPrefs.SetString(tableName, text.ToString());
	}

	// An xor with the key spread over all bits; applying it twice gives the value back.
	public static int nE(int value, int key)
	{
		return value ^ (key * 16777619);
	}

	public static int nD(int value, int key)
	{
		return nE(value, key);
	}

	// The keys (below 2^23) only touch mantissa bits, so a finite float stays finite and comes back
	// bit for bit.
	public static float fE(float value, int key)
	{
		return BitConverter.Int32BitsToSingle(BitConverter.SingleToInt32Bits(value) ^ (key & 0x7FFFFF));
	}

	public static float fD(float value, int key)
	{
		return fE(value, key);
	}
}
