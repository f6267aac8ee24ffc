// Jobs G1-G10: the menus and modes through GUIController and the screens, in the scene MatchScene
// and MenuScene build. The user's taps come from MenuTaps (the buttons' public methods,
// UIButton.Press, a finger dragging the scrolled bars), the matches are played by UserPlayer and
// shortened by the engine's phaseTimes. Then the rules the jobs rest on.
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test builds its own scene through Scene and drives it with direct GUIController and screen
/// calls, MenuTaps helpers and EngineHost frames; a test that passes one prefs path to two scenes
/// checks what a restart keeps.
/// </summary>
public class MenuTests : EngineTest
{
	const float Dt = MenuTaps.Dt;

	/// <summary>
	/// A unique temporary path per call, so no test reads progress another one saved; passing the
	/// same path to a second Scene is how the tests check what a restart reads back.
	/// </summary>
	static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "menu-" + Guid.NewGuid().ToString("N") + ".json");
	}

	// A fresh scene, prefs in the file, short matches; the first frame shows the main menu.
	static GameEngine Scene(string prefs = null)
	{
		Input.SetPointer(Vector3.zero, false);
		GameEngine e = MatchScene.Build(prefs ?? NewPrefs(), 7);
		e.phaseTimes = new float[] { 12f, 0.5f, 2f, 0.5f };
		EngineHost.Step(Dt);
		return e;
	}

	// Scene data of a weak computer side (wild aim, soft shots, slow players, a keeper who saves
	// little), so the user's wins the modes go on with come within short matches.
	static void Weaken(IEnumerable<Team> teams)
	{
		foreach (Team t in teams) {
			t.aiStats.playerSpeed = 1f;
			t.aiStats.randomnessFactor = 4f;
			t.aiStats.shootStrength = 2f;
			t.aiStats.goalKeeperInput = 0f;
			t.aiStats.playersInput = 0.5f;
		}
	}

	// From the VS screen through the match (UserPlayer for the user) back to the menus: the score
	// before any shoot-out (the one the menus show), and the difficulty the computer got.
	static (int me, int op, float difficulty) Play(GameEngine e)
	{
		UserPlayer user = new UserPlayer(e, 7);
		// Waits up to 10 s of frames for the VS screen to hand over to the match; the opponent and
		// the computer's difficulty are read only after this loop, once the match has set them.
		for (int i = 0; i < 10 / Dt && e.getState() == GameState.MAIN_MENU; i++) {
			EngineHost.Step(Dt);
		}
		Team a = e.environment.getPlayerTeam(), b = e.environment.getOpponentTeam();
		// The computer's difficulty is the share taken off the opponent's base timeMin: a handler
		// timeMin of 0.8 against a base of 1.0 gives 0.2, and the base itself gives 0.
		float difficulty = 1f - e.aiHandler.timeMin / b.aiStats.getTimeMin();
		int[] s = new int[2];
		// Up to 300 s of frames until the menus return; the assertion after the loop fails the
		// test if the match overran.
		for (int i = 0; i < 300 / Dt && e.getState() != GameState.MAIN_MENU; i++) {
			// The score is copied each frame only while getPenaltyKicks(true) returns null, so s
			// freezes at the last score before a shoot-out starts.
			if (e.getPenaltyKicks(true) == null) {
				s = new[] { a.getScore(), b.getScore() };
			}
			// The user's input goes in before the frame is stepped, since Step ends with
			// Input.EndFrame.
			user.Step();
			EngineHost.Step(Dt);
		}
		Assert.Equal(GameState.MAIN_MENU, e.getState());
		return (s[0], s[1], difficulty);
	}

	/// <summary>
	/// Object ids of a bar's entries in order; used both for team flag bars and for shop card bars.
	/// </summary>
	static int[] Ids(FlagsBar bar)
	{
		return bar.flags.Select(f => f.getObjId()).ToArray();
	}

	// The name of the flag shown under t.
	static string Flag(Component t)
	{
		// First throws if no such sprite exists, so a flag that is not there fails the test at
		// once.
		return t.GetComponentsInChildren<PackedSprite>().First(s => s.name.StartsWith("flag ")).name;
	}

	static string FlagOf(Team t)
	{
		// A flag copied from the team's prefab carries the prefab's name plus "(Clone)", which
		// Instantiate appends to a copied root.
		return t.flagPrefab.name + "(Clone)";
	}

	// The shirt a player (or kit preview) wears: a copy of the kit's.
	static string Shirt(Component p)
	{
		// Dropping "(Clone)" lets the name match the original skin's in the team's shirtSkins
		// list.
		return p.GetComponentInChildren<PlayerSkin>().shirtSkin.name.Replace("(Clone)", "");
	}

	[Fact]
	public void G1_TeamChoice_ContinentSwitch_FlagsScrolledByTouch_StatStripes()
	{
		GameEngine e = Scene();
		GUIController gui = e.guiController;
		TeamSelect ts = gui.teamSelect;
		gui.startFriendly();
		Assert.True(gui.teamSelectScreen.isVisible());
		// The bar opens on the first continent's teams, in the continent's order.
		Assert.Equal(e.continents[0].teams.Select(t => t.teamId), Ids(ts.bar));
		ts.switchNext();
		// Switching continent swaps the background and the switch indicator and refills the bar
		// with the next continent's teams.
		Assert.True(e.backgrounds.objects[1].activeInHierarchy && !e.backgrounds.objects[0].activeInHierarchy);
		Assert.True(ts.switchObject.objects[1].activeInHierarchy);
		Assert.Equal(e.continents[1].teams.Select(t => t.teamId), Ids(ts.bar));
		// A quick swipe from the first flag, three flags in 0.2 s (a flag a frame, off the flag under
		// the finger); the bar settles with the fourth in the middle.
		MenuTaps.drag(e, ts.bar, 3, 6);
		Assert.Equal(3, ts.bar.getSelectedIndex());
		// The chosen flag ends centred in the bar, to two decimals.
		Assert.Equal(0f, ts.bar.flags[3].transform.localPosition.x, 2);
		Team t2 = e.continents[1].teams[3];
		TeamStatsObject st = ts.teamStats;
		Assert.Equal(t2.teamName, st.teamName.Text);
		Assert.Equal(FlagOf(t2), Flag(st));
		// The total stripe shows total stats as a whole percent: 0.734 becomes 73.4 and rounds to
		// "73".
		Assert.Equal(Mathf.RoundToInt(t2.getTeamTotalStats(true) * 100).ToString(), st.statsStripe.valText.Text);
		// Each stat stripe is scaled from its initial width by the stat, so a stat of 0.5 halves
		// it.
		Assert.Equal(t2.getAttackStats(true) * st.attackStripe.initialWidth, st.attackStripe.stripe.width, 4);
		Assert.Equal(t2.getGoalKeeperStats(true) * st.goalKeeperStripe.initialWidth, st.goalKeeperStripe.stripe.width, 4);
		// The arrow back one flag, and the team under the bar is the one confirmed.
		ts.swipeRight();
		Team t1 = e.continents[1].teams[2];
		Assert.Equal(t1.teamName, st.teamName.Text);
		Assert.Equal(t1.getDefenseStats(true) * st.defenseStripe.initialWidth, st.defenseStripe.stripe.width, 4);
		// Confirming leads to the shirt screen, which shows one preview per kit, first kit then
		// second.
		gui.confirmTeam();
		Assert.True(gui.shirtsScreen.isVisible());
		Assert.Equal(new[] { t1.shirtSkins[0].name, t1.shirtSkins[1].name }, gui.selectShirts.GetComponentsInChildren<Player>().Select(Shirt));
	}

	[Fact]
	public void G2_ChosenKit_IsTheKitTheTeamPlaysIn()
	{
		GameEngine e = Scene();
		GUIController gui = e.guiController;
		gui.startArcade();
		Team me = MenuTaps.pickTeam(e, 0, 2);
		gui.confirmTeam();
		SelectShirtsObject so = gui.selectShirts;
		// The first kit is lit by default; switchShirtTwo moves the lit dot to the second.
		Assert.True(so.dots[0].on.activeInHierarchy);
		so.switchShirtTwo();
		Assert.True(so.dots[1].on.activeInHierarchy && !so.dots[0].on.activeInHierarchy);
		gui.confirmShirt();
		gui.playNextMatch();
		// The VS time and half a second more take the scene past the VS screen, as G3 shows.
		MenuTaps.wait(gui.vsTime + 0.5f);
		Team op = e.environment.getOpponentTeam();
		// The arcade's first opponent is the first team of the first continent, since the user
		// picked another.
		Assert.Same(e.continents[0].teams[0], op);
		// Keepers are left out, since they wear a keeper shirt rather than the team's kit (see
		// G7).
		Assert.All(me.getAllPlayers().Where(p => !p.isGoalKeeper()), p => Assert.Equal(me.shirtSkins[1].name, Shirt(p)));
		Assert.All(op.getAllPlayers().Where(p => !p.isGoalKeeper()), p => Assert.Equal(op.shirtSkins[0].name, Shirt(p)));
	}

	[Fact]
	public void G3_VsScreen_ShowsBothTeams_ThenTheMatchStarts()
	{
		GameEngine e = Scene();
		GUIController gui = e.guiController;
		gui.startFriendly();
		Team me = MenuTaps.pickTeam(e, 0, 0);
		gui.confirmTeam();
		gui.confirmShirt();
		Team op = MenuTaps.pickTeam(e, 0, 3);
		gui.confirmTeam();
		gui.confirmShirt();
		VsScreen vs = gui.vsScreen;
		Assert.True(vs.isVisible());
		Assert.Equal(op.teamName, vs.topTeamName.Text);
		Assert.Equal(me.teamName, vs.bottomTeamNameLarge.Text);
		Assert.Equal(FlagOf(op), Flag(vs.topFPos));
		Assert.Equal(FlagOf(me), Flag(vs.botFPos));
		// After one second the stripe has reached its destination, but the match has not begun.
		MenuTaps.wait(1f);
		Assert.True(Vector3.Distance(vs.destTransform.position, vs.stripeTr.position) < 0.001f);
		Assert.Equal(GameState.MAIN_MENU, e.getState());
		// A further vsTime starts the match against the chosen opponent and hides the VS screen.
		MenuTaps.wait(gui.vsTime);
		Assert.Equal(GameState.WAITING_FOR_START, e.getState());
		Assert.Same(op, e.environment.getOpponentTeam());
		Assert.False(vs.isVisible() || vs.panels[0].gameObject.activeInHierarchy);
	}

	[Fact]
	public void G4_Friendly_TwoDifferentTeams_Play_Result()
	{
		GameEngine e = Scene();
		GUIController gui = e.guiController;
		gui.startFriendly();
		Team me = MenuTaps.pickTeam(e, 1, 1);
		gui.confirmTeam();
		gui.confirmShirt();
		Assert.Equal("SELECT OPPONENT", gui.topBar.getTitle());
		// The user's own team cannot be the opponent.
		gui.confirmTeam();
		Assert.True(gui.teamSelectScreen.isVisible());
		Team op = MenuTaps.pickTeam(e, 0, 2);
		gui.confirmTeam();
		gui.confirmShirt();
		var r = Play(e);
		Assert.True(gui.endScreen.isVisible());
		// The title follows the score Play returned, the one before any shoot-out.
		Assert.Equal(r.me > r.op ? "YOU WON" : r.me == r.op ? "DRAW" : "YOU LOST", gui.topBar.getTitle());
		Assert.Equal(r.me + ":" + r.op, gui.endResult.resultText.Text);
		// The end screen shows the user's flag first, then the opponent's.
		Assert.Equal(new[] { FlagOf(me), FlagOf(op) }, gui.endResult.GetComponentsInChildren<FlagContainer>().Select(Flag));
	}

	[Fact]
	public void G5_Arcade_TowerResult_NextMatch_DifficultyRising()
	{
		GameEngine e = Scene();
		GUIController gui = e.guiController;
		gui.startArcade();
		Team me = MenuTaps.pickTeam(e, 0, 0);
		gui.confirmTeam();
		gui.confirmShirt();
		// Every team but the user's is weakened, so the user can climb the tower.
		Weaken(e.continents.SelectMany(c => c.teams).Where(t => t != me));
		TowerFameScreen tw = gui.towerScreen;
		TowerCell[] cells = tw.towerOfFame.GetComponentsInChildren<TowerCell>();
		Transform hl = tw.higlightObject.transform;
		// The flag's offset inside the highlight, kept to check that the second run puts the new
		// flag on the same spot.
		Vector3 flagSpot = hl.GetComponentInChildren<FlagContainer>().transform.position - hl.position;
		// One cell per other team of every continent, in order.
		Assert.Equal(e.continents.SelectMany(c => c.teams).Where(t => t != me).Select(FlagOf), cells.Select(Flag));
		gui.playNextMatch();
		var first = Play(e);
		Assert.True(tw.isVisible(), "the user lost the tower's first match");
		Assert.Equal(first.me + " : " + first.op, cells[0].resultLabel.Text);
		Assert.True(cells[0].frontCell.activeInHierarchy && !cells[1].frontCell.activeInHierarchy);
		// One match played moves the current index to the second cell.
		Assert.Equal(1, tw.towerOfFame.getCurrentMatchIndex());
		// 1.5 s lets the highlight move over the next cell.
		MenuTaps.wait(1.5f);
		Assert.True(Vector3.Distance(cells[1].flagPosition.position, hl.position) < 0.01f);
		gui.playNextMatch();
		// With the user as teams[0], cell 0 holds teams[1] and cell 1 holds teams[2], so the
		// second match is against teams[2].
		Assert.Equal(e.continents[0].teams[2].teamName, gui.vsScreen.topTeamName.Text);
		MenuTaps.wait(gui.vsTime + 0.5f);
		float second = 1f - e.aiHandler.timeMin / e.continents[0].teams[2].aiStats.getTimeMin();
		// Each match's difficulty is the arcade lookup for its tower index: index 0 for the first
		// match, 1 for the second.
		Assert.Equal(e.playerStats.getArcadeDifficulty(0), first.difficulty, 4);
		Assert.Equal(e.playerStats.getArcadeDifficulty(1), second, 4);
		Assert.True(second > first.difficulty);
		// Up the tower, which moves down from the fourth cell on: the highlight keeps to the cell.
		for (int k = 2; k <= 4; k++) {
			Play(e);
			Assert.True(tw.isVisible(), "the user lost the tower's match " + k);
			MenuTaps.wait(1.5f);
			Assert.True(Vector3.Distance(cells[k].flagPosition.position, hl.position) < 0.01f, "highlight off cell " + k);
			// After the fourth win no next match is started, leaving the run on the tower.
			if (k < 4) {
				gui.playNextMatch();
			}
		}
		// A second run: the highlight back on the first cell, with the new team's flag alone, on
		// its spot.
		gui.startArcade();
		Team other = MenuTaps.pickTeam(e, 1, 1);
		gui.confirmTeam();
		gui.confirmShirt();
		MenuTaps.wait(1.5f);
		// The cells are read again for the new run.
		cells = tw.towerOfFame.GetComponentsInChildren<TowerCell>();
		Assert.True(Vector3.Distance(cells[0].flagPosition.position, hl.position) < 0.01f);
		Assert.Equal(new[] { FlagOf(other) }, hl.GetComponentsInChildren<FlagContainer>().Select(Flag));
		Assert.True(Vector3.Distance(flagSpot, hl.GetComponentInChildren<FlagContainer>().transform.position - hl.position) < 0.01f);
	}

	[Fact]
	public void G6_Cup_GroupTable_LastAndNextMatch_Phases_WinnerTrophyKept()
	{
		GameEngine e = Scene();
		GUIController gui = e.guiController;
		gui.startCup();
		List<Team> teams = e.continents[0].teams;
		Team me = MenuTaps.pickTeam(e, 0, 0);
		gui.confirmTeam();
		gui.confirmShirt();
		// teams[0] is the user's pick here, so only the group's other three are weakened.
		Weaken(teams.Skip(1));
		(int me, int op, float difficulty) last = (0, 0, 0);
		for (int round = 0; round < 4; round++) {
			Assert.True(gui.cupScreen.isVisible(), "the user is out of the cup after round " + round);
			Assert.Equal("EUROPE", gui.topBar.getTitle());
			TableRow[] rows = gui.tablePosition.GetComponentsInChildren<TableRow>();
			Assert.Equal(4, rows.Length);
			// Every row has played as many matches as rounds have gone by.
			Assert.All(rows, row => Assert.Equal(round.ToString(), row.matches.Text));
			// Sorted by points, then goal difference, then goals; the user's row stands out.
			int[][] keys = rows.Select(row => new[] { int.Parse(row.points.Text), int.Parse(row.bilance.Text), int.Parse(row.goalsShooted.Text) }).ToArray();
			for (int i = 1; i < 4; i++) {
				Assert.True(keys[i - 1][0] > keys[i][0] || keys[i - 1][0] == keys[i][0] && (keys[i - 1][1] > keys[i][1] || keys[i - 1][1] == keys[i][1] && keys[i - 1][2] >= keys[i][2]));
			}
			TableRow mine = rows.Single(row => Flag(row) == FlagOf(me));
			// The user's row is marked by its points text taking seletedFontColor.
			Assert.Equal(mine.seletedFontColor, mine.points.color);
			Assert.Equal(round > 0, gui.lastMatchGUI.gameObject.activeInHierarchy);
			if (round > 0) {
				Assert.Equal(last.me + ":" + last.op, gui.lastMatchGUI.resultText.Text);
			}
			// The group rounds meet the group in turn; the final the other of the table's first two.
			Team next = round < 3 ? teams[round + 1] : teams.First(t => t != me && (Flag(rows[0]) == FlagOf(t) || Flag(rows[1]) == FlagOf(t)));
			Assert.Equal(new[] { FlagOf(me), FlagOf(next) }, gui.nextMatchGUI.GetComponentsInChildren<FlagContainer>().Select(Flag));
			// A match not yet played shows "?" as its result.
			Assert.Equal("?", gui.nextMatchGUI.resultText.Text);
			gui.playNextMatch();
			last = Play(e);
			// Group matches give the computer no difficulty; the final uses the phase lookup at
			// index 4.
			Assert.Equal(round < 3 ? 0f : e.playerStats.getPhaseDifficulty(4), last.difficulty, 4);
		}
		Assert.True(gui.winnerScreen.isVisible(), "the user lost the final");
		Assert.Equal("EUROPE CUP", gui.winnerScreen.trophyName.Text);
		Assert.Single(gui.winnerScreen.hand.GetComponentsInChildren<Trophy>());
		// The won cup is counted in entry 0 of the trophies dictionary and reaches the trophies
		// leaderboard.
		Assert.Equal(1, e.playerStats.loadDictionary(DictionaryType.TROPHIES_DICT)[0]);
		Assert.Equal(1, PlayGamesLeaderboards.GetBest("YOUR_TROPHIES_LEADERBOARD_ID"));
	}

	[Fact]
	public void G7_Shop_BrowseUnlockSelect_UsedNextMatch_CoinsThroughTheStore()
	{
		GameEngine e = Scene();
		GUIController gui = e.guiController;
		PlayerStats ps = e.playerStats;
		gui.showShop();
		ShopScreen shop = gui.shopScreen;
		// The ball cards, ids 30 to 32, open on the first one, which is already selected.
		Assert.Equal(new[] { 30, 31, 32 }, Ids(shop.cardsBar));
		Assert.Equal("CLASSIC BALL", shop.descriptionLabel.Text);
		Assert.Equal("SELECTED", shop.selectedLabel.Text);
		shop.nextCard();
		CardContainer golden = (CardContainer)shop.cardsBar.flags[1];
		Assert.Equal("?", shop.descriptionLabel.Text);
		// A locked card shows "?" as its description, along with the lock and the reward button.
		Assert.True(golden.lockObj.activeInHierarchy && shop.rewardButton.activeInHierarchy);
		// The reward button: an unwatched video leaves the card locked, a watched one unlocks it.
		e.watchVideoForCard();
		Assert.True(golden.lockObj.activeInHierarchy);
		RewardedVideo.SetWatched(true);
		e.watchVideoForCard();
		// The video is unset again, so the coins video pressed later pays nothing.
		RewardedVideo.SetWatched(false);
		Assert.Equal("GOLDEN BALL", shop.descriptionLabel.Text);
		Assert.False(golden.lockObj.activeInHierarchy);
		Assert.True(shop.selectButton.activeInHierarchy);
		// A tap on the card in the bar chooses it.
		MenuTaps.drag(e, shop.cardsBar, 0);
		Assert.Equal(31, ps.getSelectedBallId());
		Assert.Equal("SELECTED", shop.selectedLabel.Text);
		// Only the golden ball's card shows the tick.
		Assert.True(golden.tick.activeInHierarchy && !((CardContainer)shop.cardsBar.flags[0]).tick.activeInHierarchy);
		// The second category holds the goalie shirts, ids 40 to 42; the second of them is
		// unlocked straight away and chosen.
		shop.categoryButtons[1].selectingButton.Press();
		Assert.Equal(new[] { 40, 41, 42 }, Ids(shop.cardsBar));
		shop.nextCard();
		shop.unlockCurrentCard();
		shop.handleSelectCurrentCard();
		Assert.Equal(41, ps.getSelectedGoalieShirtId());

		// The coins category shows once the store is ready: prices from its catalogue, an unpaid
		// purchase and an unwatched video give nothing, a paid purchase its coins.
		Assert.True(shop.inAppButton.activeInHierarchy);
		shop.categoryButtons[2].selectingButton.Press();
		Assert.True(shop.buyObject.activeInHierarchy && !shop.cardsObject.activeInHierarchy);
		InAppProdUI[] b = gui.inAppButtons;
		// Prices come from the store's catalogue, and the fifth button offers a video in place of
		// a price.
		Assert.Equal(new[] { "0.99 $", "2.49 $", "3.99 $", "1.99 $", "WATCH VIDEO" }, b.Select(x => x.priceLabel.Text));
		Assert.Equal("3000", b[1].valueLabel.Text);
		Assert.True(b[4].watchBut.gameObject.activeInHierarchy && !b[4].buyBut.gameObject.activeInHierarchy);
		b[1].buyBut.Press();
		Assert.Equal("Purchase failed", e.getLastMessage());
		b[4].watchBut.Press();
		// Neither the unpaid purchase nor the unwatched video has added coins.
		Assert.Equal(0, ps.getCurrentMoney());
		BillingStore.SetPaid("coins_3000");
		// Once the product is marked paid, the same press adds its 3000 coins.
		b[1].buyBut.Press();
		Assert.Equal(3000, ps.getCurrentMoney());

		// The next match: the ball wears the chosen card, the user's keeper the chosen shirt, the
		// computer's keeper its own.
		MenuTaps.playMode(e, "friendly");
		Assert.Equal(31, e.ball.GetComponentInChildren<Card>().cardId);
		Assert.Equal(e.skinGenerator.goalKeeperSkins[1].shirtSkin.name, Shirt(e.environment.getPlayerTeam().getGoalKeeper()));
		Team op = e.environment.getOpponentTeam();
		Assert.Equal(op.goalKeeperShirt.name, Shirt(op.getGoalKeeper()));
	}

	[Fact]
	public void G8_Options_TogglesStoredAndKept()
	{
		string prefs = NewPrefs();
		GameEngine e = Scene(prefs);
		e.guiController.showOptions();
		ToggleBut[] t = e.guiController.optionsScreen.toggles;
		// A shown objects[0] means a toggle is on: music and sound start on, capturing off.
		Assert.Equal(new[] { true, true, false }, t.Select(x => x.objects[0].activeInHierarchy));
		Assert.True(e.musicBanks[(int)MusicType.MENU].audSource.isPlaying);
		// Pressing the shown half of a toggle flips it: the on half turns music off, and the off
		// half turns capturing on.
		t[(int)OptionsButtons.MUSIC].objects[0].GetComponent<UIButton>().Press();
		t[(int)OptionsButtons.CAPTURING].objects[1].GetComponent<UIButton>().Press();
		Assert.Equal(new[] { false, true, true }, t.Select(x => x.objects[0].activeInHierarchy));
		// Turning music off stops the menu music at once.
		Assert.False(e.musicBanks[(int)MusicType.MENU].audSource.isPlaying);
		Assert.False(e.playerStats.getMusic());

		// A new scene on the same prefs file reads the choices back: the music stays silent and
		// all three toggles keep their state.
		e = Scene(prefs);
		Assert.False(e.musicBanks[(int)MusicType.MENU].audSource.isPlaying);
		Assert.True(e.playerStats.getCapturing() && e.playerStats.getSound());
		e.guiController.showOptions();
		Assert.Equal(new[] { false, true, true }, e.guiController.optionsScreen.toggles.Select(x => x.objects[0].activeInHierarchy));
	}

	[Fact]
	public void G9_TopBar_TitlePerScreen_HiddenInMatch_Coins()
	{
		GameEngine e = Scene();
		GUIController gui = e.guiController;
		TopBar top = gui.topBar;
		var titles = new List<string> { top.getTitle() };
		gui.showShop();
		titles.Add(top.getTitle());
		gui.showOptions();
		titles.Add(top.getTitle());
		gui.startCup();
		titles.Add(top.getTitle());
		gui.confirmTeam();
		titles.Add(top.getTitle());
		gui.confirmShirt();
		titles.Add(top.getTitle());
		gui.playNextMatch();
		titles.Add(top.getTitle());
		// After confirmShirt the cup screen's title is the continent's name, and the VS screen's
		// title is "VS".
		Assert.Equal(new[] { "MENU", "SHOP", "OPTIONS", "CUP", "SELECT SHIRT", "EUROPE", "VS" }, titles);
		Assert.True(top.panels[0].gameObject.activeInHierarchy);
		MenuTaps.wait(gui.vsTime + 0.5f);
		// In the match the top bar and its first panel are hidden.
		Assert.False(top.isVisible() || top.panels[0].gameObject.activeInHierarchy);

		// A watched video's coins in the label, the plus button just left of them.
		RewardedVideo.SetWatched(true);
		gui.inAppButtons[4].watchBut.Press();
		Assert.Equal("50", top.moneyLabel.Text);
		// The plus button sits left of the label by the width of the coins text plus a fixed 0.21.
		Assert.Equal(top.moneyLabel.transform.position.x - top.moneyLabel.GetWidth("50") - 0.21f, top.plusButton.position.x, 4);
	}

	[Fact]
	public void G10_ProgressKeptThroughRestart_ScoresToLeaderboards()
	{
		string prefs = NewPrefs();
		GameEngine e = Scene(prefs);
		GUIController gui = e.guiController;
		gui.showShop();
		// Unlocks and selects the second goalie shirt, id 41, which the test looks for again after
		// the restart.
		gui.shopScreen.categoryButtons[1].selectingButton.Press();
		gui.shopScreen.nextCard();
		gui.shopScreen.unlockCurrentCard();
		gui.shopScreen.handleSelectCurrentCard();
		Weaken(e.continents[0].teams.Skip(1));
		MenuTaps.playMode(e, "cup");
		var r = Play(e);
		bool won = r.me > r.op;
		// Coins are goalReward per goal plus winReward for a win; experience is matchExperience
		// plus those coins. Two goals in a win give 2 × goalReward + winReward.
		int coins = r.me * gui.goalReward + (won ? gui.winReward : 0), exp = gui.matchExperience + coins;
		Assert.Equal(r.me, PlayGamesLeaderboards.GetBest("YOUR_GOALS_LEADERBOARD_ID"));
		Assert.Equal(won ? 1 : 0, PlayGamesLeaderboards.GetBest("YOUR_WINS_LEADERBOARD_ID"));
		// The goals leaderboard check means something only if the user scored.
		Assert.True(r.me > 0, "no goal to report");

		e = Scene(prefs);
		PlayerStats ps = e.playerStats;
		// Level comes from experience: 300 or more gives 2, 100 or more gives 1, anything less
		// gives 0. The second Scene makes the run count 2.
		Assert.Equal(new[] { coins, exp, exp >= 300 ? 2 : exp >= 100 ? 1 : 0, 1, won ? 1 : 0, 2 },
			new[] { ps.getCurrentMoney(), ps.getCurrentExperience(), ps.getPlayerLevel(), ps.getMatchesNumber(), ps.getWonMatchesNumber(), ps.getRunTimes() });
		Assert.Equal(coins.ToString(), e.guiController.topBar.moneyLabel.Text);
		// The goalie shirt chosen before the restart is still chosen and unlocked.
		Assert.Equal(41, CardsContainer.instance.getChosenGoalieShirt());
		Card keeper = CardsContainer.instance.getCard(CardType.GOALIE, 41);
		Assert.True(keeper.isUnlocked() && keeper.isSelected());
	}

	// ---- The rules the jobs rest on.

	[Fact]
	public void Rule_TableRow_PointsAndGoalDifference()
	{
		GameEngine e = Scene();
		CupStats a = new CupStats(e.continents[0].teams[0]), b = new CupStats(e.continents[0].teams[1]);
		// Team a gets a 3-0 win, a 1-1 draw and a 0-2 loss; team b gets one 0-2 loss.
		a.addMatch(3, 0);
		a.addMatch(1, 1);
		a.addMatch(0, 2);
		b.addMatch(0, 2);
		string[] Row(CupStats s, bool mine)
		{
			// Each row is a fresh copy of the table row prefab, filled by init.
			TableRow r = UnityEngine.Object.Instantiate(e.guiController.tableRowPrefab).GetComponent<TableRow>();
			r.init(s, mine);
			return new[] { r.matches, r.wins, r.draws, r.loses, r.goalsShooted, r.goalsLosts, r.bilance, r.points }.Select(x => x.Text).ToArray();
		}
		// For a: 3 matches, 1 win, 1 draw, 1 loss, 4 scored, 3 conceded, a difference of +1 and 3
		// + 1 = 4 points; a positive difference carries a plus sign.
		Assert.Equal(new[] { "3", "1", "1", "1", "4", "3", "+1", "4" }, Row(a, true));
		// For b: the single loss gives a difference of -2 and no points.
		Assert.Equal(new[] { "1", "0", "0", "1", "0", "2", "-2", "0" }, Row(b, false));
	}

	[Fact]
	public void Rule_Cup_KnockedOutInTheGroups_TheRunEndsLost()
	{
		GameEngine e = Scene();
		GUIController gui = e.guiController;
		gui.startCup();
		gui.confirmTeam();
		gui.confirmShirt();
		List<Team> teams = e.continents[0].teams;
		// Two heavy defeats, then a win: the two winners stay ahead, and the user is out.
		foreach (int[] r in new[] { new[] { 0, 5 }, new[] { 0, 5 }, new[] { 1, 0 } }) {
			// Each result goes straight to onMatchEnded as MatchStats between the group's first
			// two teams, with playerWon set from the score, and no match is played; the user ends
			// on 3 points with 1 goal for and 10 against.
			gui.onMatchEnded(new MatchStats { playerTeam = teams[0], opponentTeam = teams[1], shotGoals = r[0], lostGoals = r[1], playerWon = r[0] > r[1] });
		}
		Assert.True(gui.endScreen.isVisible());
		Assert.Equal("YOU LOST", gui.topBar.getTitle());
	}

	[Fact]
	public void Rule_TowerMedalCellsAndCellTypes()
	{
		GameEngine e = Scene();
		e.guiController.startArcade();
		e.guiController.confirmTeam();
		e.guiController.confirmShirt();
		TowerOfFame tower = e.guiController.towerScreen.towerOfFame;
		TowerCell[] cells = tower.GetComponentsInChildren<TowerCell>();
		// Medals on the 3rd and 7th cell; wooden backgrounds below the 3rd, bronze up to the 7th.
		Assert.Equal(new[] { 2, 6 }, Enumerable.Range(0, 7).Where(i => cells[i].GetComponentsInChildren<PackedSprite>().Any(s => s.name.StartsWith("medal"))));
		// The index of each cell's active background: 0 for the first three cells, 1 for the next
		// four.
		Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 1 }, cells.Select(c => Array.FindIndex(c.cellBackgrounds, g => g.activeInHierarchy)));
		var medal = new List<int>();
		for (int i = 0; i < 8; i++) {
			// checkMedalAchieved gives -1 everywhere except index 3 (0) and index 7 (1), the
			// indexes just past the medal cells 2 and 6.
			tower.setCurrentIndex(i);
			medal.Add(tower.checkMedalAchieved());
		}
		Assert.Equal(new[] { -1, -1, -1, 0, -1, -1, -1, 1 }, medal);
	}

	[Fact]
	public void Rule_DifficultyLookups()
	{
		PlayerStats ps = Scene().playerStats;
		// The twenty-five arcade levels rise without ever falling, from 0 to 0.45.
		float[] arcade = Enumerable.Range(0, 25).Select(ps.getArcadeDifficulty).ToArray();
		Assert.Equal(0f, arcade[0]);
		Assert.True(arcade.Zip(arcade.Skip(1), (x, y) => y >= x).All(up => up));
		Assert.Equal(0.45f, arcade[24]);
		// Cup phases 0 to 4 step up by 0.1.
		Assert.Equal(new[] { 0f, 0.1f, 0.2f, 0.3f, 0.4f }, Enumerable.Range(0, 5).Select(ps.getPhaseDifficulty));
		Assert.Equal(0.04f, ps.getCompletedCupsDifficulty(2), 5);
		// Four won matches give a difficulty of 0.004.
		for (int i = 0; i < 4; i++) {
			ps.increaseWonMatch();
		}
		Assert.Equal(0.004f, ps.getMatchesNumberDifficulty(), 5);
	}

	[Fact]
	public void Rule_Cards_FirstUnlocked_LockedNotChosen_UnlocksStoredOnce()
	{
		string prefs = NewPrefs();
		GameEngine e = Scene(prefs);
		ShopScreen shop = e.guiController.shopScreen;
		e.guiController.showShop();
		// Only the first ball starts unlocked.
		Assert.Equal(new[] { true, false, false }, CardsContainer.instance.balls.Select(c => c.isUnlocked()));
		// prevCard on the first card stays there, so the two nextCard calls land on the third
		// ball, id 32, as the unlock list shows.
		shop.prevCard();
		shop.nextCard();
		shop.nextCard();
		// Selecting the locked card leaves ball 30 chosen.
		shop.handleSelectCurrentCard();
		Assert.Equal(30, e.playerStats.getSelectedBallId());
		shop.unlockCurrentCard();
		// Unlocking twice stores id 32 only once.
		shop.unlockCurrentCard();
		Assert.Equal(new[] { 32 }, e.playerStats.loadList(ListType.UNLOCKED_CARDS));

		Scene(prefs);
		// The new scene reads the unlock back; the goalie shirts stay as they started.
		Assert.Equal(new[] { true, false, true }, CardsContainer.instance.balls.Select(c => c.isUnlocked()));
		Assert.Equal(new[] { true, false, false }, CardsContainer.instance.goalieShirts.Select(c => c.isUnlocked()));
	}

	[Fact]
	public void Rule_Store_UnpaidUnlessTheTestPays()
	{
		string prefs = NewPrefs();
		GameEngine e = Scene(prefs);
		// The fourth in-app button is the remove-ads product.
		InAppProdUI removeAds = e.guiController.inAppButtons[3];
		removeAds.buyBut.Press();
		Assert.True(e.playerStats.hasAds());
		Assert.Equal("Purchase failed", e.getLastMessage());
		BillingStore.SetPaid("remove_ads");
		removeAds.buyBut.Press();
		Assert.False(e.playerStats.hasAds());
		// The paid removal holds in a new scene on the same prefs.
		Assert.False(Scene(prefs).playerStats.hasAds());
	}
}
