/*
 * Holds Inspector-defined integer values by id and reads and writes them in the "sval" gCodec
 * table. Init registers enterValues and loads saved values; nothing is saved until SaveValues is
 * called. Unknown ids log an error and return null or 0, or change nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class ValueManagerIO : Singleton<ValueManagerIO>
{
	public static System.Action<string, int> ValueChangedEvent;

	public ValueManagerIO.Value[] enterValues;
	Dictionary<string, Value> values = new Dictionary<string, Value>();

	void Awake()
	{
		Init();
	}
	
	public override void Init()
	{
		DiagnosticManager.AwakeBegin(this);
		if (initialized) return;
		// Unlike ResourceManager, this object always survives scene loads.
		DontDestroyOnLoad(this);
		
		foreach(ValueManagerIO.Value value in enterValues)
		{
			// A duplicate valueId in enterValues makes Dictionary.Add throw here.
			values.Add(value.valueId, value);
		}
		LoadValues();
		
		initialized = true;
		DiagnosticManager.AwakeEnd(this);
	}

	public Value GetValueObject(string id)
	{
		if(values.ContainsKey(id))
			return values[id];
		else 
		{
			Debug.LogError("Value Object '" + id + "' not found!");
			return null;
		}
	}

	public int GetValue(string id)
	{
		if(values.ContainsKey(id))
			return values[id].encodedValue;
		else
		{
			Debug.LogError("Value '" + id + "' not found!");
			return 0;
		}
	}

	public void SetValue(string id, int value)
	{
		if(values.ContainsKey(id))
			values[id].encodedValue = value;
		else
			Debug.LogError("Value '" + id + "' not found!");
	}
	
	public void SubValue(string id, int value)
	{
		if(values.ContainsKey(id))
			values[id].encodedValue -= value;
		else
			Debug.LogError("Value '" + id + "' not found!");
	}
	
	public void AddValue(string id, int value)
	{
		if(values.ContainsKey(id))
			values[id].encodedValue += value;
		else
			Debug.LogError("Value '" + id + "' not found!");
	}

	public void LoadValues()
	{		
		Hashtable savedValues = gCodec.load("sval");
		if(savedValues != null){
			foreach(Value value in values.Values)
			{
				if(savedValues.ContainsKey(value.valueId))
				{
					// Values absent from the saved table keep their Inspector defaults.
					value.encodedValue = ((int)savedValues[value.valueId]);
				}
			}			
		}		
	}

	public void SaveValues()
	{	
		// Writes every registered value into a new table before saving it under "sval".
		gCodec.createNewTable();		
		foreach(Value value in values.Values)
		{
			gCodec.addValue(value.valueId, value.encodedValue);
		}	
		gCodec.save("sval");
	}

	[System.Serializable]
	public class Value
	{		
		public string valueId;
		public string valueName;
		public string valueTextParser;
		
		private SaveInt _value = new SaveInt();
		public int encodedValue
		{
			get{
				return _value.eValue;
			}set{
				// Negative values are stored as 0, e.g. SubValue of 10 from 4 leaves 0.
				if(value < 0) value = 0;
				_value.eValue = value;
			}
		}
	}

}
