// The menus of the scene file in code (Unity's part): every screen GUIController and the screens
// use, with blank art, and the store console's catalogue. The menus hang in front of the camera,
// so the rays of the scrolled bars' touch handlers reach the bars wherever the match moved it; each
// screen's content sits in its panels, hidden until the screen is shown.
using UnityEngine;

public static partial class MatchScene
{
	// The layer of GameEngine.touchScrollMask.
	public const int BarLayer = 12;

	static partial void buildMenus(GameEngine e, GUIController gui, Transform root, Transform prefabs)
	{
		foreach (string[] p in new[] { new[] { "coins_1000", "0.99 $" }, new[] { "coins_3000", "2.49 $" }, new[] { "coins_5000", "3.99 $" }, new[] { "remove_ads", "1.99 $" } }) {
			BillingStore.SetProduct(p[0], p[1]);
		}
		Transform g = Make("Menus", e.cam.transform, new Vector3(0, 0, 10)).transform;
		GameObject flag = Add<FlagContainer>("flagContainer", prefabs, Vector3.zero).gameObject;
		// The kit previews: a still copy of the player (its script only dresses it).
		gui.guiPlayerPrefab = UnityEngine.Object.Instantiate(e.playerPrefab);
		gui.guiPlayerPrefab.name = "GUIPlayer";
		gui.guiPlayerPrefab.transform.parent = prefabs;
		gui.guiPlayerPrefab.enabled = false;

		TopBar top = Scr<TopBar>("TopBar", g);
		top.titleLabel = Txt("title", P(top), 0, 4.5f);
		top.moneyLabel = Txt("coins", P(top), 7, 4.5f);
		top.plusButton = T("plus", P(top), 6, 4.5f, 0);
		gui.topBar = top;
		gui.mainMenu = Scr<GameScreen>("MainMenu", g);

		// Team choice: the continent switch, the flags bar and the team's stats.
		ScrollableScreen ts = Scr<ScrollableScreen>("TeamSelectScreen", g);
		ts.scrollTouchHandler = ts.gameObject.AddComponent<ScrolledBarsInputHandler>();
		TeamSelect sel = Add<TeamSelect>("TeamSelect", P(ts), Vector3.zero);
		sel.switchObject = Add<SwitchObject>("continents", P(ts), new Vector3(0, 3.5f, 0));
		sel.switchObject.objects = e.continents.ConvertAll(c => Txt(c.continentName, sel.switchObject.transform, 0, 0, c.continentName).gameObject).ToArray();
		sel.bar = Bar("flags", P(ts), 2f, flag.GetComponent<FlagContainer>());
		TeamStatsObject st = Add<TeamStatsObject>("teamStats", P(ts), new Vector3(0, -1.5f, 0));
		st.flagPosition = T("flag", st.transform, -5, 0, 0);
		st.teamName = Txt("name", st.transform, -5, 1.2f);
		st.shirtLocation = T("shirt", st.transform, 5, -1, 0);
		st.statsStripe = Stripe("total", st.transform, 1f);
		st.attackStripe = Stripe("attack", st.transform, 0.3f);
		st.defenseStripe = Stripe("defense", st.transform, -0.4f);
		st.goalKeeperStripe = Stripe("goalKeeper", st.transform, -1.1f);
		sel.teamStats = st;
		gui.teamSelectScreen = ts;
		gui.teamSelect = sel;

		gui.shirtsScreen = Scr<GameScreen>("ShirtsScreen", g);
		SelectShirtsObject so = Add<SelectShirtsObject>("SelectShirts", P(gui.shirtsScreen), Vector3.zero);
		so.sh1Loc = T("shirt 1", so.transform, -3, 0, 0);
		so.sh2Loc = T("shirt 2", so.transform, 3, 0, 0);
		so.dots = new[] { OnOff("dot 1", so.transform, -0.5f), OnOff("dot 2", so.transform, 0.5f) };
		gui.selectShirts = so;

		// The VS screen: the stripe crossing, the flags and the names; panels 1-3 open in turn.
		VsScreen vs = Scr<VsScreen>("VsScreen", g, 4);
		Transform v = P(vs);
		vs.stripeTr = T("stripe", v, 0, 0, 0);
		vs.startTransform = T("stripeStart", v, -9, -3, 0);
		vs.destTransform = T("stripeEnd", v, 9, 3, 0);
		vs.topFPos = T("topFlag", v, 3, 2, 0);
		vs.botFPos = T("bottomFlag", v, -3, -2, 0);
		vs.topBack = T("topBack", v, 0, 2.5f, 0);
		vs.bottomBack = T("bottomBack", v, 0, -2.5f, 0);
		vs.topTeamName = Txt("topName", v, 3, 1);
		vs.bottomTeamName = Txt("bottomName", v, -3, -3);
		vs.topTeamNameLarge = Txt("topNameLarge", v, 0, 3.5f);
		vs.bottomTeamNameLarge = Txt("bottomNameLarge", v, 0, -3.5f);
		vs.labels = new[] { Moving(vs.topTeamNameLarge, 10), Moving(vs.bottomTeamNameLarge, -10) };
		gui.vsScreen = vs;

		// The tower of fame: cells stacked from the bottom, the highlight with the user's flag.
		TowerFameScreen tw = Scr<TowerFameScreen>("TowerScreen", g);
		Transform w = P(tw);
		TowerOfFame tower = Add<TowerOfFame>("tower", w, new Vector3(0, -3, 0));
		tower.firstCellPosition = T("firstCell", tower.transform, 0, 0, 0);
		tower.cellPrefab = cell(prefabs, flag);
		tower.medalPrefabs = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			tower.medalPrefabs[i] = Sprite("medal " + i, prefabs, Color.red).gameObject;
		}
		tw.towerOfFame = tower;
		tw.initialTowerPos = T("towerStart", w, 0, -3, 0);
		tw.higlightObject = Sprite("highlight", tower.transform, Color.red).gameObject;
		tw.flagPosition = T("userFlag", tw.higlightObject.transform, -1.5f, 0, 0);
		tw.flagContainer = flag;
		gui.towerScreen = tw;

