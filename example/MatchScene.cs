// The scene file in code (Unity's part): the engine and everything its fields point at, the
// prefabs, the pitch and the team data. Art is blank: plain objects with sprites and texts where
// the scripts need them. The pitch is 9 wide (x -4.5..4.5) and 22 long (z -11..11), centre at 0.
using System;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using CodeStage.AntiCheat.ObscuredTypes;

public static partial class MatchScene
{
	// Layers besides the engine's: the ball's body (meets the ground only), the triggers only the
	// ball's trigger reaches (outs, goals, keeper watch), the players' bodies.
	public const int BallBodyLayer = 0, BallOnlyLayer = 13, PlayerLayer = 14;
	public const float HalfWidth = 4.5f, HalfLength = 11f, GoalHalfWidth = 1.2f;
	// How far the ball's trigger reaches from its middle (radius and contact margin): the outs and
	// the goal are placed by it, so the ball's middle decides.
	const float BallReach = 0.16f;

	// The menus' part (MenuScene.cs) fills the screens of the GUIController before the scene wakes.
	static partial void buildMenus(GameEngine e, GUIController gui, Transform root, Transform prefabs);

	static Transform prefabs;

	/// <summary>
	/// A fresh scene: engine reset, seeded random, prefs in prefsFile. Everything is built under an
	/// inactive root, which is activated last, so Awake runs with every field set.
	/// </summary>
	public static GameEngine Build(string prefsFile, int seed)
	{
		EngineHost.Reset();
		UnityEngine.Random.InitState(seed);
		ObscuredPrefs.SetStorePath(prefsFile);
		setLayers();
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		prefabs = holder.transform;
		GameObject rootGo = new GameObject("Scene");
		rootGo.SetActive(false);
		Transform root = rootGo.transform;

		// The engine first: its Awake loads the prefs the cards read in theirs.
		GameObject eg = Make("GameEngine", root, Vector3.zero);
		GameEngine e = eg.AddComponent<GameEngine>();
		e.playerStats = eg.AddComponent<PlayerStats>();
		e.playerStats.defBallId = 30;
		e.playerStats.deffGoalieShirtId = 40;
		e.phaseTimes = new float[] { 60f, 5f, 20f, 5f };
		e.cardsContainer = buildCards(root);
		e.guiController = Make("GUI", root, Vector3.zero).AddComponent<GUIController>();
		e.guiController.continentsColors = new Color[] { new Color(0.2f, 0.4f, 1f, 1f), new Color(1f, 0.6f, 0.1f, 1f) };
		e.skinGenerator = buildSkins(root);
		e.defaultGloves = Skin("defaultGloves", Color.white);
		buildCamera(e, root);
		e.environment = buildPitch(root);
		e.ball = buildBall(e.environment.transform);
		e.playerPrefab = buildPlayer();
		e.playerHandler = Make("PlayerHandler", root, Vector3.zero).AddComponent<TeamHandler>();
		e.aiHandler = Make("AIHandler", root, Vector3.zero).AddComponent<AITeamHandler>();
		e.crosshair = buildCrosshair(root);
		e.timer = buildTimer(root);
		e.sedzia = buildSedzia(root);
		ClipType[] clips = (ClipType[])Enum.GetValues(typeof(ClipType));
		e.soundBanks = new SoundBank[clips.Length];
		for (int i = 0; i < clips.Length; i++) {
			e.soundBanks[i] = Bank("sound " + clips[i], root, clips[i]);
		}
		string[] music = Enum.GetNames(typeof(MusicType));
		e.musicBanks = new SoundBank[music.Length];
		for (int i = 0; i < music.Length; i++) {
			e.musicBanks[i] = Bank("music " + music[i], root, ClipType.WHISTLE);
		}
		e.replays = Make("Replays", root, Vector3.zero).AddComponent<ReplaysManager>();
		e.gifCapturer = Make("GifCapturer", root, Vector3.zero).AddComponent<GifCapturer>();
		buildTeams(e, root);
		buildMenus(e, e.guiController, root, prefabs);
		rootGo.SetActive(true);
		return e;
	}

