/*
 * Holds the settings for one user-owned Open Graph object and the two reply callbacks for
 * registering it and posting a story about it. When a registration reply carries an "id", that id
 * is kept in regId and, if postStory is set, passed with fbAction and fbObject to
 * OpenGraphManager.postStory. The story reply goes to postStoryHandler, which only logs the post
 * id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// stores variables that are needet by the other methods of posting or registrating
/// </summary>
[Serializable]
public class UserOwnedObjectRegistrationAndPosting
{
    public string name;
    public string title;
    public string fbObject;
    public string fbAction;
    public string[] values;
    public string url;
    public string imgUrl;
	
	private string regId;
	[UnityEngine.HideInInspector]
	public bool postStory;
	
	public Action<string, object> registerUserOwnedObjectHandlerEvent;
	public Action<string, object> postStoryHandlerEvent;
	
	/// <summary>
	/// Both delegates start with their private handler attached, so a caller that hands them to a
	/// request gets that handler run on the reply.
	/// </summary>
	private UserOwnedObjectRegistrationAndPosting()
	{
		registerUserOwnedObjectHandlerEvent += registerUserOwnedObjectHandler;
		postStoryHandlerEvent += postStoryHandler;
	}
	
	~UserOwnedObjectRegistrationAndPosting()
	{
		registerUserOwnedObjectHandlerEvent -= registerUserOwnedObjectHandler;
		postStoryHandlerEvent -= postStoryHandler;
	}

	/// <summary>
	/// A null reply only logs the result string; a reply without "id" leaves regId unchanged and
	/// posts nothing.
	/// </summary>
	private void registerUserOwnedObjectHandler(string resultString, object resultObject)
	{
		if(resultObject != null)
		{
			var reply = resultObject as Dictionary<string, object>;
			if(reply.ContainsKey("id"))
			{
				regId = reply["id"].ToString();
				DebugManager.cBug(this, name + "-> regId: " + regId + "  try postStory: " + postStory);
				if(postStory)
				{
					Singleton<OpenGraphManager>.instance.postStory(fbAction, fbObject, regId, postStoryHandlerEvent);
				}
			}
		}
		else{
			DebugManager.cBug(this, "ResultObject == null");
			DebugManager.cBug(this, "strin: " + resultString);
		}
	}
	
	private void postStoryHandler(string resultString, object resultObject)
	{
		if(resultObject != null)
		{
			var reply = resultObject as Dictionary<string, object>;
			if(reply.ContainsKey("id"))
			{
				DebugManager.cBug(this, name + "-> postId: " + reply["id"].ToString());
			}
		}
	}
}
