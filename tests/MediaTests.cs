// Jobs X1-X4: replays, GIF capture, pools and the small movers.
using System;
using System.IO;
using System.Linq;
using PathologicalGames;
using Sdcb.SimdCodecs.Gif;
using UnityEngine;
using Xunit;

public class MediaTests : EngineTest
{
	const float Dt = MenuTaps.Dt;

	// A fresh world: a root to build under (inactive until the test activates it) and an
	// inactive holder for prefabs.
	static Transform Root(out Transform prefabs)
	{
		EngineHost.Reset();
		GameObject p = new GameObject("prefabs"), r = new GameObject("root");
		p.SetActive(false);
		r.SetActive(false);
		prefabs = p.transform;
		return r.transform;
	}

	static T Add<T>(Transform parent, string name = "o", float x = 0) where T : Component
	{
		return MatchScene.Add<T>(name, parent, new Vector3(x, 0, 0));
	}

	static Transform T(Transform parent, float x = 0)
	{
		return MatchScene.Make("t", parent, new Vector3(x, 0, 0)).transform;
	}

	static int CountInPool<T>(Component pool, bool active = true) where T : Component
	{
		return pool.GetComponentsInChildren<T>(true).Count(c => c.gameObject.activeInHierarchy == active);
	}

	// A friendly match through the menus with the user's taps and capturing on (or off), run to the
	// first shot, which then crosses the top goal line (GoalCollider's call); gives the kick-off
	// and goal times. A full match to a goal takes too long and varies.
	static GameEngine MatchToGoal(CaptureType type, out UserPlayer user, out float kickOff, out float goal, bool capturing = true)
	{
		// The last test's finger stays on the screen through EngineHost.Reset: lift it.
		Input.SetPointer(Vector3.zero, false);
		GameEngine e = MatchScene.Build(Path.Combine(Path.GetTempPath(), "media-" + Guid.NewGuid().ToString("N") + ".json"), 7);
		user = new UserPlayer(e, 7);
		e.phaseTimes = new float[] { 10f, 1f, 5f, 1f };
		e.replays.captureType = type;
		EngineHost.Step(Dt);
		e.playerStats.setCapturing(capturing);
		MenuTaps.playMode(e, "friendly");
		kickOff = -1;
		for (int i = 0; i < 30 * 20 && (e.getAimingPlayer() == null || e.ball.isOwned() || !e.environment.isPlaying()); i++) {
			user.Step();
			EngineHost.Step(Dt);
			if (kickOff < 0 && e.getState() == GameState.PLAYING) kickOff = Time.time;
		}
		Assert.True(kickOff > 0 && !e.ball.isOwned(), "no shot in 20 s");
		e.environment.getTopBramka().handleScored(e.ball);
		goal = Time.time;
		Assert.Equal(GameState.SCORED, e.getState());
		return e;
	}

	[Fact]
	public void X1_Replays_recordTheMatchKeepGoalFootageAndShareIt()
	{
		GameEngine e = MatchToGoal(CaptureType.EVERYPLAY, out UserPlayer user, out float kickOff, out float goal);
		Assert.True(Everyplay.IsRecording());
		Assert.True(e.replays.hasVideo());
		// Play goes on past the goal (shots and takes call handleNewAction) until the whistle.
		for (int i = 0; i < 30 * 40 && e.getState() != GameState.ENDED; i++) {
			user.Step();
			EngineHost.Step(Dt);
		}
		Assert.Equal(GameState.ENDED, e.getState());
		Assert.True(Time.time - goal > 5f);
		Assert.False(Everyplay.IsRecording());
		// The clip kept at the end began before the goal: no restart after it.
		Assert.True(Everyplay.RecordedLength > Time.time - goal);
		Assert.True(e.replays.hasVideo());
		// The end screen's share button.
		for (int i = 0; i < 30 * 5 && e.getState() != GameState.MAIN_MENU; i++) {
			EngineHost.Step(Dt);
		}
		e.guiController.shareMatch();
		Assert.Equal(1, Everyplay.SharedCount);
		Assert.Matches("^POLAND [1-9][0-9]* : [0-9]+ GERMANY$", (string)Everyplay.Metadata["teams"]);
		Assert.False(e.replays.hasVideo());
		// With capturing off a goal marks no footage: the end screen has nothing to share.
		e = MatchToGoal(CaptureType.EVERYPLAY, out _, out _, out _, false);
		Assert.False(e.replays.hasVideo());
	}

