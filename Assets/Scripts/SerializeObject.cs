using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serialize object.
/// Use this one to bring data to the UI
/// </summary>
public class SerializeObject : MonoBehaviour {

	/// <summary>
	/// The UI objects.
	/// Fill in all gui compontens scripts 
	/// </summary>
	public MonoBehaviour[] uiObjects;
	
	/// <summary>
	/// Serialize the application data.
	/// Set this if some application data should set up in this script
	/// </summary>
	public bool serializeApplicationData;
	
	/// <summary>
	/// The sources.
	/// </summary>
	private List<object> sources = new List<object>();
	
	/// <summary>
	/// The c datas.
	/// </summary>
	private CustomData cData = new CustomData();
	
	
	//--- standard methods --------------------------------------------------------------

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake(){
		
		DiagnosticManager.AwakeBegin(this);
		
		//--- get all mono scripts
		
		//--- fall back to get all components if they are not set 
		if(uiObjects == null || uiObjects.Length == 0){
			// Without an explicit list, every MonoBehaviour under this object becomes a target,
			// this script included. Only those matching a handled widget type are filled.
			uiObjects =  this.gameObject.GetComponentsInChildren<MonoBehaviour>();
		}
		
		//--- sets the application data 
		if(serializeApplicationData){
			// Exposes the loaded level index, so a label named loadedLevel can show it.
			cData.loadedLevel = LevelIndexManager.loadedLevel;
			
			serializeGUI(cData);
		}
		
		DiagnosticManager.AwakeEnd(this);
		
	}
	
	
	//--- usefull methods ----------------------------------------------------------------
	
	/// <summary>
	/// Serializes the GUI.
	/// </summary>
	/// <param name="source">Source.</param>
	public void serializeGUI(object source){
		
		// Each source is kept once, so serializeSource later runs over every distinct source given
		// here.
		if(!sources.Contains(source)) sources.Add(source);
		
		if(uiObjects != null  && uiObjects.Length != 0){
		
			SerializeManager.serialize(uiObjects, source);
			
		}//--- end uiObject set---
		
		
	}
	
	
	/// <summary>
	/// Serializes the source.
	/// </summary>
	public void serializeSource(){
		
		foreach(object source in sources){
			if(source != null){
				SerializeManager.serialize(source, uiObjects);
			}
		}
		
		
	}
	
	
	//--- sub classes ---------------------------------------------------------
	
	/// <summary>
	/// Custom data.
	/// </summary>
	public class CustomData{
		public int loadedLevel;
	}
	
	
}
