/*
 * Holds feed-post link data by key and relays Facebook dialog results through Messenger. Init
 * copies insertFeedData into a dictionary, and feedPost only logs without posting. While enabled,
 * it forwards each dialog failure with its error code. A completed dialog is forwarded only when
 * its URL contains "success?post_id".
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class FeedPostManager : Singleton<FeedPostManager> {

	[System.Serializable]
	public class feedData{
		public string key;
		public string picLink;
		public string link;
	}
	
	public feedData[] insertFeedData;
	
	private Dictionary<string, feedData> data = new Dictionary<string, feedData>();
	
	void OnEnable(){
        FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedWithUrl;
        FacebookManager.dialogFailedEvent +=dialogFailed;
	}
	
	void OnDisable(){
        FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedWithUrl;
        FacebookManager.dialogFailedEvent -= dialogFailed;
	}
	
	void Awake() {
		Init();
	}

    public override void Init() {
        if (initialized)
			return;
		         
        initialized = true;
		DebugManager.cBug(this, "Init!!");
		DontDestroyOnLoad(this);	

		foreach(feedData tempData in this.insertFeedData){
			// A duplicate key in insertFeedData makes Add throw here.
			this.data.Add(tempData.key, tempData);
		}
	}
	
	public void feedPost(string name, string key, string caption){
        Debug.Log("feedPost deactivated! Android Plugin missing");
	}

	
	private void dialogFailed(Prime31.P31Error error){
		DebugManager.cBug(this, "dialogFailed: " + error.code + " - " + error.message);
		Messenger.Broadcast<int>(EventName.Facebook.DialogFailed, error.code);		
	}
	
	private void dialogCompletedWithUrl(string result){
		// Completion URLs without the post id marker return before logging or broadcasting.
		if(!result.Contains("success?post_id"))
			return;
			
		DebugManager.cBug(this, "dialogCompletedWithUrl result: " + result);
		Messenger.Broadcast<string>(EventName.Facebook.DialogCompletedWithUrl, result);	
	}
}
