/// <summary>
/// The computer team's aiming figures on top of its player figures: the wait before aiming, the
/// radius of the touch error, and the aim time, timeMin plus up to timeRandomness seconds.
/// </summary>
[System.Serializable]
public class AiTeamStats : TeamStats {

	public float aimTimeout = 0.3f;
	public float randomnessFactor = 0.5f;
	public float timeRandomness = 1f;
	public float timeMin = 0.8f;

	public float getAimTimeout() {
		return aimTimeout;
	}

	public float getRandomnessFactor() {
		return randomnessFactor;
	}

	public float getTimeRandomness() {
		return timeRandomness;
	}

	public float getTimeMin() {
		return timeMin;
	}
}
