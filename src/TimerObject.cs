/*
 * Animates a two-part countdown dial and a pulsing scaledGwizdek. startRotating resets both
 * halves, restores their saved local positions and sets the turn rate. handleRotation is called by
 * the owner each frame. It turns the pink half during the first half of the time, then snaps it to
 * its end pose and turns the blue half until the full time. Meanwhile the scale swings between two
 * sizes.
 */
using UnityEngine;

public class TimerObject : MonoBehaviour {
    protected Vector3 destRot = new Vector3(0, 0, -180);
    protected Vector3 initialRotatedPinkPos;
    protected Vector3 initialBluePos;
    public Transform pinkRotating;
    public Transform blueRotating;
    public Transform rotatedPinkPos;

    protected float rotatingSpeed;
    protected float rotTime;
    protected float halfTime;
    protected float fullTime;
    protected bool rotating;

    public Transform scaledGwizdek;
    protected Vector3 maxScale = new Vector3(1.1f, 1.1f, 1);
    protected Vector3 minScale = new Vector3(0.8f, 0.8f, 1);
    protected Vector3 destScale;
    protected Vector3 startScale;
    protected float scaleTime;
    protected float scaleSpeed = 5;

    void Awake(){
        initialRotatedPinkPos = pinkRotating.localPosition;
        initialBluePos = blueRotating.localPosition;
    }

    public void startRotating(float destTime){
        pinkRotating.localPosition = initialRotatedPinkPos;
        blueRotating.localPosition = initialBluePos;

        pinkRotating.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        blueRotating.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        rotTime = 0;
        fullTime = destTime;
        halfTime = destTime / 2;
        // Each half turns 180 degrees in half the time, which is 360 degrees per full time; for 4
        // seconds that is 90 degrees a second.
        rotatingSpeed = 360 / destTime;
        scaledGwizdek.localScale = minScale;
        startScale = scaledGwizdek.localScale;
        destScale = maxScale;
        scaleTime = 0;

        rotating = true;
    }

    public void handleRotation(){
        if(!rotating) return;
        rotTime += Time.deltaTime;

        if(rotTime < halfTime){
            pinkRotating.Rotate(0, 0, -Time.deltaTime * rotatingSpeed);
        } else {
            // Once half time is reached the pink part is set to rotatedPinkPos and the -180 end
            // angle, so its end pose does not depend on summed frame steps.
            pinkRotating.localPosition = rotatedPinkPos.localPosition;
            pinkRotating.rotation = Quaternion.Euler(destRot);
        }
        if(rotTime > halfTime){
            if(rotTime < fullTime){
                blueRotating.Rotate(0, 0, -Time.deltaTime * rotatingSpeed);
            } else {
                blueRotating.rotation = Quaternion.Euler(destRot);
                rotating = false;
            }
        }
        // scaleSpeed 5 makes each swing take 0.2 seconds. When a swing ends the direction flips
        // and the reached scale becomes the new start.
        scaleTime += Time.deltaTime * scaleSpeed;
        scaledGwizdek.localScale = Vector3.Lerp(startScale, destScale, scaleTime);
        if(scaleTime >= 1){
            scaleTime = 0;
            if(destScale == maxScale) destScale = minScale;
            else destScale = maxScale;
            startScale = scaledGwizdek.localScale;
        }
    }
}
