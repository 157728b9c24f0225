using UnityEngine;

public class EnableAction : MonoBehaviour {

	public MonoBehaviour[] behaviours;

	public void EnableAll() {
		foreach(MonoBehaviour c in behaviours) {
			if(c != null) {
				c.enabled = true;
			}
		}
	}



	public void DisableAll() {
		foreach(MonoBehaviour c in behaviours) {
			if(c != null) {
				c.enabled = false;
			}
		}
	}
	

	/// <summary>
	/// Disables everything first, so at most one behaviour ends up enabled. An index at or past
	/// Length leaves all disabled.
	/// </summary>
	public void EnableByIndex(int index)
	{
		DisableAll();
		if(index < behaviours.Length && behaviours[index] != null) {
			behaviours[index].enabled = true;
		}
	}
}
