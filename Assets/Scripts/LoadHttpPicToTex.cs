using UnityEngine;
using System.Collections;

/// <summary>
/// Downloads the picture at a URL and shows it in the UITexture on this object.
/// </summary>
public class LoadHttpPicToTex : MonoBehaviour
{
	public UITexture texture;

	public void setPath(string path)
	{
		if (texture == null)
		{
			texture = GetComponent<UITexture>();
		}
		StartCoroutine(loadPicture(path));
	}

	IEnumerator loadPicture(string path)
	{
		WWW www = new WWW(path);
		yield return www;
		if (www.error == null)
		{
			texture.mainTexture = www.texture;
		}
		else
		{
			DebugManager.cBug(this, "picture '" + path + "' not loaded: " + www.error);
		}
	}
}
