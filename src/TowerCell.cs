/*
 * Sets up one cell of the tower. init builds a flag copy for the team, hides the result front and
 * activates the background for the cell type. It may also attach a medal copy at the flag pole.
 * setResult later reveals the front with the score.
 */
using UnityEngine;

public class TowerCell : MonoBehaviour {
    protected GameObject flag1;
    public GameObject flagContainer;
    public Transform flagPosition;
    public GameObject frontCell;
    public SpriteText resultLabel;
    public Transform flagPoleLocation;
    protected Team team;

    public GameObject[] cellBackgrounds;

    public Transform nextLocation;

    public void init(Team t, CellType type,GameObject medalPrefab){
        team = t;
        flag1 = Instantiate(flagContainer);
        flag1.GetComponent<FlagContainer>().initFromPrefab(team.flagPrefab, 0);
        flag1.transform.position = flagPosition.position;
        flag1.transform.parent = transform;
        resultLabel.Text = "";

        frontCell.SetActive(false);
        setBackground(type);
        if(medalPrefab != null)
            initMedal(medalPrefab);
    }

    protected void setBackground(CellType type){
        // The CellType value is used as an index into cellBackgrounds, and only that entry stays
        // active. An out-of-range value leaves all of them off.
        int i = (int)type;
        for(int k = 0;k < cellBackgrounds.Length; k++)
            if(i == k){
                if(!cellBackgrounds[k].activeInHierarchy)
                    cellBackgrounds[k].SetActive(true);
            } else
        if(cellBackgrounds[k].activeInHierarchy)
            cellBackgrounds[k].SetActive(false);
    }

    protected void initMedal(GameObject med){
        var med2 = Instantiate(med,flagPoleLocation.position,Quaternion.identity);
        med2.transform.parent = transform;
    }

    public void setResult(int goalsShooted,int goalsLost){
        frontCell.SetActive(true);
            resultLabel.Text = ""+goalsShooted+" : "+goalsLost;
    }
}
