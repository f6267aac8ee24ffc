/// <summary>
/// One row of a cup group table: a team and its played matches.
/// </summary>
public class CupStats {
	protected Team team;
	protected int matches, wins, draws, losts;
	protected int goalsShooted, goalsLost;

	public CupStats(Team t) {
		team = t;
	}

	public void addMatch(int shot, int lost) {
		matches++;
		goalsShooted += shot;
		goalsLost += lost;
		if(shot > lost) {
			wins++;
		}
		else if(shot == lost) {
			draws++;
		}
		else {
			losts++;
		}
	}

	public Team getTeam() {
		return team;
	}

	public int getMatches() {
		return matches;
	}

	public int getWins() {
		return wins;
	}

	public int getDraws() {
		return draws;
	}

	public int getLosts() {
		return losts;
	}

	public int getGoalsShooted() {
		return goalsShooted;
	}

	public int getGoalsLost() {
		return goalsLost;
	}

	// 3 points for a win, 1 for a draw.
	public int getPoints() {
		return 3*wins + draws;
	}
}
