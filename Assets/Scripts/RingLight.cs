/*
 * Colours a ring widget fever blue in fever mode. Otherwise it uses the action colour when a
 * 2-unit ray along world +z hits a touch element on touchLayerMask, and the standard colour in
 * every other case.
 */
using UnityEngine;

public class RingLight : MonoBehaviour
{
    public UIWidget widget;
    public LayerMask touchLayerMask;
    
    void Update()
    {
        if (GamePlayController.instance.IsFeverMode())
        {
            widget.color = GamePlayController.instance.feverHudBlue;
            return;
        }
        
        Debug.DrawRay(gameObject.transform.position, Vector3.forward, Color.red);
        Ray ray = new Ray(gameObject.transform.position, Vector3.forward);
        RaycastHit hit;
        if( Physics.Raycast(ray, out hit, 2f, touchLayerMask ))
        {
            // Matches both the prefab name and the name Instantiate gives a copy; elements that
            // PartInfo renames dontTouchMe fall through to the standard colour.
            if (hit.collider.gameObject.name == "touch(Clone)" || hit.collider.gameObject.name == "touch" )
                widget.color = GamePlayController.instance.ringsActionColor;
            else
                widget.color = GamePlayController.instance.ringsStdColor;
        }
        else
            widget.color = GamePlayController.instance.ringsStdColor;
    }
}
