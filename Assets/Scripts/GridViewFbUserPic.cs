/*
 * Shows the picture FacebookFriends returns for a user id on a UITexture.
 */
using UnityEngine;

public class GridViewFbUserPic : MonoBehaviour {

	public UITexture tex;

	public void Set (string uid)
	{
		tex.mainTexture = Singleton<FacebookFriends>.instance.getUserPic(uid);
	}

}