		// The cup: the group table and the last and next match.
		gui.cupScreen = Scr<GameScreen>("CupScreen", g);
		gui.tableRowPrefab = row(prefabs, flag);
		gui.tablePosition = T("table", P(gui.cupScreen), -6, 2, 0);
		gui.lastMatchGUI = Result("last", P(gui.cupScreen), flag, 4, 1);
		gui.nextMatchGUI = Result("next", P(gui.cupScreen), flag, 4, -1);

		WinnerScreen win = Scr<WinnerScreen>("WinnerScreen", g);
		win.trophyName = Txt("trophyName", P(win), 0, 3);
		win.hand = Add<TrophyHand>("hand", P(win), Vector3.zero);
		win.hand.trophyLocation = T("trophy", win.hand.transform, 0, 1, 0);
		win.hand.movingHand = Add<UIPanel>("movingHand", win.hand.transform, Vector3.zero);
		win.animations = new[] { Add<SkeletonAnimation>("confetti 1", P(win), new Vector3(-5, 0, 0)), Add<SkeletonAnimation>("confetti 2", P(win), new Vector3(5, 0, 0)) };
		gui.winnerScreen = win;
		gui.trophies = e.continents.ConvertAll(c => Prize(c.continentName + " CUP", prefabs)).ToArray();
		gui.arcadeTrophy = Prize("TOWER OF FAME", prefabs);

		gui.endScreen = Scr<GameScreen>("EndScreen", g);
		gui.endResult = Result("result", P(gui.endScreen), flag, 0, 0);

