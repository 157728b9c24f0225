/*
 * Level Console tab: one button reloads the level through cGlobals, the other sends
 * finishLevel_Console to the object tagged globals, doing nothing when no such object is found.
 */
using UnityEngine;

[RequireComponent(typeof (GameConsole))]
public class LevelConsole : BaseConsole
{
	private static string levelIndex;

	// Use this for initialization
	void Awake ()
	{
		RegisterConsole("Level Console", this);
	}
	
	public override void RenderConsole ()
	{
		GUILayout.Label("Level Console", new GUILayoutOption[0]);
		GUILayout.Space(20);
		
		if(GUILayout.Button("Reload Level", GameConsole.guiStyle, GameConsole.buttonStyle))
		{
			Singleton<cGlobals>.instance.reloadLevel();
		}

		if(GUILayout.Button("Finish Level", GameConsole.guiStyle, GameConsole.buttonStyle))
		{
			GameObject globals = GameObject.FindWithTag("globals");
			
			if (globals != null) 
				globals.SendMessage("finishLevel_Console");
		}
	}
}
