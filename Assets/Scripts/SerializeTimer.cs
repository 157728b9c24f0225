using UnityEngine;

/// <summary>
/// Serialize timer.
/// Updates a timer with values from the timer manager
/// </summary>
public class SerializeTimer : MonoBehaviour {
	
	/// <summary>
	/// The name of the timer in timer manager.
	/// </summary>
	public string timerName;
	
	/// <summary>
	/// The target object.
	/// </summary>
	public UILabel targetObject;
	
	/// <summary>
	/// Runs on the fixed physics step, not per frame. The label's GameObject name selects which
	/// TimeData field or property it shows.
	/// </summary>
	private void FixedUpdate(){
		
		if(targetObject != null){
			//--- calculate timer
			TimerManager.calculateFormattedTime(timerName);
			
			//--- get data and update serializer
			TimerManager.TimeData data = TimerManager.getTimer(timerName);
			
			//--- use serializer to update ui
			if(data != null) SerializeManager.serializeGUI(targetObject, data);
		}
		
	}
	
}
