/*
 * Trigger volume that reports a ball entering it to the environment as an out of its configured
 * type, but only while that ball is playing.
 */
using UnityEngine;

public class OutColliders : MonoBehaviour {
	
	public OutType type;
	protected GeneralEnvironment environment;

	public bool shouldSwitchActive = true;

	public void init(GeneralEnvironment env){

		environment = env;

	}

	void OnTriggerEnter(Collider collid){
	
		Debug.Log("OUT COLLIDER HAS BALL "   + gameObject.name + " " + Time.time);
		Ball b = collid.transform.parent.GetComponent<Ball>();
		if (b.isPlaying()) {
			environment.handleOut(type, b);
		}

	}
}
