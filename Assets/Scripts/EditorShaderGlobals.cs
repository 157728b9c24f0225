/*
 * Each frame, in edit mode too, copies the direction and intensity-scaled color of lights tagged
 * "mainLight", and the ambient color, into global shader properties.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorShaderGlobals : MonoBehaviour {
	
	private GameObject lightSource;
	private GameObject[] lightSources;
	
	void Update () {
		
		if (lightSource != null) {
			Shader.SetGlobalVector("_LightVec", lightSource.transform.forward);
			Shader.SetGlobalColor("_LightColor", lightSource.light.color * lightSource.light.intensity);
			Shader.SetGlobalColor("_AmbientColor", RenderSettings.ambientLight);
			
			// Each tagged light, the one above included, also gets numbered globals starting at 1,
			// such as _LightVec1.
			for (int i = 0; i < lightSources.Length; i++) {
				Shader.SetGlobalVector("_LightVec" + (i + 1).ToString(), lightSources[i].transform.forward);
				Shader.SetGlobalVector("_LightColor" + (i + 1).ToString(), lightSources[i].light.color * lightSources[i].light.intensity);
			}
		} else {
			lightSource = GameObject.FindGameObjectWithTag("mainLight");
			lightSources = GameObject.FindGameObjectsWithTag("mainLight");
		}
	}
}
