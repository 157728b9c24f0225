/*
 * In-game debug menu, drawn on each GUI pass, that hosts named console tabs. Other components call
 * RegisterConsole with a tab name. OnGUI shows an open button, and once open, a three-press
 * destroy button, a close button, one button per registered tab and the chosen tab's RenderConsole
 * output. Start either destroys the object when the preference is off or fills static styles that
 * the tabs pass to their own buttons. While the menu is open, cButton.ignoreButtonActions is held
 * true, and it is reset on close or destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameConsole : MonoBehaviour 
{
	public bool dontDestroyOnLoad = false;

	private bool renderConsole = false;
	
	public static GUILayoutOption[] buttonStyle;
	public static GUIStyle guiStyle;
	public static GUIStyle labelGuiStyle;
	
	public GUIStyle enterGuiStyle;
	public GUIStyle enterLabelGuiStyle;
	
	private Dictionary<string, BaseConsole> consoles = new Dictionary<string, BaseConsole>();
	private BaseConsole currentConsole;
	
	private int destroyCount;

	/// <param name="consoleName">Console name.</param>
	/// <param name="console">Console.</param>
	public void RegisterConsole(string consoleName, BaseConsole console)
	{
		// Names must be unique because they key the dictionary; a second registration is logged as
		// an error and ignored.
		if (consoles.ContainsKey(consoleName)) 
		{
			DebugManager.cBugError(this, "RegisterConsole: Console with name '" + consoleName + "' already registered!");
			return;
		}
		
		this.consoles.Add(consoleName, console);
	}
	
	void Start () 
	{
		DiagnosticManager.StartBegin(this);

		if(!Singleton<Preferences>.instance.isGameConsoleActivated)
		{
			DestroyObject(gameObject);
			return;
		}

		if (dontDestroyOnLoad)
			DontDestroyOnLoad(this);
		
		buttonStyle = new GUILayoutOption[2];
		buttonStyle[0] = GUILayout.Height(75);
		buttonStyle[1] = GUILayout.MinWidth(125);
		
		guiStyle = enterGuiStyle;
		labelGuiStyle = enterLabelGuiStyle;

		DiagnosticManager.StartEnd(this);
	}
	
	void OnGUI()
	{
		GUILayout.Space (25);
		
		if (!this.renderConsole)
		{
			GUILayout.Space(100);
			
			if (GUILayout.Button("Open Game Console", GameConsole.buttonStyle))
			{
				this.renderConsole = true;
				cButton.ignoreButtonActions = true;
				// Reset on each opening, so three presses within one open session are needed to
				// destroy the console.
				this.destroyCount = 0;
			}
		} 
		else
		{
			if (GUILayout.Button("Destroy Game Console - " + this.destroyCount + "/3", GameConsole.buttonStyle))
			{
				this.destroyCount++;
				if (this.destroyCount >= 3)
				{
					cButton.ignoreButtonActions = false;
					DestroyObject(gameObject);
				}
			}
			
			if (GUILayout.Button("Close Game Console", GameConsole.buttonStyle))
			{
				this.renderConsole = false;
				cButton.ignoreButtonActions = false;
			}
			
			GUILayout.BeginHorizontal();
			foreach(string consoleKey in consoles.Keys)
			{
				GUILayout.Space (20);
				if (GUILayout.Button(consoleKey, GameConsole.guiStyle, GameConsole.buttonStyle))
				{
					this.currentConsole = consoles[consoleKey];
				}
			}
			GUILayout.EndHorizontal();
			
			renderConsoles ();
		}
	}
	
	private void renderConsoles ()
	{
		GUILayout.BeginVertical ();
		
		// Nothing is drawn below the tab row until a tab has been chosen.
		if (this.currentConsole)
		{
			this.currentConsole.RenderConsole();
		}
		
		GUILayout.EndVertical ();
	}
}