	// Capturing off records nothing; before a goal an action restarts the clip only after 10 s;
	// after a goal it never does.
	[Fact]
	public void X1_Replays_keepOnlyRecentPlayUntilAGoal()
	{
		Transform root = Root(out _);
		ReplaysManager r = Add<ReplaysManager>(root);
		root.gameObject.SetActive(true);
		EngineHost.Step(Dt);
		r.handleStart(false, false);
		r.handleNewAction(Time.time);
		Assert.False(Everyplay.IsRecording());
		r.handleStart(false, true);
		EngineHost.Run(5f, Dt);
		r.handleNewAction(Time.time);
		Assert.Equal(0, Everyplay.RecordingsMade);
		EngineHost.Run(6f, Dt);
		r.handleNewAction(Time.time);
		Assert.Equal(1, Everyplay.RecordingsMade);
		Assert.True(Everyplay.IsRecording());
		r.handleGoal(Time.time);
		EngineHost.Run(11f, Dt);
		r.handleNewAction(Time.time);
		Assert.Equal(1, Everyplay.RecordingsMade);
	}

	[Fact]
	public void X2_Gif_aGoalWritesTheRecentFramesToAGifFile()
	{
		GameEngine e = MatchToGoal(CaptureType.GIF, out _, out float kickOff, out float goal);
		EngineHost.Step(Dt);
		string path = e.gifCapturer.getGifPath();
		Assert.True(File.Exists(path));
		byte[] gif = File.ReadAllBytes(path);
		Assert.Equal("GIF89a", System.Text.Encoding.ASCII.GetString(gif, 0, 6));
		// One snapshot every 1/5 s from the kick-off to the goal.
		int expected = (int)((goal - kickOff) * 5f) + 1;
		Assert.InRange(GifDecoder.ReadInfo(gif).FrameCount, expected - 2, expected + 1);
	}

	// Only the newest `frames` snapshots are kept, none while capturing is off, the buffer is
	// emptied by a write, and the done handler is called once the file is written.
	[Fact]
	public void X2_Gif_keepsOnlyTheNewestFramesWhileCapturing()
	{
		Transform root = Root(out _);
		GifCapturer g = Add<GifCapturer>(root);
		g.frames = 4;
		g.frameRate = 10;
		root.gameObject.SetActive(true);
		int done = 0;
		Action<float, bool> run = (seconds, capturing) => {
			for (int i = (int)Math.Round(seconds / Dt); i > 0; i--) {
				EngineHost.Step(Dt);
				g.handleCapturing(capturing);
			}
		};
		Func<int> write = () => {
			g.setCapture(() => done++);
			g.handleCapturing(false);
			return GifDecoder.ReadInfo(File.ReadAllBytes(g.getGifPath())).FrameCount;
		};
		run(1f, true);
		Assert.Equal(4, write());
		Assert.Equal(1, done);
		string first = g.getGifPath();
		run(1f, false);
		run(0.2f, true);
		Assert.Equal(2, write());
		Assert.Equal(2, done);
		Assert.NotEqual(first, g.getGifPath());
	}

