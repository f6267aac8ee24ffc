// Stand-in for Unity's engine (UnityEngine): Object, with Unity's "destroyed == null" equality,
// Instantiate (copies a hierarchy and its serialized fields the way Unity's serializer does,
// remapping references inside the copy) and Destroy (end of frame, or delayed in game time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable 660, 661

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// Both limits are dropped here; Unity's RangeAttribute keeps them in public min and max
		/// fields.
		/// </summary>
		public RangeAttribute (float min, float max) { }
	}

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName;

		public string name {
			get { return this is Component c ? c.gameObject.name : objName; }
			set { if (this is Component c) c.gameObject.name = value; else objName = value; }
		}

		static bool Alive (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return Alive (a) || Alive (b) ? ReferenceEquals (a, b) : true; }
		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static T Instantiate<T> (T original) where T : Object
		{
			Transform t = (original as GameObject)?.transform ?? (original as Component)?.transform;
			// An Object outside a hierarchy gets a shallow member copy here, with its name
			// unchanged; Unity names such a copy with "(Clone)" appended.
			return t == null ? (T)original.MemberwiseClone () : Instantiate (original, t.position, t.rotation);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject g = original as GameObject ?? ((Component)(Object)original).gameObject;
			return (T)Clone (g, position, rotation)[original];
		}

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { if (Alive (obj)) EngineHost.doomed.Add ((obj, Time.time + t)); }

		public static void DestroyImmediate (Object obj)
		{
			if (!Alive (obj)) return;
			if (obj is GameObject g) {
				foreach (Transform ch in g.transform.kids.ToArray ()) DestroyImmediate (ch.gameObject);
				g.transform.Detach ();
				foreach (Component c in g.comps) c.destroyed = true;
				EngineHost.objects.Remove (g);
			} else if (obj is Component c && !(obj is Transform))
				c.gameObject.comps.Remove (c);
			// Nothing is told of the destruction here; Unity sends OnDisable and OnDestroy to the
			// scripts it destroys.
			obj.destroyed = true;
		}

		// ---- Instantiate: copy the hierarchy, then the serialized fields, then Awake the copies.
		static Dictionary<Object, Object> Clone (GameObject src, Vector3 pos, Quaternion rot)
		{
			var map = new Dictionary<Object, Object> ();
			var pairs = new List<(Component, Component)> ();
			GameObject root = CloneTree (src, null, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (var (s, d) in pairs)
				foreach (FieldInfo f in SerializedFields (s.GetType ()))
					f.SetValue (d, CopyValue (f.GetValue (s), f.FieldType, map));
			root.transform.position = pos;
			root.transform.rotation = rot;
			foreach (var (s, d) in pairs) if (d is MonoBehaviour m) EngineHost.Awake (m);
			return map;
		}

		static GameObject CloneTree (GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var dst = new GameObject (src.name);
			dst.layer = src.layer;
			dst.tag = src.tag;
			map[src] = dst;
			if (parent != null) dst.transform.AttachTo (parent);
			foreach (Component c in src.comps) {
				Component n = c is Transform ? dst.transform : dst.Attach (c.GetType ());
				map[c] = n;
				pairs.Add ((c, n));
			}
			dst.active = src.active;
			foreach (Transform ch in src.transform.kids) CloneTree (ch.gameObject, dst.transform, map, pairs);
			return dst;
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>> ();

		// Unity's rule: public fields of serializable kinds; engine components keep
		// all their state except what is marked [NonSerialized].
		static List<FieldInfo> SerializedFields (Type type)
		{
			if (fieldCache.TryGetValue (type, out var list)) return list;
			list = new List<FieldInfo> ();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined (typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable (f.FieldType)
						&& (f.IsPublic || t.Namespace == "UnityEngine"))
						list.Add (f);
			return fieldCache[type] = list;
		}

		static bool Serializable (Type t)
		{
			if (t.IsArray) return t.GetArrayRank () == 1 && Plain (t.GetElementType ());
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof(List<>)) return Plain (t.GetGenericArguments ()[0]);
			return Plain (t);
		}

		static bool Plain (Type t)
		{
			if (typeof(Object).IsAssignableFrom (t) || t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (t.IsArray || t.IsInterface || t.IsAbstract || t.IsGenericType || (t.Namespace ?? "").StartsWith ("System")) return false;
			return t.Namespace == "UnityEngine" && t.IsValueType || t.IsDefined (typeof(SerializableAttribute), false);
		}

		static object CopyValue (object v, Type t, Dictionary<Object, Object> map)
		{
			if (v == null || v is ValueType || v is string) return v;
			if (v is Object o) return map.TryGetValue (o, out var n) ? n : o;
			if (v is Array a) {
				Type et = t.GetElementType ();
				Array r = Array.CreateInstance (et, a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue (CopyValue (a.GetValue (i), et, map), i);
				return r;
			}
			if (v is IList l) {
				Type et = t.GetGenericArguments ()[0];
				IList r = (IList)Activator.CreateInstance (t);
				foreach (object e in l) r.Add (CopyValue (e, et, map));
				return r;
			}
			object copy = Activator.CreateInstance (t, true);
			foreach (FieldInfo f in SerializedFields (t)) f.SetValue (copy, CopyValue (f.GetValue (v), f.FieldType, map));
			return copy;
		}
	}
}
