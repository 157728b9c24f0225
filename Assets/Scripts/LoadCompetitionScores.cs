/*
 * Downloads an XML leaderboard from url, deserializes it into a CompetitionParticipantCollection,
 * numbers the participants in document order and fills the ListView. The optional loading object
 * gets "activate" before the request and "deactivate" on every path after it. A load starts on
 * enable or through LoadData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class LoadCompetitionScores : MonoBehaviour {
	public ListView listView;
	
	public string url = string.Empty;

	public bool loadDataOnEnable = true;
	
	CompetitionParticipantCollection participantCollection;
	
	
	public GameObject loadingObject;
	
	public bool loadOnlyOnce = false;
	bool loaded = false;
	/// <summary>
	/// With loadOnlyOnce, calls after a successful load do nothing until ClearLoading. Starting the
	/// coroutine by name lets OnDisable stop it by name.
	/// </summary>
	public void LoadData(){
		DebugManager.cBug(this,"Load Data");
		if(loadOnlyOnce){
			if(!loaded){					
				StartCoroutine("loadData");
			}
				
		}else{
			StartCoroutine("loadData");
		}
	}
	
	public void ClearLoading(){
		loaded = false;
	}
	
	void OnEnable(){
		
		if(loadDataOnEnable){
			StartCoroutine("loadData");
		}
	}
	/// <summary>
	/// When loadDataOnEnable is false, a load begun through LoadData keeps running after disable.
	/// </summary>
	void OnDisable(){
		if(loadDataOnEnable){
			StopCoroutine("loadData");
		}
	}	
	
	IEnumerator loadData(){
		// Without internet, a notification is shown and the loading object is never activated.
		if(!cGlobals.isInternetReachable()){
			NotificationManager.showNotification("inetIcon","noInt",2.5f);			
			yield break;
		}
		if(loadingObject != null)
			loadingObject.SendMessage("activate",SendMessageOptions.DontRequireReceiver);
		
		WWW www = new WWW(url);
		
		yield return www;
		if (www.error == null)
		{			
			string xml = www.text;
			try
			{
				serializeData(xml);
			}
			catch (System.InvalidOperationException e)
			{
				// A body that is no leaderboard leaves the list as it was.
				Debug.Log("ERROR: "+ e.Message);
				if(loadingObject != null)
					loadingObject.SendMessage("deactivate",SendMessageOptions.DontRequireReceiver);
				yield break;
			}
			loaded = true;
			if(loadingObject != null)
				loadingObject.SendMessage("deactivate",SendMessageOptions.DontRequireReceiver);	
			setRank();	
			createList();		
		}
		else
		{
			Debug.Log("ERROR: "+ www.error);
			if(loadingObject != null)
				loadingObject.SendMessage("deactivate",SendMessageOptions.DontRequireReceiver);	
		}			
	}

	
	void serializeData(string xml){
		XmlSerializer deserializer = new XmlSerializer (typeof(CompetitionParticipantCollection));

		StringReader textReader = new StringReader(xml);
		XmlTextReader reader = new XmlTextReader (textReader);
		// A null resolver stops external DTDs and entities from being fetched.
		reader.XmlResolver = null;
		try
		{
			participantCollection = deserializer.Deserialize(reader) as CompetitionParticipantCollection;
		}
		finally
		{
			reader.Close();		
			textReader.Close();
		}
	}
	
	void setRank(){
		// Ranks run 1, 2, 3 in the order the XML lists participants.
		int rank = 1;
		foreach(CompetitionParticipant item in participantCollection.participants){
			item.rank = rank;
			rank++;
		}
	}
	
	void createList(){
		if(listView != null){
			listView.removeAllElementsImmediate();
			List<object> objects = hlpManager.list.genericListToObjectList<CompetitionParticipant>(participantCollection.participants);
			
			// An empty leaderboard still clears the list but creates nothing.
			if(objects.Count > 0){
				listView.Create(objects);
			}
		}		
	}	
}