	[Fact]
	public void X3_DotedLine_laysPooledDotsAlongTheAimAndReturnsThem()
	{
		Transform root = Root(out Transform prefabs);
		SpawnPool pool = Add<SpawnPool>(root, "DotsPool");
		pool.poolName = "DotsPool";
		Dot dot = Add<Dot>(prefabs);
		dot.dotSprite = dot.gameObject.AddComponent<PackedSprite>();
		DotedLine line = Add<DotedLine>(root);
		line.startTransform = T(line.transform);
		line.destTransform = Add<PackedSprite>(line.transform, "dest", 1f).transform;
		line.dotPrefab = dot.gameObject;
		root.gameObject.SetActive(true);
		EngineHost.Step(Dt);

		line.show();
		line.updateLine(Quaternion.Euler(0, 30, 0));
		Dot[] dots = line.GetComponentsInChildren<Dot>();
		Assert.Equal(new[] { 0f, 0.2f, 0.4f, 0.6f, 0.8f }, dots.Select(d => (float)Math.Round(d.transform.localPosition.x, 3)));
		Assert.All(dots, d => Assert.Equal(30f, d.transform.eulerAngles.y, 2));
		Assert.Equal(1f, dots[0].dotSprite.color.g, 3);
		Assert.Equal(0.2f, dots[4].dotSprite.color.g, 3);

		// The aim shortens: the dots past it go back to the pool from the far end.
		line.destTransform.localPosition = new Vector3(0.5f, 0, 0);
		line.updateLine(Quaternion.identity);
		Assert.Equal(2, line.GetComponentsInChildren<Dot>().Length);
		Assert.Equal(3, CountInPool<Dot>(pool, false));
		line.hideLine();
		Assert.Empty(line.GetComponentsInChildren<Dot>(true));
		Assert.Equal(5, CountInPool<Dot>(pool, false));
	}

	[Fact]
	public void X3_PoolScripts_spawnAndDespawnOnTheirIntervals()
	{
		Transform root = Root(out Transform prefabs);
		ParticleSystem fx = Add<ParticleSystem>(prefabs);
		fx.gameObject.AddComponent<OnSpawnedExample>();
		AudioSource snd = Add<AudioSource>(prefabs), music = Add<AudioSource>(prefabs);
		music.clip = new AudioClip();
		Add<OnCreatedDelegateExample>(root);
		SpawnPool particles = Add<SpawnPool>(root), waits = Add<SpawnPool>(root);
		particles.poolName = "Particles";
		waits.poolName = "Waits";
		ReallySimpleParticleSpawner sp = Add<ReallySimpleParticleSpawner>(root, "spawner", 3f);
		sp.poolName = "Particles";
		sp.prefab = fx;
		ParticleWaitTest wt = Add<ParticleWaitTest>(root);
		wt.particlesPoolName = "Waits";
		wt.particleSystemPrefab = fx;
		SpawnPool audio = Add<SpawnPool>(root);
		audio.poolName = "Audio";
		ReallySimpleAudioSpawner au = audio.gameObject.AddComponent<ReallySimpleAudioSpawner>();
		au.prefab = snd;
		au.musicPrefab = music;
		root.gameObject.SetActive(true);
		Func<bool, AudioSource[]> sounds = m => audio.GetComponentsInChildren<AudioSource>().Where(s => (s.clip != null) == m).ToArray();

		EngineHost.Run(2.5f, Dt);
		// One particle a second at the spawner; the first wait-test particle is fading; a sound
		// every 2 s at its own pitch; the music played 2 s and was despawned.
		Assert.Equal(3, CountInPool<ParticleSystem>(particles));
		Assert.All(particles.GetComponentsInChildren<ParticleSystem>(), p => Assert.Equal(3f, p.transform.position.x));
		Assert.Equal(1, CountInPool<ParticleSystem>(waits));
		Assert.Equal(2, sounds(false).Length);
		Assert.All(sounds(false), s => Assert.InRange(s.pitch, 0.7f, 1.4f));
		Assert.Empty(sounds(true));

		EngineHost.Run(3f, Dt);
		// Once it faded, the wait test spawned one despawned after 2 s, and a third.
		Assert.Equal(6, CountInPool<ParticleSystem>(particles));
		Assert.Equal(2, CountInPool<ParticleSystem>(waits));
		Assert.Equal(1, CountInPool<ParticleSystem>(waits, false));
		Assert.Equal(3, sounds(false).Length);
		// The music came back for 2 s, then was only stopped.
		Assert.False(Assert.Single(sounds(true)).isPlaying);
	}

