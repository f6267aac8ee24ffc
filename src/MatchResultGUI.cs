/*
 * Fills a match result panel. Two flag copies are built from flagContainer, placed at the left and
 * right anchors, and parented to this object. The title reads LAST with the score or NEXT with a
 * question mark.
 */
using UnityEngine;

public class MatchResultGUI : MonoBehaviour {
    public Transform leftFlagPos;
    public Transform rightFlagPos;
    public SpriteText resultText;
    public GameObject flagContainer;
    protected GameObject flag1;
    protected GameObject flag2;

    public SpriteText title;

    public void init(GameObject flag1p, GameObject flag2p, int goals1, int goals2,bool last){
        // Flags from an earlier init call are destroyed first, so repeated calls don't stack
        // copies.
        if(flag1 != null)
            Destroy(flag1);
        if(flag2 != null)
            Destroy(flag2);
        flag1 = Instantiate(flagContainer);
        flag1.GetComponent<FlagContainer>().initFromPrefab(flag1p, 0);
        flag1.transform.position = leftFlagPos.position;
        flag1.transform.parent = transform;

        flag2 = Instantiate(flagContainer);
        flag2.GetComponent<FlagContainer>().initFromPrefab(flag2p, 0);
        flag2.transform.position = rightFlagPos.position;
        flag2.transform.parent = transform;

        if(last)
            title.Text = "LAST";
        else
            title.Text = "NEXT";

        if(last)
            resultText.Text = ""+goals1+":"+goals2;
        else
            resultText.Text = "?";
    }
}
