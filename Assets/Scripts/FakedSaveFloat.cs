/*
 * Stores a float twice, as a number and as its ToString text. Each read checks that the two agree,
 * and on a mismatch calls setGameFake(101) and returns 0.
 */
using UnityEngine;

public class FakedSaveFloat {
	private float _eValue;
	private string _eStringValue = string.Empty;
	
	public FakedSaveFloat (){
		_eValue = 0f;
		_eStringValue = "0";
	}
	public FakedSaveFloat (float initValue){
		_eValue = initValue;
		_eStringValue = initValue.ToString();
	}
	
	void setFakeValues(float fakeValue){

	}
	public float eValue
	{
		get{
			float a1 = _eValue;
			float a2 = float.Parse(_eStringValue);
			if(Mathf.Approximately(a1, a2))
				return a1;
			else{
				Singleton<GameGlobals>.instance.setGameFake(101);
				return 0.0f;
			}
		}
		set{
			_eValue = value;	
			_eStringValue = value.ToString();
			setFakeValues(_eValue);
		}
	}
}
