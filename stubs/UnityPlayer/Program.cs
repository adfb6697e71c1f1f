// Stands in for the Unity player: it opens the first scene, Loading, with what the game needs of it, then runs the frames
// until it is stopped (Ctrl-C). The first argument is where the game fetches its announcement and server list.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Fenvorix;
using UnityEngine;
using UnityEngine.Internal;

namespace UnityPlayer {

	public static class Program {
		// when the Login scene's CheckNetworkAndConnect is due; none while negative
		static float connectAt = -1;

		public static void Main(string[] args) {
			Affiche.baseUrl = args.Length > 0 ? args[0] : "http://127.0.0.1:12346";
			// the scenes in build order, as Scene numbers them
			Application.levelNames = Enum.GetNames(typeof(Scene));
			Application.levelLoader = OnLevelLoaded;
			Directory.CreateDirectory(Application.persistentDataPath);
			// this client is the Android one (FenvorixClient), not the editor
			Application.platform = RuntimePlatform.Android;

			// the Loading scene's persistent object
			GameObject go = new GameObject("global");
			go.AddComponent<AudioSource>();
			go.AddComponent<@global>();
			go.AddComponent<UnityGameView>();
			go.AddComponent<Affiche>();
			go.AddComponent<SceneMgr>();

			// and its Loading script, disabled so that only LoadingData runs: Awake and Start set up the loading screen, not here
			GameObject scene = new GameObject("Loading");
			scene.active = false;
			Loading loading = scene.AddComponent<Loading>();
			loading.enabled = false;
			scene.active = true;
			loading.StartCoroutine("LoadingData");

			int bulletins = 0;
			Stopwatch clock = Stopwatch.StartNew();
			double last = 0;
			while (true) {
				Thread.Sleep(30);
				double now = clock.Elapsed.TotalSeconds;
				PlayerLoop.RunFrame((float)(now - last));
				last = now;
				if (connectAt >= 0 && Time.time >= connectAt) {
					connectAt = -1;
					UnityGameView.StartConnectServer();
				}
				// nothing draws the bulletin bar here, so what arrives on the board is printed
				if (BulletinBoard.Count() != bulletins) {
					bulletins = BulletinBoard.Count();
					List<string> texts = new List<string>();
					foreach (Bulletin bul in BulletinBoard.SnapBoard()) {
						texts.Add(bul.strparam);
					}
					Console.WriteLine("BulletinBoard: " + string.Join(" | ", texts));
				}
			}
		}

		// The Login scene's script connects 0.1 s after it starts, each time the level is loaded.
		static void OnLevelLoaded(string name) {
			if (name == Scene.Login.ToString()) {
				connectAt = Time.time + 0.1f;
			}
		}
	}
}