	// Only the pairs the scripts expect meet: the ball's body and the ground (bounces), the ball's
	// trigger and the outs, goals, keeper watch and players, and the foul and slide colliders and
	// the players.
	static void setLayers()
	{
		var meet = new HashSet<(int, int)> {
			(BallBodyLayer, GameEngine.touchColliderLayer),
			(GameEngine.ballColliderLayer, BallOnlyLayer), (GameEngine.ballColliderLayer, PlayerLayer),
			(GameEngine.foulColliderLayer, PlayerLayer), (GameEngine.wslizgColliderLayer, PlayerLayer),
		};
		for (int a = 0; a < 32; a++) {
			for (int b = a; b < 32; b++) {
				Physics.IgnoreLayerCollision(a, b, !meet.Contains((a, b)));
			}
		}
	}

	#region HELPERS

	public static GameObject Make(string name, Transform parent, Vector3 localPos, int layer = 0)
	{
		GameObject g = new GameObject(name);
		g.layer = layer;
		g.transform.parent = parent;
		g.transform.localPosition = localPos;
		return g;
	}

	public static T Add<T>(string name, Transform parent, Vector3 localPos) where T : Component
	{
		return Make(name, parent, localPos).AddComponent<T>();
	}

	static Transform T(string name, Transform parent, float x, float y, float z)
	{
		return Make(name, parent, new Vector3(x, y, z)).transform;
	}

