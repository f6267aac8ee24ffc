/*
 * Drives Everyplay recording around a match. handleStart resets the per-match flags and starts
 * recording when capturing is enabled and Everyplay is ready. handleNewAction restarts the
 * recording on actions spaced more than minActionTime apart, until handleGoal flags a goal. share
 * stops recording, attaches metadata and opens the sharing dialog, and handleEnd stops any
 * recording when the match ends.
 */
using UnityEngine;

public class ReplaysManager : MonoBehaviour { 

    protected float lastGoalTime;
    protected bool hasGoal;
    protected bool hasMicrophone, capturing;
    protected float lastActionTime, shareDelta = 7;
    public CaptureType captureType;
    protected bool wasScored;
    protected float minActionTime = 10;

    void Start () {
        Debug.Log("Adding delegate");
        // Registers the readiness callback, which only logs the reported state.
        Everyplay.ReadyForRecording += OnReadyForRecording; 
    }

    public void OnReadyForRecording (bool enabled) { 
        Debug.Log("EVERYPLAY Enabled: "+enabled); 
    }

    public bool isAvailable(){
        return Everyplay.IsSupported() && Everyplay.IsReadyForRecording();
    }

    public void startRecording(bool microphone){
        Everyplay.StartRecording();
    }

    public void stopRecording(){
        Everyplay.StopRecording();
    }

    public void discardRecording(){
    }

    public bool isRecording(){
        return Everyplay.IsRecording();
    }

    public bool hasVideo(){
        return hasGoal;
    }

    public bool canShare(){
        // Sharing needs a recording that is still running, not merely a recorded goal.
        return isAvailable() && capturing && isRecording();
    }

    protected void shareVideo(string teamsString){
        if (Everyplay.IsRecording()) {
            Everyplay.StopRecording();
        }
        // Metadata is set after the recording has stopped and before the modal opens.
        Everyplay.SetMetadata("gameurl", GameEngine.sharingUrl); 
        Everyplay.SetMetadata("teams", teamsString);

        Everyplay.ShowSharingModal();
        // handleNewAction can restart recording again only with both hasGoal and wasScored
        // cleared; share clears the other one.
        hasGoal = false;
    }

    public void handleStart(bool microphone, bool captur){
        hasGoal = false;
        wasScored = false;
        lastActionTime = Time.time;
        hasMicrophone = microphone;
        capturing = captur;
        if(isAvailable()){
            if(capturing)
            {
                Debug.Log("Starting recording everyplay");
                startRecording(hasMicrophone);
            }
        }else{
            Debug.Log("NOT AVAILABLE REPLAYS EVERYPLAY");
        }
    }

    public bool hadGoal(){
        return wasScored;
    }

    public void handleEnd(){
        if(capturing && isAvailable()){
            capturing = false;
            if(isRecording()){
                stopRecording();
            }
        }

    }

    public void handleNewAction(float time){
        // Restarts at most once per 10 seconds of game time and stops restarting once a goal is
        // flagged, so after a goal the recording keeps running from its last restart.
        if(!wasScored && isAvailable() && capturing && !hasGoal && (Time.time - lastActionTime > minActionTime)){
            lastActionTime = Time.time;
            if (Everyplay.IsRecording()) {
                Everyplay.StopRecording();
            }

            Everyplay.StartRecording();
        }
    }

    public void resumeRecording(){
        // Only the EVERYPLAY capture type resumes, and only when no recording is running.
        if(captureType == CaptureType.EVERYPLAY && isAvailable() && !Everyplay.IsRecording()){
            Everyplay.StartRecording();
        }
    }

    public void share(string title){
        wasScored = false;
        shareVideo(title);
    }

    public void handleGoal(float time){
        lastGoalTime = Time.time;
        hasGoal = true;
        wasScored = true;
    }
}
