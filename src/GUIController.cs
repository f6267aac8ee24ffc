using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Owner of the menu screens and of the flows of the modes: team and kit choice, the VS screen,
/// the friendly match, the arcade tower, the cup, the shop, the options and the progress after a
/// match. The buttons of the scene call the public methods.
/// </summary>
public class GUIController : MonoBehaviour {
	public static float shirtsGUIScale = 3f;
	// One colour per continent, in the order of GameEngine.continents.
	public Color[] continentsColors;
	// The GUI player model the kit previews are made of, and its race.
	public Player guiPlayerPrefab;
	public RaceType shirtRace = RaceType.WHITE;

	public TopBar topBar;
	public GameScreen mainMenu;
	public ScrollableScreen teamSelectScreen;
	public TeamSelect teamSelect;
	public GameScreen shirtsScreen;
	public SelectShirtsObject selectShirts;
	public VsScreen vsScreen;
	public TowerFameScreen towerScreen;
	public GameScreen cupScreen;
	public GameObject tableRowPrefab;
	public Transform tablePosition;
	public float rowStep = 0.5f;
	public MatchResultGUI lastMatchGUI, nextMatchGUI;
	public WinnerScreen winnerScreen;
	public GameScreen endScreen;
	public MatchResultGUI endResult;
	public ShopScreen shopScreen;
	public OptionsScreen optionsScreen;
	public InAppProdUI[] inAppButtons;
	// The cup trophy of each continent, and the trophy of the whole tower.
	public Trophy[] trophies;
	public Trophy arcadeTrophy;

	// Seconds the VS screen is shown before the match starts.
	public float vsTime = 3f;
	public int winReward = 50;
	public int goalReward = 10;
	public int matchExperience = 10;

	protected GameEngine engine;
	protected GameScreen currentScreen;
	protected GameType mode;
	protected bool choosingPlayer;
	protected Team playerTeam, opponentTeam;
	protected int continentIndex;
	protected bool winnerNeeded;

	protected List<Team> arcadeOpponents;
	protected int arcadeWins;

	// Cup: the stats of every team in groups of 4, the group matches of each round (local slots),
	// the teams still in the knockout (null during the groups) and the last match of the player.
	protected List<CupStats> cupStats;
	protected int playerSlot;
	protected int cupRound;
	protected int[,] roundPairs = {{0,1,2,3},{0,2,1,3},{0,3,1,2}};
	protected List<Team> knockout;
	protected MatchStats lastStats;
	protected List<GameObject> rows = new List<GameObject>();

	public void init(GameEngine e) {
		engine = e;
		List<List<ObjectId>> flags = new List<List<ObjectId>>();
		List<List<Team>> teams = new List<List<Team>>();
		for(int i = 0; i < engine.continents.Count;i++) {
			List<ObjectId> ids = new List<ObjectId>();
			for(int k = 0; k < engine.continents[i].teams.Count;k++) {
				Team t = engine.continents[i].teams[k];
				ids.Add(new ObjectId(t.teamId, t.flagPrefab));
			}
			flags.Add(ids);
			teams.Add(engine.continents[i].teams);
		}
		teamSelect.init(flags, teams, 0);
		teamSelectScreen.scrollTouchHandler.init(new List<FlagsBar>{ teamSelect.bar }, engine.cam);
		shopScreen.init(CardsContainer.instance.getAllCards(), engine.cam);
		for(int i = 0; i < inAppButtons.Length;i++) {
			inAppButtons[i].init(engine);
		}
		updateMoney();
		showMainMenu();
	}

	/// <summary>
	/// A still GUI player in the team's kit, scaled by scale; the caller parents it.
	/// </summary>
	public static GameObject createGUIShirt(Team t, float scale, int shirtIndex = 0) {
		GUIController gui = GameEngine.instance.guiController;
		Player pl = Instantiate(gui.guiPlayerPrefab);
		pl.initForShirt(GameEngine.instance.skinGenerator, t, shirtIndex, gui.shirtRace);
		pl.transform.localScale = pl.transform.localScale*scale;
		return pl.gameObject;
	}

	protected GameScreen getScreen(GameScreenType type) {
		switch(type) {
		case GameScreenType.MAIN_SCREEN: return mainMenu;
		case GameScreenType.SELECT_TEAM:
		case GameScreenType.ARCADE_SELECT_TEAM:
		case GameScreenType.CUP_SELECT_TEAM: return teamSelectScreen;
		case GameScreenType.SELECT_TEAM_SHIRTS: return shirtsScreen;
		case GameScreenType.VS_SCREEN: return vsScreen;
		case GameScreenType.TOWER_OF_FAME: return towerScreen;
		case GameScreenType.CUP_SHOW_TABLE: return cupScreen;
		case GameScreenType.WINNER_SCREEN: return winnerScreen;
		case GameScreenType.END_SCREEN: return endScreen;
		case GameScreenType.SHOP: return shopScreen;
		case GameScreenType.OPTIONS: return optionsScreen;
		}
		return null;
	}

