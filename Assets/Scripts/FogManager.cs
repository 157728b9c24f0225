/*
 * A persistent singleton that indexes the inspector fog presets by key during Init; SetFog copies
 * one preset's color and density into RenderSettings.
 */
using UnityEngine;
using System.Collections.Generic;

public class FogManager : Singleton<FogManager> {

	[System.Serializable]
	public class fog {
		public string key;
		public float fogDensity;
		public Color color = Color.white;
	}

	public fog[] fogColors;
	private Dictionary<string, fog> colors = new Dictionary<string, fog>();

	void Awake() {

		Init();
	}

	public override void Init() {
		if (initialized)
			return;

		initialized = true;
		DontDestroyOnLoad(this);
		foreach(fog f in fogColors) {
			// A duplicate key makes Dictionary.Add throw.
			colors.Add(f.key, f);
		}
	}

	public void SetFog(string key) {
		// An unknown key throws KeyNotFoundException.
		RenderSettings.fogColor = colors[key].color;
		RenderSettings.fogDensity = colors[key].fogDensity;
	}

}
