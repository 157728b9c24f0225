using UnityEngine;

public class cAchievement {
	public string identifier;
	public string title;
	public string description;
	
	public bool active; // if its active it will appear in the list
	public bool allowCompletionIfNotActive; // allow if the acheivemnet to be completed if it's not active. this is usefull for long term achievements
	
	public bool completed;// if its complete
	public bool resetOnStart;
	
	public string imageId;
	public Texture2D image;
	
	private int _curValue;
	private int _endValue;
	
	public int difValue;
	public string countLeft;
	
	public float percentComplete;
	
	public bool modified; // if changes have been made
	
	public int curValue
	{
		get {
			return _curValue;
		}
		set
		{
			_curValue = value;
			// Clamps progress at the target so the amount left never goes negative.
			if (_curValue > _endValue)
				_curValue = _endValue;
			
			modified = true;
			
			updateValues();
		}
	}
	
	public int endValue
	{
		get
		{
			return _endValue;
		}
		set {
			// Not clamped here, so lowering the target can leave the current value above it.
			_endValue = value;
			
			updateValues();
		}
	}
	
	private void updateValues()
	{
		// update all the relative values
		difValue = _endValue - _curValue;
		// Divides as floats, so an end value of zero gives infinity or NaN rather than an
		// exception. Example: 3 of 4 gives 75.
		percentComplete = ((float)_curValue / (float)_endValue) * 100;
		// Snaps values within float rounding of 100 to exactly 100, so equality checks on full
		// progress hold.
		if (Mathf.Approximately(percentComplete, 100))
			percentComplete = 100;
		
		countLeft = _curValue + " / " + _endValue;
	}
	
	
	public bool checkOnLevelEnd;
	
	public bool allowed = true;
	public bool save = true;
	public bool doSound = true;
	
	public bool condition;
	public bool visualized;
	
	public int levelIndex = -1;
	
	public AwardManager.Award award;
}
