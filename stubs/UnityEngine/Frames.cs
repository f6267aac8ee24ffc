// Stand-in for Unity's engine (UnityEngine): the frame loop. EngineHost (host API, not Unity API)
// steps frames: Time, Awake/Start/Update messages found by reflection (most-derived declaration,
// private included), the physics step, coroutines (WaitForSeconds, nested routines) and
// delayed Destroy. Also Time, WaitForSeconds and Coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal float until;
		internal Coroutine wait;
		internal int frame;
		internal bool done;

		// Never resumed in the frame it yielded in.
		internal bool Ready { get { return frame < EngineHost.frame && Time.time >= until && (wait == null || wait.done); } }

		internal void Run ()
		{
			frame = EngineHost.frame;
			until = 0;
			wait = null;
			try {
				while (stack.Count > 0) {
					IEnumerator it = stack.Peek ();
					if (!it.MoveNext ()) { stack.Pop (); continue; }
					object y = it.Current;
					if (y is IEnumerator inner) { stack.Push (inner); continue; }
					if (y is WaitForSeconds w) until = Time.time + w.seconds;
					else if (y is Coroutine c) wait = c;
					return;
				}
			} catch (Exception e) {
				Console.Error.WriteLine (e);
			}
			done = true;
		}
	}

	public static class EngineHost
	{
		public static event Action Resetting;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> routines = new List<Coroutine> ();
		internal static List<(Object obj, float time)> doomed = new List<(Object, float)> ();
		internal static int frame;

		static bool Live (MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		public static void Step (float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			var all = new List<MonoBehaviour> ();
			foreach (GameObject g in objects.ToArray ())
				foreach (Component c in g.comps) if (c is MonoBehaviour m) all.Add (m);
			foreach (MonoBehaviour b in all)
				if (!b.started && Live (b)) {
					Awake (b);
					b.started = true;
					if (Send (b, "Start") is IEnumerator r) b.StartCoroutine (r);
				}
			// Physics moves once per frame with the frame's deltaTime, and no FixedUpdate or
			// LateUpdate message is ever sent; Unity steps physics on a fixed timestep, as often
			// as each frame needs, and sends both messages.
			Physics.Step (deltaTime);
			foreach (MonoBehaviour b in all) if (b.started && Live (b)) Send (b, "Update");
			// Unity stops the routines of destroyed or deactivated objects.
			foreach (Coroutine c in routines.ToArray ()) {
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (!c.done && c.Ready) c.Run ();
			}
			routines.RemoveAll (c => c.done);
			foreach (var d in doomed.ToArray ())
				if (d.time <= Time.time) { doomed.Remove (d); Object.DestroyImmediate (d.obj); }
			Input.EndFrame ();
		}

		public static void Run (float seconds, float deltaTime)
		{
			for (int i = (int)Math.Ceiling (seconds / deltaTime - 1e-3); i > 0; i--) Step (deltaTime);
		}

		public static void Reset ()
		{
			foreach (GameObject g in objects.ToArray ())
				if (g.transform.parent == null) Object.DestroyImmediate (g);
			objects.Clear ();
			routines.Clear ();
			doomed.Clear ();
			Time.time = Time.deltaTime = 0;
			frame = 0;
			Physics.Reset ();
			Input.Reset ();
			Resetting?.Invoke ();
		}

		internal static void Awake (MonoBehaviour b)
		{
			if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			// Only Awake is sent here; Unity follows it with OnEnable, which this stub never
			// sends.
			Send (b, "Awake");
		}

		internal static void AwakeTree (GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray ()) if (c is MonoBehaviour m) Awake (m);
			foreach (Transform k in g.transform.kids.ToArray ()) AwakeTree (k.gameObject);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		// Unity calls only the most-derived declaration of a message name.
		static MethodInfo Find (Type type, string name)
		{
			if (methods.TryGetValue ((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters ().Length <= 1) { found = m; break; }
			return methods[(type, name)] = found;
		}

		internal static object Send (MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Find (b.GetType (), name);
			if (m == null) return null;
			try {
				return m.Invoke (b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : new[] { arg }, null);
			} catch (Exception e) {
				// Unity logs a script's exception and goes on with the frame.
				Console.Error.WriteLine (e);
				return null;
			}
		}
	}
}
