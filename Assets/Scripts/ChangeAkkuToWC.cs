/*
 * Swaps this object's renderer material for the one passed to Change.
 */
using UnityEngine;

public class ChangeAkkuToWC : MonoBehaviour
{
    public void Change ( Material mat )
    {
        renderer.material = mat;
    }
}
