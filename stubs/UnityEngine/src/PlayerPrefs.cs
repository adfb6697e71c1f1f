// Stands in for UnityEngine.PlayerPrefs: the values are kept in PlayerPrefs.txt under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public static class PlayerPrefs {
		static Dictionary<string, string> prefs;

		static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		// one "key<TAB>value" a line
		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) {
								prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
							}
						}
					}
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue) {
			string value;
			int result;
			return Prefs.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : defaultValue;
		}

		public static void SetInt(string key, int value) {
			SetString(key, value.ToString());
		}

		public static string GetString(string key, string defaultValue) {
			string value;
			return Prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) {
			Prefs[key] = value;
			// Each set writes the whole file at once, while Unity keeps changes in memory until
			// Save or quit.
			Save();
		}

		public static void DeleteAll() {
			Prefs.Clear();
			Save();
		}

		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Prefs) {
				lines.Add(kv.Key + "\t" + kv.Value);
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, lines.ToArray());
		}
	}
}
