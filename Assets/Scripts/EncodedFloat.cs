/*
 * Keeps a float only in the form returned by gCodec.fE with a random per-instance key from 99 to
 * 9998, and decodes it with gCodec.fD on every read.
 */
using UnityEngine;

public class EncodedFloat {
	private float _eValue;
	private int randomValue;
	private float fakeValue;

	public EncodedFloat (){
		System.Random rand = new System.Random();
		randomValue = rand.Next (99, 9999);
		_eValue = gCodec.fE(0f, randomValue);
	}
	public EncodedFloat (float initValue){
		System.Random rand = new System.Random();
		randomValue = rand.Next (99, 9999);
		_eValue = gCodec.fE(initValue, randomValue);
	}
	
	public float eValue
	{
		get{
			return gCodec.fD(_eValue, randomValue);
		}
		set{
			_eValue = value;	
			_eValue = gCodec.fE(_eValue, randomValue);
			fakeValue = value;
		}
	}
}
