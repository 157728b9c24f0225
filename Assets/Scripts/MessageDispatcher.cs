/*
 * Sends Unity messages to GameObjects according to action lists set up in the Inspector. Awake
 * resolves, once for each MessageData, the receiving GameObject and any reflection source, then
 * indexes every MessageAction by its actionName in mList. The dispatchMessage overloads look one
 * action up or run them all, skip entries without a target, and hand each entry to one of three
 * senders chosen by messageType. Each sender passes at most one argument, picked by the first pass
 * flag that is set. Awake must run before any dispatch, since mList is empty until then.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MessageDispatcher : MonoBehaviour   {
	#region Class
	/// <summary>
	/// A named group of messages; actionName becomes the mList key, so two actions with the same
	/// name make Dictionary.Add throw in Awake.
	/// </summary>
	[System.Serializable]
	public class MessageAction
	{	
		public string actionName;
		public MessageData[] mData;
	
	}
	
	/// <summary>
	/// One message: what to call, how to find the receiver and which single value to pass. When
	/// several pass flags are set, the senders use the first in the order bool, int, float, string,
	/// object, host object, data, reflection; with none set they send no argument.
	/// </summary>
	[System.Serializable]
	public class MessageData
	{
		public string functionName;
		public mType messageType;
		
		#region Target
		[SerializeField][Space("Target")]
		bool space0=false;
		
		public GameObject target;
		/// <summary>
		/// Resolved in Awake by using this enum member's name as a class name for Type.GetType, so
		/// member names must match class names; None skips this route.
		/// </summary>
		public CustomDataType.ObjectType targetByObjectType;
		/// <summary>
		/// When true the tag lookup runs on every dispatch instead of in Awake, replacing whatever
		/// target Awake chose.
		/// </summary>
		public bool searchByTagOnClick;
		public string targetByTagName;
		
		public string targetFromObjectManager;

		#endregion
		
		#region Pass Parameter

		[SerializeField][Space("Pass Parameter")]
		bool space1=false;
		
		public bool passBool;
		public bool boolValue;
		
		public bool passInt;
		public int intValue;
		
		public bool passFloat;
		public float floatValue;
		
		public bool passString;
		public string stringValue;
		
		public bool passObject;
		/// <summary>
		/// Unity does not serialize fields of type object, so this is only set at runtime, for
		/// example by dispatchMessage(object).
		/// </summary>
		public object objectValue;
		
		public bool passHostObject;
	
		public bool passData;
		public forwardFuncDef data;
		
		public bool passValueByReflection;
		public CustomDataType.ObjectType sourceByObjectType;
		public string sourceVariable;
		[HideInInspector]
		public object sourceObject;
		#endregion
	}
	
	public enum mType
	{
		SEND,
		BROADCAST,
		SENDUP
	}
	
	#endregion


	public bool dispatchMessageOnAwake = false;
	/// <summary>
	/// Argument for passHostObject; Awake sets it to this GameObject, so a value from setHostObject
	/// only sticks if set after Awake.
	/// </summary>
	object hostObject;
	
	public MessageAction[] mAction;
	public Dictionary<string, MessageAction> mList = new Dictionary<string, MessageAction>();
	
	protected virtual void Awake () {
		DiagnosticManager.AwakeBegin(this);
		
		hostObject = gameObject;
		foreach(MessageAction ma in mAction){
			foreach(MessageData md in ma.mData){
				if(md.target == null){
					if(md.targetByObjectType!=CustomDataType.ObjectType.None){
						// The enum value is used as an index into GetNames, which is sorted by
						// value, so this finds the right name only while the members run 0, 1, 2
						// in order; e.g. value 3 gives the fourth name.
						string[] typeNames = Enum.GetNames(typeof(CustomDataType.ObjectType));
						string typeName = typeNames[(int)md.targetByObjectType];
						Type type = Type.GetType(typeName);
						MonoBehaviour mbTarget = FindObjectOfType(type) as MonoBehaviour;
						if(mbTarget!=null)md.target = mbTarget.gameObject;
						
						// If no loaded object of that type was found, the target comes from
						// hlpManager.gObject.initializeManager instead.
						if(md.target == null){
							md.target = hlpManager.gObject.initializeManager(type);
						}
						
					}
					else if(md.targetByTagName.notNullOrEmpty() && !md.searchByTagOnClick) {
						md.target = GameObject.FindGameObjectWithTag(md.targetByTagName);
						if(md.target==null)Debug.LogError("Object by tag name '"+md.targetByTagName+"' not found!" );
					}
					else if(md.targetFromObjectManager.notNullOrEmpty()){
						md.target = ObjectManager.getGameObject(md.targetFromObjectManager);
						if(md.target==null)Debug.LogError("Object '" + md.targetFromObjectManager + "' not found in Object Manager!" );
					}					
					else{
						// Fallback when no other route is set; with searchByTagOnClick on and no
						// object manager key this branch also runs, and each dispatch then
						// replaces the target with the tag lookup.
						md.target=gameObject;		
					}
				}
				if(md.passValueByReflection){
					string[] typeNames = Enum.GetNames(typeof(CustomDataType.ObjectType));
					string typeName = typeNames[(int)md.sourceByObjectType];
					Type type = Type.GetType(typeName);
					object source = FindObjectOfType(type);
					if(source==null){
							source = hlpManager.gObject.initializeManagerAndGetScript(type);
					}
					md.sourceObject = source;
				}
			}
			// A duplicate actionName throws here, stopping Awake before AwakeEnd and the optional
			// dispatch.
			mList.Add(ma.actionName, ma);
		}
		if(dispatchMessageOnAwake)
			dispatchMessage();
		
		DiagnosticManager.AwakeEnd(this);
	}
	
	public void setHostObject(object obj){
		hostObject = obj;
	}
	
	/// <summary>
	/// Sets passObject and objectValue on every entry of every action and keeps them, so later
	/// dispatches also pass obj; entries with an earlier pass flag (bool, int, float, string) still
	/// send that value instead.
	/// </summary>
	public void dispatchMessage(object obj){
		foreach(MessageAction ma in mList.Values){
			foreach(MessageData md in ma.mData){
				md.passObject = true;
				md.objectValue = obj;
			}
		}
		dispatchMessage();
	}
	
	public void dispatchMessage(){
		foreach(string key in mList.Keys){
			dispatchMessage(key);
		}
	}
	
	public void dispatchMessage(forwardFuncDef data){		
		
		String actionName = data.paramString[0];

		dispatchMessage(actionName);

	}
	
	public void dispatchMessage(String actionName){
		// Null or empty names return silently; unknown names log an error and return.
		if(actionName.notNullOrEmpty() ){
			if(!mList.ContainsKey(actionName)){
				Debug.LogError("Action name for MessageDispatcher not found! GameObject:"+gameObject.name+ " - ActionName: "+actionName );
				return;
			}
		}
		else{
			return;
		}
		
		MessageData[] messages = mList[actionName].mData;
		foreach(MessageData mD in messages){
			
			if(mD.searchByTagOnClick==true){
				mD.target = GameObject.FindGameObjectWithTag(mD.targetByTagName);
				if(mD.target==null){
					Debug.LogError("Object by tag name '"+mD.targetByTagName+"' not found!" );
					continue;
				}
			}
		
			if(mD.target==null){
				continue;
			}
			
			switch(mD.messageType){
			case mType.SEND:
				sendMessage(mD);
				break;
			case mType.BROADCAST:
				broadcastMessage(mD);
				break;
			case mType.SENDUP:
				sendMessageUpwards(mD);
				break;
			}
		}
	}
	
	private void sendMessage(MessageData mD){
		// Only the SEND path skips inactive receivers; BROADCAST and SENDUP go ahead regardless.
		if(mD.target.activeInHierarchy == false){
			return;
		}
		if(mD.passBool)
			mD.target.SendMessage(mD.functionName, mD.boolValue);
		else if(mD.passInt)
			mD.target.SendMessage(mD.functionName, mD.intValue);
		else if(mD.passFloat)
			mD.target.SendMessage(mD.functionName, mD.floatValue);
		else if(mD.passString)
			mD.target.SendMessage(mD.functionName, mD.stringValue);
		else if(mD.passObject)
			mD.target.SendMessage(mD.functionName, mD.objectValue);
		else if(mD.passHostObject)
			mD.target.SendMessage(mD.functionName, hostObject);
		else if(mD.passData)
			mD.target.SendMessage(mD.functionName, mD.data);
		else if(mD.passValueByReflection)
			mD.target.SendMessage(mD.functionName, hlpManager.serialization.getValueByReflection(mD.sourceObject, mD.sourceVariable) );
		else
			mD.target.SendMessage(mD.functionName);
	}
	
	private void broadcastMessage(MessageData mD){
		if(mD.passBool)
			mD.target.BroadcastMessage(mD.functionName, mD.boolValue);
		else if(mD.passInt)
			mD.target.BroadcastMessage(mD.functionName, mD.intValue);
		else if(mD.passFloat)
			mD.target.BroadcastMessage(mD.functionName, mD.floatValue);
		else if(mD.passString)
			mD.target.BroadcastMessage(mD.functionName, mD.stringValue);
		else if(mD.passObject)
			mD.target.BroadcastMessage(mD.functionName, mD.objectValue);
		else if(mD.passHostObject)
			mD.target.BroadcastMessage(mD.functionName, hostObject);
		else if(mD.passData)
			mD.target.BroadcastMessage(mD.functionName, mD.data);
		else if(mD.passValueByReflection)
			mD.target.BroadcastMessage(mD.functionName, hlpManager.serialization.getValueByReflection(mD.sourceObject, mD.sourceVariable) );
		else
			mD.target.BroadcastMessage(mD.functionName);
	}
	
	private void sendMessageUpwards(MessageData mD){
		if(mD.passBool)
			mD.target.SendMessageUpwards(mD.functionName, mD.boolValue);
		else if(mD.passInt)
			mD.target.SendMessageUpwards(mD.functionName, mD.intValue);
		else if(mD.passFloat)
			mD.target.SendMessageUpwards(mD.functionName, mD.floatValue);
		else if(mD.passString)
			mD.target.SendMessageUpwards(mD.functionName, mD.stringValue);
		else if(mD.passObject)
			mD.target.SendMessageUpwards(mD.functionName, mD.objectValue);
		else if(mD.passHostObject)
			mD.target.SendMessageUpwards(mD.functionName, hostObject);
		else if(mD.passData)
			mD.target.SendMessageUpwards(mD.functionName, mD.data);
		else if(mD.passValueByReflection)
			mD.target.SendMessageUpwards(mD.functionName, hlpManager.serialization.getValueByReflection(mD.sourceObject, mD.sourceVariable) );
		else
			mD.target.SendMessageUpwards(mD.functionName);
	}
}