	/// <summary>
	/// Hides the current screen and shows the new one; the top bar is hidden during a match.
	/// </summary>
	protected void showScreen(GameScreenType type, string title) {
		if(currentScreen != null) {
			currentScreen.hide();
		}
		currentScreen = getScreen(type);
		if(currentScreen != null) {
			currentScreen.show();
		}
		if(type == GameScreenType.IN_GAME) {
			topBar.hide();
		}
		else {
			topBar.show();
			topBar.updateTitle(title);
		}
	}

	public void showMainMenu() {
		showScreen(GameScreenType.MAIN_SCREEN, "MENU");
	}

	public void showShop() {
		showScreen(GameScreenType.SHOP, "SHOP");
	}

	public void showOptions() {
		showScreen(GameScreenType.OPTIONS, "OPTIONS");
	}

	public void updateMoney() {
		topBar.updateMoney(PlayerStats.getInstance().getCurrentMoney());
	}

	public void onInAppsInitialised() {
		shopScreen.setReadyForInApps();
	}

	public void startFriendly() {
		startMode(GameType.FRIENDLY, GameScreenType.SELECT_TEAM, "FRIENDLY");
	}

	public void startArcade() {
		startMode(GameType.ARCADE, GameScreenType.ARCADE_SELECT_TEAM, "ARCADE");
	}

	public void startCup() {
		startMode(GameType.CUP, GameScreenType.CUP_SELECT_TEAM, "CUP");
	}

	protected void startMode(GameType type, GameScreenType screen, string title) {
		mode = type;
		choosingPlayer = true;
		showScreen(screen, title);
		engine.switchBackground(teamSelect.getSwitchIndex());
	}

	/// <summary>
	/// The team under the bar is chosen (the player's, then in a friendly the opponent, which must
	/// differ), and its kit is chosen next.
	/// </summary>
	public void confirmTeam() {
		Team t = teamSelect.getSelectedTeams()[teamSelect.bar.getSelectedIndex()];
		if(choosingPlayer) {
			playerTeam = t;
			continentIndex = teamSelect.getSwitchIndex();
		}
		else if(t == playerTeam) {
			return;
		}
		else {
			opponentTeam = t;
		}
		// The listener is called inside init, so the team is set first.
		selectShirts.player = choosingPlayer;
		selectShirts.init(t, onSelectShirt, true);
		showScreen(GameScreenType.SELECT_TEAM_SHIRTS, "SELECT SHIRT");
	}

	protected void onSelectShirt(bool player, int index) {
		(player ? playerTeam : opponentTeam).setShirtIndex(index);
	}

	public void confirmShirt() {
		if(mode == GameType.FRIENDLY && choosingPlayer) {
			choosingPlayer = false;
			showScreen(GameScreenType.SELECT_TEAM, "SELECT OPPONENT");
		}
		else if(mode == GameType.FRIENDLY) {
			showVs();
		}
		else if(mode == GameType.ARCADE) {
			startTower();
		}
		else {
			startCupRun();
		}
	}

	/// <summary>
	/// The "play" button of the tower and cup screens: the next opponent plays in its first kit.
	/// </summary>
	public void playNextMatch() {
		if(mode == GameType.ARCADE) {
			opponentTeam = arcadeOpponents[arcadeWins];
		}
		opponentTeam.setShirtIndex(0);
		showVs();
	}

	protected void showVs() {
		vsScreen.init(playerTeam, opponentTeam);
		showScreen(GameScreenType.VS_SCREEN, "VS");
		StartCoroutine(scheduledMatchStart(vsTime));
	}

	protected IEnumerator scheduledMatchStart(float t) {
		yield return new WaitForSeconds(t);
		float difficulty = getDifficulty();
		// Only the cup groups and the friendly may end in a draw.
		winnerNeeded = mode == GameType.ARCADE || (mode == GameType.CUP && knockout != null);
		showScreen(GameScreenType.IN_GAME, string.Empty);
		engine.startMatch(playerTeam, opponentTeam, difficulty, difficulty, winnerNeeded);
	}

	protected float getDifficulty() {
		PlayerStats ps = PlayerStats.getInstance();
		if(mode == GameType.ARCADE) {
			return ps.getArcadeDifficulty(arcadeWins);
		}
		if(mode == GameType.CUP) {
			int phase = 0;
			if(knockout != null) {
				// Final 4, semi 3, quarter 2, last 16 1; the groups are 0.
				phase = 5;
				for(int n = knockout.Count; n > 1; n /= 2) {
					phase--;
				}
			}
			return ps.getPhaseDifficulty(phase) + ps.getCompletedCupsDifficulty(getWonCups());
		}
		return ps.getMatchesNumberDifficulty();
	}

