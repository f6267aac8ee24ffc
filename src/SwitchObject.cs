/*
 * Shows one object from the array at a time and steps forward or backward through it, wrapping at
 * both ends. init should run first to set the starting index and hide the others.
 */
using UnityEngine;

public class SwitchObject : MonoBehaviour
{
    
    public GameObject[] objects;
    protected int currentActiveIndex;

    // Start is called before the first frame update
    void Start()
    {}

    public void init(int ind){
        Debug.Log("Setting for ind: " + ind);
        this.currentActiveIndex = ind;
        for (int i=0;i<objects.Length;i++){
            objects[i].SetActive(currentActiveIndex == i);
        }
    }

    public void showNext(){
        this.switchObject(true);
    }

    public void showPrev(){
        this.switchObject(false);
    }

    public int getCurrentIndex(){
        return currentActiveIndex;
    }

    public void switchObject(bool next){
            // Hides the current object before the index moves, so only the new one ends up active.
            objects[currentActiveIndex].SetActive(false);
            if(next){
                // Modulo wraps forward; with 3 objects, index 2 becomes 0.
                currentActiveIndex = (currentActiveIndex+1) % objects.Length;
            } else {
                currentActiveIndex--;
                // Stepping back from 0 wraps to the last index.
                if(currentActiveIndex < 0){
                    currentActiveIndex = objects.Length-1;
                }
            }
            objects[currentActiveIndex].SetActive(true);    
    }
}
