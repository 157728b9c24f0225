/*
 * Scales this object's local Z once in Awake by GameGlobalsInduction.zMult and then customMult,
 * leaving X and Y unchanged.
 */
using UnityEngine;

public class AdaptInductionGameZSize : MonoBehaviour {

	public float customMult = 1.0f;

	private void Awake(){
		Vector3 scale = gameObject.transform.localScale;
		scale.z *= GameGlobalsInduction.zMult;
		scale.z *= customMult;
		gameObject.transform.localScale = scale;
	}
}
