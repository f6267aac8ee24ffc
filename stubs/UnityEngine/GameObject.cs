// Stand-in for Unity's engine (UnityEngine): GameObject (components, active state, layer, tag) and
// the Component, Behaviour and MonoBehaviour bases (StartCoroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component> ();
		internal bool active = true;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			transform.go = this;
			comps.Add (transform);
			EngineHost.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		// First activation runs Awake on the scripts that have not had it.
		public void SetActive (bool value)
		{
			if (active == value) return;
			active = value;
			if (value) EngineHost.AwakeTree (this);
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in comps) if (c is T t) return t;
			return default(T);
		}

		// Self first, then children depth first; only active objects.
		public T GetComponentInChildren<T> ()
		{
			if (!activeInHierarchy) return default(T);
			T c = GetComponent<T> ();
			if (c != null) return c;
			foreach (Transform k in transform.kids) {
				c = k.gameObject.GetComponentInChildren<T> ();
				if (c != null) return c;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			var list = new List<T> ();
			Collect (list, includeInactive);
			return list.ToArray ();
		}

		void Collect<T> (List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in comps) if (c is T t) list.Add (t);
			foreach (Transform k in transform.kids) k.gameObject.Collect (list, includeInactive);
		}

		// Awake runs at once if the object is active.
		public T AddComponent<T> () where T : Component
		{
			T c = (T)Attach (typeof(T));
			if (c is MonoBehaviour m) EngineHost.Awake (m);
			return c;
		}

		internal Component Attach (Type t)
		{
			var c = (Component)Activator.CreateInstance (t, true);
			c.go = this;
			comps.Add (c);
			return c;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public T GetComponent<T> () { return go.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return go.GetComponentsInChildren<T> (includeInactive); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		// Runs the routine up to its first yield now; the rest in later frames.
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var c = new Coroutine { owner = this };
			c.stack.Push (routine);
			c.Run ();
			if (!c.done) EngineHost.routines.Add (c);
			return c;
		}
	}
}
