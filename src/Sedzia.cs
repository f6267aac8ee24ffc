/*
 * Controls a skeleton-animated referee with a speech bubble. init picks one of three skins at
 * random. showText brings in the referee panels and fills the Chmurka bubble. It starts the
 * animation after a per-animation delay and sets a stop time from the text length. Update polls
 * the stop and hide times each frame and clears the talk track or dismisses the panels once each
 * time passes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Sedzia : MonoBehaviour {
    protected string[] skinNames = {"czarny","azjata","bialy"};
    protected string[] animationNames = {"wrzask","gadanie"};
    /// <summary>
    /// Delays, in seconds, before each animation starts, indexed by the SedziaAnim value just like
    /// animationNames.
    /// </summary>
    protected float[] animsTimeouts = {0.5f,0.5f};
    public SkeletonAnimation skeletonAnimation;
    public Chmurka chmurka;
    public UIPanel[] sedziaPanels;

    protected bool shouldHide;
    protected float hideTime;

    protected bool shouldStop;
    protected float stopTime;

    protected SedziaAnim currentAnimType;

    protected void playAnim(SedziaAnim animType){
        
        bool loop = false;
        // Only TALK loops, and stopTalk later clears it; the other animation plays once.
        if(animType == SedziaAnim.TALK) loop = true;

        string anim = animationNames[(int)animType];
        skeletonAnimation.state.SetAnimation(0, anim, loop);
    }

    public void init(){
        // Random.value may return exactly 1, so the index is held at 2, inside skinNames.
        int rand = (int)Mathf.Min(UnityEngine.Random.value * 3, 2);
        string skin = skinNames[rand];
        skeletonAnimation.initialSkinName = skin;
        skeletonAnimation.skeleton.SetSkin(skin);
        skeletonAnimation.skeleton.SetToSetupPose();
    }
    protected void activateAnimation(SedziaAnim anim){

    }

    public void scheduleStopTalk(float time){
        shouldStop = true;
        stopTime = Time.time + time;
    }

    public void hideSedzia(float hideTimeout){
        shouldHide = true;
        hideTime = Time.time + hideTimeout;
        // Talking is stopped half a second before the panels go. For a timeout under 0.5 the stop
        // time is already past and fires on the next Update.
        scheduleStopTalk(hideTimeout - 0.5f);
    }

    public void showText(string text,SedziaAnim animType, TickState tick = TickState.NO){

        shouldHide = false;
        shouldStop = false;
        // Talk lasts 0.2 seconds per character, so 15 characters give 3 seconds.
        float talkTime = text.Length*0.2f;
        scheduleStopTalk(talkTime);
        currentAnimType = animType;
        activateAnimation(currentAnimType);
        for(int i = 0;i < sedziaPanels.Length;i++)
            sedziaPanels[i].BringIn();
        chmurka.showText(text,tick);
        StartCoroutine(scheduledPlayAnim(animsTimeouts[(int)animType],animType));
    }

    public void showTick(TickState st){
        chmurka.showTick(st);
    }

    public void hide(){
        for(int i = 0;i < sedziaPanels.Length;i++)
            sedziaPanels[i].Dismiss();
        chmurka.hide();
    }

    void Update(){
        if(shouldStop){
            if(Time.time > stopTime){
                shouldStop = false;
                stopTalk();
            }
        }
        if(shouldHide){
            if(Time.time > hideTime){
                shouldHide = false;
                hide();
            }
        }
    }

    protected void stopTalk(){
        if(currentAnimType == SedziaAnim.TALK){
            skeletonAnimation.state.ClearTrack(0);
        }
    }

    protected System.Collections.IEnumerator scheduledPlayAnim(float t, SedziaAnim animType){
        yield return new WaitForSeconds(t);
        playAnim(animType);
    }
}
