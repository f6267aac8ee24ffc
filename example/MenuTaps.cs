// The user's taps on the menus, as a person makes them: the public methods the scene's buttons
// invoke (GUIController's and the screens'), UIButton.Press() on the buttons with delegates, and a
// finger dragging a scrolled bar (Input.SetPointer, frame by frame, read by the screen's
// ScrolledBarsInputHandler). Used by Program and the tests.
using System;
using System.Linq;
using UnityEngine;

public static class MenuTaps
{
	public const float Dt = 1f / 30f;

	public static void wait(float seconds)
	{
		EngineHost.Run(seconds, Dt);
	}

	// Where the (orthographic) camera shows a world point.
	public static Vector3 screen(Camera c, Vector3 world)
	{
		Vector3 l = c.transform.InverseTransformPoint(world);
		return new Vector3((l.x / (c.orthographicSize * c.aspect) + 1) / 2 * Screen.width, (l.y / c.orthographicSize + 1) / 2 * Screen.height, 0);
	}

	/// <summary>
	/// A finger on the selected container drags the bar n places toward the later ones (n = 0 is
	/// a tap on it) over the given frames, lets go, and the bar settles.
	/// </summary>
	public static void drag(GameEngine e, FlagsBar bar, int n, int frames = 8)
	{
		Vector3 from = bar.flags[bar.getSelectedIndex()].transform.position;
		Vector3 to = from - bar.transform.rotation * Vector3.right * (n * bar.spacing);
		for (int i = 0; i <= frames; i++) {
			Input.SetPointer(screen(e.cam, Vector3.Lerp(from, to, (float)i / frames)), true);
			EngineHost.Step(Dt);
		}
		Input.SetPointer(screen(e.cam, to), false);
		wait(1f);
	}

	// Team i of continent c: the continent arrows, then the flags bar dragged to it.
	public static Team pickTeam(GameEngine e, int c, int i)
	{
		TeamSelect ts = e.guiController.teamSelect;
		while (ts.getSwitchIndex() != c) {
			ts.switchNext();
		}
		if (i != ts.bar.getSelectedIndex()) {
			drag(e, ts.bar, i - ts.bar.getSelectedIndex());
		}
		return e.continents[c].teams[i];
	}

	/// <summary>
	/// From the main menu to the kick-off of the mode's first match: the user plays the first team
	/// of the first continent in its away kit; a friendly's opponent is the second team.
	/// </summary>
	public static bool playMode(GameEngine e, string mode)
	{
		GUIController gui = e.guiController;
		if (mode == "friendly") {
			gui.startFriendly();
		} else if (mode == "arcade") {
			gui.startArcade();
		} else if (mode == "cup") {
			gui.startCup();
		} else {
			return false;
		}
		show(gui);
		pickTeam(e, 0, 0);
		gui.confirmTeam();
		show(gui);
		gui.selectShirts.switchShirtTwo();
		gui.confirmShirt();
		show(gui);
		if (mode == "friendly") {
			pickTeam(e, 0, 1);
			gui.confirmTeam();
			show(gui);
			gui.confirmShirt();
		} else {
			gui.playNextMatch();
		}
		show(gui);
		// The VS screen, then the kick-off.
		for (int i = 0; i < 10 / Dt && e.getState() == GameState.MAIN_MENU; i++) {
			EngineHost.Step(Dt);
		}
		return true;
	}

	// Prints the screen shown ("-" during a match) and the top bar's title.
	public static void show(GUIController gui)
	{
		GameScreen[] all = { gui.mainMenu, gui.teamSelectScreen, gui.shirtsScreen, gui.vsScreen, gui.towerScreen, gui.cupScreen, gui.winnerScreen, gui.endScreen, gui.shopScreen, gui.optionsScreen };
		GameScreen s = all.FirstOrDefault(x => x.isVisible());
		Console.WriteLine(string.Format("[{0,6:F1}s] screen {1} \"{2}\"", Time.time, s == null ? "-" : s.name, gui.topBar.getTitle()));
	}
}
