using UnityEngine;

public class GoalCollider : MonoBehaviour {

	public Bramka bramka;

	/// <summary>
	/// The trigger behind a goal line. The ball's collider sits on a child object, so the Ball is
	/// read from the parent; only a ball in play scores, so a scored ball does not count twice.
	/// </summary>
	void OnTriggerEnter(Collider collid){

		Ball b = collid.transform.parent.GetComponent<Ball>();
		if (b.isPlaying()) {
			bramka.handleScored(b);
		}
	}
}
