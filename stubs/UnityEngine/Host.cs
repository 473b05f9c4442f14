// Stand-in for the game engine's own loop (UnityEngine), for the example and the tests: the build
// order and a builder for each scene, frames, and a player's presses, drags, releases and keys.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<string> BuildOrder = new List<string> ();
		public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action> ();

		internal static readonly List<Transform> roots = new List<Transform> ();
		internal static readonly HashSet<GameObject> kept = new HashSet<GameObject> ();
		internal static readonly List<Object> doomed = new List<Object> ();
		static readonly List<(MonoBehaviour owner, double due, Action act)> timers = new List<(MonoBehaviour, double, Action)> ();
		static double now;
		static string sceneToLoad;
		static GameObject held;

		internal static IEnumerable<GameObject> All () => roots.ToList ().SelectMany (Tree);
		static IEnumerable<GameObject> Tree (Transform t) => new [] { t.gameObject }.Concat (t.children.ToList ().SelectMany (Tree));
		static IEnumerable<MonoBehaviour> Running () => All ().Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<MonoBehaviour> ());

		internal static void Later (MonoBehaviour owner, float delay, Action act) => timers.Add ((owner, now + delay, act));
		internal static void Load (string name) => sceneToLoad = name;

		public static void Step (float deltaTime = 1f / 60f)
		{
			Time.deltaTime = deltaTime;
			now += deltaTime;
			// Behaviours not yet woken get Awake, then Start, before their first Update.
			for (var woke = true; woke;) {
				woke = false;
				foreach (var b in Running ().Where (b => !b.awoken).ToList ())
					if (b.gameObject.activeInHierarchy) {
						woke = b.awoken = true;
						b.Call ("Awake", null);
					}
				foreach (var b in Running ().Where (b => b.awoken && !b.started).ToList ())
					if (b.enabled && b.gameObject.activeInHierarchy) {
						woke = b.started = true;
						b.Call ("Start", null);
					}
			}
			if (held && held.activeInHierarchy)
				held.SendMessage ("OnMouseDrag");
			foreach (var b in Running ().Where (b => b.started).ToList ())
				if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
					b.Call ("Update", null);
			// An Invoke or coroutine that falls due while its object is inactive is dropped.
			foreach (var t in timers.Where (t => t.due <= now + 1e-6).ToList ()) {
				timers.Remove (t);
				if (t.owner && t.owner.gameObject.activeInHierarchy)
					t.act ();
			}
			EndOfFrame ();
		}

		static void EndOfFrame ()
		{
			foreach (var o in doomed.ToList ())
				Kill (o);
			doomed.Clear ();
			if (sceneToLoad == null)
				return;
			var name = sceneToLoad;
			sceneToLoad = null;
			foreach (var root in roots.ToList ())
				if (!kept.Contains (root.gameObject))
					Kill (root.gameObject);
			Application.loadedLevelName = name;
			Application.loadedLevel = BuildOrder.IndexOf (name);
			Console.WriteLine ("Loaded scene " + name);
			if (Builders.TryGetValue (name, out var build))
				build ();
		}

		static void Kill (Object o)
		{
			if (o is GameObject g) {
				foreach (var child in g.transform.children.ToList ())
					Kill (child.gameObject);
				g.components.ForEach (c => c.destroyed = true);
				(g.transform.parent == null ? roots : g.transform.parent.children).Remove (g.transform);
			}
			o.destroyed = true;
		}

		public static void Run (float seconds)
		{
			// Unlike the engine, whose frame time varies, time moves only in whole frames of 1/60
			// s, rounded up: 0.5 s is 30 frames and 0.9 s is 54.
			for (var i = 0; i < Math.Ceiling (seconds * 60f - 1e-3); i++)
				Step ();
		}

		// A press reaches an active object through its enabled BoxCollider.
		public static void Press (GameObject obj)
		{
			Input.mousePosition = Camera.main.WorldToScreenPoint (obj.transform.position);
			// Unlike the engine's raycast, only the object's own collider counts here; a collider
			// on a child, or another object in front, plays no part.
			var box = obj.GetComponent<BoxCollider> ();
			if (!obj.activeInHierarchy || box == null || !box.enabled)
				return;
			held = obj;
			obj.SendMessage ("OnMouseDown");
		}

		public static void Drag (Vector3 worldPoint) => Input.mousePosition = Camera.main.WorldToScreenPoint (worldPoint);

		public static void Release ()
		{
			if (held && held.activeInHierarchy)
				held.SendMessage ("OnMouseUp");
			held = null;
		}

		public static void Tap (GameObject obj)
		{
			Press (obj);
			Release ();
		}

		public static void Key (KeyCode key)
		{
			Input.keyDown = key;
			Step ();
			Input.keyDown = null;
		}

		public static void Reset ()
		{
			foreach (var root in roots.ToList ())
				Kill (root.gameObject);
			kept.Clear ();
			doomed.Clear ();
			timers.Clear ();
			BuildOrder.Clear ();
			Builders.Clear ();
			now = 0;
			sceneToLoad = null;
			held = null;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			PlayerPrefs.DeleteAll ();
		}
	}
}
