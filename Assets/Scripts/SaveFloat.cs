/*
 * Keeps a float both as a number and as its ToString text. Each read parses the text and returns
 * the number only if the two are approximately equal; otherwise it calls setGameFake(101) and
 * returns 0.
 */
using UnityEngine;

public class SaveFloat {
	private float _eValue;
	private string _eStringValue = string.Empty;
	
	public SaveFloat (){
	    _eValue = 0f;
		_eStringValue = "0";
	}
	public SaveFloat (float initValue){
		_eValue = initValue;
		_eStringValue = initValue.ToString();
	}

	public float eValue
	{
		get{
			float value = _eValue;
			float textValue = float.Parse(_eStringValue);
			if(Mathf.Approximately(value, textValue))
				return value;
			else{

				Singleton<GameGlobals>.instance.setGameFake(101);
				return 0f;
			}
		}
		set{
			_eValue = value;	
			_eStringValue = value.ToString();
		}
	}
}
