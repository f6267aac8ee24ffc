/*
 * Spins its transform about rotateAxis at currentSpeed degrees per second while rotating is set;
 * speed stays 0 until setInitSpeed, where a factor of 0.5 gives 360.
 */
using UnityEngine;

public class RotationgObject : MonoBehaviour {

    public Vector3 rotateAxis = new Vector3(0, 0, 1);
    public float currentSpeed, rotateSpeed = 720;
    public bool rotating = true;

    public void setInitSpeed(float fact){
        currentSpeed = rotateSpeed*fact;
    }

    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        if(rotating){
            transform.Rotate(rotateAxis*currentSpeed*Time.deltaTime);
        }
	}
}
