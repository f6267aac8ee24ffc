/*
 * Intro screen pairing the opponent on top with the player on the bottom. init swaps in fresh flag
 * copies and names. show resets the panel scales, puts a stripe at its start and turns the stripe,
 * names and backs to one angle. Update then slides the stripe to its end over about a third of a
 * second and moves each MovingLabel.
 */
using UnityEngine;

public class VsScreen : GameScreen {
    public Transform stripeTr;
    public Transform startTransform;
    public Transform destTransform;

    public Transform topFPos;
    public Transform botFPos;

    protected GameObject topFlag;
    protected GameObject bottomFlag;

    public SpriteText topTeamName;
    public SpriteText bottomTeamName;
    public SpriteText topTeamNameLarge;
    public SpriteText bottomTeamNameLarge;

    public UIPanel topNamePanel;
    public UIPanel bottomNamePanel;

    public Transform topBack;
    public Transform bottomBack;

    protected float stripeSpeed = 3;
    protected float moveTime = 1;
    protected bool inited;

    public MovingLabel[] labels;

    protected float topHideTimeout = 2;
    protected float bottomHideTimeout = 0.3f;

    public void init(Team playerTeam,Team opponentTeam){
        topFlag = createFlag(opponentTeam.flagPrefab,topFlag);
        topFlag.transform.parent = topFPos;
        topFlag.transform.localPosition = Vector3.zero;
        topFlag.transform.localScale = new Vector3(1,1,1);
        bottomFlag = createFlag(playerTeam.flagPrefab,bottomFlag);
        bottomFlag.transform.parent = botFPos;
        bottomFlag.transform.localPosition = Vector3.zero;
        bottomFlag.transform.localScale = new Vector3(1,1,1);
        topTeamName.Text = opponentTeam.teamName;
        bottomTeamName.Text = playerTeam.teamName;

        topTeamNameLarge.Text = opponentTeam.teamName;
        bottomTeamNameLarge.Text = playerTeam.teamName;

        // Label start positions are saved once, on the first init, so later calls keep the
        // original positions.
        if(!inited){
            for(int i = 0;i < labels.Length;i++)
                labels[i].savePos();
            inited = true;
        }
    }

    protected GameObject createFlag(GameObject pref,GameObject oldFlag){
        if(oldFlag != null)
            Destroy(oldFlag);
        return Instantiate(pref);
    }

    public override void show(){
        base.show();
        moveTime = 0;
        // Panels 1 to 3 start collapsed: the first in both axes, the others in height only. panels
        // needs at least four entries.
        panels[1].transform.localScale = new Vector3(0,0,1);
        panels[2].transform.localScale = new Vector3(1,0,1);
        panels[3].transform.localScale = new Vector3(1,0,1);
        stripeTr.transform.position = startTransform.position;
        // x and y are swapped so that 90 minus atan2 gives the angle of the start-to-dest line.
        // With start 2 units right of dest and level, atan2(2,0) is 90 degrees and the angle is 0,
        // so the stripe lies flat.
        float y = startTransform.position.x - destTransform.position.x;
        float x = startTransform.position.y - destTransform.position.y;

        float rotationAngleInRadians = (Mathf.Atan2(y, x));
        float rotationAngleInDegrees = 90 - (rotationAngleInRadians * 180/Mathf.PI);

        Vector3 rot = new Vector3(0,0,rotationAngleInDegrees);
        stripeTr.transform.eulerAngles = rot;
        topTeamName.transform.eulerAngles = rot;
        bottomTeamName.transform.eulerAngles = rot;
        topTeamNameLarge.transform.eulerAngles = rot;
        bottomTeamNameLarge.transform.eulerAngles = rot;

        topBack.eulerAngles = rot;
        bottomBack.eulerAngles = rot;

        for(int i = 0;i < labels.Length;i++)
            labels[i].show();
    }

    void Update(){
        handleStripe();
    }

    protected void handleStripe(){
        if(!isVisible()) return;
        // Runs only while the screen is visible, and the labels are moved every frame even after
        // the stripe stops.
        if(moveTime < 1){
            moveTime += Time.deltaTime * stripeSpeed;
            stripeTr.transform.position = Vector3.Lerp(startTransform.position,destTransform.position,moveTime);
        }

        for(int i = 0;i < labels.Length;i++)
            labels[i].move();
    }
}
