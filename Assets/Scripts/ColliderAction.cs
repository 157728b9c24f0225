/*
 * Toggles a configured set of colliders and skips null slots. EnableByIndex leaves at most the one
 * chosen collider enabled.
 */
using UnityEngine;

public class ColliderAction : MonoBehaviour {
	public Collider[] colliders;
	
	public void EnableAll(){
		DebugManager.cBug(this,"EnableALl");
		foreach(Collider coll in colliders){
			if(coll != null){
				coll.enabled = true;
			}
		}
	}
	public void DisableAll(){
		DebugManager.cBug(this,"DisableALl");
		foreach(Collider coll in colliders){
			if(coll != null){
				coll.enabled = false;
			}
		}		
	}
	public void EnableByIndex(int index){
		DisableAll();
		// An index at or past the array length leaves every collider disabled.
		if(index < colliders.Length){
			if(colliders[index] != null){
				colliders[index].enabled = true;	
			}
		}
	}
	
}
