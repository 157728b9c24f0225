/*
 * Runs methods on this GameObject at chosen lifecycle points: each Unity callback passes its own
 * name to dispatch, which calls SendMessage with messageAction for every entry whose flag for that
 * callback is set. Awake first runs the base Awake, so targets and mList are ready and any
 * dispatch-on-awake has already fired.
 */
using UnityEngine;

public class DispatchMessageOnEvent: MessageDispatcher {
	#region Class
	[System.Serializable]
	public class messageEvent{
		/// <summary>
		/// A method name for Unity's SendMessage on this GameObject's components, sent with no
		/// argument; it is not looked up in mList.
		/// </summary>
		public string messageAction;
		public bool doOnLevelWasLoaded;
		public bool doOnEnable;
		public bool doOnAwake;
		public bool doOnStart;
		public bool doOnDisable;
		public bool doOnDestroy;
	}
	#endregion

	public messageEvent[] messages;

	private bool isError; 
	
	private static System.Collections.Generic.Dictionary<string,int> dx;

	void OnLevelWasLoaded(){
		dispatch("OnLevelWasLoaded");
	}
	
	void OnEnable(){
		dispatch("OnEnable");
	}
	
	protected override void Awake () {
		base.Awake();
		dispatch("Awake");
	}
	
	void Start () {
		dispatch("Start");
	}
	
	void OnDisable(){
		dispatch("OnDisable");
	}
	
	void OnDestroy(){
		dispatch("OnDestroy");
	}
	
	/// <summary>
	/// onWhat must match a case exactly; any other string does nothing.
	/// </summary>
	private void dispatch(string onWhat){
		switch(onWhat){
		case "OnLevelWasLoaded":
			for(int i=0; i < messages.Length;i++){
				if(messages[i].doOnLevelWasLoaded){
					SendMessage(messages[i].messageAction);
				}
			}
			break;
		case "OnEnable":
			for(int i=0; i < messages.Length;i++){
				if(messages[i].doOnEnable){
					SendMessage(messages[i].messageAction);
				}
			}
			break;
		case "Awake":
			for(int i=0; i < messages.Length;i++){
				if(messages[i].doOnAwake){
					SendMessage(messages[i].messageAction);
				}
			}
			break;
		case "Start":
			for(int i=0; i < messages.Length;i++){
				if(messages[i].doOnStart){
					SendMessage(messages[i].messageAction);
				}
			}
			break;
		case "OnDisable":
			for(int i=0; i < messages.Length;i++){
				if(messages[i].doOnDisable){
					SendMessage(messages[i].messageAction);
				}
			}
			break;
		case "OnDestroy":
			for(int i=0; i < messages.Length;i++){
				if(messages[i].doOnDestroy){
					SendMessage(messages[i].messageAction);
				}
			}
			break;
		default:
			break;
		}
	}
}
