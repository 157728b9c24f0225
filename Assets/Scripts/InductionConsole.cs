/*
 * Registers an "Induction" console page that shows the induction checkpoint count. Its buttons
 * raise that count or the built pieces, send a challenge request, or change the time scale. Unlike
 * the gameplay page, it does not call the base RenderConsole.
 */
using UnityEngine;

[RequireComponent(typeof(GameConsole))]
public class InductionConsole : BaseConsole 
{
	private void Awake()
	{
		RegisterConsole("Induction", this);
	}
	
	public override void RenderConsole()
	{
		GUILayout.Label("Induction: ");
		GUILayout.Space(20);
		GUILayout.Label("checkPoints: " + Singleton<GameGlobalsInduction>.instance.checkPoints.eValue );
		GUILayout.Space(20);
		if ( GUILayout.Button ( "add Checkpoint", GameConsole.guiStyle, GameConsole.buttonStyle ) )
		{
			Singleton<GameGlobalsInduction>.instance.checkPoints.eValue++;
			// The checkpoint change is saved at once. The buildpieces increment below is not saved
			// here.
			Singleton<GameGlobalsInduction>.instance.SaveGame();
		}
		GUILayout.Space(20);
		if ( GUILayout.Button ( "add buildpieces", GameConsole.guiStyle, GameConsole.buttonStyle ) )
		{
			GamePlayController.instance.piecesBuild.eValue++;			
		}		
		GUILayout.Space(20);
		if ( GUILayout.Button ( "Send to the tester", GameConsole.guiStyle, GameConsole.buttonStyle ) )
		{
			Singleton<AppRequestManager>.instance.sendAppRequest("Challenge!", "0000000000000000",null, "Schlage meinen Highscore!", "challenge", ChallengeSend );
		}
		GUILayout.Space(20);
		if ( GUILayout.Button ( "TimeScale ++", GameConsole.guiStyle, GameConsole.buttonStyle ) )
		{
			// Each press moves Time.timeScale by a whole step, so one press from 1 gives 2.
			Time.timeScale++;
		}		
		GUILayout.Space(20);
		if ( GUILayout.Button ( "TimeScale --", GameConsole.guiStyle, GameConsole.buttonStyle ) )
		{
			Time.timeScale--;
		}		
	}
	
	private void ChallengeSend( string result, bool success )
	{
	}
}
