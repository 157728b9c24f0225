/*
 * Holds one int as two copies, an int and its string form, each from gCodec.nE with a per-instance
 * random number; reading passes both through gCodec.nD and returns the result only when they
 * agree, else it calls setGameFake and yields 0.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;

public class SaveInt{
	int _eValue;
	string _eStringValue=string.Empty;
	int randomValue;
	int fakeValue;
	
	public SaveInt(){
		System.Random r = new System.Random();
		// Next excludes its upper bound, so this number lies in 99 to 9998 and stays fixed for the
		// object's life.
		this.randomValue = r.Next(99,9999);
		this._eValue=gCodec.nE(0,randomValue);
		this._eStringValue=gCodec.nE(0,randomValue).ToString();
	}
	
	public SaveInt(int initValue){
		System.Random r = new System.Random();
		this.randomValue = r.Next(99,9999);
		this._eValue=gCodec.nE(initValue,randomValue);
		this._eStringValue=gCodec.nE(initValue,randomValue).ToString();
	}

	public int eValue{
		get{
			//get value
			int value1 = gCodec.nD(_eValue,randomValue);
			int value2 = gCodec.nD(int.Parse(_eStringValue),randomValue);
			if(value1==value2){
				return value1;
			}else{
				Singleton<GameGlobals>.instance.setGameFake(102);
				return 0;
			}
		}
		set{
			this._eValue=gCodec.nE(value,randomValue);
			this._eStringValue= gCodec.nE(value,randomValue).ToString();
			this.fakeValue=value;
		}
	}

}
