/*
 * Moves and zooms a camera that views a target from a fixed offset. focusPlayer and focusPoint
 * ease from the current position to the target over about 1/speed seconds. followTransform skips
 * that ease, and a focused transform is tracked every frame with smoothing once the ease is over.
 * Update runs the shake first, and while a shake plays both following and zooming are paused. zoom
 * eases the orthographic size the same way, using its own time value that runs from 0 to 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class FollowCamera : MonoBehaviour {

	
	protected float focusSpeed = 1;
	
	
	protected Transform focusedTransform;
	public Camera thisCamera;
	
	protected Vector3 currentDelta;
	
	protected Vector3 focusDelta = new Vector3(0,15.75f,-12.25f);
	protected Vector3 focusTopDelta = new Vector3(0,15.75f,-17f);
	protected Vector3 focusCenterDelta = new Vector3(0,15.75f,-15.75f);
	
	protected Vector3 startPos, destPos;
	
	protected bool follow = false;
	
	protected float startSize = 20;
	protected float destSize = 5;
	
	protected float cornerSize = 7;
	
	protected float zoomTime = 5;
	
	protected float focusTime = 1;
	
	protected float zoomSpeed;
	
	float xx,zz;
	
	protected float minX = -3.9f;
	protected float maxX = 3.9f;
	
	
	protected float minZ = -22;
	protected float maxZ = -10;
	
	protected int basePoses = 7;
	
	protected float shakeSpeed = 10;
	
	protected float nextDiff = 0.2f;
	
	protected float shakeRadious = 0.3f;
	
	
	public void focusPlayer(Transform tr, bool bottomDelta, float speed) {
	
		focusedTransform = tr;
		
		focusSpeed = speed;
		
		currentDelta = bottomDelta ? focusDelta : focusTopDelta;
		
		destPos = focusedTransform.position+currentDelta;
		
		destPos = clampDest(destPos);
		
		startPos = transform.position;
		
		focusTime = 0;
		
		follow = false;
		
	}
	
	protected List<Vector3> shakePoses;
	
	protected bool shaking;
	
	protected int currentDestInd;
	
	public void playShake(float str) {
		
		shakePoses = new List<Vector3>();
	
		for(int a = 0; a<basePoses;a++) {
			
			// Random.insideUnitCircle is a Vector2, so each offset lies in the x-y plane with z
			// left at zero before the current position is added; basePoses targets are built.
			Vector3 pos = Random.insideUnitCircle;
			
			pos *= shakeRadious;
			
			pos+=transform.position;
			
			shakePoses.Add(pos);
			
		}
	
		shaking = true;
		
		currentDestInd = 0;
		
	}
	
	protected bool handleShake() {
	
		if(shaking) {
		
		transform.position = Vector3.Lerp(transform.position, shakePoses[currentDestInd], Time.deltaTime*shakeSpeed);
		
		// A target counts as reached within nextDiff units, because the per-frame Lerp only
		// approaches it; the shake ends after the last target.
		if(Vector3.Distance(transform.position, shakePoses[currentDestInd])<nextDiff) {
		
			currentDestInd++;
		
			if(currentDestInd>=shakePoses.Count) {
			
			shaking = false;
			
			}
			
		}
		
		return true;
		
		}
		
		return false;
		
	}
	
	public void focusPoint(Vector3 pos, float speed) {
		
		destPos = pos+focusCenterDelta;
		
		focusedTransform = null;
		
		focusSpeed = speed;
		
		startPos = transform.position;
		
		focusTime = 0;
	}
	
	
	public void focusCenter(Vector3 pos, float speed) {
	
	Debug.Log("Focus center "+Time.time);
		
	destPos = pos+focusCenterDelta;
		
		// Setting focusTime to 1 with a null target makes handleFollow do nothing, so the camera
		// stays where it jumped.
		focusTime = 1;
		
	transform.position = destPos;
		
	focusedTransform = null;
	
	}
	
	/// <summary>
	/// Only x is kept within [minX, maxX]; y and z pass through unchanged, so an x of 5 becomes
	/// 3.9.
	/// </summary>
	protected Vector3 clampDest(Vector3 d) {
		
		xx = d.x;
		
		if(xx>maxX) xx = maxX; 
		
		if(xx<minX) xx = minX;
		
		zz = d.z;
		
		return new Vector3(xx,d.y,zz);
		
	}
	
	void Awake() {

	}
	
	
	// Use this for initialization
	void Start () {
	}
	
	public void setZoomSize(float size) {
		
		thisCamera.orthographicSize = size;

	}
	
	public void zoom(float size, float speed) {
		
		startSize = thisCamera.orthographicSize;
		
		destSize = size; 
		
		zoomSpeed = speed;
		
		zoomTime = 0;
		
		
	}
	
	protected void handleFollow() {
		
		if(focusedTransform!=null && focusTime<1 && !follow) {
					
			focusTime+=Time.deltaTime*focusSpeed;
				
			transform.position = Vector3.Lerp(startPos, destPos,focusTime);
				
		
		} else if(focusedTransform!=null) {
					
				destPos = (focusedTransform.position+currentDelta);
					
				destPos = clampDest(destPos);
					
				// Tracking smooths at a fixed rate of 4 per second rather than at focusSpeed.
				transform.position = Vector3.Lerp(transform.position, destPos,Time.deltaTime*4);
					
			} else {
				
				if(focusTime<1) {
					
					focusTime+=Time.deltaTime*focusSpeed;
				
					transform.position = Vector3.Lerp(startPos, destPos,focusTime);
					
					}
			
			}
		
	}
	
	public void followTransform(Transform tr) {
		
		follow = true;
	
		focusedTransform = tr;
		
	}
						
	void Update () {
		
		if(!handleShake()) {
		
			handleFollow();
		
		handleZoom();}
		
	}
	
	
	protected void handleZoom() {
		
		if(zoomTime<1) {
		
			zoomTime+=zoomSpeed*Time.deltaTime;
		
			thisCamera.orthographicSize = Mathf.Lerp(startSize,destSize,zoomTime);
		
		
		}
		
	}
}
