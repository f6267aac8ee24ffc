/*
 * Shows the won trophy's name and a hand holding its copy. Showing the screen turns on every
 * confetti skeleton and loops its "animation" track. Hiding the screen turns them all off.
 */
using UnityEngine;

public class WinnerScreen : GameScreen {
    public TrophyHand hand;
    public SpriteText trophyName;
    public SkeletonAnimation[] animations;

    public void init(Trophy currentTrophy){
        trophyName.Text = currentTrophy.trophyName;
        hand.init(currentTrophy.gameObject);
    }

    protected void playConfetti() {
        for(int i = 0;i < animations.Length;i++){
            animations[i].gameObject.SetActive(true);
            animations[i].state.SetAnimation(0, "animation", true);
        }
    }

    public override void show(){
        base.show();
        playConfetti();
    }

    public override void hide(){
        base.hide();
        for(int i = 0;i < animations.Length;i++)
            animations[i].gameObject.SetActive(false);
    }
}
