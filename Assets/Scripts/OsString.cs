/*
 * Returns one of four inspector strings chosen by Application.platform when GetString is called.
 */
using UnityEngine;

public class OsString : MonoBehaviour {

	public string editor_string;
	public string ios_string;
	public string android_string;
	public string wphone_string;

    public string GetString()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return ios_string;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return android_string;
        }
        else if (Application.platform == RuntimePlatform.WP8Player)
        {
            return wphone_string;
        }
        else // in editor
        {
            // Fallback for every platform other than the three above, not only the editor.
            return editor_string;
        }
    }

}
