/*
 * Singleton overlay listing values that other code pushes by key. Each key owns an AvarageFloat
 * with a window of 32 samples. The int and float overloads set FloatValue, the bool and string
 * overloads set StringValue, and a later call with the same key updates that entry rather than
 * adding one. OnGUI draws one label per key below a top gap, appending the average when
 * StringAvarageValue is not null. It draws only when the showVariablesConsole preference is on and
 * Init has run.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class VariablesConsole : Singleton<VariablesConsole>
{
	private Dictionary<string, AvarageVariable> variables = null;

	private GUILayoutOption[] textStyle;
	private float topSpace = 0;

	private int avarageArraySize = 0;

	void Awake ()
	{
		Init();
	}

	/// <summary>
	/// Guarded so that Awake and any earlier explicit call set things up only once. AddVariable
	/// must not run before this, because variables stays null until here.
	/// </summary>
	public override void Init()
	{
		if (this.initialized) return;
		initialized = true;

		variables = new Dictionary<string, AvarageVariable>();

		textStyle = new GUILayoutOption[1];
		textStyle[0] = GUILayout.Height(35);
		// Integer division of the screen width, fixed at Init: 800 pixels gives a 100-pixel gap.
		topSpace = Screen.width/8; 

		avarageArraySize = 32; // liefert gute werte, da bei 64fps genauer gefühlt als average  Wert (60). Soll nur Vorhersagen treffen. Verfälscht aber Darstellung, wenn von einem Level ins andere gegangen wird. Sollte eben nur zum debugging angewendet werden
	}

	public void AddVariable (string key, int value)
	{
		if(variables.ContainsKey(key))
		{
			AvarageVariable cVariable = variables[key];
			cVariable.FloatValue = value;
		}
		else
		{
			AvarageVariable cVariable = new AvarageFloat(avarageArraySize);
			cVariable.FloatValue = value;
			variables.Add(key, cVariable);
		}
	}
	public void AddVariable (string key, float value)
	{
		if(variables.ContainsKey(key))
		{
			AvarageVariable cVariable = variables[key];
			cVariable.FloatValue = value;
		}
		else
		{
			AvarageVariable cVariable = new AvarageFloat(avarageArraySize);
			cVariable.FloatValue = value;
			variables.Add(key, cVariable);
		}
	}
	public void AddVariable (string key, bool value)
	{
		if(variables.ContainsKey(key))
		{
			AvarageVariable cVariable = variables[key];
			cVariable.StringValue = value.ToString();
		}
		else
		{
			// Bools also get an AvarageFloat, filled only through StringValue as text such as
			// "True".
			AvarageVariable cVariable = new AvarageFloat(avarageArraySize);
			cVariable.StringValue = value.ToString();
			variables.Add(key, cVariable);
		}
	}
	public void AddVariable (string key, string value)
	{
		if(variables.ContainsKey(key))
		{
			AvarageVariable cVariable = variables[key];
			cVariable.StringValue = value;
		}
		else
		{
			AvarageVariable cVariable = new AvarageFloat(avarageArraySize);
			cVariable.StringValue = value;
			variables.Add(key, cVariable);
		}
	}

	public void RemoveVariable (string key)
	{
		if(variables.ContainsKey(key))
		{
			variables.Remove(key);
		}
	}

	public void ClearVariables ()
	{
		variables.Clear();
	}
	
	private void OnGUI()
	{
		if(!Singleton<Preferences>.instance.showVariablesConsole)
			return;

		if(!initialized)
			return;

		GUILayout.BeginVertical();


		GUILayout.Space(topSpace);

		foreach(KeyValuePair<string, AvarageVariable> variable in variables)
		{
			if(variable.Value.StringAvarageValue == null)
			{
				GUILayout.Label(variable.Key+": "+variable.Value.StringValue,this.textStyle);
			}
			else
			{
				GUILayout.Label(variable.Key+": "+variable.Value.StringValue+" - avg: "+variable.Value.StringAvarageValue,this.textStyle);
			}
		}

		GUILayout.EndVertical();
	}
}
