/*
 * Lod Info tab whose buttons are readouts only. Render detail, RAM bound, grass and glow come from
 * lodInfo on each GUI pass, while aFps is a cached PlayerPrefs string.
 */
using UnityEngine;

[RequireComponent(typeof (GameConsole))]
public class LodInfoConsole : BaseConsole
{
	private string aFps = string.Empty;

	// Use this for initialization
	void Awake ()
	{
		getaFps();

		RegisterConsole("Lod Info", this);
	}
	
	public override void RenderConsole ()
	{
		GUILayout.Label("Lod Info: ", new GUILayoutOption[0]);
		GUILayout.Space(20);
		
		if(GUILayout.Button("Render detail: "+lodInfo.getRenderDetail(), GameConsole.guiStyle, GameConsole.buttonStyle))
		{

		}
		
		GUILayout.Space(20);
		if(GUILayout.Button("Ram bound: "+lodInfo.isRamBound(), GameConsole.guiStyle, GameConsole.buttonStyle))
		{

		}
		
		GUILayout.Space(20);
		if(GUILayout.Button("Grass: "+lodInfo.isGrass(), GameConsole.guiStyle, GameConsole.buttonStyle))
		{

		}
		
		GUILayout.Space(20);
		if(GUILayout.Button("Glow: "+lodInfo.isGlow(), GameConsole.guiStyle, GameConsole.buttonStyle))
		{

		}

		GUILayout.Space(20);
		if(GUILayout.Button("aFps: "+aFps, GameConsole.guiStyle, GameConsole.buttonStyle))
		{
			
		}
	}

	/// <summary>
	/// Leaves aFps unchanged when the key is absent, so it stays empty until a value has been
	/// stored.
	/// </summary>
	private void getaFps ()
	{
		if(PlayerPrefs.HasKey("aFps"))
			aFps = PlayerPrefs.GetString("aFps");
	}

	// muss dann neu gecallt werden, wenn showAvgFps() in mainMenu.cs gecallt wird
	void OnLevelWasLoaded (int levelIndex) 
	{
		// Only the mainMenu scene refreshes it; other scenes keep showing the cached value.
		if(Application.loadedLevelName == "mainMenu")
		{
			getaFps();
		}
	}
}
