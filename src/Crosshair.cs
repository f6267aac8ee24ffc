/*
 * Drives an aiming marker that sits on a player's position and turns toward the touch point
 * flattened to y = 0, while pushing an end marker outward as aiming builds. startAiming stores the
 * player, resets the aim factor to zero and shows the target line. handleAiming is then called
 * each frame: it raises the factor toward 1 at aimSpeed per second and recomputes the end distance
 * from the current touch distance. If the player transform is null, updateDest hides the lines and
 * switches to NOT_ACTIVE; reset does the same after moving the marker.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour {

	public Transform crosshairEnd;
	protected CrosshairState currentState;

	protected float dotDelta = 0.2f;
	
	protected float aimLen,aimSpeed = 5;
	
	public Transform touchPoint;

	protected float maxAimDist = 10;
	
	public DotedLine targetLine, touchLine;

	private Transform firstDotPositionDest, firstDotPositionTouch;

	protected Transform currentPlayerPos;
	
	protected float minTDist = 0.7f;
	
	protected float uncerteinityFactor;
	
	protected Vector3 minPoint, maxPoint;
	private Vector3 dCenter;
	private float vectMag,minMag,maxMag;
	
	protected bool increasing;
	
	public float touchPosDestFactor = 2;
	
	protected float aimFactor;
	
	protected bool touchLineActive;
	
	private float xx, zz;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
		private float distT;
	
		protected void updateDest(Vector3 touchP, float  currMinMaxFactor) {
		
			if(currentPlayerPos == null) {
		
				if(currentState != CrosshairState.NOT_ACTIVE) {
				
					currentState = CrosshairState.NOT_ACTIVE;
				
					targetLine.hideLine();
			
					if(touchLineActive) {
					
						touchLine.hideLine();
					
					}
				}
				return;
			}
		
			transform.position = currentPlayerPos.position;
		
			dCenter = currentPlayerPos.position-touchP;
		
			// The end distance is the player-to-touch distance scaled by touchPosDestFactor, then
			// clamped to [minTDist, maxAimDist]. For example, a 3 unit drag with factor 2 gives 6.
			vectMag = dCenter.magnitude*touchPosDestFactor;
		
			if(vectMag<minTDist) vectMag = minTDist;
		
			if(vectMag>maxAimDist) vectMag = maxAimDist;
		
			minMag = minTDist;
		
			if(minMag<0) minMag = 0f;
		
			maxMag = vectMag;
				
			// Interpolates from minTDist at factor 0 to the clamped distance at factor 1, so the
			// end marker grows outward as aiming builds. With a clamped 6 and factor 0.5, the
			// marker sits at 3.35.
			vectMag = Mathf.Lerp(minMag,maxMag,currMinMaxFactor);
	
				crosshairEnd.localPosition = new Vector3(vectMag,0,0);
	
	}
	
		public void updatePos(Transform pl) {
		
			transform.position = pl.position;
		
		}

		public void startAiming(Vector3 touchP, Transform playerPos, bool isPlayer){
	
			currentPlayerPos = playerPos;
			
			transform.position = playerPos.position;
		
			aimFactor = 0;
		
			setTouchPoint(touchP);

			updateDest(touchPoint.position,aimFactor);
	
			increasing = true;
	
			currentState = CrosshairState.AIMING;
	
			targetLine.show();
		
			touchLineActive = false;
		
			if(touchLineActive) {
			
				touchLine.show();
			
			}
		
			touchPoint.gameObject.SetActive(isPlayer);
	
		updateRotation(touchP);
	
	}
	
	protected void updateRotation(Vector3 touchP) {
		
		touchP = new Vector3(touchP.x,0,touchP.z);
		
			transform.LookAt(touchP);
    
	}
	
	protected void setTouchPoint(Vector3 touchP) {
		
		distT = Vector3.Distance(transform.position, touchP);
		
        if(distT<minTDist) distT = minTDist;
		
		// The touch point goes on the negative local x axis, never closer than minTDist.
		touchPoint.localPosition = new Vector3(-distT,0,0);
	}
	
	
	public bool isAiming() {
		
		return currentState == CrosshairState.AIMING;
	
	}
	
	public void handleAiming(Vector3 touchP){
	
		aimLen = Time.deltaTime*aimSpeed;
			
		if(increasing){
			
			aimFactor += aimLen;
			
			// Once the factor reaches 1 it is held there for the rest of this aim.
			if(aimFactor>=1) {
				
				aimFactor = 1;
			
				increasing = false;
				
			}
			
		}
		
		setTouchPoint(touchP);
		
		updateDest(touchPoint.position,aimFactor);
		
		targetLine.updateLine(transform.rotation);
		
		if(touchLineActive) {
		
			touchLine.updateLine(transform.rotation);
		
		}
		
		updateRotation(touchP);
		
	}

	
	public Vector3 getDestination(){
		
		return crosshairEnd.position;
	}
	
	
	
	public bool notActive() {
		
		return currentState == CrosshairState.NOT_ACTIVE;
		
	}
	
	
	public void reset(Vector3 pos) {
		
		transform.position = pos;
		
		currentState = CrosshairState.NOT_ACTIVE;
		
		targetLine.hideLine();
		
		if(touchLineActive) {
		
			touchLine.hideLine();
		}
		
	}
}
