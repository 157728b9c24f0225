using UnityEngine;

/// <summary>
/// Serialize resource.
/// </summary>
public class SerializeResource : MonoBehaviour {
	
	public string resourceId;
	
	public UILabel label;
	
	public bool delimiter;
	public string delimiterChar;
	
	
	//--- standard methods ---------------------------------------------
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable(){
		
		//--- get label ---
		if(label == null){
			label = this.gameObject.GetComponent<UILabel>();
		}
		
		updateView();
		// Refreshes at once, then on every resource change. Unsubscribing in OnDisable stops
		// updates to disabled labels.
		ResourceManager.resourceChangedEvent += updateView;
		
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable(){
		ResourceManager.resourceChangedEvent -= updateView;
	}
	
	
	/// <summary>
	/// Updates the view.
	/// </summary>
	public void updateView(){
		
		if(label){
			
			//-- default delimiter is ,
			if(delimiterChar == string.Empty){
				delimiterChar = ",";
			}
			
			if(delimiter){
				label.text = hlpManager.nummeric.delimiter(Singleton<ResourceManager>.instance.getResourceValue(resourceId).ToString(), delimiterChar);
			}else{
				label.text = Singleton<ResourceManager>.instance.getResourceValue(resourceId).ToString();
			}
		}
		
	}
	
	
}
