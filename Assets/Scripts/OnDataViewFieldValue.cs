using UnityEngine;
using System.Data;

/// <summary>
/// Compares the row's dbField with compareValue when a grid cell gets its data row, and dispatches
/// its actions when the comparison holds.
/// </summary>
public class OnDataViewFieldValue : MessageDispatcher
{
	public string dbField;
	public CustomDataType.CompareType compareType;
	public string compareValue;

	public void setData(DataRowView row)
	{
		bool equal = row[dbField].ToString() == compareValue;
		if (equal == (compareType == CustomDataType.CompareType.Equal))
		{
			dispatchMessage();
		}
	}
}
