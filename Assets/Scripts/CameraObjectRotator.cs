/*
 * Rotates the object by dragging, with momentum and soft angle limits. Each frame while activated,
 * getScreenTouches reads the mouse (in the editor) or the first touch (elsewhere) into the touch
 * fields. rotateAround then turns the drag into an angular velocity buffer, damps it, adds it to
 * the Euler angles, and springs x (and y, when its limits are nonzero) back toward the limits.
 * CameraZoom calls deactivate during a pinch and activate afterwards.
 */
using UnityEngine;

public class CameraObjectRotator : MonoBehaviour {
	Vector2 touchDeltaPos;
	Vector3 lastTouchPos;
	Vector2 touchPos;
	bool touch;
	bool touchHold;
	Vector2 deltaPosAdd = new Vector2();
	public Vector3 lookTarget;
	public float rotSpeed;
	float xaxis,yaxis;
	Vector3 touchBuffer = new Vector3();
	Vector3 eRotation = new Vector3();
	Vector3 limitPull = new Vector3();
	public Vector3 limitMax;
	public Vector3 limitMin;
	public float backForce;
	public float friction;
	public bool stickyTouch = true;
	bool activated;

	public void activate(){
		activated = true;
	}
	public void deactivate(){
		activated = false;
	}
	// Use this for initialization
	void Start () {
		transform.LookAt(lookTarget);
	}

	// Update is called once per frame
	void Update () {
		if(activated){
			getScreenTouches();
			rotateAround();
		}
	}
	void getScreenTouches(){
		touch = false;
		touchDeltaPos = Vector2.zero ;
		if(cGlobals.isPlatformEditor()){//Mouse Behavior for editor
			if(Input.GetMouseButton(0)){
				touch = true;

				touchPos.x = Input.mousePosition.x;
				touchPos.y = Input.mousePosition.y;

			}
			// The mouse delta is taken every frame, even with no button held. It is measured from
			// lastTouchPos, which rotateAround stores at its end.
			touchDeltaPos = Input.mousePosition - lastTouchPos;			
		}else{
			if(Input.touchCount > 0){
				touch = true;


				touchDeltaPos = Input.touches[0].deltaPosition ;
				touchPos = Input.touches[0].position;
				firstTouch = Input.touches[0];
			}
		}
	}
	/// <summary>
	/// Holds the last first touch that was seen. rotateAround checks its phase, so it keeps its old
	/// value while no finger is down.
	/// </summary>
	Touch firstTouch = new Touch();
	void rotateAround(){
		if(cGlobals.isPlatformEditor()){//Mouse Behavior for editor
			if(touch){			
				if(stickyTouch){
					// A vertical drag becomes an x (pitch) rate and a horizontal drag a y rate.
					// With stickyTouch on, a 10 px sideways drag at rotSpeed 2 sets the buffer to
					// (0,20,0) degrees per second. With it off, drags accumulate instead.
					touchBuffer = new Vector3(-touchDeltaPos.y,touchDeltaPos.x,0)* rotSpeed;
				}else{
					touchBuffer += new Vector3(-touchDeltaPos.y,touchDeltaPos.x,0)* rotSpeed*Time.deltaTime;
				}
			}
		}else{
			if (Input.touchCount > 0 && firstTouch.phase == TouchPhase.Moved) {
				if(stickyTouch){
					touchBuffer = new Vector3(-touchDeltaPos.y,touchDeltaPos.x,0)* rotSpeed;
				}else{
					touchBuffer += new Vector3(-touchDeltaPos.y,touchDeltaPos.x,0)* rotSpeed*Time.deltaTime;
				}
			}
		}

		// The buffer decays in proportion to itself: with friction 2 at 0.02 s per frame, it loses
		// 4% each frame.
		touchBuffer -= friction*touchBuffer*Time.deltaTime;

		// limitPull was computed last frame, so a limit overshoot is pulled back with a one-frame
		// lag.
		eRotation += limitPull*Time.deltaTime* backForce;
		eRotation += touchBuffer*Time.deltaTime;

		limitPull = Vector3.zero;		
		
		// Example: with limitMax.x at 60 and eRotation.x at 70, limitPull.x is -10. Next frame
		// that adds -10 * deltaTime * backForce.
		if(eRotation.x > limitMax.x){
			limitPull.x = limitMax.x -eRotation.x;
		}
		if(eRotation.x < limitMin.x){
			limitPull.x = limitMin.x -eRotation.x;
		}	
		
		// A y limit of zero counts as no limit on that side.
		if(limitMax.y != 0 && eRotation.y  > limitMax.y){
			limitPull.y = limitMax.y -eRotation.y;
		}
		if(limitMin.y != 0 && eRotation.y < limitMin.y){
			limitPull.y = limitMin.y -eRotation.y;
		}
		
		transform.eulerAngles = eRotation;


		// On the first frame of a new press the leftover momentum is cleared. touchHold keeps this
		// from happening again while the press lasts.
		if(touch){
			if(!touchHold){
				touchBuffer = Vector3.zero;
			}
			touchHold = true;
		}else{
			touchHold = false;
		}

		// lastTouchPos feeds only the mouse delta.
		if(Application.platform != RuntimePlatform.IPhonePlayer){
			lastTouchPos = Input.mousePosition;
		}
	}

}
