/*
 * Destroys the assigned object on Awake when render detail is below 3.
 */
using UnityEngine;

public class TurnOffGameObject : MonoBehaviour { 

	public GameObject gObject;

	void Awake(){
		if(lodInfo.getRenderDetail() < 3)
		{
			if(gObject != null)
			{
				Destroy(gObject);
			}
		}
	}
}
