/*
 * Fills a list from ShopManager's entries on Start; on later enables it either rebuilds the list
 * or broadcasts updateView so existing entries refresh.
 */
using UnityEngine;

public class ShopListView : ListView {
	bool initialized;
	
	public bool reloadOnEnable;
	void OnEnable(){
		if( reloadOnEnable ){
			ReloadList();
		}
		
		
		// initialized stops this broadcast before Start has built any entries.
		if( initialized && !reloadOnEnable){
			gameObject.BroadcastMessage("updateView");	
		}
	}
	void Start(){
		CreateList();	
	}
	
	void CreateList(){
		itemData[] iData = Singleton<ShopManager>.instance.iEntry;
		Create(iData);
		
		gameObject.BroadcastMessage("updateView");
		initialized = true;
	}
	public void ReloadList(){
		removeAllElementsImmediate();
		CreateList();
	}
}
