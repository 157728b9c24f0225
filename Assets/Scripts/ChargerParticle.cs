/*
 * Plays a particle system while a target is within maxDistance, but only between Activate and
 * Deactivate. lastStatus ensures Play and Stop are called only on a change.
 */
using UnityEngine;

public class ChargerParticle : MonoBehaviour {

	public ParticleSystem pSystem;
	Transform target;
	public float maxDistance;
	
	bool lastStatus;
	bool activated;

	void OnEnable() {
		DeactivateParticles();
	}


	public void SetTarget(Transform newTarget) {
		target = newTarget;
	}


	// Update is called once per frame
	void Update () {
		// target is read every frame once activated, so SetTarget must be called first.
		if(!activated) return;
		Vector3 toTarget = target.position - gameObject.transform.position;
		float distance = toTarget.magnitude;
		if(distance < maxDistance) {
			if(!lastStatus) {
				ActivateParticles();
			}
		}
		else {
			if(lastStatus) {
				DeactivateParticles();
			}
		}
	}

	
	void ActivateParticles() {
		pSystem.Play();
		lastStatus = true;
	}
	
	void DeactivateParticles() {
		pSystem.Stop();
		lastStatus = false;
	}
	

	public void Activate() {
		activated = true;
	}
	

	public void Deactivate() {
		DeactivateParticles();
		activated = false;
	}
	
	
}