	/// <summary>
	/// Progress kept for every mode, then the next screen of the mode.
	/// </summary>
	public void onMatchEnded(MatchStats stats) {
		lastStats = stats;
		PlayerStats ps = PlayerStats.getInstance();
		int reward = stats.shotGoals*goalReward + (stats.playerWon ? winReward : 0);
		ps.increaseMatchesNumber();
		if(stats.playerWon) {
			ps.increaseWonMatch();
		}
		ps.increaseGoals(stats.shotGoals);
		ps.increaseMoney(reward);
		ps.increaseExperience(matchExperience + reward);
		updateMoney();

		if(mode == GameType.ARCADE) {
			onArcadeMatchEnded(stats);
		}
		else if(mode == GameType.CUP) {
			onCupMatchEnded(stats);
		}
		else {
			showEnd(stats);
		}
	}

	// The end screen's share button.
	public void shareMatch() {
		engine.shareReplay(lastStats);
	}

	protected void showEnd(MatchStats stats, bool runLost = false) {
		endResult.init(stats.playerTeam.flagPrefab, stats.opponentTeam.flagPrefab, stats.shotGoals, stats.lostGoals, true);
		string title = stats.playerWon ? "YOU WON" : (stats.shotGoals == stats.lostGoals && !winnerNeeded ? "DRAW" : "YOU LOST");
		showScreen(GameScreenType.END_SCREEN, runLost ? "YOU LOST" : title);
	}

	protected void showWinner(Trophy trophy) {
		winnerScreen.init(trophy);
		showScreen(GameScreenType.WINNER_SCREEN, "WINNER");
	}

	// Every other team of every continent, in continent order, one cell of the tower each.
	protected void startTower() {
		arcadeOpponents = new List<Team>();
		for(int i = 0; i < engine.continents.Count;i++) {
			for(int k = 0; k < engine.continents[i].teams.Count;k++) {
				if(engine.continents[i].teams[k] != playerTeam) {
					arcadeOpponents.Add(engine.continents[i].teams[k]);
				}
			}
		}
		arcadeWins = 0;
		showScreen(GameScreenType.TOWER_OF_FAME, "TOWER OF FAME");
		towerScreen.init(arcadeOpponents, playerTeam);
	}

	/// <summary>
	/// The result goes into the current cell and the tower moves to the next match (index = wins);
	/// a loss ends the run, the last win wins the tower.
	/// </summary>
	protected void onArcadeMatchEnded(MatchStats stats) {
		bool more = towerScreen.towerOfFame.hasMoreMatches();
		if(stats.playerWon) {
			arcadeWins++;
		}
		towerScreen.updateResult(stats, arcadeWins);
		if(!stats.playerWon) {
			showEnd(stats);
		}
		else if(!more) {
			showWinner(arcadeTrophy);
		}
		else {
			showScreen(GameScreenType.TOWER_OF_FAME, "TOWER OF FAME");
			towerScreen.showNextMatch();
		}
	}

	/// <summary>
	/// The first teamsForCup teams of the player's continent (the player's team takes the last place
	/// if it is not among them), in groups of 4.
	/// </summary>
	protected void startCupRun() {
		ContinentTeams c = engine.continents[continentIndex];
		List<Team> teams = c.teams.GetRange(0, c.teamsForCup);
		if(!teams.Contains(playerTeam)) {
			teams[teams.Count - 1] = playerTeam;
		}
		cupStats = new List<CupStats>();
		for(int i = 0; i < teams.Count;i++) {
			cupStats.Add(new CupStats(teams[i]));
		}
		playerSlot = teams.IndexOf(playerTeam);
		cupRound = 0;
		knockout = null;
		lastStats = null;
		opponentTeam = getCupOpponent();
		showCup();
	}

	protected Team getCupOpponent() {
		if(knockout != null) {
			return knockout[knockout.IndexOf(playerTeam) ^ 1];
		}
		int group = playerSlot/4*4;
		for(int p = 0; p < 4;p++) {
			if(group + roundPairs[cupRound, p] == playerSlot) {
				return cupStats[group + roundPairs[cupRound, p ^ 1]].getTeam();
			}
		}
		return null;
	}

	// The group of the slot, sorted by points, goal difference and goals.
	protected List<CupStats> getGroup(int slot) {
		List<CupStats> group = cupStats.GetRange(slot/4*4, 4);
		group.Sort(delegate(CupStats a, CupStats b) {
			if(a.getPoints() != b.getPoints()) {
				return b.getPoints() - a.getPoints();
			}
			int diff = (b.getGoalsShooted() - b.getGoalsLost()) - (a.getGoalsShooted() - a.getGoalsLost());
			return diff != 0 ? diff : b.getGoalsShooted() - a.getGoalsShooted();
		});
		return group;
	}

