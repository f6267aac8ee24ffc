/*
 * Plays an array's clips one per call, either in array order or in a shuffled order that is
 * reshuffled each time the list runs out. init must run before play, since it builds the play
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundBank : MonoBehaviour {

    public AudioClip[] clips;
    public AudioSource audSource;
    public ClipType type;
    protected List<AudioClip> clipsArr;
    protected int currentClipIndex;
    public bool randomClips = true;

    public void init(){
        if(!randomClips)
        {
            clipsArr = new List<AudioClip>();
            for(int i =0; i < clips.Length;i++){
                clipsArr.Add(clips[i]);
            }

        }else
        {
            reinitRandom();

        }

        currentClipIndex = 0;
    }

    public void play(){
        audSource.clip = clipsArr[currentClipIndex];
        audSource.Play();

        currentClipIndex++;
        // After the last clip the order restarts from the beginning, reshuffling first in random
        // mode.
        if(currentClipIndex > clipsArr.Count - 1){//reinit
            reinit();

        }

    }


    public void play(int index){
        currentClipIndex = index;
        // Plays directly from clips and bypasses the play order, but the next play() continues
        // clipsArr from this same index.
        audSource.clip = clips[currentClipIndex];
        audSource.Play();
    }

    protected void reinit(){
        if(randomClips)
        {
            reinitRandom();

        }

        currentClipIndex = 0;
    }

    public void stop(){
        Debug.Log("Stopping music");
        audSource.Stop();
    }

    protected void reinitRandom(){
        List<AudioClip> clipsCache = new List<AudioClip>();
        clipsArr = new List<AudioClip>();
        for(int i =0; i < clips.Length;i++){
            clipsCache.Add(clips[i]);
        }

        while(clipsCache.Count > 0){
            // Draws without replacement: with 3 clips left, a Random.value of 0.5 picks index 1;
            // Min covers a Random.value of exactly 1.
            int index = (int)Mathf.Min(Random.value*clipsCache.Count, clipsCache.Count - 1);
            AudioClip clip = clipsCache[index];
            clipsArr.Add(clip);
            clipsCache.RemoveAt(index);
        }
    }
}
