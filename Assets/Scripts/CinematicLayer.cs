/*
 * Fades a camera layer: fadeIn and fadeOut set a signed rate, Update moves alpha by it each frame,
 * clamps it to 0..1, applies it through fadeByValue, and turns the camera off at 0.
 */
using UnityEngine;

public class CinematicLayer : ColorManager {

	public new Camera camera;
	private float alpha;
	private float fadeSpeed=0;			// 1/speed multiplied with deltaTime
	public static CinematicLayer instance=null;


	void Awake() {
		instance=this;
	}

	void Start() {
		if(camera == null) {
			camera = transform.FindChild("Camera").gameObject.camera;
		}

		if(initOnStart) {
			init();
		}
	}

	public void fadeIn(float speed) {
		// speed is the number of seconds for a full fade, so 2 gives 0.5 per second.
		fadeSpeed = 1f/speed;
		camera.enabled = true;
	}

	public void fadeOut(float speed) {
		fadeSpeed = -1f/speed;
	}

	void Update() {
		if(fadeSpeed != 0) {
			alpha += Time.deltaTime*fadeSpeed;

			if(alpha >= 1)	{alpha=1;fadeSpeed = 0;}
			if(alpha <= 0) {
				alpha=0;
				fadeSpeed = 0;
				camera.enabled = false;
			}
			fadeByValue(alpha);
		}
	}


}
