/*
 * Debug Manager tab of the game console, registered under "Debug Manager Data" in Awake. Its
 * buttons start an upload of DebugManager's buffered entries, empty that buffer, or destroy the
 * whole host object, which also removes the required GameConsole.
 */
using UnityEngine;

[RequireComponent(typeof (GameConsole))]
public class DebugManagerConsole : BaseConsole
{
	// Use this for initialization
	void Awake ()
	{
		RegisterConsole("Debug Manager Data", this);
	}
	
	public override void RenderConsole ()
	{
		GUILayout.Label("Debug Manager", GameConsole.guiStyle, new GUILayoutOption[0]);
		GUILayout.Space(20);
		
		if(GUILayout.Button("Post Debug", GameConsole.guiStyle, GameConsole.buttonStyle))
		{
			DebugManager.instance.postDebugData();
		}
		
		GUILayout.Space(20);
		if(GUILayout.Button("Clear Debug Data", GameConsole.guiStyle, GameConsole.buttonStyle))
		{
			DebugManager.instance.clearDebugData();
		}

		GUILayout.Space(20);
		if(GUILayout.Button("Close Console", GameConsole.guiStyle, GameConsole.buttonStyle))
		{
			DestroyObject(gameObject);
		}
	}
}
