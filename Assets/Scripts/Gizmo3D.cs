/*
 * Draws throwaway debug spheres. The static drawSphere builds a collider-free primitive on the
 * host's layer, and OnPostRender destroys every queued sphere after the camera carrying this
 * script renders. Start must run before any drawSphere call, because hostObject supplies the
 * layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gizmo3D : MonoBehaviour {
	static GameObject hostObject;
	static List<GameObject> gizmoObjects = new List<GameObject>();

	
	// Use this for initialization
	void  Start (){
		hostObject = this.gameObject;
	}
	
	void OnPostRender() {
		foreach(GameObject obj in gizmoObjects){
			Destroy(obj);
		}
		gizmoObjects.Clear();
	}
	
	public static void drawSphere(float radius, Vector2 position, Color color){
		// Maps the 2D point onto the ground plane: x stays x, y becomes z, and the height is 0.
		drawSphere(radius, new Vector3(position.x, 0, position.y), color);
	}
	
	public static void drawSphere(float radius, Vector3 position, Color color)
	{
		GameObject gizmoObj = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		// The primitive sphere has a diameter of 1, so the scale is twice the radius.
		gizmoObj.transform.localScale = new Vector3(radius*2, radius*2, radius*2);
		gizmoObj.transform.position = position;
		gizmoObj.layer = hostObject.layer;
		gizmoObj.renderer.material.color = color;
		gizmoObj.collider.enabled = false;
		gizmoObjects.Add(gizmoObj);
		
	}
}