		// The shop: the category buttons (the coins one shows once the store is ready), the cards
		// bar with its labels, and the coins panel.
		ShopScreen shop = Scr<ShopScreen>("ShopScreen", g);
		shop.scrollTouchHandler = shop.gameObject.AddComponent<ScrolledBarsInputHandler>();
		shop.categoryButtons = new[] { Category("balls", P(shop), 0), Category("keeper shirts", P(shop), 1), Category("coins", P(shop), 3) };
		shop.inAppButton = shop.categoryButtons[2].gameObject;
		shop.inAppButton.SetActive(false);
		shop.cardsObject = Make("cards", P(shop), Vector3.zero);
		shop.buyObject = Make("buy", P(shop), Vector3.zero);
		Transform cards = shop.cardsObject.transform;
		CardContainer cc = Add<CardContainer>("cardContainer", prefabs, Vector3.zero);
		cc.tick = Sprite("tick", cc.transform, Color.green).gameObject;
		cc.lockObj = Sprite("lock", cc.transform, Color.blue).gameObject;
		shop.cardsBar = Bar("cardsBar", cards, 1f, cc);
		shop.descriptionLabel = Txt("description", cards, 0, -1.5f);
		shop.selectedLabel = Txt("selected", cards, 0, -2.2f);
		shop.selectButton = Make("select", cards, new Vector3(0, -3, 0));
		shop.rewardButton = Make("unlock", cards, new Vector3(0, -3, 0));
		Transform buy = shop.buyObject.transform;
		gui.inAppButtons = new[] {
			InApp(buy, 0, ButtonType.CONSUMABLE, ProductsConsumable.COINS_1000, 1000),
			InApp(buy, 1, ButtonType.CONSUMABLE, ProductsConsumable.COINS_3000, 3000),
			InApp(buy, 2, ButtonType.CONSUMABLE, ProductsConsumable.COINS_5000, 5000),
			InApp(buy, 3, ButtonType.NONCONSUMABLE, 0, 0),
			InApp(buy, 4, ButtonType.VIDEO, 0, 50),
		};
		gui.shopScreen = shop;

