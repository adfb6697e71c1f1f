// Stands in for UnityEngine.Resources and TextAsset: only text files are loaded, from the Resources folder.
using System.IO;

namespace UnityEngine {

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Resources {
		static string rootPath;
		static readonly string[] textExtensions = { ".txt", ".bytes", ".xml", ".csv", ".json", ".html", ".htm", ".yaml", ".fnt" };

		// Application.dataPath/Resources unless the host sets another folder.
		public static string root {
			get { return rootPath ?? Path.Combine(Application.dataPath, "Resources"); }
			set { rootPath = value; }
		}

		// A TextAsset for a text file at that path (without extension); null for anything else.
		public static Object Load(string path) {
			foreach (string ext in textExtensions) {
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file)) {
					TextAsset asset = new TextAsset();
					asset.name = Path.GetFileName(path);
					asset.text = File.ReadAllText(file);
					return asset;
				}
			}
			return null;
		}

		/// <summary>
		/// Does nothing here; Unity unloads unreferenced assets.
		/// </summary>
		public static void UnloadUnusedAssets() {
		}
	}
}
