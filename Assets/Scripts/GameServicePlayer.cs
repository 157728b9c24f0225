/*
 * Holds a player's id, alias and avatar texture, given directly or fetched over HTTP from a path.
 * With the path constructor, avatar stays null until the response handler copies the downloaded
 * texture in.
 */
using UnityEngine;

public class GameServicePlayer 
{
	
	public string id;
	public string alias;	
	public Texture2D avatar;
	Http avatarDownload;
	
	public GameServicePlayer(string _id, string _alias, Texture2D _avatar)
	{
		DebugManager.cBug(this, "GameServicePlayer(string _id,string _alias,Texture2D _avatar)");
		this.id = _id;
		this.alias = _alias;
		this.avatar = _avatar;	

	}


	public GameServicePlayer(string _id, string _alias, string _avatarPath)
	{
		DebugManager.cBug(this, "GameServicePlayer(string _id,string _alias,string _avatarPath)");
		this.id = _id;
		this.alias = _alias;	
		
		downloadAvatar(_avatarPath);
	}

	void downloadAvatar(string avatarPath)
	{
		avatarDownload = new Http();
		avatarDownload.Get(avatarPath);
		avatarDownload.OnResponseReceived += downloadResponse;
	}
	
	/// <summary>
	/// The result string is ignored; the texture is read from the request's download object.
	/// </summary>
	void downloadResponse(string result)
	{
		this.avatar = avatarDownload.download.texture;
	}
}
