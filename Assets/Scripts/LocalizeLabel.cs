using UnityEngine;

/// <summary>
/// Sets the UILabel on this object to langManager's text for category and key (the object's name
/// when key is empty), when enabled and again whenever the language changes.
/// </summary>
public class LocalizeLabel : MonoBehaviour
{
	public string category;
	public string key;

	void OnEnable()
	{
		langManager.languageDidChangeEvent += localize;
		localize();
	}

	void OnDisable()
	{
		langManager.languageDidChangeEvent -= localize;
	}

	void localize()
	{
		string textKey = string.IsNullOrEmpty(key) ? gameObject.name : key;
		GetComponent<UILabel>().text = Singleton<langManager>.instance.getText(category, textKey);
	}
}
