/// <summary>
/// Result of the last match, seen from the player's team.
/// </summary>
public class MatchStats {
	public int shotGoals, lostGoals;
	public bool playerWon;
	public Team playerTeam, opponentTeam;
}
