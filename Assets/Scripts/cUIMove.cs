/*
 * Tweens a target's local position and scale away from the values recorded in Start and back. With
 * switchMove each call flips the direction, so calls alternate; otherwise every call goes forward.
 */
using UnityEngine;

public class cUIMove : MonoBehaviour {
	
	public Vector3 pressed;
	public float duration = 0.6f;
	public UITweener.Method method = UITweener.Method.EaseInOut;
	public Transform tweenTarget;
	public Vector3 scaleAmount;
	public bool switchMove;
	
	private Vector3 mPos;
	private Vector3 mScale;
	private Vector3 startPos;			    		   
	private TweenPosition tweenPos;
	private TweenScale tweenScale;
	private bool moveForward = true;
	private bool scaleForward = true;
	       
	void Start(){
		if(tweenTarget == null){
			tweenTarget = this.transform;
		}
		mPos = tweenTarget.localPosition;
		mScale = tweenTarget.localScale;
		startPos = tweenTarget.localPosition;
	}
	
	public void moveIt(){                                                                        
		tweenPos = TweenPosition.Begin(tweenTarget.gameObject, duration, moveForward ? mPos + pressed : mPos);
		tweenPos.method = method;
		
		if(switchMove){
			moveForward = moveForward ? false : true;
		}
	}
	
	public void scaleIt(){
		// scaleAmount is an absolute target scale, unlike pressed, which is added to the start
		// position.
		tweenScale =  TweenScale.Begin(tweenTarget.gameObject, duration, scaleForward ? scaleAmount : mScale);
		tweenScale.method = method;
		
		if(switchMove){
			scaleForward = scaleForward ? false : true;
		}
	}
	
	public bool getForward(){
		return moveForward;
	}
}
