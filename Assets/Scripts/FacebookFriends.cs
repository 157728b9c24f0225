/*
 * Keeps a uid-keyed dictionary of fbFriend objects for the logged-in user and their Facebook
 * friends, and signals when their data is ready. The user's own entry comes from
 * addMeUserToFriends. The friends list comes from getFriends, which calls
 * OpenGraphManager.GetFriends or sends an FQL request whose callback, getFriendsHandlerEvent,
 * reaches getFriendsHandler. The handler adds or refreshes entries, requests each one's object
 * data, may restart the readiness check, and sets a timed reload lock. checkFriendsDataReady polls
 * friendsReady every half second until it passes, then raises friendsDataReadyEvent; logout clears
 * everything through Reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class FacebookFriends : Singleton<FacebookFriends> {

	/// <summary>
	/// Raised at the end of every getFriendsHandler call in both branches, even when the result
	/// could not be read.
	/// </summary>
	public static System.Action FriendsLoadedEvent;
	public static System.Action friendsDataReadyEvent;
	/// <summary>
	/// Passed to fqlRequest as the callback, and OnEnable adds getFriendsHandler to it, so FQL
	/// results reach the handler only while this component is enabled.
	/// </summary>
	public static System.Action<string, object> getFriendsHandlerEvent;
	public static System.Action DataAddetToMeEvent;
    public static System.Action<bool, int> scoreLoadedEvent;
	/// <summary>
	/// Holds the user's own entry as well as friends, so a Count of 1 means only that entry is
	/// present.
	/// </summary>
	public Dictionary<string, fbFriend> fbFriends = new Dictionary<string, fbFriend>();
	public Texture2D defaultUserPic;
	/// <summary>
	/// Names compared with Application.loadedLevelName in OnLevelWasLoaded to decide whether a
	/// scene load reloads friends.
	/// </summary>
	public string[] reloadDataOnScenes;
	
	public float reloadLockTimerSeconds = 60f; //f체r 0 = reload jedesmal -- sonst: zeit bis zum erneuten nachladen.
	/// <summary>
	/// Set after each handled friends result when reloadLockTimerSeconds is non-zero; while set,
	/// scene loads do not call getFriends.
	/// </summary>
	private bool reloadLock = false;
	/// <summary>
	/// The first matching scene load after startup or logout is consumed without a reload.
	/// </summary>
	private bool firstSceneChange = true;
	
	private bool meDataRecieved = false;
	private bool friendsDataRecieved = false;
	private bool friendsDataReady = false;
	public bool isFriendsDataReady { get { return this.friendsDataReady; } }
	
	public bool getFriendsViaOpenGraph = false;
	public bool getUserOwnedObjects = false;
	
	/// <summary>
	/// Called on logout; Unity also sends Reset to a component when it is reset in the editor.
	/// meUserLoaded is not cleared here and changes only through StartLogin and MeUserLoaded.
	/// </summary>
	void Reset(){
		this.reloadLock = false;
		this.firstSceneChange = true;
		
		this.meDataRecieved = false;
		this.friendsDataRecieved = false;
		this.friendsDataReady = false;
		
		this.fbFriends.Clear();
	}
	
	/// <summary>
	/// The loop stops at the first name matching the loaded scene, so listing a scene twice has no
	/// extra effect.
	/// </summary>
	void OnLevelWasLoaded(int i) {
		DebugManager.cBug(this, "check scenes");
		foreach(string sceneName in this.reloadDataOnScenes){
			if (sceneName == Application.loadedLevelName) {
				if(this.firstSceneChange){
					this.firstSceneChange = false;
					return;
				}
				
				if(!this.reloadLock){
					getFriends();
				}else{
					DebugManager.cBug(this, "return because reload lock!");
				}
				return;
			}
		}
	}

	void OnEnable(){
		SocialNetworkingInterface.facebookSessionOpenedEvent += this.sessionOpened;
		getFriendsHandlerEvent += getFriendsHandler;
		SocialNetworkingInterface.facebookLogoutEvent += facebookLogout;
        SocialNetworkingInterface.meUserLoadedEvent += MeUserLoaded;
		SocialNetworkingInterface.StartLoginEvent += StartLogin;
	}
	
	void OnDisable(){
		SocialNetworkingInterface.facebookSessionOpenedEvent -= this.sessionOpened;
		getFriendsHandlerEvent -= getFriendsHandler;
		SocialNetworkingInterface.facebookLogoutEvent -= facebookLogout;
        SocialNetworkingInterface.meUserLoadedEvent -= MeUserLoaded;
		SocialNetworkingInterface.StartLoginEvent -= StartLogin;
	}
	
	private void sessionOpened(){
	}
	
	private void facebookLogout(){
		DebugManager.cBug(this, "facebookLogout()");
		Reset();
	}
	
	/// <summary>
	/// Each handled result starts a new timer, so overlapping timers can run; the first one to
	/// finish clears the lock.
	/// </summary>
	private IEnumerator reloadLockTimer(){
		DebugManager.cBug(this, "reload Lock Timerstart: " + this.reloadLockTimerSeconds + "s");
		yield return new WaitForSeconds(this.reloadLockTimerSeconds);
		this.reloadLock = false;
		DebugManager.cBug(this, "reload Lock cleared");
	}
	
	void Awake() {
		Init();
	}
	
	private void Init(){
		if(this.initialized)
			return;
		
		this.initialized = true;
		DebugManager.cBug(this, "Init()");
		DontDestroyOnLoad(this);
		
		// Starts the readiness poll at Awake; it keeps rescheduling itself through pause until
		// friendsReady passes.
		checkFriendsDataReady();
	}

    /// <summary>
    /// Lets friendsReady accept a dictionary that holds only the user's own entry.
    /// </summary>
    bool meUserLoaded = false;
    void MeUserLoaded() {
        this.meUserLoaded = true;
    }

    void StartLogin() {
        this.meUserLoaded = false;
    }

    private void checkFriendsDataReady(){
        // Once ready, later calls return without scheduling another pause, which ends the poll
        // loop.
        if (this.friendsDataReady) return;
        if (friendsReady(true)) {
            this.friendsDataReady = true;
            if (friendsDataReadyEvent != null) {
                DebugManager.cBug(this, "!!!!! FRIENDS DATA READY EVENT !!!!!");
                friendsDataReadyEvent();
            }
        } else {
            // Not ready yet, so a new check is scheduled 0.5 s later.
            StartCoroutine(pause());
        }
    }

    /// <summary>
    /// Re checks the friends data ready.
    /// </summary>
    public void reCheckFriendsDataReady(){
        // The flag must be cleared first; otherwise checkFriendsDataReady would return at once
        // without checking.
        this.friendsDataReady = false;
        checkFriendsDataReady();
    }

    private IEnumerator pause() {
        yield return new WaitForSeconds(.5f);
        checkFriendsDataReady();
    }

    public void addMeUserToFriends(string id, string name, string firstName, string lastName, string picLink) {
        DebugManager.cBug(this, "addMeUserToFriends");

        // Any existing entry for this uid is replaced, so calling this again refreshes the user's
        // own data.
        fbFriend myFriend = new fbFriend(id, name, firstName, lastName, true, picLink, true);

        if (this.fbFriends.ContainsKey(id)) {
            this.fbFriends[id] = myFriend;
        } else {
            this.fbFriends.Add(id, myFriend);    
        }

        this.fbFriends[id].getUserObjects();
        // One of the three gates checked at the top of friendsReady.
        this.meDataRecieved = true;
    }
	
	public void getFriends(){
		if(this.getFriendsViaOpenGraph){
            Singleton<OpenGraphManager>.instance.GetFriends();
		} else {
            // Selects exactly the fields that the FQL branch of getFriendsHandler reads: uid,
            // name, first_name, last_name, is_app_user and pic_square.
            Singleton<OpenGraphManager>.instance.fqlRequest("SELECT uid, name, first_name, last_name, is_app_user, pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me())", getFriendsHandlerEvent, true);
		}
	}

    public void getFriendsHandler(string resultString, object resultObject) {
        if (this.getFriendsViaOpenGraph) {
            var reloads = 0;
            bool emptyFriendsList = false;

            // A Count of 0 or 1 means no friends are stored yet, which forces a readiness recheck
            // after this result is processed.
            if (this.fbFriends.Count <= 1) {
                emptyFriendsList = true;
            }

            DebugManager.cBug(this, "getFriendsHandler(string resultString: " + resultString);

            if (resultObject == null) {
                DebugManager.cBug(this, "result o = null");
            } else {
                // Expects a "data" array of objects with id, name, first_name and last_name, plus
                // an optional picture.data.url. Entries built here get true as the fifth
                // constructor argument, where the FQL branch passes is_app_user.
                var resultDict = resultObject as JsonObject;
                if (resultDict.ContainsKey("data")) {
                    var dataArray = resultDict["data"] as JsonArray;
                    foreach (var entry in dataArray) {
                        var friendData = entry as JsonObject;

                        // Stays empty when any level of picture/data/url is missing.
                        string picUrl = string.Empty;
                        if (friendData.ContainsKey("picture")) {
                            var pic = friendData["picture"] as Dictionary<string, object>;
                            if (pic.ContainsKey("data")) {
                                var picData = pic["data"] as Dictionary<string, object>;
                                if (picData.ContainsKey("url")) {
                                    picUrl = picData["url"].ToString();
                                }
                            }
                        }
                        DebugManager.cBug(this, " user pic from: " + friendData["name"] + " " + picUrl);
                        fbFriend newFriend = new fbFriend(friendData["id"].ToString(),
                                                                                       friendData["name"].ToString(),
                                                                                       friendData["first_name"].ToString(),
                                                                                       friendData["last_name"].ToString(),
                                                                                       true,
                                                                                       picUrl,
                                                                                       false);
                        // Known uids keep their existing object, and newFriend is discarded. Their
                        // data is flagged as not loaded and re-requested, and each one counts as a
                        // reload.
                        if (this.fbFriends.ContainsKey(friendData["id"].ToString())) {
                            this.fbFriends[friendData["id"].ToString()].dataLoadet = false;
                            this.fbFriends[friendData["id"].ToString()].getUserObjects();
                            reloads++;
                        } else {
                            this.fbFriends.Add(friendData["id"].ToString(), newFriend);
                            this.fbFriends[friendData["id"].ToString()].getUserObjects();
                        }
                    }
                }
            }

            DebugManager.cBug(this, this.fbFriends.Count + " fbFriends addet to Dictionary!   reload count: " + reloads);
            // Set even when the result was null or had no data, which satisfies that gate in
            // friendsReady.
            this.friendsDataRecieved = true;

            // Example: on the first load, with only the user's own entry stored, Count is 1, so
            // emptyFriendsList forces a recheck. Otherwise the ready flag keeps its previous
            // value.
            if (reloads != 0 || emptyFriendsList) {
                DebugManager.cBug(this, "checkFriendsDataReady");
                this.friendsDataReady = false;
                checkFriendsDataReady();
            }

            // The lock is set after every handled result, whether or not any friends were read.
            if (this.reloadLockTimerSeconds != 0) {
                this.reloadLock = true;
                StartCoroutine(reloadLockTimer());
            }
        } else {

            DebugManager.cBug(this, "getFriendsHandler(string resultString: " + resultString);
            // Expects a "data" List<object> of dictionaries. is_app_user is cast to bool directly,
            // so it must arrive as a boxed bool.
            Dictionary<string, object> dict = resultObject as Dictionary<string, object>;
            if (dict == null) {
                DebugManager.cBug(this, "fbFriendsDict = null");
            }

            var reloads = 0;
            bool emptyFriendsList = false;

            if (this.fbFriends.Count <= 1) {
                emptyFriendsList = true;
            }

            DebugManager.cBug(this, "fbFriends.Count: " + this.fbFriends.Count);
            DebugManager.cBug(this, "emptyFriendsList: " + emptyFriendsList);


            if (dict != null && dict.ContainsKey("data")) {
                Debug.Log("1");
                List<object> friends = dict["data"] as List<object>;
                Debug.Log("2");
                foreach (object friendEntry in friends) {
                    Debug.Log("3");
                    Dictionary<string, object> data = friendEntry as Dictionary<string, object>;
                    Debug.Log("4");
                    fbFriend newFriend = new fbFriend(data["uid"].ToString(),
                                                                          data["name"].ToString(),
                                                                          data["first_name"].ToString(),
                                                                          data["last_name"].ToString(),
                                                                          (bool)data["is_app_user"],
                                                                          data["pic_square"].ToString(), false);
                    Debug.Log("5");
                    if (this.fbFriends.ContainsKey(data["uid"].ToString())) {
                        Debug.Log("6");
                        this.fbFriends[data["uid"].ToString()].dataLoadet = false;
                        this.fbFriends[data["uid"].ToString()].getUserObjects();
                        reloads++;
                        Debug.Log("7");
                    } else {
                        Debug.Log("8");
                        this.fbFriends.Add(data["uid"].ToString(), newFriend);
                        Debug.Log("9");
                    }
                    Debug.Log("10");
                    // Requests object data for whichever entry is now stored under this uid.
                    this.fbFriends[data["uid"].ToString()].getUserObjects();
                    Debug.Log("11");
                }
            }
            Debug.Log("12");


            DebugManager.cBug(this, this.fbFriends.Count + " fbFriends addet to Dictionary!   reload count: " + reloads);
            this.friendsDataRecieved = true;
            Debug.Log("13");

            if (reloads != 0 || emptyFriendsList) {
                Debug.Log("14");
                DebugManager.cBug(this, "checkFriendsDataReady");
                this.friendsDataReady = false;
                checkFriendsDataReady();
                Debug.Log("15");
            }

            if (this.reloadLockTimerSeconds != 0) {
                Debug.Log("16");
                this.reloadLock = true;
                StartCoroutine(reloadLockTimer());
                Debug.Log("17");
            }
        }

		// Fired after either branch, regardless of the outcome.
		if(FriendsLoadedEvent != null){
			FriendsLoadedEvent();
		}
	}

    /// <summary>
    /// Three gates must pass first: a non-empty dictionary, a received friends result and received
    /// own data. With onlyAppUsers set, only entries with isAppUser are checked with isFriendReady.
    /// </summary>
    public bool friendsReady(bool onlyAppUsers) {
        if (this.fbFriends.Count == 0 || this.friendsDataRecieved == false || this.meDataRecieved == false)
            return false;

        // When the user's own entry is the only one and meUserLoaded is set, the list counts as
        // ready without checking each entry.
        if (this.fbFriends.Count == 1 && this.meUserLoaded)
            return true;

        // If no entry passes the filter, allReady stays true.
        bool allReady = true;
        foreach (fbFriend tempFriend in this.fbFriends.Values) {
            if (onlyAppUsers) {
                if (!tempFriend.isAppUser)
                    continue;
            }

            if (tempFriend.isFriendReady() == false) {
                allReady = false;
            }
        }
        return allReady;
    }
	
	#region getter
	/// <summary>
	/// Returns null for an unknown uid; FriendsInviteManager checks for that.
	/// </summary>
	public fbFriend getFbFriendByUid(string uid){
		DebugManager.cBug(this, "getFbFriendByUid(string " + uid + ")");
		if (fbFriends.ContainsKey(uid))
		{
			return fbFriends[uid];
		}
		DebugManager.cBug(this, "NULL :(");
		return null;
	}
	
	public string getUserNameByUid(string uid){
		if(fbFriends.ContainsKey(uid)){
			return fbFriends[uid].name;
		}
		// Fallback display name for uids not in the dictionary.
		return "A Facebook friend";
	}

	public Texture2D getUserPic(string uid){
		DebugManager.cBug(this, "getUserPic(string " + uid + ")");
		// defaultUserPic is returned both for unknown uids and while a friend's picture has not
		// been downloaded.
		if(fbFriends.ContainsKey(uid) && fbFriends[uid].downloadedPic != null){
			DebugManager.cBug(this, "Return Pic: " + fbFriends[uid].downloadedPic);
			return fbFriends[uid].downloadedPic;
		}
		DebugManager.cBug(this, "Return Pic: fallback");
		return defaultUserPic;
	}
	
	public bool userExist(string uid){
		return fbFriends.ContainsKey(uid);
	}
	
	public string getMeUid(){
		// Returns the first isMe entry in enumeration order, or string.Empty before that entry is
		// added.
		foreach(fbFriend tempFriend in fbFriends.Values){
			if(tempFriend.isMe){
				return tempFriend.uid;
			}
		}
		return string.Empty;
	}

    public void addDataToMe(Dictionary<string, object> data) {
		string meUid = getMeUid();
		// Data is dropped without notice when the user's own entry is absent; the event fires only
		// after data is added.
		if ( meUid.notNullOrEmpty() && this.fbFriends.ContainsKey(meUid) ){
			this.fbFriends[meUid].addData(data);
			if(DataAddetToMeEvent != null)
			{
				DataAddetToMeEvent();
			}
		}
	}
	
	#endregion

	#region object data api
	public void ReloadObjectData(){
        // Returns at once when SocialNetworkingInterface reports Facebook unusable; otherwise only
        // app users are queried, as in GetUserScores.
        if (!Singleton<SocialNetworkingInterface>.instance.isFacebookUseable()) return;
        foreach (fbFriend tempFriend in this.fbFriends.Values) {
            if (tempFriend.isAppUser) {
                tempFriend.getUserObjects();
            }
        }
	}
	
	public void GetUserScores(){
		DebugManager.cBug(this, "getUserScores from " + this.fbFriends.Count + " friends");
        if (!Singleton<SocialNetworkingInterface>.instance.isFacebookUseable()) return;
        foreach (fbFriend tempFriend in this.fbFriends.Values) {
            if (tempFriend.isAppUser) {
                tempFriend.GetScores();
            }
        }
	}
	
	/// <summary>
	/// Sets the score on every isMe entry and raises no event.
	/// </summary>
	public void AddScoreToMe(int score){
		foreach(var f in this.fbFriends.Values){
			if(f.isMe){
				f.fbScore = score;
			}
		}
	}
	#endregion
    
}
