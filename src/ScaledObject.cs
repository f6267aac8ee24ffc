/*
 * Pulses the object's scale back and forth between minScale and maxScale, starting from minScale.
 */
using UnityEngine;

public class ScaledObject : MonoBehaviour {

    public Vector3 minScale = new Vector3(0.9f, 0.9f, 1), maxScale = new Vector3(1.2f, 1.2f, 1);
    protected float scaleTime;
    public float scaleSpeed = 1;
    protected Vector3 startScale, destScale;
    protected bool up = true;
    public bool scaling = true;

	void Start () {
        startScale = minScale;
        destScale = maxScale;
        up = true;
        transform.localScale = startScale;
	}

    protected void handleScaling(){
        if(scaling){
            scaleTime+=Time.deltaTime*scaleSpeed;
            transform.localScale = Vector3.Lerp(startScale, destScale, scaleTime);
            // Lerp clamps t, so the frame that overshoots lands exactly on destScale. The ends
            // then swap and time restarts, and each half-cycle lasts 1 / scaleSpeed seconds (1
            // second at the default).
            if(scaleTime >= 1){
                up = !up;
                if(up){
                    startScale = minScale;
                    destScale = maxScale;
                }else{
                    startScale = maxScale;
                    destScale = minScale;
                }

                scaleTime = 0;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        handleScaling();
	}
}
