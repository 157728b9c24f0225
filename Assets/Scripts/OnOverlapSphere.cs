/*
 * After an optional delay, finds the colliders on layerMask within sphereRadius of the target. For
 * each one it acts on the collider's prefab root: destroy it, or else send a message, or else
 * broadcast one. Only the first of these options that is set applies.
 */
using UnityEngine;
using System.Collections;

public class OnOverlapSphere : MonoBehaviour {
	
	public float sphereRadius;
	public LayerMask layerMask;
	
	public Transform targetTransform;
	
	public bool destroyPrefab;
	
	public string sendMessageToPrefab;
	public string broadcastMessageToPrefab;
	
	public float actionDelay;
	// Use this for initialization
	void Start () {
		// With no target assigned, the sphere is centred on this object.
		if(targetTransform == null){
			targetTransform = transform;
		}
		StartCoroutine(action());
	}
	
	IEnumerator action(){
		if(actionDelay > 0){
			yield return new WaitForSeconds(actionDelay);
		}
		
		Collider[] colliders = Physics.OverlapSphere(targetTransform.position, sphereRadius, layerMask);
		if(colliders != null){
			// A prefab root with several colliders inside the sphere receives the action once per
			// collider.
			foreach(Collider coll in colliders){
				if(coll != null){
					if(destroyPrefab){
						Destroy(coll.transform.getPrefabRoot().gameObject);
					}else if(sendMessageToPrefab.notNullOrEmpty()){
						coll.transform.getPrefabRoot().SendMessage(sendMessageToPrefab);
					}else if(broadcastMessageToPrefab.notNullOrEmpty()){
						coll.transform.getPrefabRoot().BroadcastMessage(broadcastMessageToPrefab);
					}
				}
			}
		}
	}
}
