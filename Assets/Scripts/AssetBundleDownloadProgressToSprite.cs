using UnityEngine;

public class AssetBundleDownloadProgressToSprite : MonoBehaviour 
{
	public UISprite sprite;

	// Update is called once per frame
	void Update () 
	{
		// Read every frame, so the fill follows the download progress value unchanged.
		sprite.fillAmount = AssetBundleManager.instance.getDownloadProgress();
	}
}
