/*
 * Any collider entering hands its parent's Ball to thisPlayer's goalkeepShoot.
 */
using UnityEngine;

public class GoalKeeperCollider : MonoBehaviour {

	public Player thisPlayer;

	void OnTriggerEnter(Collider collid){

		Ball b = collid.transform.parent.GetComponent<Ball>();
		thisPlayer.goalkeepShoot(b);
		
	}
}
