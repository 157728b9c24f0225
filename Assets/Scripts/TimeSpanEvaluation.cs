/*
 * Reports whether a value has stayed above or below a target for a given time, adding
 * Time.deltaTime per call, so it must be called once per frame.
 */
using UnityEngine;

public class TimeSpanEvaluation {
   	private float timeAbove;
	private float timeBelow;


	public TimeSpanEvaluation(){

    }
	
	
	
	public bool greaterThan(float myValue, float targetValue, float duration){
		if(myValue>targetValue){
			this.timeAbove+=Time.deltaTime;
			if(this.timeAbove>=duration){
				return true;
			}
			return false;
		}
		// Any frame where the condition fails restarts the count.
		this.timeAbove=0.0f;
		return false;
	}
	
	public bool smallerThan(float myValue, float targetValue, float duration){
		if(myValue<targetValue){
			this.timeBelow+=Time.deltaTime;
			if(this.timeBelow>=duration){
				return true;
			}
			return false;
		}
		this.timeBelow=0.0f;
		return false;
	}
}
