/*
 * Moves an object toward its parent's position and turns it toward the parent's forward direction
 * while active, and holds it at a stored default position while inactive. Activate and Deactivate
 * switch the mode, SetDefaultPos records the current position and SetSpeed sets units per second.
 * Update needs a parent and does nothing outside PlayerControl, under a parent named BuildManager,
 * or while the parent sits at the origin.
 */
using UnityEngine;

public class MoveTool : MonoBehaviour
{
    public bool move = false;
    public Vector3 defaultPos;
    public float speed;

    public void SetDefaultPos()
    {
        DebugManager.cBug(this, "SetDefaultPos(): " + defaultPos);
            defaultPos = transform.position;
    }

    public void Activate()
    {
        move = true;
        DebugManager.cBug(this, "MoveTool Activate");
    }

    public void Deactivate()
    {
        move = false;
        DebugManager.cBug(this, "MoveTool Deactivate");
    }

    public void SetSpeed(float newSpeed)
    {
        speed = newSpeed;
    }

    void Update()
    {
        Debug.DrawLine(transform.position, gameObject.transform.parent.position, Color.red);
        
        if (Singleton<GameGlobals>.instance.getGameStatus() != GameGlobals.GameStatus.PlayerControl)
            return;

        if (gameObject.transform.parent.gameObject.name == "BuildManager" || gameObject.transform.parent.position == Vector3.zero)
            return;

        if (move)
        {
            if (gameObject.transform.parent.gameObject.name == "BuildManager")
                return;
            
            Vector3 toParent = gameObject.transform.parent.position - gameObject.transform.position;
            // Steps speed × deltaTime along the direction to the parent, so speed 4 at 0.02 s
            // moves 0.08 units. Within 0.1 units it snaps onto the parent instead of stepping past
            // it.
            if (Mathf.Abs(toParent.magnitude) > 0.1f)
            {
                toParent = toParent.normalized;
                toParent *= Time.deltaTime;
                toParent *= speed;
                gameObject.transform.position += toParent;
            }
            else
            {
                gameObject.transform.position = gameObject.transform.parent.position;
            }

            gameObject.transform.rotation = hlpManager.rotation.sphericalRotation(gameObject.transform.forward, gameObject.transform.parent.forward, 5, gameObject.transform.parent.up);
        }
        else
        {
            transform.position = defaultPos;
        }
    }
}
