/*
 * Fills a team card. Each optional part is updated only when it is assigned: the previous flag and
 * shirt are replaced, the four stat stripes are set from the team's stats for the player or the AI
 * side, and the highlighted or normal background is chosen.
 */
using UnityEngine;

public class TeamStatsObject : MonoBehaviour {
	public Transform flagPosition;
	public StatsStripe statsStripe;
	public StatsStripe attackStripe;
	public StatsStripe defenseStripe;
	public StatsStripe goalKeeperStripe;
	protected GameObject currentFlag;
	public SpriteText teamName;
	public Transform shirtLocation;
	protected GameObject shirt;
	public GameObject higlightedBack;
	public GameObject normalBack;
	public bool playerTeam = true;

	public void init(Team t, bool highlight = false) {

		// The old flag is destroyed even when flagPosition is unassigned, so in that case no flag
		// remains.
		if(currentFlag != null) {
			Destroy(currentFlag);
		}
		if(flagPosition != null) {
			currentFlag = Instantiate(t.flagPrefab,flagPosition.position,Quaternion.identity);
			currentFlag.transform.parent = transform;
		}

		if(statsStripe != null) {
			statsStripe.setValue(t.getTeamTotalStats(playerTeam));
		}

		if(attackStripe != null) {
			attackStripe.setValue(t.getAttackStats(playerTeam));
		}

		if(defenseStripe != null) {
			defenseStripe.setValue(t.getDefenseStats(playerTeam));
		}

		if(goalKeeperStripe != null) {
			goalKeeperStripe.setValue(t.getGoalKeeperStats(playerTeam));
		}

		if(teamName != null) {
			teamName.Text = t.teamName;
		}

		if(shirtLocation != null) {
			if(shirt != null) {
				Destroy(shirt);
			}
			// The shirt is parented to shirtLocation and centred on it, at scale 2.
			shirt = GUIController.createGUIShirt(t,2f);
			shirt.transform.parent = shirtLocation;
			shirt.transform.localPosition = Vector3.zero;
		}

		if(highlight) {
			if(higlightedBack != null) {
				higlightedBack.SetActive(true);
			}
			if(normalBack != null) {
				normalBack.SetActive(false);
			}
		}
		else {
			if(higlightedBack != null) {
				higlightedBack.SetActive(false);
			}
			if(normalBack != null) {
				normalBack.SetActive(true);
			}
		}
	}
}
