/*
 * Shows a speech bubble and an optional tick box. Text goes into label when a tick state other
 * than NO is given, and into labelCenter when it is NO. An empty string leaves the text and panel
 * as they are but still updates the tick box.
 */
using UnityEngine;

public class Chmurka : MonoBehaviour {
    public SpriteText label;
    public SpriteText labelCenter;
    public UIPanel chmurkaPanel;
    public GameObject oknoObject;
    public GameObject okObject;

    public GameObject noObject;

    public void showText(string text,TickState tick){
        if(text != string.Empty){
            if(tick != TickState.NO){
                label.Text = string.Empty+text;
                labelCenter.Text = string.Empty;
            } else {
                label.Text = string.Empty;
                labelCenter.Text = string.Empty+text;
            }
            chmurkaPanel.BringIn();
        }
        showTick(tick);
    }

    public void showTick(TickState tick){
        if(tick != TickState.NO){
            oknoObject.SetActive(true);
            okObject.SetActive(tick == TickState.OK);
            noObject.SetActive(tick == TickState.FAIL);
        } else {
            oknoObject.SetActive(false);
        }
    }

    public void hide(){
        chmurkaPanel.Dismiss();
    }
}
