/*
 * Spawns floating HUD texts from prefabs that are registered by name in the inspector. Each text
 * is parented to hudRoot and follows a separate position holder, placed where the given object
 * stands at spawn time, so the text stays at that point even if the object moves.
 */
using UnityEngine;
using System.Collections.Generic;


public class HudTextManager : Singleton<HudTextManager>
{	
	public hudTextPrefap[] hudTextPrefaps; 
	public GameObject hudRoot;
	public Camera gameCam;
	public Camera uiCam;
	public GameObject hudTextPosHolder;
	
	private Dictionary<string,GameObject> hudTextPrefapList = new Dictionary<string,GameObject>();

	void Awake()
	{
		Init();
	}
	
	public override void Init()
	{
		if( initialized )
			return;
		
		initialized = true;	
		
		foreach( hudTextPrefap prefab in hudTextPrefaps)
		{
			// A duplicate prefab name makes Dictionary.Add throw. An unknown key in SpawnHudText
			// throws as well.
			hudTextPrefapList.Add(prefab.name,prefab.gO);
		}
	}
	
	public void SpawnHudText( string key, GameObject gO, string text, Color col )
	{
		GameObject hudText 	= Instantiate(hudTextPrefapList[key]) as GameObject;
		GameObject posHolder	= Instantiate(hudTextPosHolder) as GameObject;
		
		posHolder.transform.position	= gO.transform.position;
		
		hudText.transform.parent 		= hudRoot.transform;
		
		
		UIFollowTarget followTarget 	= hudText.GetComponent<UIFollowTarget>();

		followTarget.gameCamera 		= gameCam;
		followTarget.uiCamera 			= uiCam;
		followTarget.target				= posHolder.transform;
		
		HUDText hudTextObj = hudText.GetComponent<HUDText>();
		
		// Color is a struct, so forcing full opacity here does not change the caller's color.
		col.a = 1;

		hudTextObj.Add(text, col , 0.01f);
	}
	
	
	[System.Serializable]
	public struct hudTextPrefap
	{
		public string 		name;
		public GameObject 	gO;
	}
}
