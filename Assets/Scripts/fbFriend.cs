/*
 * Represents one Facebook friend, or the player when isMe is set, and loads their picture, Open
 * Graph objects and score. Readiness rests on two flags, dataLoadet and picLoadet, and
 * isFriendReady needs both. Non-app users count as loaded at construction; app users start the
 * picture download and set dataLoadet only when the getUserObjects reply has been parsed into
 * objectData. objectData is a DataView over a table whose columns are
 * SocialNetworkingInterface.fbDataKeys plus an optional "regTime", and addData appends rows to
 * that same table. GetScores reads the first returned score and raises
 * FacebookFriends.scoreLoadedEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Data;
using Prime31;

public class fbFriend{

	public string uid;
	public string name;
	public string firstName;
	public string lastName;
	public bool isAppUser;
	public string picLink;
	public Texture2D downloadedPic;
	public bool isMe;
	public DataView objectData;
	public int fbScore;
	
	public bool dataLoadet;
	
	private bool picLoadet;
	
	private Http download;
	
	/// <summary>
	/// Non-app users skip every download; app users begin the picture download here and wait for
	/// getUserObjects for their data.
	/// </summary>
	public fbFriend(string _uid, string _name, string _firstName, string _lastName, bool _isAppUser, string _picLink, bool _isMe){
		uid = _uid;
		name = _name;
		firstName = _firstName;
		lastName = _lastName;
		isAppUser = _isAppUser;
		picLink = _picLink;
		isMe = _isMe;
		if(isAppUser){
		getUserPic();
		}else{
			dataLoadet = true;
			picLoadet = true;
		}
	}
	
	/// <summary>
	/// Either response handler sets picLoadet, so the picture counts as finished whether the
	/// download succeeds or fails.
	/// </summary>
	private void getUserPic()
	{
		if(picLink.isNullOrEmpty())
			return;
		download = new Http();
		download.Get(picLink);
		download.OnResponseReceived += downloadResponse;
		download.OnErrorReceived += downloadError;
	}
	
	/// <summary>
	/// The texture comes from the Http wrapper's download, and the picture is marked loaded even
	/// when that texture is null.
	/// </summary>
	public void downloadResponse(string result)
	{
		DebugManager.cBug(this, "load Pic Success: "+name);
		downloadedPic = download.download.texture;
		
		if(downloadedPic == null)
		{
			Debug.Log("pic is Null :(");
		}
		
		download.Dispose();
		
		picLoadet = true;
	}
	
	/// <summary>
	/// On error downloadedPic stays null, but picLoadet is still set.
	/// </summary>
	public void downloadError(string error)
	{
		download.Dispose();
		picLoadet = true;
	}
	
	/// <summary>
	/// Requests objects only for app users and only while FacebookFriends has getUserOwnedObjects
	/// on, using the action and object names configured on SocialNetworkingInterface.
	/// </summary>
	public void getUserObjects()
	{
		if(!isAppUser)
			return;
		if(!Singleton<FacebookFriends>.instance.getUserOwnedObjects)
			return;
		Singleton<OpenGraphManager>.instance.getUserData(uid, Singleton<SocialNetworkingInterface>.instance.fbAction, Singleton<SocialNetworkingInterface>.instance.fbObject, getUserObjectsHandler);
	}
	
	/// <summary>
	/// Adds one row for each "data" entry that holds its own "data" dictionary, copying only keys
	/// that match a column. Example: fbDataKeys {"score","level"} with getObjectPostTime on gives
	/// columns score, level, regTime; an entry {"score":5,"color":"red"} yields score "5", no level
	/// and regTime set from updated_time.
	/// </summary>
	void getUserObjectsHandler(string resultString, object resultObject)
	{
		DebugManager.cBug(this, "handler Start: "+name);
		
		if(resultObject != null)
		{
			objectData = new DataView();
			string postTime = string.Empty;
			var reply = resultObject as Dictionary<string, object>; 
			DataSet tempDataSet = new DataSet();
			tempDataSet.Tables.Add(new DataTable());
		
			foreach(string s in Singleton<SocialNetworkingInterface>.instance.fbDataKeys)
			{
				tempDataSet.Tables[0].Columns.Add(new DataColumn(s));
			}
			//add post Time in our data sheet
			if(Singleton<SocialNetworkingInterface>.instance.getObjectPostTime)
			{
				tempDataSet.Tables[0].Columns.Add(new DataColumn("regTime"));
			}
			
			if(reply.ContainsKey("data"))
			{
				var dataList = reply["data"] as List<object>;
				foreach(object o in dataList)
				{
					var entry = o as Dictionary<string, object>;
					// postTime is declared outside the loop, so an entry without updated_time
					// takes the time of the previous entry that had one.
					if(entry.ContainsKey("updated_time") && Singleton<SocialNetworkingInterface>.instance.getObjectPostTime)
					{
						postTime = entry["updated_time"].ToString();
					}
					if(entry.ContainsKey("data"))
					{
						var usersObjects = entry["data"] as Dictionary<string, object>;
						DataRow tempRow = tempDataSet.Tables[0].NewRow();
						
				
						foreach(string s in usersObjects.Keys)
						{
							if(tempRow.Table.Columns.Contains(s))
							{
								tempRow[s] = usersObjects[s].ToString();
							}
						}
				
						if(Singleton<SocialNetworkingInterface>.instance.getObjectPostTime)
						{
							tempRow["regTime"] = postTime;
						}
						
						DebugManager.cBug(this, "name: "+name+" score: "+ tempRow["score"] );
						tempDataSet.Tables[0].Rows.Add(tempRow);
				
					}
				}
			}
			// A null reply never reaches here, so dataLoadet stays false and the friend is not
			// ready.
			objectData = new DataView(tempDataSet.Tables[0]);
			dataLoadet = true;
			if(isMe && SocialNetworkingInterface.meUserDataLoadedEvent != null)
				SocialNetworkingInterface.meUserDataLoadedEvent();
		}
		else
		{
			DebugManager.cBug(this, "handler End: "+name+" DATA OBJECT NULL");
		}		
		DebugManager.cBug(this, "handler End: "+name );
	}
	
	public bool isFriendReady()
	{
		if(dataLoadet && picLoadet)
			return true;
		return false;
	}
	/// <summary>
	/// All-or-nothing: if any key is not already a column, no row is added; otherwise every value
	/// is stored as a string and FacebookFriends rechecks readiness. objectData must already be set
	/// by getUserObjectsHandler.
	/// </summary>
	public void addData(Dictionary<string, object> data)
	{
		bool hasUnknownKey = false;
		foreach(string s in data.Keys)
		{
			if(!objectData.Table.Columns.Contains(s))
			{
				hasUnknownKey = true;
			}
		}
		if(hasUnknownKey)
			return;
		DataRow dataRow = objectData.Table.NewRow();
		foreach(string s in data.Keys)
		{
			dataRow[s] = data[s].ToString();
		}
		objectData.Table.Rows.Add(dataRow);
		Singleton<FacebookFriends>.instance.reCheckFriendsDataReady();
	}
	
	public void GetScores()
	{
		DebugManager.cBug(this, "GetScores() "+name);
		Facebook.instance.getScores(uid, GetScoresHandler);
	}
	
	/// <summary>
	/// Takes the score of the first entry of "data", a number or a numeric string. Without a
	/// score, fbScore is left unchanged.
	/// </summary>
	private void GetScoresHandler(string resultString, object resultObject)
	{
		// 		/v2.0/{user-id}/scores 
		//		{
		//   "data": [
		//      {
		//         "score": "343",
		//         "user": {
		//            "name": "Test User",
		//            "id": "..."
		//         }
		//      }
		//   ]
		//}
		
		var reply = resultObject as Dictionary<string, object>;
		var dataList = reply != null && reply.ContainsKey("data") ? reply["data"] as List<object> : null;
		var entry = dataList != null && dataList.Count > 0 ? dataList[0] as Dictionary<string, object> : null;
		if(entry != null && entry.ContainsKey("score")){
			
			fbScore = int.Parse(entry["score"].ToString());
			
			// Listeners receive isMe together with the score.
			if(FacebookFriends.scoreLoadedEvent != null)
				FacebookFriends.scoreLoadedEvent(isMe, fbScore); 
			
			DebugManager.cBug(this, "loadetFbScore "+name+" score: "+fbScore);
		}
	}
	
}
