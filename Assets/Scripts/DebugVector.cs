using UnityEngine;

/// <summary>
/// Logs this object's world position every frame while enabled.
/// </summary>
public class DebugVector : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        DebugManager.cBug(this, "Vector: " + this.gameObject.transform.position);
    }
}
