/*
 * Saved Values tab with a one-row form for table name, variable name and integer value. Save
 * writes that single pair through gCodec under the given table name.
 */
using UnityEngine;

[RequireComponent(typeof (GameConsole))]
public class SavedValueConsole : BaseConsole
{
	private int variableValue = 0;
	/// <summary>
	/// Default table name, shown prefilled in the form.
	/// </summary>
	private string tableName = "sval";
	private string variableName = "";
	
	// Use this for initialization
	void Awake ()
	{
		RegisterConsole("Saved Values", this);
	}
	
	public override void RenderConsole ()
	{
		GUILayout.Label("Saved Values", GameConsole.guiStyle, new GUILayoutOption[0]);
		GUILayout.Space(20);
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Table Name: ", GameConsole.labelGuiStyle, GameConsole.buttonStyle);
		tableName = GUILayout.TextField(tableName, GameConsole.labelGuiStyle, GameConsole.buttonStyle);
		
		GUILayout.Label("Var Name: ", GameConsole.labelGuiStyle, GameConsole.buttonStyle);
		variableName = GUILayout.TextField(variableName, GameConsole.labelGuiStyle, GameConsole.buttonStyle);
		
		GUILayout.Label("Value: ", GameConsole.labelGuiStyle, GameConsole.buttonStyle);
		// A failed parse sets variableValue to 0, so typing "12a" or clearing the field shows "0"
		// on the next pass.
		int.TryParse(GUILayout.TextField(variableValue.ToString(), GameConsole.labelGuiStyle, GameConsole.buttonStyle), out variableValue);

		if(GUILayout.Button("Save", GameConsole.guiStyle, GameConsole.buttonStyle))
		{
			gCodec.createNewTable();
			gCodec.addValue(variableName, variableValue);
			gCodec.save(tableName);
		}
		
		GUILayout.EndHorizontal();
	}
}
