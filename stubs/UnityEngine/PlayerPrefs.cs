// Stand-in for the Unity engine: PlayerPrefs, saved in prefs.txt in $GAME_PREFS_DIR (default ./.prefs), written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string file;

		// Read at first use and at Host.Reset.
		static Dictionary<string, object> Data { get { return data ?? Reload(); } }

		// A line a key: "i" or "s", key and value, tab-separated and %-escaped.
		internal static Dictionary<string, object> Reload()
		{
			// Unlike Unity, which keeps prefs in a per-product platform store, the folder comes
			// from an environment variable read at every reload, so setting it and reloading
			// switches files.
			var dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
			file = Path.Combine(string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), ".prefs") : dir, "prefs.txt");
			data = new Dictionary<string, object>();
			if (File.Exists(file))
				foreach (var line in File.ReadAllLines(file))
				{
					var part = line.Split('\t');
					var value = Uri.UnescapeDataString(part[2]);
					data[Uri.UnescapeDataString(part[1])] = part[0] == "i" ? int.Parse(value) : (object)value;
				}
			return data;
		}

		public static void SetString(string key, string value) { Set(key, value); }

		public static string GetString(string key, string defaultValue = "")
		{
			return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		}

		public static bool HasKey(string key) { return Data.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			Data.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Data.Clear();
			Save();
		}

		public static void Save()
		{
			var text = new StringBuilder();
			foreach (var pair in Data)
				text.Append(pair.Value is int ? "i\t" : "s\t").Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(pair.Value.ToString())).Append('\n');
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, text.ToString());
		}

		static void Set(string key, object value)
		{
			Data[key] = value;
			Save();
		}
	}
}
