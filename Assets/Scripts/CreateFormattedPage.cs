/*
 * Builds a vertical page of UI parts from an array of templates, filled either from a langManager
 * category or from a per-language dictionary read out of a global value. Create runs on enable and
 * whenever the news-created message fires. It destroys earlier parts and, in global-values mode,
 * splits the downloaded string on '|' and parses the piece for the current language. createPage
 * then walks entry indices and instantiates a template's prefab under parent only where a value
 * exists. Each part is stacked below the previous one through the shared lastPos, and the final
 * depth becomes the scroll area height.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Create formatted page.
/// </summary>
/// 
public class CreateFormattedPage : MonoBehaviour {
	
	/// <summary>
	/// Decides how a part's value is applied: as label text, as the image path for
	/// LoadHttpPicToTex, or as a coloured label whose cButton opens the same value.
	/// </summary>
	public enum PartTypes{
		Text,
		Image,
		Link
	}
	
	public enum sources{
		LANGMANAGER,
		GLOBALVALUES
	}
	
	/// <summary>
	/// One template: langManagerName is the key looked up per entry, ressourcePath goes to
	/// Resources.Load, paddingTop is subtracted from y before placing, and scaleMult multiplies the
	/// prefab's scale.
	/// </summary>
	[System.Serializable]
	public class FormattedPart{
		public PartTypes type;
		public string langManagerName;
		public string ressourcePath;
		public float paddingTop;
		public float scaleMult;
	}
	
	public bool createOnStart;
	
	public GameObject parent;
	
	public sources source;
	
	public string langManagerCategory;
	
	public string globalValuesKey;
	
	public FormattedPart[] formattedParts;
	
	public bool langManagerSwapFontOnFinish;
	
	public bool scrollable;
	public viewScroller scrollController;
	
	/// <summary>
	/// Running placement point in parent-local space; it starts at the origin and each placed part
	/// moves its y down.
	/// </summary>
	private Vector3 lastPos;
	
	/// <summary>
	/// Every part instantiated by createPage, kept so OnDisable and the next Create can destroy
	/// them.
	/// </summary>
	private List<GameObject> gameObjectList = new List<GameObject>();
	
	private Dictionary<string, string> globalValuesContent = new Dictionary<string, string>();
	
	/// <summary>
	/// One piece per language ID, indexed by langManager.getLangID().
	/// </summary>
	private string[] downloadetStrings;
	
	
	//--- standard methods ---------------------------------------------
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	/// 
	private void Awake(){
		// Registered in Awake and removed in OnDestroy, so the listener stays in place while the
		// object is disabled.
		Messenger.AddListener(EventName.NewsManager.NewsCreated, Create);
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	/// 
	private void OnDestroy(){
		Messenger.RemoveListener(EventName.NewsManager.NewsCreated, Create);
	}
	
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	/// 
	private void OnEnable(){
		Create();
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	/// 
	private void OnDisable(){
		// Only destroys the parts; Create clears the list afterwards.
		if(gameObjectList != null){
			foreach(GameObject part in gameObjectList){
				if(part != null) Destroy(part);
			}
		}
	}
	
	/// <summary>
	/// Create this instance.
	/// </summary>
	/// 
	private void Create(){
		// Every build destroys the parts of the last one, then starts at the parent's local origin and
		// stacks parts downward from there.
		OnDisable();
		gameObjectList.Clear();
		lastPos = new Vector3(0.0f, 0.0f, 0.0f);
		
		if(parent == null){
			parent = this.gameObject;
		}
		
		
		//-- globalvalue decide
		if(source == sources.GLOBALVALUES){
			string downloadValue = GlobalValueManager.getStringValue(globalValuesKey);
			// Returns after the old parts were already destroyed, so an empty or '|'-less value
			// leaves the page empty.
			if(downloadValue.isNullOrEmpty()) return;
			
			if(!downloadValue.Contains("|")){
				return;
			}
			
			downloadetStrings = downloadValue.Split('|');
			
			//-- check if array is bigger 
			if(langManager.getLangID() >= downloadetStrings.Length){
				return;
			}
			
			//--- create dictionary
			if(downloadetStrings[langManager.getLangID()] != null){
				// Replaces the dictionary on every build; getText expects keys of the form
				// name_index.
				globalValuesContent = hlpManager.list.createDictionaryFromString(downloadetStrings[langManager.getLangID()]);
			}else {
				globalValuesContent = hlpManager.list.createDictionaryFromString(downloadetStrings[0]);
			}
			
			// Without createOnStart nothing is built here, and createPage has to be called
			// directly.
			if(createOnStart && globalValuesContent.Count != 0){
				createPage();
			}
			
		}else{
			//-- create only if parent is set
			if(createOnStart && formattedParts.Length  != 0 && parent != null){
				createPage();
			}
		}
	}
	
	
	/// <summary>
	/// Creates the page.
	/// </summary>
	/// 
	public void createPage(){
		if(source == sources.LANGMANAGER){
			
			DebugManager.cBug(this, "CreateFormattedPage: createPage() from Langmanager: '" + langManagerCategory + "'");
			
			// All templates are processed in order for each entry, so an entry's parts stay
			// together: entry 0's parts, then entry 1's.
			for (int j = 0; j < Singleton<langManager>.instance.getEntryCountByCat(langManagerCategory); j++){
				for (int i = 0; i < formattedParts.Length; i++){
					// The string "null" marks a missing value; such a template gets no prefab and
					// takes no space.
					if(Singleton<langManager>.instance.getText(langManagerCategory, formattedParts[i].langManagerName, j.ToString()) != "null"){
						
						//-- load from resource
						GameObject prefab = Resources.Load(formattedParts[i].ressourcePath) as GameObject;
						
						//-- instantiate
						GameObject part = Instantiate(prefab) as GameObject;
						gameObjectList.Add(part);
						
						
						//-- set pos, scale etc
						part.transform.parent = parent.transform;
						// Copying the parent's layer keeps the part in the same layer as the page
						// it is added to.
						part.layer = parent.layer;
						part.transform.localScale = part.transform.localScale * formattedParts[i].scaleMult;
						
						part.transform.localPosition = lastPos;
						// Example: lastPos.y -10 with paddingTop 2 places the part at -12, and
						// lastPos follows to -12 before the part's own height is subtracted.
						part.transform.localPosition = new Vector3(part.transform.localPosition.x, part.transform.localPosition.y - formattedParts[i].paddingTop, part.transform.localPosition.z);
						lastPos = part.transform.localPosition;
						
						//--- update content, ...
						
						//--- text
						if(formattedParts[i].type == PartTypes.Text){
							part.GetComponent<UILabel>().text = Singleton<langManager>.instance.getText(langManagerCategory, formattedParts[i].langManagerName, j.ToString());
							// Label height is relativeSize.y times the local y scale; for example,
							// 3 × 20 moves lastPos from -12 to -72.
							lastPos.y = lastPos.y - part.GetComponent<UILabel>().relativeSize.y * part.GetComponent<UILabel>().transform.localScale.y;
						}
						
						//--- image
						if(formattedParts[i].type == PartTypes.Image){
							part.GetComponent<LoadHttpPicToTex>().setPath(Singleton<langManager>.instance.getText(langManagerCategory, formattedParts[i].langManagerName, j.ToString()));
							// An image's height is taken as its local y scale.
							lastPos.y = lastPos.y - part.transform.localScale.y;
						}
						
						//--- link
						if(formattedParts[i].type == PartTypes.Link){
							// The value is wrapped in a colour tag closed by "[-]".
							part.GetComponent<UILabel>().text = "[244f84]" + Singleton<langManager>.instance.getText(langManagerCategory, formattedParts[i].langManagerName, j.ToString()) + "[-]";
							
							// The click area has a fixed size and offset whatever the text length.
							part.GetComponent<BoxCollider>().center = new Vector3(8.0f, -0.5f, 0.0f);
							part.GetComponent<BoxCollider>().size = new Vector3(22.0f, 2.0f, 1.0f);
							
							lastPos.y = lastPos.y - part.GetComponent<UILabel>().relativeSize.y * part.GetComponent<UILabel>().transform.localScale.y;
							
							// The same looked-up value is both the shown text and the page the
							// button loads.
							part.GetComponent<cButton>().loadWebPage = Singleton<langManager>.instance.getText(langManagerCategory, formattedParts[i].langManagerName, j.ToString());
						}
						
					}
				}
			}
			
		}else{
			
			DebugManager.cBug(this, "CreateFormattedPage: createPage() from Dict");

			// j runs up to the total key count, not the number of entries. For example, keys
			// title_0, text_0, title_1 and text_1 give j 0 to 3, and indices 2 and 3 find nothing
			// and are skipped.
			for (int j = 0; j < globalValuesContent.Count; j++){
				for (int i = 0; i < formattedParts.Length; i++){
					
					if(getText(formattedParts[i].langManagerName, j.ToString()) != "null"){
						
						//-- load from resource
						GameObject prefab = Resources.Load(formattedParts[i].ressourcePath) as GameObject;
						
						//-- instantiate
						GameObject part = Instantiate(prefab) as GameObject;
						gameObjectList.Add(part);
						
						
						//-- set pos, scale etc
						part.transform.parent = parent.transform;
						part.layer = parent.layer;
						part.transform.localScale = part.transform.localScale * formattedParts[i].scaleMult;
						
						part.transform.localPosition = lastPos;
						part.transform.localPosition = new Vector3(part.transform.localPosition.x, part.transform.localPosition.y - formattedParts[i].paddingTop, part.transform.localPosition.z);
						lastPos = part.transform.localPosition;
						
						//--- update content, ...
						
						//--- text
						if(formattedParts[i].type == PartTypes.Text){
							part.GetComponent<UILabel>().text = getText(formattedParts[i].langManagerName, j.ToString());
							lastPos.y = lastPos.y - part.GetComponent<UILabel>().relativeSize.y * part.GetComponent<UILabel>().transform.localScale.y;
						}
						
						//--- image
						if(formattedParts[i].type == PartTypes.Image){
							part.GetComponent<LoadHttpPicToTex>().setPath(getText(formattedParts[i].langManagerName, j.ToString()));
							lastPos.y = lastPos.y - part.transform.localScale.y;
						}
						
						//--- link
						if(formattedParts[i].type == PartTypes.Link){
							part.GetComponent<UILabel>().text = "[244f84]" + getText(formattedParts[i].langManagerName, j.ToString()) + "[-]";
							
							part.GetComponent<BoxCollider>().center = new Vector3(8.0f, -0.5f, 0.0f);
							part.GetComponent<BoxCollider>().size = new Vector3(22.0f, 2.0f, 1.0f);
							
							lastPos.y = lastPos.y - part.GetComponent<UILabel>().relativeSize.y * part.GetComponent<UILabel>().transform.localScale.y;
							
							part.GetComponent<cButton>().loadWebPage = getText(formattedParts[i].langManagerName, j.ToString());
						}
						
					}
				}
			}
			
		}
		
		//--- swap fonts
		if(langManagerSwapFontOnFinish){
			Singleton<langManager>.instance.swapFonts();
		}
		
		if(scrollable && scrollController != null){
			// lastPos.y is negative after stacking, so negating it gives the content height; for
			// example, -72 gives 72.
			scrollController.setUnionSize(new Vector2(0.0f, lastPos.y * -1));
			Debug.Log("Y size: " + lastPos.y);
		}

		
		Debug.Log("CreateFormattedPage: '" + gameObjectList.Count+ "' elements");
		
	}
	
	
	/// <summary>
	/// Gets the text.
	/// </summary>
	/// <returns>The text.</returns>
	/// <param name="key">Key.</param>
	/// <param name="subKey">Sub key.</param>
	/// 
	private string getText(string key, string subKey){
		// For example, key "title" and subKey "1" give "title_1"; a missing key returns "null",
		// which createPage skips.
		string dictKey = key + "_" + subKey;
		
		
		if(globalValuesContent.ContainsKey(dictKey)){
			return globalValuesContent[dictKey];
		}else{
			return "null";
		}
	}
	
}
