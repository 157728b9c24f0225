/*
 * Averages recent floats in a ring buffer, which createFloatArray must allocate first. addFloat
 * overwrites slots and wraps to 0. Unfilled slots count as 0, so with 4 slots and only 8 added,
 * the average is 2.
 */
using UnityEngine;

public class Interpolator {
	float[] floatArray;
	int floatIndex;

	public Interpolator (){
		
	}
	
	public void createFloatArray(int count){
		floatArray = new float[count];
		for(int i = 0; i < floatArray.Length; ++i){
			floatArray[i] = 0.0f;
		}
	}
	
	public void clearFloatArray(){
		for(int i = 0; i < floatArray.Length; ++i){
			floatArray[i] = 0.0f;
		}
	}
	
	public void addFloat(float val){
		floatArray[floatIndex] = val;
		floatIndex++;
		
		if(floatIndex >= floatArray.Length){
			floatIndex = 0;
		}
	}
	
	public float getAvarageFloat(){
		float sum = 0;
		for(int i = 0; i < floatArray.Length; ++i){
			sum += floatArray[i];
		}
		return sum / floatArray.Length;
	}
}
