/*
 * Sends startup to the induction game when alwaysGame is set or after the first launch;
 * alwaysIntro keeps the default.
 */
using UnityEngine;

public class IntroRedirect : MonoBehaviour 
{
	public bool alwaysIntro;
	
	public bool alwaysGame;
	
	public redirect redir;
	
	void OnEnable()
	{
		if(alwaysIntro)
		{
			return;
		}
		
		if(alwaysGame)
		{
			redir.overideRedirect = "inductionGame";
			return;
		}
		
		if(PlayerPrefs.GetInt("veryFirstStart",0) != 0)
		{
			redir.overideRedirect = "inductionGame";
			return;
		}
	}	
}
