/*
 * Shows a copy of a trophy prefab as unlocked and doubled in size, under trophyLocation's parent
 * at its local position. It replaces any earlier copy, then brings in the hand panel.
 */
using UnityEngine;

public class TrophyHand : MonoBehaviour {
    public Transform trophyLocation;
    protected GameObject currentTrophy;
    public UIPanel movingHand;

    public void init(GameObject tropPrefab){
        if(currentTrophy != null){
            Destroy(currentTrophy);
        }
        currentTrophy = Instantiate(tropPrefab);
        var troph = currentTrophy.GetComponent<Trophy>();
        troph.setUnlocked(true, null);
        currentTrophy.transform.parent = trophyLocation.parent;
        currentTrophy.transform.localScale = new Vector3(2,2,1);
        currentTrophy.transform.localPosition = trophyLocation.localPosition;
        movingHand.BringIn();
    }
}
