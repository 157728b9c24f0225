/*
 * Holds an object array and fires OnDataUpdate, if subscribed, whenever SetData replaces it.
 */
using System;
using UnityEngine;

public class DataAdapter : MonoBehaviour {
	
	private object[] objects;

	public Action OnDataUpdate;

	public void SetData(object[] objects) {
		this.objects = objects;
		if(OnDataUpdate != null) OnDataUpdate();
	}

	public object[] GetObjectArray() {
		return objects;
	}
}
