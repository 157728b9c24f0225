using UnityEngine;

/// <summary>
/// Locks the cButton on this object for good once it was used: setObjectLock stores the lock for
/// objectId in PlayerPrefs and deactivates the button; at start the button is activated or
/// deactivated by that stored lock.
/// </summary>
public class ObjectLock : MonoBehaviour
{
	public string objectId;

	void Start()
	{
		cButton button = GetComponent<cButton>();
		if (button == null)
		{
			return;
		}
		if (PlayerPrefs.GetInt("objectLock_" + objectId, 0) == 1)
		{
			button.Deactivate();
		}
		else
		{
			button.Activate();
		}
	}

	public void setObjectLock()
	{
		DebugManager.cBug(this, "lock " + objectId);
		PlayerPrefs.SetInt("objectLock_" + objectId, 1);
		PlayerPrefs.Save();
		cButton button = GetComponent<cButton>();
		if (button != null)
		{
			button.Deactivate();
		}
	}
}
