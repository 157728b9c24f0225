/*
 * Resource Manager tab that draws the base console first, then a button adding 5000 to the "coin"
 * resource and saving resources straight after.
 */
using UnityEngine;

[RequireComponent(typeof (GameConsole))]
public class ResourceManagerConsole : BaseConsole
{
	// Use this for initialization
	void Awake ()
	{
		RegisterConsole("Resource Manager", this);
	}
	
	public override void RenderConsole ()
	{
		base.RenderConsole();

		if(GUILayout.Button("Add coins 5000", GameConsole.guiStyle, GameConsole.buttonStyle))
		{
			Singleton<ResourceManager>.instance.addResourceValue("coin", 5000);
			Singleton<ResourceManager>.instance.saveResources();
		}
	}
}
