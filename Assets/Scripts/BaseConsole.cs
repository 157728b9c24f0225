using UnityEngine;

/// <summary>
/// A page of the debug console: it registers with the GameConsole on its object, which draws the
/// chosen page through RenderConsole.
/// </summary>
public class BaseConsole : MonoBehaviour
{
	protected string consoleName;

	protected void RegisterConsole(string consoleName, BaseConsole console)
	{
		this.consoleName = consoleName;
		GetComponent<GameConsole>().RegisterConsole(consoleName, console);
	}

	/// <summary>
	/// Draws the page title; pages add their controls after it.
	/// </summary>
	public virtual void RenderConsole()
	{
		GUILayout.Label(consoleName, GameConsole.guiStyle, new GUILayoutOption[0]);
		GUILayout.Space(20);
	}
}
