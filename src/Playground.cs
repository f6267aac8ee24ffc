using UnityEngine;

/// <summary>
/// The pitch scenery: holds the grass-mark prefab and the crowd's mood, which falls back to
/// NORMAL when its time is over.
/// </summary>
public class Playground : MonoBehaviour {

	public GameObject tracePrefab;

	protected AudienceState audienceState;
	protected float audienceUntil;

	public void updateState(float advanceFactor) {
		if (audienceState != AudienceState.NORMAL && Time.time > audienceUntil) {
			audienceState = AudienceState.NORMAL;
		}
	}

	public void updateAudience(AudienceState st, float time) {
		audienceState = st;
		audienceUntil = Time.time + time;
	}

	public GameObject getTracePrefab() {
		return tracePrefab;
	}
}
