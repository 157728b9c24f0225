/*
 * Stores an int twice, and both copies are encoded by gCodec.nE with one random per-instance key
 * from 99 to 9998. One copy is kept as an int and the other as that int's decimal text. Each read
 * decodes both copies and returns the value only if they match; otherwise it calls
 * setGameFake(102) and returns 0.
 */
using UnityEngine;
using System;

public class FakedSaveInt {
	private int _eValue;
	private int randomValue;
	private string _eStringValue = string.Empty;
	
	
	public FakedSaveInt (){
		System.Random rand = new System.Random();
		randomValue = rand.Next (99, 9999);
		_eValue = gCodec.nE(0, randomValue); 
		_eStringValue = gCodec.nE(0, randomValue).ToString();
	}
	public FakedSaveInt (int initValue){
		System.Random rand = new System.Random();
		randomValue = rand.Next (99, 9999);
		_eValue = gCodec.nE(initValue, randomValue);
		_eStringValue = gCodec.nE(initValue, randomValue).ToString();
	}



	void setFakeValues(int fakeValue){
	}
	
	public int eValue
	{
		get{
			int a1 = gCodec.nD(_eValue, randomValue);
			int a2 = gCodec.nD(int.Parse(_eStringValue), randomValue);
			if(a1 == a2)
				return a1;
			else{
				Singleton<GameGlobals>.instance.setGameFake(102);
				return 0;
			}
		}
		set{
			_eValue = gCodec.nE(value, randomValue);	
			_eStringValue = gCodec.nE(value, randomValue).ToString();
			setFakeValues(value);
		}
	}
}
