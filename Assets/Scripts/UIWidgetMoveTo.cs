/*
 * Moves this object toward a target found by name on enable, at speed units per second with an
 * optional ramp-up, and destroys it once within 0.1 units.
 */
using UnityEngine;

public class UIWidgetMoveTo : MonoBehaviour {
	public string targetObject;
    GameObject target;
    public float speed;
    public bool slowStart = false;
    float slowMult = 0;

    void OnEnable () {
        GetTarget();
    }
    
	public void GetTarget(){
    	target=ObjectManager.getGameObject(targetObject);
	}

    public void SetTarget(string targetName)
    {
        targetObject = targetName;
        GetTarget();
    }

    void Update(){
    Vector3 vDiff=target.transform.position-this.gameObject.transform.position;
    
	// Destroy takes effect at the end of the frame, so this frame's move below still runs.
	if(vDiff.magnitude <= 0.1f){
		Destroy(this.gameObject);
	}

	vDiff=vDiff.normalized;
	vDiff*=Time.deltaTime;
	vDiff*=speed;
    if (slowStart) {
        // The multiplier rises by 0.5 per second, so full speed is reached after 2 s.
        slowMult += Time.deltaTime * 0.5f;
        if (slowMult > 1.0f) {
            slowMult = 1.0f;
        }
        vDiff *= slowMult;
    }
    this.gameObject.transform.position+=vDiff;
    }

	
}
