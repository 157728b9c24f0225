/*
 * Hands the inherited finalAssetName to this object's cButton as its host.
 */
using UnityEngine;


public class BuildHostObjectFromDataRowView :AssetString{

	
	public void setHost() {
		gameObject.GetComponent<cButton>().setHostObject(finalAssetName);
	}
}
