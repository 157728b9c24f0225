/*
 * Registers a console page that draws the base page and adds a button that raises the gameplay
 * controller's checkpoints-reached count by one.
 */
using UnityEngine;

public class GameplayConsole : BaseConsole
{
    private void Awake()
    {
        RegisterConsole("Gameplay Console", this);
    }	

    public override void RenderConsole()
    {
        base.RenderConsole();
        
        if ( GUILayout.Button ( "Add Checkpoint Reached", GameConsole.guiStyle, GameConsole.buttonStyle ) )
        {
            GamePlayController.instance.checkPointsReached.eValue++;
        }	
    }
}
