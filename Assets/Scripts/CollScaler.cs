/*
 * Stretches a box collider along z by a global factor, moving its center by half the added length
 * so the face at the low-z end stays put.
 */
using UnityEngine;

public class CollScaler : MonoBehaviour {

	public BoxCollider bCollider;
	public float zMult;

	void Start () {
		// The inspector value is always replaced by the global one.
		zMult = GameGlobalsInduction.zMult;
		if(zMult != 1.0f) {
			DebugManager.cBug(this,"zMult: " + zMult);
			Vector3 size = bCollider.size;
			float zLength = size.z;
			// Example: z 2 with zMult 1.5 gives 1 extra, so size 3 and center shifts 0.5.
			zLength = (zMult*zLength) - zLength;
			size.z += zLength;
			bCollider.size = size;
			Vector3 center = bCollider.center;
			center.z += zLength / 2.0f;
			bCollider.center = center;
		}
	}
	
}
