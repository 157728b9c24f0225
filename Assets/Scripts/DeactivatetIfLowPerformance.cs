using UnityEngine;

public class DeactivatetIfLowPerformance : MonoBehaviour {

	int fpsThreshold = 24; // threshold of fps at which effects are deactivated

	/// <summary>
	/// Deactivating runs OnDisable, which removes this handler again.
	/// </summary>
	void OnEnable() {
		MeasureFps.measurementFinished += MeasurementFinished;
	}

	void OnDisable() {
		MeasureFps.measurementFinished -= MeasurementFinished;
	}

	void MeasurementFinished(int fps) {
		// Exactly 24 fps also counts as too low.
		if (fps <= fpsThreshold) {
			Deactivate();
		}
	}

	void Start () {
		var fps = Singleton<MeasureFps>.instance.GetFPS();

		if (fps == 0) { // no measurement happened yet
						// wait for measurementFinished event to happen.
			return;
		}

		if (fps <= fpsThreshold) {
			Deactivate();
		}
	}

	void Deactivate () {
		gameObject.SetActive(false);
	}
}
