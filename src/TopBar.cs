/*
 * Shows a screen title and the player's money, and keeps the plus button just left of the money
 * text.
 */
using UnityEngine;

public class TopBar : GameScreen {
    public SpriteText titleLabel;
    public SpriteText moneyLabel;
    public Transform plusButton;

    public void updateTitle(string title){
        titleLabel.Text = title;
    }

    public string getTitle(){
        return titleLabel.Text;
    }

    public void updateMoney(int money){
        Debug.Log("Updating money: "+money);
        moneyLabel.Text = ""+money;
             float w = moneyLabel.GetWidth(moneyLabel.Text);
        // The button sits the measured text width plus 0.21 units left of the label's position,
        // keeping its own y and z.
        Vector3 pos = moneyLabel.transform.position - Vector3.right * (w+0.21f);
        plusButton.position = new Vector3(pos.x,plusButton.position.y,plusButton.position.z);
    }

    
}
