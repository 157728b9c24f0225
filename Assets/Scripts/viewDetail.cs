/*
 * loadBaseData records an item view's id, slot and transform, and setBaseData restores them.
 * setBaseData then sends setAlpha to the object: 1 for the centre slot and 0 for either side.
 */
using UnityEngine;

public class viewDetail : MonoBehaviour {
	
	public int itemID=0;
	public int curPos = 0; // 0 center, -1 left, 1 right
	int baseItemID;
	int baseCurPos;
	Vector3 baseLocalPos;		
	Vector3 baseLocalScale;
		
	public void loadBaseData(){
		baseItemID = itemID;
		baseCurPos = curPos;
		baseLocalPos = transform.localPosition;	
		baseLocalScale = transform.localScale;
	}
	
	public void setBaseData(){
		itemID = baseItemID;
		curPos = baseCurPos;
		transform.localPosition = baseLocalPos;	
		transform.localScale = baseLocalScale;
		
		//alpha
		if(curPos==0){
			gameObject.SendMessage("setAlpha",1f);	
		}
		
		if(curPos==-1){
			gameObject.SendMessage("setAlpha",(object)0f);	
		}
		
		if(curPos==1){
			gameObject.SendMessage("setAlpha",(object)0f);	
		}
	}
	
	
	/// <summary>
	/// Changes only itemID. The stored base copy keeps its value until loadBaseData runs again.
	/// </summary>
	public void setLastId(int id){
		itemID = id;
	}
	
}
