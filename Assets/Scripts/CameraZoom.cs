/*
 * Zooms by moving the object along its local z. With two or more touches it disables the rotator
 * and turns the change in finger distance into a zoom velocity. With fewer touches it re-enables
 * the rotator. The velocity decays by friction, and a pull toward the limits is added each frame.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {
	float minPinchDistance = 0.0f;
	float pinchRatio = 0.5f;
	Vector3 zoom = new Vector3();
	public float limitMax = 0;
	public float limitMin = 0;
	
	float limitPull =0f;
	public float backForce;
	float touchBuffer = 0f;
	bool touch;
	public float friction;
	public float speed; 
	public CameraObjectRotator camRot;

	float pinchAmmount = 0f;
	// Use this for initialization
	void Start () {
		// zoom replaces localPosition on the first Update, so the object starts at z -10 whatever
		// its scene position.
		zoom.z = -10;
	}
	
	// Update is called once per frame
	void Update () {
		touch = false;
		if (Input.touchCount >= 2)
		{			
			touch = true;
			camRot.deactivate();
			var touchZero = Input.touches[0];
			var touchOne = Input.touches[1];
			if (touchZero.phase == TouchPhase.Moved || touchOne.phase == TouchPhase.Moved)
			{
				var currentDistance = Vector2.Distance(touchZero.position, touchOne.position);
				// Subtracting deltaPosition gives last frame's finger positions. Example: fingers
				// 90 apart before and 100 now give pinchDistance 10, so pinchAmmount is 10 * 0.5 *
				// speed.
				var oldDistance = Vector2.Distance(touchZero.position - touchZero.deltaPosition, touchOne.position - touchOne.deltaPosition);
				var pinchDistance = currentDistance - oldDistance;
				if (Mathf.Abs(pinchDistance) > minPinchDistance) {
					pinchAmmount = pinchDistance*pinchRatio * speed;
				}
			}

		}else{
			camRot.activate();
		}


		limitPull =0f;
		if(transform.localPosition.z <= limitMax){	
		    limitPull = limitMax -zoom.z;
		}
		// When both tests hold, the limitMin pull wins because it is assigned last.
		if(transform.localPosition.z >= limitMin){	
			limitPull = limitMin -zoom.z;
		}

		pinchAmmount -= friction*pinchAmmount*Time.deltaTime;
		zoom.z += pinchAmmount *Time.deltaTime;

		zoom.z += limitPull*Time.deltaTime* backForce;
		zoom.x = 0;
		zoom.y = 0;

		transform.localPosition = zoom;
	}
}
