/*
 * Facebook Data tab of the game console. Its one button acts only as a readout, querying
 * SocialNetworkingInterface's session validity again each time the GUI is drawn.
 */
using UnityEngine;

[RequireComponent(typeof (GameConsole))]
public class FacebookDataConsole : BaseConsole
{
	// Use this for initialization
	void Awake ()
	{
		RegisterConsole("Facebook Data", this);
	}
	
	public override void RenderConsole ()
	{
		GUILayout.Label("Social Networking Manager", new GUILayoutOption[0]);
		GUILayout.Space(20);
		
		if(GUILayout.Button("isSessionValid: "+SocialNetworkingInterface.instance.isSessionValid(), GameConsole.guiStyle, GameConsole.buttonStyle))
		{
		}
	}
}
