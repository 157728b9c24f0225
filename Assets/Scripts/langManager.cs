/*
 * Keeps the current language, loads its text tables and restyles labels to match. The index lives
 * in the static languageID and is saved in PlayerPrefs under "cl"; Init builds the lookup
 * dictionaries, restores or picks a language, moves to a selectable one if needed and loads the
 * text. Both changeLanguage and setLangByEntity finish in setSwitchedLangData, which saves the
 * index, reloads text, raises languageDidChangeEvent and refreshes tagged labels. Before fonts or
 * text change, each label named in a transformation exception is reset to its first-captured
 * position and scale, then given the offset for the current language.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class langManager : Singleton<langManager> {
	#region Class
	[System.Serializable]
	public class LanguagesClass{
		/// <summary>
		/// Language code; matched by setLangByEntity and getLangIndexByEntity, and appended as
		/// "_code" to font names when commonFont is off.
		/// </summary>
		public string languages;
		public string languageName;
		/// <summary>
		/// changeLanguage only lands on entries where this is true, and Init moves off a stored
		/// language where it is false.
		/// </summary>
		public bool selectableInOptions;
		public bool commonFont;
		public bool shadow;
	}
	
	[System.Serializable]
	public class TextAssetData{
		public string id;
		/// <summary>
		/// One file per language, indexed by languageID, so it needs an entry for every index in
		/// insertLanguageOptions.
		/// </summary>
		public TextAsset[] textFile;
		public Dictionary<string,string> text = new Dictionary<string,string>();
	}
	
	[System.Serializable]
	public class TransformationException{
		public bool activated = true;
		public string labelName;
		public int language;
		public Vector3 offsetPosition;
		public float scale = 1.0f;
		public bool setColor;
		public Color fontColor = new Color(1,1,1,1);
		
		/// <summary>
		/// Set once the base position and scale are captured; cleared only by
		/// resetTransformationExceptionFlags.
		/// </summary>
		[HideInInspector]
		public bool alreadySet;
		
		[HideInInspector]
		public Vector3 basePos;
		[HideInInspector]
		public Vector3 nowPos;
		
		[HideInInspector]
		public Vector3 baseScale;
		[HideInInspector]
		public Vector3 nowScale;
		
		[HideInInspector]
		public Color baseColor;
		[HideInInspector]
		public Color nowColor;
	}
	#endregion
	
	#region Behaviour
	
	[SerializeField][Space("Behaviour")]
	bool space0=false;
	
	public bool dontDestroyOnLoad;
	
	public bool setLabelTextOnLevelLoad =true;
	
	public bool debugResult;
	
	#endregion
	
	#region Insert Data
	
	[SerializeField][Space("Insert Data")]
	bool space1=false;
	
	public LanguagesClass[] insertLanguageOptions;
	
	public TextAssetData[] enterTextAssetData;
	#endregion
	
	#region Exception
	
	[SerializeField][Space("Exception")]
	bool space2=false;
	#endregion
	
	/// <summary>
	/// Static, so shared by all instances and kept across scene loads; -1 from PlayerPrefs means
	/// nothing stored yet.
	/// </summary>
	static int languageID;
	UILabel[] uiLabels;
	
	private Dictionary<string, TextAssetData> textAssetData = new Dictionary<string, TextAssetData>();
	/// <summary>
	/// Keyed by labelName, an underscore and the language index, e.g. "title_2"; a repeated pair
	/// throws in Init.
	/// </summary>
	private Dictionary<string, TransformationException> transformationException = new Dictionary<string, TransformationException>();
	/// <summary>
	/// One entry per label name, the first in the array winning; only its base values are used.
	/// </summary>
	private Dictionary<string, TransformationException> transformationExceptionByName = new Dictionary<string, TransformationException>();
	
	public TransformationException[] enterTransformationException;
	
	private List<GameObject> gameObjectList = new List<GameObject>();

	public List<UIFont> nonSwapFonts;

	// SIGNALS
	public static event System.Action languageDidChangeEvent;


	void Awake(){
		Init();
	} //--------------------------- AWAKE ---------------------



	/// <summary>
	/// Returns at once if already initialized, so repeated calls have no effect.
	/// </summary>
	public override void Init() {
		if (initialized) {
			return;
		}
		
		DiagnosticManager.AwakeBegin(this);

		if(dontDestroyOnLoad)
			DontDestroyOnLoad(this);
		
		foreach(TextAssetData data in enterTextAssetData){
			textAssetData.Add(data.id, data);
		}
		
		foreach(TransformationException data in enterTransformationException){
			if(!transformationExceptionByName.ContainsKey(data.labelName)){
					transformationExceptionByName.Add(data.labelName, data);
				}
			transformationException.Add(data.labelName+"_"+data.language, data);
			
		}

		languageID = PlayerPrefs.GetInt("cl",-1);

		if(languageID == -1){
			setDefaultLang();
			PlayerPrefs.SetInt("cl", languageID);
		}
		
		// The stored index must be inside insertLanguageOptions, or this lookup throws.
		if(!insertLanguageOptions[languageID].selectableInOptions){
			changeLanguage();
		}
		
		loadTextAssets();
		initialized = true;
		DiagnosticManager.AwakeEnd(this);
	}


	void OnLevelWasLoaded(){
		if(setLabelTextOnLevelLoad)
			setLabelText();
	}
	public void resetTransformationExceptionFlags(){
		foreach(TransformationException data in transformationException.Values){
			data.alreadySet = false;
		}
	}
	
	public int getLangCount(){
		return insertLanguageOptions.Length;
	}
	
	public static int getLangID(){
		langManager instance = langManager.instance;
		return langManager.languageID;
	}

	public string getLangEntity(){
		return insertLanguageOptions[languageID].languages;
	}
	
	/// <summary>
	/// Searches forward from the current index, wrapping to 0, for the next selectable entry; e.g.
	/// with three languages, current 2 and only 0 and 2 selectable, it picks 0. At least one entry
	/// must be selectable for the loop to end.
	/// </summary>
	public void changeLanguage(){
		bool found = false;
		int index = languageID;
		while(found!=true){
			index++;
			if(index>=insertLanguageOptions.Length){
				index=0;
			}

			if (insertLanguageOptions[index].selectableInOptions){
				languageID = index;
				found = true;
				DebugManager.cBug(this, "LangManager changed Language to ID: " + index);
			}
		}
	
		setSwitchedLangData();
	
	}
	
	/// <summary>
	/// The text is reloaded before the event fires and labels refresh, so listeners and labels read
	/// the new language.
	/// </summary>
	private void setSwitchedLangData(){
		PlayerPrefs.SetInt("cl", languageID);
		loadTextAssets();
		if (languageDidChangeEvent != null) {
			languageDidChangeEvent();
		}
		setLabelText();
		Resources.UnloadUnusedAssets();
	}
	
	public int getSelectableLanguagesCount(){
		int count = 0;
		foreach(LanguagesClass item in insertLanguageOptions){
			if(item.selectableInOptions){
				count++;
			}
		}
		DebugManager.cBug(this, "selectable: " + count);
		return count;
	}
	
	public void loadTextAssets(){
		foreach(TextAssetData data in textAssetData.Values){
			data.text = hlpManager.list.createDictionaryFromTextAsset(data.textFile[languageID]);
		}
	}
	
	public void swapFonts(){
		DebugManager.cBug(this, "swapFonts()");
		uiLabels = FindObjectsOfType(typeof(UILabel)) as UILabel[];
		
		foreach(UILabel label in uiLabels){
			// All bases are captured and restored before the second loop applies any offset, so
			// repeated calls do not stack offsets: base (0,10,0) with offset (5,0,0) gives
			// (5,10,0) every time.
			determineExceptionBaseValues(label.gameObject);
			setExceptionBaseValues(label.gameObject);
		}
		
	
		foreach(UILabel label in uiLabels){
			checkException(label.transform.gameObject);
		
			if(!nonSwapFonts.Contains(label.font) && label.font!=null)
			{
				// Font names lose their last three characters before the suffix is added, e.g.
				// "Body_en" becomes "font/Body_cm" here or "font/Body_de" for code de.
				if(insertLanguageOptions[languageID].commonFont){
					if(debugResult) DebugManager.cBug(this, "LangManager trying to Load Font: "+label.font.name.Substring(0,label.font.name.Length-3)+"_cm");
					GameObject go = Resources.Load("font/"+label.font.name.Substring(0,label.font.name.Length-3)+"_cm") as GameObject;
					label.font = go.GetComponent<UIFont>();
				}
				else
				{
					string langLabel = "font/"+label.font.name.Substring(0,label.font.name.Length-3)+"_"+insertLanguageOptions[languageID].languages;
					GameObject go = Resources.Load(langLabel) as GameObject;
					
					if(go){
						label.font = go.GetComponent<UIFont>();
					}
					else {
						DebugManager.cBug(this, "errors", "Font in Resources folder not found: "+ langLabel);	
					}
				}
				
				
				if(!insertLanguageOptions[languageID].shadow){
					label.effectStyle=UILabel.Effect.None;
				}
				else
				{
					label.effectStyle=UILabel.Effect.Shadow;
					label.effectColor= new Color(0,0,0,1);
					label.effectDistance=new Vector2(1,1);
				}
			}
			
		}
	}

	/// <summary>
	/// E.g. "title" with language 2 gives "title_2"; an empty name gives an empty string, which
	/// matches no key because every key contains an underscore.
	/// </summary>
	private string getExceptionId(string gameObjectName){
		if(gameObjectName.notNullOrEmpty()){
			return gameObjectName + "_" + languageID;
		}
		return string.Empty;
	}

	private void determineExceptionBaseValues(GameObject labelToCheck){
		if(transformationExceptionByName.ContainsKey(labelToCheck.name)){
			TransformationException exceptionBase = transformationExceptionByName[labelToCheck.name];
			
			if(!exceptionBase.alreadySet){
				exceptionBase.basePos = labelToCheck.transform.localPosition;
				exceptionBase.baseScale = labelToCheck.transform.localScale;
				exceptionBase.alreadySet = true;
			}
		}
	}
	
	private void setExceptionBaseValues(GameObject labelToCheck){
		if(transformationExceptionByName.ContainsKey(labelToCheck.name)){
			TransformationException exceptionBase = transformationExceptionByName[labelToCheck.name];
			
			labelToCheck.transform.localPosition = exceptionBase.basePos;
			labelToCheck.transform.localScale = exceptionBase.baseScale;
		}
	}
				
	private void checkException(GameObject labelToCheck){
				
		if(transformationException.ContainsKey(getExceptionId(labelToCheck.name))){
			TransformationException exception = transformationException[getExceptionId(labelToCheck.name)];
			// Present whenever the per-language entry exists, since both dictionaries are filled
			// from the same array.
			TransformationException exceptionBase = transformationExceptionByName[labelToCheck.name];
			
			labelToCheck.transform.localPosition = exceptionBase.basePos + exception.offsetPosition;
			labelToCheck.transform.localScale = exceptionBase.baseScale * exception.scale;
		}
		
	}
	
	
	public void setLabelText(){
		// Only objects tagged "button" are relabelled, from the text asset with id "button", which
		// must exist; each needs a UILabel, and a name missing from the table gets the fallback
		// text.
		GameObject[] labelToChange = GameObject.FindGameObjectsWithTag("button");
		TextAssetData textAsset = textAssetData["button"];
		
		for(int i = 0; i < labelToChange.Length; i++){
			determineExceptionBaseValues(labelToChange[i]);
			setExceptionBaseValues(labelToChange[i]);
		}
		
		for(int i = 0; i < labelToChange.Length; i++){
			checkException(labelToChange[i]);
			
			UILabel tempLabel = labelToChange[i].GetComponent<UILabel>();
			if(textAsset.text.ContainsKey(labelToChange[i].name)){
				tempLabel.text = textAsset.text[labelToChange[i].name];
				
				if(!nonSwapFonts.Contains(tempLabel.font) && tempLabel.font!=null)
				{
					if(insertLanguageOptions[languageID].commonFont){
						GameObject go = Resources.Load("font/"+tempLabel.font.name.Substring(0,tempLabel.font.name.Length-3)+"_cm") as GameObject;
						tempLabel.font = go.GetComponent<UIFont>();
					}
					else
					{
						GameObject go = Resources.Load("font/"+tempLabel.font.name.Substring(0,tempLabel.font.name.Length-3)+"_"+insertLanguageOptions[languageID].languages) as GameObject;
						tempLabel.font = go.GetComponent<UIFont>();
					}
					if(!insertLanguageOptions[languageID].shadow){
						tempLabel.effectStyle=UILabel.Effect.None;
					}
					else
					{
						tempLabel.effectStyle=UILabel.Effect.Shadow;
						tempLabel.effectColor= new Color(0,0,0,1);
						tempLabel.effectDistance=new Vector2(1,1);
					}
				}
			}
			else{
				tempLabel.text = "Translation Not Found";
			}
		}
	}
	
	public string getText(string TextAssetCat, string cat){
		return getText(TextAssetCat, cat, string.Empty);
	}
	
	/// <summary>
	/// Looks up cat, or cat_subCat when subCat is given, e.g. ("menu","play","title") reads
	/// "play_title" from table menu. Missing arguments or entries return the text "null"; an
	/// unknown table id throws KeyNotFoundException.
	/// </summary>
	public string getText(string TextAssetCat, string cat, string subCat){
			
		string result = "null";
		if(string.IsNullOrEmpty(cat)||string.IsNullOrEmpty(TextAssetCat)){
			DebugManager.cBug(this, "errors", result);
			return result;
		}
		
		string searchString;
		
		if(string.IsNullOrEmpty(subCat)){
			searchString = cat;
		}
		else{
			searchString = cat+"_"+subCat;
		}
		
		if(debugResult){DebugManager.cBug(this, "SEARCHSTRING: "+searchString);}
		
		string resultTemp;

		TextAssetData textAsset = textAssetData[TextAssetCat];

		if(textAsset.text.ContainsKey(searchString)){
			resultTemp = textAsset.text[searchString];
		}
		else{
			resultTemp = "null";
		}
		
		if(debugResult){DebugManager.cBug(this, "Text Result: "+resultTemp);}
		
		return resultTemp;
	}
	
	
	public int getEntryCountByCat(string cat){
			return textAssetData[cat].text.Count;
	}
	
	/// <summary>
	/// Returns the array itself, so changes made by the caller reach this manager.
	/// </summary>
	public LanguagesClass[] getLanguages(){
		DebugManager.cBug(this, "getLanguages()");
		return insertLanguageOptions;
	}
	
	
	
	/// <summary>
	/// Only selectable entries match; with no match nothing is saved, raised or refreshed.
	/// </summary>
	public void setLangByEntity(string entity){
		DebugManager.cBug(this, "setLangByEntity("+entity+")");
		int index = 0;
		foreach(LanguagesClass item in insertLanguageOptions){
			if(item.selectableInOptions && item.languages == entity){
				languageID = index;
				setSwitchedLangData();
				break;
			}
			index++;
		}
	}
	
	private int getLangIndexByEntity(string entity){
		int index = 0;
		foreach(LanguagesClass item in insertLanguageOptions){
			if(item.languages == entity){
				return index;
			}
			index++;
		}
		// No match gives 0, so an unlisted code falls back to the first language.
		return 0;
	}
	
	/// <summary>
	/// Only German and French system languages are mapped; any other starts at index 0.
	/// </summary>
	private void setDefaultLang(){
		
		DebugManager.cBug(this, "Application.systemLanguage: "+Application.systemLanguage);
		
		languageID = 0;
		
		if(Application.systemLanguage == SystemLanguage.German){
			languageID = getLangIndexByEntity("de");
		}
		
		if(Application.systemLanguage == SystemLanguage.French){
			languageID = getLangIndexByEntity("fr");
		}
		
	}
	
	/// <summary>
	/// Indexes past the end map to 1, not 0; negative values pass through unchanged.
	/// </summary>
	private int checkLanguageIndex(int langId){
		if(langId>=insertLanguageOptions.Length){
				return 1;
		}
		return langId;
	}
}
