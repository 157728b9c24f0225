/*
 * Keeps an int only in the form returned by gCodec.nE with a random per-instance key from 99 to
 * 9998, and decodes it with gCodec.nD on every read.
 */
using UnityEngine;

public class EncodedInt {
	private int _eValue;
	private int randomValue;
	private int fakeValue;

	public EncodedInt (){
		System.Random rand = new System.Random();
		randomValue = rand.Next (99, 9999);
		_eValue = gCodec.nE(0, randomValue);
	}
	public EncodedInt (int initValue){
		System.Random rand = new System.Random();
		randomValue = rand.Next (99, 9999);
		_eValue = gCodec.nE(initValue, randomValue);
	}
	
	public int eValue
	{
		get{
			return gCodec.nD(_eValue, randomValue);
		}
		set{
			// The plain value sits here only until the next line replaces it with its encoded
			// form.
			_eValue = value;	
			_eValue = gCodec.nE(_eValue, randomValue);
			fakeValue = value;
		}
	}
}
