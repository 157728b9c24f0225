/*
 * Shows or hides the main menu button and Stoerer containers, depending on whether the save table
 * loaded under "sval" has shopTutorDone set to 1. Check is public, so it can be called again after
 * Start. A missing table, a missing key or any other value keeps the menu hidden.
 */
using UnityEngine;
using System.Collections;

public class HideMainMenuAtFirstStart : MonoBehaviour 
{
	public cButton shopButton;
	
	void Start () 
	{			
		Check();	
	}
	
	public void Check()
	{
		bool shopTutorDone = false;
		
		Hashtable saved = gCodec.load("sval");
		
		if( saved != null )
		{
			if( saved.ContainsKey("shopTutorDone") && (int)saved["shopTutorDone"] == 1 )
			{
				shopTutorDone = true;
			}
		}
		
		if( shopTutorDone )
		{
			ShowMainMenu();
		}
		else
		{
			HideMainMenu();
		}
	}
	
	private void HideMainMenu()
	{
		Vector3 buttonPosition = ObjectManager.getGameObject("containerButtonsMove").transform.localPosition;
		Vector3 storerPosition = ObjectManager.getGameObject("containerStoererMove").transform.localPosition;
		
		// Only x changes, and y and z are kept. Because localPosition returns a copy, the edited
		// vectors are written back below.
		buttonPosition.x = 2000;
		storerPosition.x = 2000;
		
		ObjectManager.getGameObject("containerButtonsMove").transform.localPosition = buttonPosition;
		ObjectManager.getGameObject("containerStoererMove").transform.localPosition = storerPosition;
	}
	
	private void ShowMainMenu()
	{
		// Restoring goes through each container's BaseData.ResetPosition rather than setting a
		// position here.
		ObjectManager.getGameObject("containerButtonsMove").GetComponent<BaseData>().ResetPosition();
		ObjectManager.getGameObject("containerStoererMove").GetComponent<BaseData>().ResetPosition();
	}
}