	/// <summary>
	/// The player's group table, the last and the next match.
	/// </summary>
	protected void showCup() {
		for(int i = 0; i < rows.Count;i++) {
			Destroy(rows[i]);
		}
		rows.Clear();
		List<CupStats> group = getGroup(playerSlot);
		for(int i = 0; i < group.Count;i++) {
			GameObject row = Instantiate(tableRowPrefab);
			row.transform.parent = tablePosition;
			row.transform.localPosition = new Vector3(0, -i*rowStep, 0);
			row.GetComponent<TableRow>().init(group[i], group[i].getTeam() == playerTeam);
			rows.Add(row);
		}
		lastMatchGUI.gameObject.SetActive(lastStats != null);
		if(lastStats != null) {
			lastMatchGUI.init(playerTeam.flagPrefab, lastStats.opponentTeam.flagPrefab, lastStats.shotGoals, lastStats.lostGoals, true);
		}
		nextMatchGUI.init(playerTeam.flagPrefab, opponentTeam.flagPrefab, 0, 0, false);
		showScreen(GameScreenType.CUP_SHOW_TABLE, engine.continents[continentIndex].continentName);
	}

	/// <summary>
	/// The player's result and plain random scores of the other matches of the round, then the next
	/// round, the knockout, the end of the run or the trophy.
	/// </summary>
	protected void onCupMatchEnded(MatchStats stats) {
		if(knockout == null) {
			for(int g = 0; g < cupStats.Count;g += 4) {
				for(int p = 0; p < 4;p += 2) {
					playGroupMatch(cupStats[g + roundPairs[cupRound, p]], cupStats[g + roundPairs[cupRound, p + 1]], stats);
				}
			}
			cupRound++;
			if(cupRound == 3) {
				startKnockout();
			}
		}
		else {
			List<Team> next = new List<Team>();
			for(int i = 0; i < knockout.Count;i += 2) {
				next.Add(playKnockoutMatch(knockout[i], knockout[i + 1], stats));
			}
			knockout = next;
		}

		if(knockout != null && !knockout.Contains(playerTeam)) {
			// Out of the cup: the run is lost, whatever the last match gave.
			showEnd(stats, true);
		}
		else if(knockout != null && knockout.Count == 1) {
			// The trophies dictionary: continent index -> cups won there.
			Dictionary<int,int> won = PlayerStats.getInstance().loadDictionary(DictionaryType.TROPHIES_DICT);
			won[continentIndex] = getWonCups() + 1;
			PlayerStats.getInstance().storeDictionary(DictionaryType.TROPHIES_DICT, won);
			showWinner(trophies[continentIndex]);
		}
		else {
			opponentTeam = getCupOpponent();
			showCup();
		}
	}

	// The winners and runners-up of groups A and B cross: A1-B2, B1-A2; a single group plays A1-A2.
	protected void startKnockout() {
		knockout = new List<Team>();
		for(int g = 0; g < cupStats.Count;g += 8) {
			List<CupStats> a = getGroup(g);
			if(g + 4 < cupStats.Count) {
				List<CupStats> b = getGroup(g + 4);
				knockout.Add(a[0].getTeam());
				knockout.Add(b[1].getTeam());
				knockout.Add(b[0].getTeam());
				knockout.Add(a[1].getTeam());
			}
			else {
				knockout.Add(a[0].getTeam());
				knockout.Add(a[1].getTeam());
			}
		}
	}

	protected void playGroupMatch(CupStats a, CupStats b, MatchStats stats) {
		int ga = randomGoals(a.getTeam());
		int gb = randomGoals(b.getTeam());
		if(a.getTeam() == playerTeam) {
			ga = stats.shotGoals;
			gb = stats.lostGoals;
		}
		else if(b.getTeam() == playerTeam) {
			ga = stats.lostGoals;
			gb = stats.shotGoals;
		}
		a.addMatch(ga, gb);
		b.addMatch(gb, ga);
	}

	protected Team playKnockoutMatch(Team a, Team b, MatchStats stats) {
		if(a == playerTeam || b == playerTeam) {
			return stats.playerWon ? playerTeam : (a == playerTeam ? b : a);
		}
		int ga = randomGoals(a);
		int gb = randomGoals(b);
		// A draw is settled by a coin toss, as by penalties.
		return ga > gb || (ga == gb && Random.value < 0.5f) ? a : b;
	}

	// 0 to 4 goals for a team of full strength.
	protected int randomGoals(Team t) {
		return (int)(Random.value*4.99f*t.getTeamTotalStats(false));
	}

	protected int getWonCups() {
		Dictionary<int,int> won = PlayerStats.getInstance().loadDictionary(DictionaryType.TROPHIES_DICT);
		return won.ContainsKey(continentIndex) ? won[continentIndex] : 0;
	}
}