	static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger = true)
	{
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.center = center;
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	// A trigger box between two corners in the parent's space, on its own object; z runs from z0 to
	// z1 on the side sz (1 top, -1 bottom).
	static BoxCollider Area(string name, Transform parent, float x0, float x1, float y0, float y1, float z0, float z1, float sz = 1f)
	{
		Vector3 min = new Vector3(x0, y0, Mathf.Min(sz * z0, sz * z1)), max = new Vector3(x1, y1, Mathf.Max(sz * z0, sz * z1));
		return Box(Make(name, parent, (min + max) / 2f, BallOnlyLayer), Vector3.zero, max - min);
	}

	static SphereCollider Sphere(GameObject g, Vector3 center, float radius, bool trigger = true)
	{
		SphereCollider c = g.AddComponent<SphereCollider>();
		c.center = center;
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	static Rigidbody Kinematic(GameObject g)
	{
		Rigidbody r = g.AddComponent<Rigidbody>();
		r.isKinematic = true;
		r.useGravity = false;
		return r;
	}

	static PackedSprite Sprite(string name, Transform parent, Color c)
	{
		PackedSprite s = Add<PackedSprite>(name, parent, Vector3.zero);
		s.color = c;
		return s;
	}

	// A blank kit part (prefab): a sprite seen from the front and one from the back.
	public static ElementSkin Skin(string name, Color c)
	{
		ElementSkin s = Add<ElementSkin>(name, prefabs, Vector3.zero);
		s.topObject = Sprite("top", s.transform, c).gameObject;
		s.bottomObject = Sprite("bottom", s.transform, c).gameObject;
		return s;
	}

	static SoundBank Bank(string name, Transform parent, ClipType type)
	{
		SoundBank b = Add<SoundBank>(name, parent, Vector3.zero);
		b.type = type;
		b.audSource = b.gameObject.AddComponent<AudioSource>();
		b.clips = new AudioClip[] { new AudioClip() };
		return b;
	}

	#endregion

	static CardsContainer buildCards(Transform root)
	{
		CardsContainer cc = Add<CardsContainer>("Cards", root, Vector3.zero);
		cc.balls = new List<Card>();
		cc.goalieShirts = new List<Card>();
		string[] balls = { "CLASSIC BALL", "GOLDEN BALL", "STREET BALL" };
		string[] shirts = { "GREEN KEEPER", "BLACK KEEPER", "PINK KEEPER" };
		for (int i = 0; i < 3; i++) {
			cc.balls.Add(Card(cc.transform, 30 + i, CardType.BALL, balls[i]));
			cc.goalieShirts.Add(Card(cc.transform, 40 + i, CardType.GOALIE, shirts[i]));
		}
		return cc;
	}

	static Card Card(Transform parent, int id, CardType type, string description)
	{
		Card c = Add<Card>("card " + id, parent, Vector3.zero);
		c.cardId = id;
		c.cardType = type;
		c.description = description;
		Sprite("art", c.transform, Color.white);
		return c;
	}

	// Faces per race, the player-skin prefab and one keeper kit per goalie shirt card.
	static SkinGenerator buildSkins(Transform root)
	{
		SkinGenerator sg = Add<SkinGenerator>("SkinGenerator", root, Vector3.zero);
		string[] races = Enum.GetNames(typeof(RaceType));
		sg.heads = new HeadsArray[races.Length];
		for (int i = 0; i < races.Length; i++) {
			sg.heads[i] = Add<HeadsArray>("heads " + races[i], sg.transform, Vector3.zero);
			sg.heads[i].elems = new ElementSkin[] { Skin("face " + races[i] + " 0", Color.white), Skin("face " + races[i] + " 1", Color.white) };
		}
		sg.playerSkinPrefab = Make("PlayerSkin", prefabs, Vector3.zero);
		sg.playerSkinPrefab.AddComponent<PlayerSkin>();
		Color[] kit = { Color.green, new Color(0.1f, 0.1f, 0.1f, 1f), new Color(1f, 0.4f, 0.7f, 1f) };
		sg.goalKeeperSkins = new PlayerSkin[kit.Length];
		for (int i = 0; i < kit.Length; i++) {
			PlayerSkin ps = Add<PlayerSkin>("keeper kit " + i, sg.transform, Vector3.zero);
			ps.shirtSkin = Skin("keeper shirt " + i, kit[i]);
			ps.legLeft = ps.legRight = Skin("keeper legs " + i, kit[i]);
			ps.glovesSkin = Skin("keeper gloves " + i, kit[i]);
			sg.goalKeeperSkins[i] = ps;
		}
		return sg;
	}

	// Orthographic, looking down at the centre from FollowCamera's centre offset.
	static void buildCamera(GameEngine e, Transform root)
	{
		GameObject g = Make("Camera", root, new Vector3(0f, 15.75f, -15.75f));
		g.tag = "MainCamera";
		g.transform.LookAt(Vector3.zero);
		e.cam = g.AddComponent<Camera>();
		e.cam.orthographic = true;
		e.cam.orthographicSize = e.defaultZoom;
		e.followCamera = g.AddComponent<FollowCamera>();
		e.followCamera.thisCamera = e.cam;
	}

	#region PITCH

	static Environment buildPitch(Transform root)
	{
		Environment env = Add<Environment>("Environment", root, Vector3.zero);
		Transform t = env.transform;
		env.boardCenter = T("boardCenter", t, 0, 0, 0);
		// Rows of the layout between these two; the corners are the pitch's top-left and
		// bottom-right.
		env.topPoint = T("topPoint", t, -4f, 0, 8.5f);
		env.bottomPoint = T("bottomPoint", t, 4f, 0, -8.5f);
		env.topCorner = T("topCorner", t, -HalfWidth, 0, HalfLength);
		env.bottomCorner = T("bottomCorner", t, HalfWidth, 0, -HalfLength);
		env.bramki = new Bramka[] { Goal(t, TeamSide.TOP, 1f), Goal(t, TeamSide.BOTTOM, -1f) };
		// The walk-in: from the entrances to two lines at the halfway line, 0.6 apart.
		env.topEntrancePosition = T("topEntrance", t, -HalfWidth - 1f, 0, 0.6f);
		env.bottomEntrancePosition = T("bottomEntrance", t, -HalfWidth - 1f, 0, -0.6f);
		env.topStartLocations = new Transform[] { T("topStart0", t, -3f, 0, 0.6f), T("topStart1", t, -2.4f, 0, 0.6f) };
		env.bottomStartLocations = new Transform[] { T("bottomStart0", t, -3f, 0, -0.6f), T("bottomStart1", t, -2.4f, 0, -0.6f) };
		// The shoot-out lines, computer's team left, user's right.
		env.leftPenLocations = new Transform[] { T("leftPen0", t, -4f, 0, 3f), T("leftPen1", t, -3.65f, 0, 3f) };
		env.rightPenLocations = new Transform[] { T("rightPen0", t, 0.5f, 0, 3f), T("rightPen1", t, 0.85f, 0, 3f) };
		env.playground = Add<Playground>("Playground", t, Vector3.zero);
		env.playground.tracePrefab = Make("trace", prefabs, Vector3.zero);
		env.playground.tracePrefab.AddComponent<PackedSprite>();
		Box(Make("ground", t, Vector3.zero, GameEngine.touchColliderLayer), new Vector3(0, -0.5f, 0), new Vector3(40f, 1f, 50f), false);
		// Out areas past the lines, so a ball is out once its middle has crossed; the goal lines
		// leave out the goal mouth, whose trigger is the goal's.
		float w = HalfWidth + BallReach;
		env.outColliders = new OutColliders[] {
			Out(t, OutType.LEFT, 1f, -w), Out(t, OutType.RIGHT, 1f, w),
			Out(t, OutType.TOP, 1f, 0), Out(t, OutType.BOTTOM, -1f, 0),
		};
		return env;
	}

	// Boxes gathered by one kinematic body, which takes their messages: a side out (at x) is one
	// box; a goal-line out (side sz) the boxes left and right of the goal, behind the net and over
	// the bar.
	static OutColliders Out(Transform parent, OutType type, float sz, float x)
	{
		float far = 20f, l = HalfLength + BallReach, g = GoalHalfWidth + BallReach, net = HalfLength + 1f;
		OutColliders o = Add<OutColliders>("out " + type, parent, Vector3.zero);
		o.type = type;
		Kinematic(o.gameObject);
		if (x != 0) {
			Area("area", o.transform, x < 0 ? -far : x, x < 0 ? x : far, -1f, far, -far, far);
			return o;
		}
		Area("left", o.transform, -far, -g, -1f, far, l, far, sz);
		Area("right", o.transform, g, far, -1f, far, l, far, sz);
		Area("back", o.transform, -g, g, -1f, far, net, far, sz);
		Area("over", o.transform, -g, g, 1.1f, far, l, net, sz);
		return o;
	}

	// A goal on the line z = s * HalfLength, its mouth 2.4 wide and 1 deep behind the line.
	static Bramka Goal(Transform parent, TeamSide side, float s)
	{
		Bramka b = Add<Bramka>("goal " + side, parent, new Vector3(0, 0, s * HalfLength));
		Transform t = b.transform;
		b.side = side;
		b.model = T("model", t, 0, 0, 0);
		b.maxDepthPoint = T("maxDepth", t, 0, 0, s * 0.6f);
		b.leftPoleCenter = T("leftPole", t, -GoalHalfWidth, 0, 0);
		b.rightPoleCenter = T("rightPole", t, GoalHalfWidth, 0, 0);
		b.goalKeeperPosition = T("keeper", t, 0, 0, -s * 0.5f);
		// Top-left, then bottom-right corner of the goal area.
		b.goalKeeperField = new Transform[] { T("areaTopLeft", t, -2f, 0, s > 0 ? 0 : 1.8f), T("areaBottomRight", t, 2f, 0, s > 0 ? -1.8f : 0) };
		b.penaltyPosition = T("penalty", t, 0, 0, -s * 3f);
		float m = GoalHalfWidth - BallReach;
		BoxCollider c = Area("net", t, -m, m, -1f, 0.8f, BallReach, 1f, s);
		c.gameObject.AddComponent<GoalCollider>().bramka = b;
		return b;
	}

	#endregion

	// The ball: a body that bounces on the ground, its trigger child and its shadow.
	static Ball buildBall(Transform parent)
	{
		GameObject g = Make("Ball", parent, Vector3.zero, BallBodyLayer);
		Ball b = g.AddComponent<Ball>();
		Kinematic(g).useGravity = true;
		Sphere(g, new Vector3(0, 0.11f, 0), 0.11f, false);
		b.ballCollider = Sphere(Make("trigger", g.transform, Vector3.zero, GameEngine.ballColliderLayer), new Vector3(0, 0.11f, 0), 0.15f);
		b.cien = Sprite("cien", g.transform, new Color(0, 0, 0, 0.6f));
		return b;
	}

	/// <summary>
	/// The player prefab (inactive holder, so copies start clean): the Spine model with the kit
	/// placeholders, selections and numbers, the ball anchors per side, and the colliders two
	/// levels down, off until the team is made ready.
	/// </summary>
	static Player buildPlayer()
	{
		GameObject g = Make("Player", prefabs, Vector3.zero, PlayerLayer);
		Player p = g.AddComponent<Player>();
		Transform t = g.transform;
		Kinematic(g);
		p.model = T("model", t, 0, 0, 0);
		p.animatedModel = p.model.gameObject.AddComponent<SkeletonAnimation>();
		p.jumpDownTransform = T("jumpDown", t, 0, 0, 0);
		p.jumpUpTransform = T("jumpUp", t, 0, 0.8f, 0);
		p.headPosition = T("head", p.model, 0, 1.2f, 0);
		p.shirtPosition = T("shirt", p.model, 0, 0.8f, 0);
		p.leftLegPosition = T("leftLeg", p.model, -0.1f, 0.3f, 0);
		p.rightLegPosition = T("rightLeg", p.model, 0.1f, 0.3f, 0);
		p.leftRekawica = T("leftGlove", p.model, -0.3f, 0.8f, 0);
		p.rightRekawica = T("rightGlove", p.model, 0.3f, 0.8f, 0);
		p.shirtNumber = Add<SpriteText>("shirtNumber", p.model, new Vector3(0, 0.8f, -0.01f));
		p.numberObject = Make("number", t, new Vector3(0, 1.6f, 0));
		p.playerNumber = p.numberObject.AddComponent<SpriteText>();
		p.selectionSprites = new PackedSprite[] { Sprite("ballSelection", t, Color.red), Sprite("moveSelection", t, Color.blue) };
		p.selections = new GameObject[] { p.selectionSprites[0].gameObject, p.selectionSprites[1].gameObject };
		p.aimingMove = Add<AimingMove>("aimingMove", t, Vector3.zero);
		p.aimingMove.gameObject.SetActive(false);
		p.traceLocation = T("traceLocation", t, 0, 0, 0);
		// Indexed by TeamSide: TOP faces -z, BOTTOM faces +z.
		p.ballPositions = new Transform[] { T("ballTop", t, 0, 0, -0.35f), T("ballBottom", t, 0, 0, 0.35f) };
		p.goalkeeperPositions = new Transform[] { T("keeperBallTop", t, 0, 0.5f, -0.25f), T("keeperBallBottom", t, 0, 0.5f, 0.25f) };
		p.outThrowPositions = new Transform[] { T("throwBallTop", t, 0, 1.1f, -0.1f), T("throwBallBottom", t, 0, 1.1f, 0.1f) };
		Transform cols = T("colliders", t, 0, 0, 0);
		p.ballCollider = Sphere(Make("ballCollider", cols, Vector3.zero, PlayerLayer), new Vector3(0, 0.25f, 0), 0.3f);
		p.hitCollider = Box(Make("hitCollider", cols, Vector3.zero, PlayerLayer), new Vector3(0, 0.65f, 0), new Vector3(0.4f, 1.3f, 0.3f));
		p.foulCollider = Sphere(Make("foulCollider", cols, Vector3.zero, GameEngine.foulColliderLayer), new Vector3(0, 0.5f, 0), 0.35f);
		p.slideCollider = Sphere(Make("slideCollider", cols, Vector3.zero, GameEngine.wslizgColliderLayer), new Vector3(0, 0.5f, 0), 1.2f);
		// The keeper's watch: a ball crossing it may make him jump; its own body keeps its
		// messages from the player.
		p.goalKeeperCollider = Make("goalKeeperCollider", t, Vector3.zero, BallOnlyLayer);
		Box(p.goalKeeperCollider, new Vector3(0, 1.5f, 0), new Vector3(4f, 3f, 3f));
		Kinematic(p.goalKeeperCollider);
		p.goalKeeperCollider.AddComponent<GoalKeeperCollider>().thisPlayer = p;
		foreach (Collider c in new Collider[] { p.ballCollider, p.hitCollider, p.foulCollider, p.slideCollider }) {
			c.gameObject.SetActive(false);
		}
		p.goalKeeperCollider.SetActive(false);
		return p;
	}

	// The aim: the end and the touch marker on a pivot turned so its +x points away from the touch,
	// with the two dotted lines drawn in the pivot's space from the "DotsPool".
	static Crosshair buildCrosshair(Transform root)
	{
		Add<SpawnPool>("DotsPool", root, Vector3.zero).poolName = "DotsPool";
		GameObject dot = Make("dot", prefabs, Vector3.zero);
		dot.AddComponent<Dot>().dotSprite = dot.AddComponent<PackedSprite>();
		Crosshair c = Add<Crosshair>("Crosshair", root, Vector3.zero);
		Transform pivot = T("pivot", c.transform, 0, 0, 0);
		pivot.localRotation = Quaternion.Euler(0, 90, 0);
		Transform start = T("lineStart", pivot, 0, 0, 0);
		c.crosshairEnd = Sprite("crosshairEnd", pivot, Color.red).transform;
		c.touchPoint = Sprite("touchPoint", pivot, Color.white).transform;
		c.targetLine = Line(pivot, start, c.crosshairEnd, dot);
		c.touchLine = Line(pivot, start, c.touchPoint, dot);
		return c;
	}

	static DotedLine Line(Transform pivot, Transform start, Transform dest, GameObject dot)
	{
		DotedLine l = pivot.gameObject.AddComponent<DotedLine>();
		l.startTransform = start;
		l.destTransform = dest;
		l.dotPrefab = dot;
		return l;
	}

	static TimerObject buildTimer(Transform root)
	{
		TimerObject t = Add<TimerObject>("Timer", root, Vector3.zero);
		t.pinkRotating = T("pink", t.transform, 0, 0, 0);
		t.blueRotating = T("blue", t.transform, 0, 0, 0);
		t.rotatedPinkPos = T("pinkRotated", t.transform, 0, -0.1f, 0);
		t.scaledGwizdek = T("whistle", t.transform, 0, 0, 0);
		return t;
	}

	// The referee and his speech bubble; the panels are children, so hiding them leaves the
	// referee's script running.
	static Sedzia buildSedzia(Transform root)
	{
		Sedzia s = Add<Sedzia>("Sedzia", root, Vector3.zero);
		UIPanel panel = Add<UIPanel>("refereePanel", s.transform, Vector3.zero);
		s.skeletonAnimation = panel.gameObject.AddComponent<SkeletonAnimation>();
		s.sedziaPanels = new UIPanel[] { panel };
		Chmurka ch = Add<Chmurka>("chmurka", s.transform, Vector3.zero);
		s.chmurka = ch;
		ch.chmurkaPanel = ch.gameObject.AddComponent<UIPanel>();
		ch.label = Add<SpriteText>("label", ch.transform, Vector3.zero);
		ch.labelCenter = Add<SpriteText>("labelCenter", ch.transform, Vector3.zero);
		ch.oknoObject = Make("okno", ch.transform, Vector3.zero);
		ch.okObject = Make("ok", ch.oknoObject.transform, Vector3.zero);
		ch.noObject = Make("no", ch.oknoObject.transform, Vector3.zero);
		s.sedziaPanels[0].gameObject.SetActive(false);
		ch.gameObject.SetActive(false);
		return s;
	}

	#region TEAMS

	static readonly string[] continentNames = { "EUROPE", "AFRICA" };
	static readonly string[][] teamNames = {
		new[] { "POLAND", "GERMANY", "SPAIN", "ITALY" },
		new[] { "NIGERIA", "GHANA", "EGYPT", "CAMEROON" },
	};

	// Two continents of four teams and a background each. Kit colours per team (home, away), plain
	// figures rising a little down the list.
	static void buildTeams(GameEngine e, Transform root)
	{
		Color[] home = { Color.white, new Color(0.1f, 0.1f, 0.1f, 1f), Color.red, Color.blue, Color.green, Color.red, Color.red, Color.green };
		e.continents = new List<ContinentTeams>();
		e.backgrounds = Add<SwitchObject>("Backgrounds", root, Vector3.zero);
		e.backgrounds.objects = new GameObject[continentNames.Length];
		int id = 0;
		for (int c = 0; c < continentNames.Length; c++) {
			e.backgrounds.objects[c] = Make("background " + continentNames[c], e.backgrounds.transform, Vector3.zero);
			ContinentTeams ct = Add<ContinentTeams>(continentNames[c], root, Vector3.zero);
			ct.continentName = continentNames[c];
			ct.teams = new List<Team>();
			ct.teamsForCup = teamNames[c].Length;
			for (int k = 0; k < teamNames[c].Length; k++, id++) {
				ct.teams.Add(Team(ct.transform, teamNames[c][k], id, home[id], k));
			}
			e.continents.Add(ct);
		}
	}

	static Team Team(Transform parent, string name, int id, Color home, int strength)
	{
		Team t = Add<Team>(name, parent, Vector3.zero);
		t.teamName = name;
		t.teamId = id;
		t.flagPrefab = Make("flag " + name, prefabs, Vector3.zero);
		t.flagPrefab.AddComponent<PackedSprite>().color = home;
		t.selectedColor = home;
		Color away = new Color(1f - home.r, 1f - home.g, 1f - home.b, 1f);
		t.shirtSkins = new ElementSkin[] { Skin(name + " shirt 0", home), Skin(name + " shirt 1", away) };
		t.legsSkins = new ElementSkin[] { Skin(name + " legs 0", home), Skin(name + " legs 1", away) };
		t.numberColors = new Color[] { away, home };
		t.goalKeeperShirt = Skin(name + " keeper shirt", Color.green);
		t.goalKeeperLegs = Skin(name + " keeper legs", Color.green);
		t.races = new RaceType[] { (RaceType)(id % 5), (RaceType)((id + 2) % 5) };
		t.playerStats = new TeamStats();
		t.aiStats = new AiTeamStats();
		t.playerStats.shootStrength = t.aiStats.shootStrength = 7f + 0.3f * strength;
		t.playerStats.playersInput = t.aiStats.playersInput = 2f + 0.1f * strength;
		t.playerStats.goalKeeperInput = t.aiStats.goalKeeperInput = 2f + 0.1f * strength;
		t.aiStats.aimTimeout = 0.2f;
		t.aiStats.timeMin = 0.5f - 0.05f * strength;
		t.aiStats.timeRandomness = 0.6f;
		return t;
	}

	#endregion
}
