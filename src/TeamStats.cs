/// <summary>
/// A team's figures for its players (speeds in units per second, times in seconds). Inputs are
/// the controlled speeds; the keeper's save odds grow with goalKeeperInput up to about 2.6.
/// </summary>
[System.Serializable]
public class TeamStats {

	public float shootStrength = 7f;
	public float playerSpeed = 2f;
	public float attackTime = 3f;
	public float minAttackToSlideTime = 1f;
	public float playersInput = 2f;
	public float goalKeeperInput = 2f;
	public float goalKeeperBackSpeed = 2f;
	public float goalKeeperBackTimeout = 1f;

	public float getAttackTime() {
		return attackTime;
	}

	public float getPlayersInput() {
		return playersInput;
	}

	public float getGoalKeeperInput() {
		return goalKeeperInput;
	}

	public float getGoalKeeperBackSpeed() {
		return goalKeeperBackSpeed;
	}

	public float getGoalKeeperBackTimeout() {
		return goalKeeperBackTimeout;
	}
}
