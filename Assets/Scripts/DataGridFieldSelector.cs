using UnityEngine;

/// <summary>
/// On a grid cell label: the row fields, each with prefix and suffix, that GridView joins into the
/// cell text.
/// </summary>
public class DataGridFieldSelector : MonoBehaviour
{
	[System.Serializable]
	public class fieldSelector
	{
		public string prefix;
		public string dbField;
		public string suffix;
	}

	public fieldSelector[] fieldSelection;
}
