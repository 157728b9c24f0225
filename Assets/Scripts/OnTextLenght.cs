/*
 * Checks the length of a label's text at one lifecycle point chosen by execution and sends one of
 * two messages through the MessageDispatcher base. check picks the comparison from logic, then
 * dispatchPositive or dispatchNegative decides whether to send. lastState is the only field
 * written at run time, and it lets ON_CHANGE suppress repeats across frames.
 */
using UnityEngine;

/// <summary>
/// Compares the label's text length with value and dispatches the positive or negative message.
/// </summary>
public class OnTextLenght : MessageDispatcher {
	
	/// <summary>
	/// These placeholder fields only give the inspector its section spacing.
	/// </summary>
	[SpaceAttribute("Behavior..")]
	[SerializeField]
	private bool space0 = false;
	/// <summary>
	/// Only the lifecycle method matching this value calls check; the others do nothing.
	/// </summary>
	public CustomDataType.execution execution;
	public CustomDataType.logical logic;
	
	
	[SpaceAttribute("Values..")]
	[SerializeField]
	private bool space1 = false;
	public UILabel label;
	public int value;
	public string postiveMessage;
	public string negativeMessage;
	
	[SpaceAttribute("IF UPDATE THAN..")]
	[SerializeField]
	private bool space2 = false;
	public change changeBehavior;
	/// <summary>
	/// Stays NONE unless an update mode runs with ON_CHANGE, and nothing in this class sets it back
	/// to NONE.
	/// </summary>
	private state lastState;
	
	
	public enum change{ EVERY_FRAME, ON_CHANGE }
	public enum state{NONE, POSITIVE, NEGATIVE}
	
	void OnEnable(){
		// In ONENABLE or AWAKE mode isUpdate is false, so each check dispatches whatever lastState
		// holds.
		if(execution == CustomDataType.execution.ONENABLE){
			check();
		}
	}	
		
	protected override void Awake () {
		base.Awake();
		if(execution == CustomDataType.execution.AWAKE){
			check();
		}
	}
	
	void Update(){
		if(execution == CustomDataType.execution.UPDATE){
			check();
		}
	}
	
	void LateUpdate(){
		if(execution == CustomDataType.execution.LATEUPDATE){
			check();
		}
	}
	
	void FixedUpdate(){
		if(execution == CustomDataType.execution.FIXEDUPDATE){
			check();
		}
	}
	
	/// <summary>
	/// A logic value outside these six branches dispatches nothing. For example, with value 3 and
	/// text "abcd" (length 4), GREATER sends postiveMessage and SMALLER_THAN sends negativeMessage.
	/// </summary>
	void check(){
		if(logic == CustomDataType.logical.EQUALS){
			if(label.text.Length == value){
				dispatchPositive();
			}else{
				dispatchNegative();
			}
		}else if(logic == CustomDataType.logical.GREATER){
			if(label.text.Length > value){
				dispatchPositive();
			}else{
				dispatchNegative();
			}			
		}else if(logic == CustomDataType.logical.GREATER_THAN){
			// GREATER_THAN counts an equal length as positive, unlike GREATER; SMALLER_THAN below
			// works the same way.
			if(label.text.Length >= value){
				dispatchPositive();
			}else{
				dispatchNegative();
			}			
		}else if(logic == CustomDataType.logical.NOT_EQUAL){
			if(label.text.Length != value){
				dispatchPositive();
			}else{
				dispatchNegative();
			}			
		}else if(logic == CustomDataType.logical.SMALLER){
			if(label.text.Length < value){
				dispatchPositive();
			}else{
				dispatchNegative();
			}			
		}else if(logic == CustomDataType.logical.SMALLER_THAN){
			if(label.text.Length <= value){
				dispatchPositive();
			}else{
				dispatchNegative();
			}
		}
	}
	
	void dispatchPositive(){
		// ON_CHANGE in an update mode dispatches only on a state change. lastState starts at NONE,
		// so the first check always dispatches.
		if(isUpdate() && changeBehavior == change.ON_CHANGE){
			if(lastState == state.NEGATIVE || lastState == state.NONE){
				dispatchMessage(postiveMessage);
				lastState = state.POSITIVE;
			}else{
				// A repeated state returns here, so a text that stays long across many frames
				// sends postiveMessage once.
				return;
			}
		}else{
			dispatchMessage(postiveMessage);
		}
	}
	void dispatchNegative(){
		if(isUpdate() && changeBehavior == change.ON_CHANGE){
			if(lastState == state.POSITIVE || lastState == state.NONE){
				dispatchMessage(negativeMessage);
				lastState = state.NEGATIVE;
			}else{
				return;
			}
		}else{
			dispatchMessage(negativeMessage);
		}		
	}
	
	bool isUpdate(){
		// LATEUPDATE and FIXEDUPDATE also count as update modes for ON_CHANGE.
		if(execution == CustomDataType.execution.UPDATE ||
			execution == CustomDataType.execution.LATEUPDATE ||
			execution == CustomDataType.execution.FIXEDUPDATE){
			return true;
		}
		return false;
	}
	
}
