// Stand-in for the game engine (UnityEngine): scene loading, the application and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel (int index) => Host.Load (Host.BuildOrder [index]);
		public static void LoadLevel (string name) => Host.Load (name);
		/// <summary>
		/// OpenURL and Quit only print a line here, where Unity opens the URL in the browser and
		/// closes the running player.
		/// </summary>
		public static void OpenURL (string url) => Console.WriteLine ("Open URL " + url);
		public static void Quit () => Console.WriteLine ("Quit");
	}

	// Ints kept in a small file beside the running program, so they last between runs.
	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, int> Read () => File.Exists (file)
			? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1]))
			: new Dictionary<string, int> ();

		public static int GetInt (string key) => Read ().TryGetValue (key, out var value) ? value : 0;

		public static void SetInt (string key, int value)
		{
			var prefs = Read ();
			prefs [key] = value;
			File.WriteAllLines (file, prefs.Select (p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll () => File.Delete (file);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (int sceneBuildIndex) => Application.LoadLevel (sceneBuildIndex);
		public static void LoadScene (string sceneName) => Application.LoadLevel (sceneName);
	}
}
