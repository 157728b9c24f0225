using UnityEngine;
using System.Data;

/// <summary>
/// Builds an asset name from a data row: prefix, the values of dbFields in order, the extra text,
/// then suffix, into finalAssetName.
/// </summary>
public class AssetString : MonoBehaviour
{
	public string prefix;
	public string[] dbFields;
	public string suffix;

	[HideInInspector]
	public string finalAssetName;

	public void buildString(DataRowView row, string extra)
	{
		string result = prefix;
		foreach (string field in dbFields)
		{
			result += row[field].ToString();
		}
		finalAssetName = result + extra + suffix;
	}
}
