/*
 * Holds a goal's reference transforms, passes goals scored to its environment, and picks random
 * aim points between the posts. init must run before handleScored.
 */
using UnityEngine;

public class Bramka : MonoBehaviour 
{
	public Transform model;
	public Transform maxDepthPoint;
	public TeamSide side;
	public Transform leftPoleCenter;
	public Transform rightPoleCenter;
	protected GeneralEnvironment environment;
	public Transform goalKeeperPosition;
	public Transform[] goalKeeperField;
	public Transform penaltyPosition;
	public float poleWidth = 0.1f;

	public void init(GeneralEnvironment env)
	{
		environment = env;
	}

	public void handleScored(Ball ball)
	{
		environment.handleScored (this, ball);
	}

	public Vector3 getGoalKeeperPosition()
	{
		return goalKeeperPosition.position;
	}

	/// <summary>
	/// With probability 0.3, x falls anywhere between the posts. Otherwise it falls within the 30%
	/// of the width next to the left post (0.35) or the right post (0.35). Example: posts at x -3
	/// and 3 give [-3, -1.2] or [1.2, 3]. The result has y 0 and the depth point's z.
	/// </summary>
	public Vector3 getInnerPosition(Player aimingPl, Player goalKeeper)
	{
		float x = 0f;

		float v = Random.value;
		if (v < 0.3f) {
			x = leftPoleCenter.position.x + Random.value *  (rightPoleCenter.position.x - leftPoleCenter.position.x);
		} else if (v < 0.65f) {
			x = leftPoleCenter.position.x + Random.value * 0.3f* (rightPoleCenter.position.x - leftPoleCenter.position.x);
		}
		else {
			x = rightPoleCenter.position.x - Random.value * 0.3f* (rightPoleCenter.position.x - leftPoleCenter.position.x);
		}
		float z = maxDepthPoint.position.z + Random.value * (leftPoleCenter.position.z - maxDepthPoint.position.z);
		return new Vector3 (x, 0f, maxDepthPoint.position.z);
	}
}
