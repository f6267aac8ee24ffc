/*
 * Fills one standings row from a team's cup statistics: it spawns the team's flag at a marker,
 * writes each count into its text field, shows the goal difference with a sign, and highlights the
 * row when it is the active one. Each init call adds another flag.
 */
using UnityEngine;

public class TableRow : MonoBehaviour
{

    public GameObject flagContainer;
    public Transform flagPosition;

    public SpriteText matches;
    public SpriteText wins;
    public SpriteText draws;
    public SpriteText loses;
    public SpriteText goalsShooted;
    public SpriteText goalsLosts;
    public SpriteText bilance;
    public SpriteText points;
    public Color seletedFontColor;

    public PackedSprite backgroundSprite;

    public void init(CupStats cpStats, bool active)
    {
        // The flag is placed in world space first, then parented, so it keeps the marker's
        // position.
        GameObject flag = Instantiate(this.flagContainer);
        flag.GetComponent<FlagContainer>().initFromPrefab(cpStats.getTeam().flagPrefab, 0);
        flag.transform.position = this.flagPosition.position;
        flag.transform.parent = transform;

        this.matches.Text = string.Empty + cpStats.getMatches();
        this.wins.Text = string.Empty + cpStats.getWins();
        this.draws.Text = string.Empty + cpStats.getDraws();
        this.loses.Text = string.Empty + cpStats.getLosts();
        this.goalsShooted.Text = string.Empty + cpStats.getGoalsShooted();
        this.goalsLosts.Text = string.Empty + cpStats.getGoalsLost();

        // Positive differences get an explicit "+", negatives already print "-", zero has no sign:
        // 5 scored and 3 conceded shows "+2", 2 and 4 shows "-2".
        int diff = cpStats.getGoalsShooted() - cpStats.getGoalsLost();
        string sign = diff > 0 ? "+" : string.Empty;
        if (diff == 0)
        {
            sign = string.Empty;
        }
        this.bilance.Text = sign + diff;

        this.points.Text = string.Empty + cpStats.getPoints();

        // Inactive rows keep the colours they already had.
        if (active)
        {
            this.backgroundSprite.Color = Color.white;
            this.matches.SetColor(this.seletedFontColor);
            this.wins.SetColor(this.seletedFontColor);
            this.draws.SetColor(this.seletedFontColor);
            this.loses.SetColor(this.seletedFontColor);
            this.goalsShooted.SetColor(this.seletedFontColor);
            this.goalsLosts.SetColor(this.seletedFontColor);
            this.bilance.SetColor(this.seletedFontColor);
            this.points.SetColor(this.seletedFontColor);
        }
    }
}