		// Options: one toggle per OptionsButtons value, each look a button.
		OptionsScreen opt = Scr<OptionsScreen>("OptionsScreen", g);
		opt.toggles = new ToggleBut[3];
		for (int i = 0; i < 3; i++) {
			opt.toggles[i] = Add<ToggleBut>(((OptionsButtons)i).ToString(), P(opt), new Vector3(0, 1.5f - 1.5f * i, 0));
			opt.toggles[i].index = i;
			opt.toggles[i].objects = Two(opt.toggles[i].transform, true);
		}
		gui.optionsScreen = opt;
	}

	#region MENU HELPERS

	// A screen with n panels, hidden until it is shown; its content goes in the first.
	static S Scr<S>(string name, Transform parent, int n = 1) where S : GameScreen
	{
		S s = Add<S>(name, parent, Vector3.zero);
		s.panels = new UIPanel[n];
		for (int i = 0; i < n; i++) {
			s.panels[i] = Add<UIPanel>("panel " + i, s.transform, Vector3.zero);
			s.panels[i].gameObject.SetActive(false);
		}
		return s;
	}

	static Transform P(GameScreen s)
	{
		return s.panels[0].transform;
	}

	static SpriteText Txt(string name, Transform parent, float x = 0, float y = 0, string text = "")
	{
		SpriteText t = Add<SpriteText>(name, parent, new Vector3(x, y, 0));
		t.Text = text;
		return t;
	}

	// A scrolled bar on the touch layer: its background is the touch area, one collider that spans
	// the screen's width and stays while the containers move.
	static FlagsBar Bar(string name, Transform parent, float y, ObjectContainer container)
	{
		FlagsBar b = Make(name, parent, new Vector3(0, y, 0), BarLayer).AddComponent<FlagsBar>();
		b.containerPrefab = container;
		b.background = Sprite("background", b.transform, Color.white);
		b.background.gameObject.layer = BarLayer;
		Box(b.background.gameObject, Vector3.zero, new Vector3(18, b.spacing, 1));
		return b;
	}

	static StatsStripe Stripe(string name, Transform parent, float y)
	{
		StatsStripe s = Add<StatsStripe>(name, parent, new Vector3(-1, y, 0));
		s.stripe = Sprite("stripe", s.transform, Color.green);
		s.valText = Txt("value", s.transform, 2, 0);
		return s;
	}

	// The on and off looks of a two-state object; as buttons, each look takes the tap.
	static GameObject[] Two(Transform parent, bool buttons)
	{
		GameObject[] o = { Sprite("on", parent, Color.white).gameObject, Sprite("off", parent, Color.blue).gameObject };
		if (buttons) {
			o[0].AddComponent<UIButton>();
			o[1].AddComponent<UIButton>();
		}
		return o;
	}

	static OnOffObject OnOff(string name, Transform parent, float x)
	{
		OnOffObject d = Add<OnOffObject>(name, parent, new Vector3(x, -3, 0));
		GameObject[] o = Two(d.transform, false);
		d.on = o[0];
		d.off = o[1];
		return d;
	}

	static MovingLabel Moving(SpriteText t, float dx)
	{
		MovingLabel m = t.gameObject.AddComponent<MovingLabel>();
		m.startOffset = new Vector3(dx, 0, 0);
		return m;
	}

	static SwitchableButton Category(string name, Transform parent, int index)
	{
		SwitchableButton b = Add<SwitchableButton>(name, parent, new Vector3(-4 + 2 * index, 3.5f, 0));
		b.index = index;
		b.objects = Two(b.transform, false);
		b.selectingButton = b.gameObject.AddComponent<UIButton>();
		return b;
	}

	static InAppProdUI InApp(Transform parent, int row, ButtonType type, ProductsConsumable product, int value)
	{
		InAppProdUI b = Add<InAppProdUI>(type + " " + row, parent, new Vector3(0, 2 - row, 0));
		b.buttonType = type;
		b.typeCons = product;
		b.value = value;
		b.valueLabel = Txt("value", b.transform, -2, 0);
		b.priceLabel = Txt("price", b.transform, 2, 0);
		b.buyBut = Add<UIButton>("buy", b.transform, new Vector3(4, 0, 0));
		b.watchBut = Add<UIButton>("watch", b.transform, new Vector3(4, 0, 0));
		return b;
	}

	static MatchResultGUI Result(string name, Transform parent, GameObject flag, float x, float y)
	{
		MatchResultGUI m = Add<MatchResultGUI>(name, parent, new Vector3(x, y, 0));
		m.leftFlagPos = T("leftFlag", m.transform, -1.5f, 0, 0);
		m.rightFlagPos = T("rightFlag", m.transform, 1.5f, 0, 0);
		m.resultText = Txt("result", m.transform);
		m.title = Txt("title", m.transform, 0, 0.8f);
		m.flagContainer = flag;
		return m;
	}

	// A tower cell (prefab): the flag, the hidden front with the result, a background per cell
	// type, the medal's spot and where the next cell goes.
	static GameObject cell(Transform prefabs, GameObject flag)
	{
		TowerCell c = Add<TowerCell>("towerCell", prefabs, Vector3.zero);
		Transform t = c.transform;
		c.flagContainer = flag;
		c.flagPosition = T("flag", t, 0, 0, 0);
		c.frontCell = Make("front", t, Vector3.zero);
		c.resultLabel = Txt("result", c.frontCell.transform, 1.5f, 0);
		c.flagPoleLocation = T("pole", t, -1.5f, 0, 0);
		c.cellBackgrounds = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			c.cellBackgrounds[i] = Sprite(((CellType)i).ToString(), t, Color.blue).gameObject;
		}
		c.nextLocation = T("next", t, 0, 1.2f, 0);
		return c.gameObject;
	}

	// A group table row (prefab): the flag and a column per figure.
	static GameObject row(Transform prefabs, GameObject flag)
	{
		TableRow r = Add<TableRow>("tableRow", prefabs, Vector3.zero);
		Transform t = r.transform;
		r.flagContainer = flag;
		r.flagPosition = T("flag", t, 0, 0, 0);
		SpriteText[] c = new SpriteText[8];
		string[] names = { "matches", "wins", "draws", "loses", "goalsShooted", "goalsLost", "bilance", "points" };
		for (int i = 0; i < 8; i++) {
			c[i] = Txt(names[i], t, 1 + i, 0);
		}
		r.matches = c[0];
		r.wins = c[1];
		r.draws = c[2];
		r.loses = c[3];
		r.goalsShooted = c[4];
		r.goalsLosts = c[5];
		r.bilance = c[6];
		r.points = c[7];
		r.seletedFontColor = Color.red;
		r.backgroundSprite = Sprite("background", t, Color.blue);
		return r.gameObject;
	}

	static Trophy Prize(string name, Transform prefabs)
	{
		Trophy t = Add<Trophy>(name, prefabs, Vector3.zero);
		t.trophyName = name;
		Sprite("art", t.transform, Color.red);
		return t;
	}

	#endregion
}
