/*
 * Tracks Facebook friends the player invited and which of them became app users, and stores both
 * lists in P31Prefs as '|'-joined strings. friendsInvited sorts new uids: known friends who
 * already use the app go straight to the successful list, and others wait in invitedFriends. On
 * friendsDataReadyEvent, waiting uids whose friend is now an app user move to the successful list.
 * Both paths save and raise successfullyInvitedFriendsEvent with the successful count; a game
 * reset clears the lists and the stored keys.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class FriendsInviteManager : Singleton<FriendsInviteManager> {

	public static System.Action<int> successfullyInvitedFriendsEvent;
	private List<string> invitedFriends = new List<string>(); // ingame uids of firends who has been invited
	private List<string> successfullyInvitedFriends = new List<string>(); // ingame uids of firends who has been invited, and after a refresh of the friendsList are confirmed
	private const string invitedFriendsKey = "FriendsInviteManager-invitedFriends"; // invited friends ids seperated with | 
	private const string successfullyInvitedFriendsKey = "FriendsInviteManager-successfullyInvitedFriends"; // successfully invited friends ids seperated with |

	void OnEnable(){
		FacebookFriends.friendsDataReadyEvent += friendsDataReady;
		Messenger.AddListener(EventName.GameReset.GameReseted, OnGameReset);
	}
	
	void OnDisable(){
		FacebookFriends.friendsDataReadyEvent -= friendsDataReady;
		Messenger.RemoveListener(EventName.GameReset.GameReseted, OnGameReset);
	}
		
	void Awake() {
		Init();
	}
	
	public override void Init() {
		if(initialized)
			return;
		
		DebugManager.cBug(this, "Init!!" );
		DontDestroyOnLoad(this);
		initialized = true;
		loadPlayerPrefsData();
	}

	void OnGameReset(){
		invitedFriends.Clear();
		successfullyInvitedFriends.Clear();
		// The stored keys are removed too; otherwise the next load would restore the cleared
		// lists.
		P31Prefs.removeObjectForKey(invitedFriendsKey);
		P31Prefs.removeObjectForKey(successfullyInvitedFriendsKey);
	}
	
	private void loadPlayerPrefsData(){
		
		if(P31Prefs.hasKey(invitedFriendsKey)){
			// Splitting an empty string yields one empty element; the notNullOrEmpty check drops
			// it along with duplicates.
			string[] tempStrings = P31Prefs.getString(invitedFriendsKey).Split('|');
			foreach(string value in tempStrings){
				if(!this.invitedFriends.Contains(value) && value.notNullOrEmpty()){
					this.invitedFriends.Add(value);	
				}
			}
		}
		
		if(P31Prefs.hasKey(successfullyInvitedFriendsKey)){
			string[] tempStrings = P31Prefs.getString(successfullyInvitedFriendsKey).Split('|');
			foreach(string value in tempStrings){
				if(!this.successfullyInvitedFriends.Contains(value) && value.notNullOrEmpty()){
					this.successfullyInvitedFriends.Add(value);	
				}
			}
		}
	}
	
	private void savePlayerPrefsData(){
		string saveString = string.Empty;
		int count = 0;
		foreach(string id in this.invitedFriends){
			// The separator goes only between ids, e.g. ids a, b and c give "a|b|c".
			if(count != 0)saveString += "|";
			saveString += id;
			count++;
		}
		DebugManager.cBug(this, "saveString invitedFriends: " + saveString);
		P31Prefs.setString(invitedFriendsKey, saveString);
		
		saveString = string.Empty;
		count = 0;
		foreach(string id in this.successfullyInvitedFriends){
			if(count != 0)saveString += "|";
			saveString += id;
			count++;
		}
		DebugManager.cBug(this, "saveString successfullyInvitedFriends: " + saveString);
		P31Prefs.setString(successfullyInvitedFriendsKey, saveString);
	}
	
	public void friendsInvited(List<string> uids){
		
		DebugManager.cBug(this, "friendsInvited(List<string> uids)");
		foreach(string uid in uids){
			// Uids already in either list are skipped, so a repeated invite is not counted twice.
			if(this.successfullyInvitedFriends.Contains(uid) || this.invitedFriends.Contains(uid)){continue;}	
			// Uids not found in FacebookFriends are dropped and never stored.
			if(FacebookFriends.instance.getFbFriendByUid(uid) != null ){
				if(!FacebookFriends.instance.getFbFriendByUid(uid).isAppUser){
					invitedFriends.Add(uid);
				} else {
					this.successfullyInvitedFriends.Add(uid);	
				}
			}
		}		
		// The save and the event happen even when no uid was added.
		this.savePlayerPrefsData();			
		if(successfullyInvitedFriendsEvent != null){
			successfullyInvitedFriendsEvent(this.getSuccessfullyInvitedFriendsCount());
		}
	}
	
	private void friendsDataReady(){
		DebugManager.cBug(this, "CheckFriendsData");
		foreach( fbFriend tempFriend in FacebookFriends.instance.fbFriends.Values ){
			if(!tempFriend.isAppUser)
				continue;		
			// The loop enumerates FacebookFriends' dictionary, not invitedFriends, so removing
			// from invitedFriends inside it is allowed.
			if(this.invitedFriends.Contains(tempFriend.uid)){
				this.invitedFriends.Remove(tempFriend.uid);
				this.successfullyInvitedFriends.Add(tempFriend.uid);
			}
		}
		if(successfullyInvitedFriendsEvent != null){
			successfullyInvitedFriendsEvent(this.getSuccessfullyInvitedFriendsCount());
		}
		this.savePlayerPrefsData();
	}

	public int getInvitedFriendsCount(){
		return this.invitedFriends.Count;		
	}
	
	public int getSuccessfullyInvitedFriendsCount(){
		return this.successfullyInvitedFriends.Count;		
	}
	
	/// <summary>
	/// Walks the list in insertion order; an index that is negative or past the end returns
	/// string.Empty.
	/// </summary>
	public string getSuccessfullyInvitedUidByIndex(int index){		
		int counter = 0;
		foreach(string uid in this.successfullyInvitedFriends){
			if(counter == index){
				return uid;	
			}
			counter++;
		}
		return string.Empty;
	}


}