	[Fact]
	public void X4_Movers_moveAsTheySayOverFrames()
	{
		Transform root = Root(out _);
		RotateObject rot = Add<RotateObject>(root);
		RotationgObject spin = Add<RotationgObject>(root);
		TranslateObject tr = Add<TranslateObject>(root);
		MovingObject mv = Add<MovingObject>(root);
		mv.firstTransform = T(root);
		mv.secondTransform = T(root, 3f);
		mv.moveSpeed = 1f;
		mv.goUp = mv.moving = true;
		ScaledObject sc = Add<ScaledObject>(root);
		RandomBanner rb = Add<RandomBanner>(root);
		rb.banners = new[] { T(root).gameObject, T(root).gameObject, T(root).gameObject };
		root.gameObject.SetActive(true);
		spin.setInitSpeed(0.125f);
		EngineHost.Run(1.3f, Dt);

		Assert.Equal(9.1f, rot.transform.eulerAngles.y, 2);
		Vector3 x = spin.transform.rotation * Vector3.right;
		Assert.Equal(-0.454f, x.x, 2);
		Assert.Equal(0.891f, x.y, 2);
		Assert.Equal(-4.4f, tr.transform.position.x, 2);
		// A leg (or a pass) takes 1 s: there and 0.3 of the way back; up to 1.2 and 0.3 down.
		Assert.Equal(2.1f, mv.transform.localPosition.x, 2);
		Assert.Equal(1.11f, sc.transform.localScale.x, 2);
		Assert.Single(rb.banners, b => b.activeInHierarchy);
	}

	// pink turns 180 in the first half, then snaps to its place while blue turns in the second;
	// at the end both rest at 180 and the whistle stops pulsing.
	[Fact]
	public void X4_TimerObject_turnsOneDialPerHalf()
	{
		Transform root = Root(out _);
		TimerObject t = Add<TimerObject>(root);
		t.pinkRotating = T(root);
		t.blueRotating = T(root);
		t.rotatedPinkPos = T(root, 0.5f);
		t.scaledGwizdek = T(root);
		root.gameObject.SetActive(true);
		t.startRotating(2f);
		Action<float> run = s => { for (int i = (int)Math.Round(s / Dt); i > 0; i--) { EngineHost.Step(Dt); t.handleRotation(); } };
		Func<Transform, float> z = d => (d.rotation * Vector3.right).y;
		run(0.5f);
		Assert.Equal(-1f, z(t.pinkRotating), 2);
		Assert.Equal(0f, z(t.blueRotating), 2);
		run(1f);
		Assert.Equal(0.5f, t.pinkRotating.localPosition.x);
		Assert.Equal(-1f, z(t.blueRotating), 0.01f);
		run(0.6f);
		Assert.Equal(-1f, (t.blueRotating.rotation * Vector3.right).x, 3);
		Vector3 s0 = t.scaledGwizdek.localScale;
		run(0.1f);
		Assert.Equal(s0, t.scaledGwizdek.localScale);
	}

	[Fact]
	public void X4_SwitchObject_wrapsBothWays()
	{
		Transform root = Root(out _);
		SwitchObject sw = Add<SwitchObject>(root);
		sw.objects = new[] { T(root).gameObject, T(root).gameObject, T(root).gameObject };
		root.gameObject.SetActive(true);
		sw.init(2);
		sw.showNext();
		Assert.Equal(new[] { true, false, false }, sw.objects.Select(o => o.activeInHierarchy));
		sw.showPrev();
		Assert.Equal(new[] { false, false, true }, sw.objects.Select(o => o.activeInHierarchy));
		Assert.Equal(2, sw.getCurrentIndex());
	}
}
