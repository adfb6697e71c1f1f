// Stands in for UnityEngine.Application, Time, Screen, Input, SystemInfo and Debug (the host sets what a device would).
using System;
using System.IO;

namespace UnityEngine {

	public enum RuntimePlatform {
		OSXEditor = 0,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
	}

	public static class Application {
		static string data;
		static string persistent;
		internal static string levelToLoad;

		// set by the host; the Windows editor by default
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;

		// The scenes in build order, set by the host: loadedLevel is the index of the loaded one.
		public static string[] levelNames = new string[0];

		// Set by the host to create a level's objects; LoadLevel calls it once the old level's objects are gone.
		public static Action<string> levelLoader;

		public static bool isEditor {
			get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; }
		}

		public static int loadedLevel { get; private set; }
		public static bool isLoadingLevel { get; private set; }

		// The game's Assets folder: by default Assembly-CSharp/Assets found above the current or the program's folder.
		public static string dataPath {
			get {
				if (data == null) {
					data = FindAssets(Directory.GetCurrentDirectory()) ?? FindAssets(AppContext.BaseDirectory) ?? Directory.GetCurrentDirectory();
				}
				return data;
			}
			// Settable here, unlike Unity, where dataPath is read-only.
			set { data = value; }
		}

		public static string persistentDataPath {
			get {
				if (persistent == null) {
					persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Fenvorix");
				}
				return persistent;
			}
			// Unlike Unity, where this path is read-only, the host may set it.
			set { persistent = value; }
		}

		static string FindAssets(string dir) {
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent) {
				if (Directory.Exists(Path.Combine(d.FullName, "Assembly-CSharp"))) {
					return Path.Combine(d.FullName, "Assembly-CSharp", "Assets");
				}
			}
			return null;
		}

		// The level is loaded at the end of the frame: every object not kept by DontDestroyOnLoad is destroyed.
		public static void LoadLevel(string name) {
			if (Array.IndexOf(levelNames, name) < 0) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			levelToLoad = name;
			isLoadingLevel = true;
		}

		internal static void FinishLoadLevel() {
			if (levelToLoad == null) {
				return;
			}
			string name = levelToLoad;
			levelToLoad = null;
			foreach (GameObject go in GameObject.all.ToArray()) {
				if (go.transform.parent == null && !go.keepOnLoad) {
					go.DestroyNow();
				}
			}
			loadedLevel = Array.IndexOf(levelNames, name);
			if (levelLoader != null) {
				levelLoader(name);
			}
			isLoadingLevel = false;
			foreach (GameObject go in GameObject.all.ToArray()) {
				if (!go.destroyed) {
					go.SendMessage("OnLevelWasLoaded", loadedLevel, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		public static void OpenURL(string url) {
			// Only writes the URL to the console, unlike Unity, which opens it in the browser.
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum ScreenOrientation {
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
	}

	public enum DeviceOrientation {
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
	}

	// The game's screen, 640 x 960 unless the host sets another.
	public static class Screen {
		public static int width = 640;
		public static int height = 960;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public enum KeyCode {
		A = 97,
		S = 115,
	}

	// No device input here: nothing is pressed.
	public static class Input {
		public static Vector3 mousePosition = Vector3.zero;
		public static DeviceOrientation deviceOrientation = DeviceOrientation.Unknown;

		public static bool GetMouseButtonDown(int button) {
			return false;
		}

		public static bool GetKeyDown(string name) {
			return false;
		}

		public static bool GetKeyDown(KeyCode key) {
			return false;
		}
	}

	public static class SystemInfo {
		public static string deviceName { get { return Environment.MachineName; } }
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception) {
			Console.WriteLine("Exception: " + exception);
		}
	}
}
