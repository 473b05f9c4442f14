// Stand-in for the game engine (UnityEngine): objects, components, behaviours and the transform
// hierarchy, as the scripts in src/ use them. No engine runs here; Host.cs steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		static bool IsNull (Object o) => ReferenceEquals (o, null) || o.destroyed;
		public static bool operator == (Object a, Object b) => IsNull (a) ? IsNull (b) : ReferenceEquals (a, b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool (Object o) => !IsNull (o);
		public override bool Equals (object o) => ReferenceEquals (this, o);
		public override int GetHashCode () => base.GetHashCode ();

		// Acts at the end of the frame.
		public static void Destroy (Object obj)
		{
			if (!ReferenceEquals (obj, null))
				Host.doomed.Add (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			var t = target is Component c ? c.transform : ((GameObject)target).transform;
			while (t.parent != null)
				t = t.parent;
			Host.kept.Add (t.gameObject);
		}
	}

	public sealed class GameObject : Object
	{
		public string name;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Host.roots.Add (transform);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes. Unity calls Awake and OnEnable at once on activation; here Awake
		/// waits for the next Step and OnEnable never runs.
		/// </summary>
		public void SetActive (bool value) => active = value;

		/// <summary>
		/// Unity reads a name with '/' as a path; here it is compared as a whole name.
		/// </summary>
		public static GameObject Find (string name) => Host.All ().FirstOrDefault (g => g.name == name && g.activeInHierarchy);

		public T GetComponent<T> () => GetComponents<T> ().FirstOrDefault ();
		public T [] GetComponents<T> () => components.Where (c => !c.destroyed).OfType<T> ().ToArray ();

		// Also adds the components that a [RequireComponent] on the type names.
		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));
		public Component AddComponent (Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (!components.Any (c => !c.destroyed && r.type.IsInstanceOfType (c)))
					AddComponent (r.type);
			// Unity calls Awake inside AddComponent on an active object; here it waits for the
			// next Step.
			var added = (Component)Activator.CreateInstance (type);
			added.gameObject = this;
			components.Add (added);
			return added;
		}

		// Calls the named method, private ones too, on each behaviour; the value goes to a method
		// that takes one, and a method returning IEnumerator starts as a coroutine.
		public void SendMessage (string methodName, object value = null)
		{
			// A name no behaviour has is ignored here, where Unity by default logs an error.
			foreach (var b in GetComponents<MonoBehaviour> ())
				b.Call (methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	// World position is the parent's position plus localPosition; rotation and scale are not
	// inherited.
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion localRotation;
		public Transform parent { get; private set; }

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public int childCount => children.Count;
		public Transform GetChild (int index) => children [index];

		public void SetParent (Transform newParent)
		{
			var world = position;
			(parent == null ? Host.roots : parent.children).Remove (this);
			(newParent == null ? Host.roots : newParent.children).Add (this);
			parent = newParent;
			position = world;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		public void Invoke (string methodName, float time) => Host.Later (this, time, () => Call (methodName, null));

		public void StartCoroutine (IEnumerator routine)
		{
			if (!routine.MoveNext ())
				return;
			var wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
			Host.Later (this, wait, () => StartCoroutine (routine));
		}

		internal void Call (string name, object value)
		{
			if (!methods.TryGetValue ((GetType (), name), out var method))
				methods [(GetType (), name)] = method = GetType ()
					.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where (m => m.Name == name && m.GetParameters ().Length <= 1)
					.OrderByDescending (m => m.GetParameters ().Length).FirstOrDefault ();
			if (method == null)
				return;
			var args = method.GetParameters ().Length == 1 ? new [] { value } : null;
			// DoNotWrapExceptions lets a script's exception escape Step, where Unity logs it and
			// goes on with the frame.
			if (method.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
				StartCoroutine (routine);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent (Type type) => this.type = type;
	}
}
