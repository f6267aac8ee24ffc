/*
 * Routes mouse or touch drags to one FlagsBar at a time. init copies the bar list and the camera,
 * and handleTouch is called by the owner each frame. It raycasts against
 * GameEngine.touchScrollMask and locks onto the bar whose child collider was hit. While the button
 * is held it feeds that bar the hit x, and it ends the scroll through resetInput when the button
 * is released or the ray leaves the mask.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrolledBarsInputHandler : MonoBehaviour {
    protected List<FlagsBar> bars;
    protected FlagsBar scrolledBar;
    protected Vector3 touchPos;
    protected float lastPosX;
    protected Camera guiCamera;
    protected float minScrollDelta = 10;

    public void init(List<FlagsBar> scrolledBars,Camera cam){
        bars = new List<FlagsBar>();
        bars.AddRange(scrolledBars);
        guiCamera = cam;
    }

    /// <summary>
    /// Ends the current scroll at the pointer's hit x if the ray still lands on the scroll layer,
    /// else at the last recorded x, then unlocks the bar. With no bar locked it only clears the
    /// field.
    /// </summary>
    public void resetInput(){
        if(scrolledBar != null){
            Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit rhit;
            if(Physics.Raycast(ray, out rhit, 100, GameEngine.touchScrollMask)){
                scrolledBar.onScrollEnd(rhit.point.x);
            } else {
                scrolledBar.onScrollEnd(lastPosX);
            }
        }
        scrolledBar = null;
    }

    public void handleTouch(){
        if(Input.GetMouseButtonDown(0)){
            Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit rhit;
            if(Physics.Raycast(ray, out rhit, 100, GameEngine.touchScrollMask)){
                if(scrolledBar == null){
                    for(int i = 0;i < bars.Count;i++)
                        if(rhit.collider.transform.parent == bars[i].transform){
                            scrolledBar = bars[i];
                            scrolledBar.onScrollStart(rhit.point.x);
                            break;
                        }
                }
            } else {
                resetInput();
            }
        }
        if(Input.GetMouseButton(0)){
            Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit rhit;
            if(Physics.Raycast(ray, out rhit, 100, GameEngine.touchScrollMask)){
                if(scrolledBar == null){
                    for(int i = 0;i < bars.Count;i++)
                        if(rhit.collider.transform.parent == bars[i].transform){
                            scrolledBar = bars[i];
                            scrolledBar.onScrollStart(rhit.point.x);
                            break;
                        }
                }
                if(scrolledBar != null){
                    // Kept so resetInput can end the scroll at the last known x when the pointer
                    // is off the mask.
                    lastPosX = rhit.point.x;
                    scrolledBar.handleScrolling(rhit.point.x);
                }
            } else {
                resetInput();
            }
        } else if(Input.GetMouseButtonUp(0)){
            resetInput();
        }
    }
}
