/*
 * Holds inspector references to a crane's animation and transforms; no behaviour.
 */
using UnityEngine;

public class Crane : MonoBehaviour {

    public Animation anim;
    public Transform craneTransform;
    public BaseData craneBaseTransform;
}
