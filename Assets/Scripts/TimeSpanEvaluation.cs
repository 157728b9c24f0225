using UnityEngine;

public class TimeSpanEvaluation {
   	private float time1;
	private float time2;


	public TimeSpanEvaluation(){

    }
	
	
	
	/// <summary>
	/// True once myValue has stayed above targetValue for duration seconds of frames; any frame at
	/// or below restarts the count.
	/// </summary>
	public bool greaterThan(float myValue, float targetValue, float duration){
		if(myValue>targetValue){
			this.time1+=Time.deltaTime;
			if(this.time1>=duration){
				return true;
			}
			return false;
		}
		this.time1=0.0f;
		return false;
	}
	
	/// <summary>
	/// Same as greaterThan with its own timer, so both checks can run on one instance.
	/// </summary>
	public bool smallerThan(float myValue, float targetValue, float duration){
		if(myValue<targetValue){
			this.time2+=Time.deltaTime;
			if(this.time2>=duration){
				return true;
			}
			return false;
		}
		this.time2=0.0f;
		return false;
	}
}
