/*
 * Screen showing the tower of fame with a highlight that carries the player's flag. init rebuilds
 * the tower, resets the tower and highlight positions and starts moving to the first match.
 * updateResult writes the score to the current cell and returns the medal index from TowerOfFame.
 * showMatch computes where the highlight and tower should end, and after half a second Update
 * lerps both there.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerFameScreen : GameScreen {
    public TowerOfFame towerOfFame;
    public Transform flagPosition;
    public GameObject flagContainer;
    protected GameObject flag1;

    public GameObject higlightObject;
    public Transform initialTowerPos;

    protected float animateSpeed = 2;
    protected Vector3 destHighPos;
    protected Vector3 destTowerPosition;
    protected float animateTime;
    protected Vector3 startHPos;
    protected Vector3 startTPos;
    protected bool animating;

    protected Vector3 initialHiglightLocalPos;
    void Awake(){
        initialHiglightLocalPos = higlightObject.transform.localPosition;
    }

    public void init(List<Team> teams,Team playerTeam){
        towerOfFame.init(teams);
        towerOfFame.transform.position = initialTowerPos.position;
        if(flag1 != null)
            Destroy(flag1);
        flag1 = Instantiate(flagContainer);
        flag1.GetComponent<FlagContainer>().initFromPrefab(playerTeam.flagPrefab, 0);
        flag1.transform.position = flagPosition.position;
        flag1.transform.parent = higlightObject.transform;

        higlightObject.transform.localPosition = initialHiglightLocalPos;

        showMatch(0);
    }

    public int updateResult(MatchStats stats,int currentIndex){
        towerOfFame.updateCurrentResult(stats.shotGoals,stats.lostGoals);
        towerOfFame.setCurrentIndex(currentIndex);
        return towerOfFame.checkMedalAchieved();
    }

    public void showNextMatch(){
        showMatch(towerOfFame.getCurrentMatchIndex());

    }

    protected void showMatch(int index){
        towerOfFame.setCurrentIndex(index);
        // The highlight is moved to the target cell only to read its local position there and its
        // height above this screen. It is then put back so the lerp starts from where it was.
        startHPos = higlightObject.transform.localPosition;
        higlightObject.transform.position = towerOfFame.getCurrentMatchCell().flagPosition.transform.position;
        destHighPos = higlightObject.transform.localPosition;
        float delta = higlightObject.transform.position.y - transform.position.y;
        Debug.Log("Diff in tower: "+delta);
        higlightObject.transform.localPosition = startHPos;
        animateTime = 0;
        destTowerPosition = initialTowerPos.localPosition;
        startTPos = towerOfFame.transform.localPosition;
        // If the cell is above this screen's origin the tower slides down by that height, so a
        // delta of 1.5 lowers it 1.5 units. Otherwise it goes to the local position of
        // initialTowerPos.
        if(delta > 0)
            destTowerPosition = towerOfFame.transform.localPosition - new Vector3(0,delta,0);
        Debug.Log("Dest tower position "+destTowerPosition+" "+Time.time);
        StartCoroutine(scheduledAnimation(0.5f));
    }



    protected System.Collections.IEnumerator scheduledAnimation(float time){
        yield return new WaitForSeconds(time);
        animating = true;
    }

    protected void animateTower(){
        if(!isVisible()) return;
        // animateSpeed 2 makes the move take half a second. showMatch resets animateTime, so a new
        // call restarts the motion.
        if(animating && animateTime < 1){
            animateTime += Time.deltaTime * animateSpeed;
            higlightObject.transform.localPosition = Vector3.Lerp(startHPos,destHighPos,animateTime);
            towerOfFame.transform.localPosition = Vector3.Lerp(startTPos, destTowerPosition, animateTime);
            if(animateTime >= 1)
                animating = false;
        }
    }

    void Update(){
        animateTower();
    }
}
