/*
 * Team picker: switchObject chooses a group index, which selects a flag list and a team list, and
 * the bar scrolls within that group. Each group change re-inits the bar with the group's flags and
 * tint. Each change of group or bar position refreshes teamStats for the team at the bar's
 * selected index. Switching with switchNext or switchPrev also changes the engine background.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamSelect : MonoBehaviour,ScrollListener {
	public SwitchObject switchObject;
	public FlagsBar bar;
	public TeamStatsObject teamStats;
	public bool player = true;
	protected List<List<ObjectId>> flags;
	protected List<List<Team>> teams;
	protected Color[] switchColors;
	protected float alphaColor = 0.8f;

	/// <summary>
	/// Forces the alpha of each continent color to 0.8 before the bar uses it as its tint.
	/// </summary>
	public virtual void init(List<List<ObjectId>> f, List<List<Team>> t, int topId) {
		flags = f;
		teams = t;
		switchColors = GameEngine.instance.guiController.continentsColors;
		for(int i = 0; i < switchColors.Length;i++) {
			switchColors[i] = new Color(switchColors[i].r,switchColors[i].g,switchColors[i].b,alphaColor);
		}
		switchObject.init(topId);
		updateCurrent(bar, switchObject);
		bar.setScrollListener(this);
	}

	public void onPressed(ObjectContainer cont) {
	}

	/// <summary>
	/// Reads the team id at the same index in the current group's team list, so flags and teams
	/// must be in matching order.
	/// </summary>
	public int getSelectedId() {
		int curInd = switchObject.getCurrentIndex();
		List<Team> teamsForInd = teams[curInd];
		int selectedInd = bar.getSelectedIndex();
		

		return teamsForInd[selectedInd].teamId;
	}

	public List<Team> getSelectedTeam() {
		int curInd = switchObject.getCurrentIndex();
		return teams[curInd];
	}
	
	public void switchNext() {
		switchObject.switchObject(true);
		GameEngine.instance.switchBackground(switchObject.getCurrentIndex());
		updateCurrent(bar,switchObject);
	}

	public void onScroll(bool left) {
		updateVals();
	}

	/// <summary>
	/// Jumps straight to a group without changing the background.
	/// </summary>
	public virtual void setSelected(int index) {
		Debug.Log("Selecting index: "+index);
		switchObject.init(index);
		updateCurrent(bar,switchObject);
	}

	public int getSwitchIndex() {
		return switchObject.getCurrentIndex();
	}

	protected void updateCurrent(FlagsBar bar,SwitchObject obj) {
		int index = obj.getCurrentIndex();
		List<ObjectId> flagsList = flags[index];
		bar.init(flagsList,switchColors[index],index);
		updateVals();
	}

	public List<Team> getSelectedTeams() {
		int index = switchObject.getCurrentIndex();
		return teams[index];
	}
	
	public void swipeLeft() {
		bar.swipeLeft();
	}
	
	public void swipeRight() {
		bar.swipeRight();
	}

	public void switchPrev() {
		switchObject.switchObject(false);
		GameEngine.instance.switchBackground(switchObject.getCurrentIndex());
		updateCurrent(bar,switchObject);
	}

	public void updateVals() {
		int switchInd = switchObject.getCurrentIndex();
		Debug.Log("Has ind: "+switchInd+" "+Time.time);
		List<Team> teamsInd = teams[switchInd];
		int teamInd = bar.getSelectedIndex();
		Debug.Log("Has selected: "+teamInd+" "+Time.time);
		teamStats.init(teamsInd[teamInd]);
	}
}
