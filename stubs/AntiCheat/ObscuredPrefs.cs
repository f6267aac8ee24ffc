// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): a key -> value
// store kept as a JSON object in the file the host sets with SetStorePath. Keys and values are stored as
// given. The file is read on first use and rewritten on every Set; a missing key gives the default.
// With no path set the prefs live in memory only. An engine reset drops the memory copy (the file stays).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		static string storePath;
		static Dictionary<string, string> prefs;

		static ObscuredPrefs()
		{
			EngineHost.Resetting += () => prefs = null;
		}

		// Host: where the prefs persist.
		public static void SetStorePath(string file)
		{
			storePath = file;
			prefs = null;
		}

		static Dictionary<string, string> load()
		{
			if (prefs == null)
				prefs = storePath != null && File.Exists(storePath)
					? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(storePath))
					: new Dictionary<string, string>();
			return prefs;
		}

		static string get(string key)
		{
			string v;
			load().TryGetValue(key, out v);
			return v;
		}

		static void set(string key, string value)
		{
			load()[key] = value;
			if (storePath != null)
				File.WriteAllText(storePath, JsonSerializer.Serialize(prefs));
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v = get(key);
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value)
		{
			set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static bool GetBool(string key, bool defaultValue)
		{
			string v = get(key);
			return v == null ? defaultValue : v == "1";
		}

		public static void SetBool(string key, bool value)
		{
			set(key, value ? "1" : "0");
		}

		public static string GetString(string key)
		{
			return get(key) ?? "";
		}

		public static void SetString(string key, string value)
		{
			set(key, value);
		}
	}
}
