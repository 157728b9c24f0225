/*
 * Fills a UILabel with a string looked up in GlobalValueManager, wrapped in a prefix and suffix,
 * refreshing on Start and on every OnEnable.
 */
using UnityEngine;

public class SetGlobalValue : MonoBehaviour {
	
	public UILabel targetLabel;
	public string stringId;
	public string addPrefix;
	public string addSufix;
	public bool addLangId=false;

	void Awake(){
		if(targetLabel==null){
			targetLabel = GetComponent<UILabel>();
		}
	}
	// Use this for initialization
	void Start () {
		setLabel();
	}
	
	void OnEnable(){
		setLabel();
	}

	public void setLabel(){
		string key=stringId;
		if(this.addLangId){
			// For example, stringId "title" with language ID 2 gives the key "title_2".
			key=stringId+"_"+langManager.getLangID().ToString();
		}
		DebugManager.cBug(this,"SetGlobalValue: "+key);
		string value = GlobalValueManager.getStringValue(key);
		this.targetLabel.text=this.addPrefix+value+this.addSufix;
	}
	
}
