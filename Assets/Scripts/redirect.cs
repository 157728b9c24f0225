using UnityEngine;

/// <summary>
/// Loads the next scene as soon as its own scene starts: redirectTo, or overideRedirect when a
/// script (IntroRedirect, in OnEnable) has set it.
/// </summary>
public class redirect : MonoBehaviour
{
	public string redirectTo;

	[HideInInspector]
	public string overideRedirect = string.Empty;

	void Start()
	{
		string scene = string.IsNullOrEmpty(overideRedirect) ? redirectTo : overideRedirect;
		DebugManager.cBug(this, "redirect to " + scene);
		Application.LoadLevel(scene);
	}
}
