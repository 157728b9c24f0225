using UnityEngine;
using System.Data;

/// <summary>
/// for use in datagrids to specify localized boolean values
/// </summary>
public class DataGridBoolFieldLangManager : MonoBehaviour {

	public string dbField;
	public string lanCat;
	public string falseLangKey;
	public string trueLangKey;
	public UILabel label;

	/// <summary>
	/// dbField must hold a bool; the cast throws on DBNull or any other type.
	/// </summary>
	public void setData(DataRowView row) {
		if((bool)row[dbField]) {
			label.text=langManager.instance.getText(lanCat,trueLangKey);
		} else {
			label.text=langManager.instance.getText(lanCat,falseLangKey);
		}
	}
}
