using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is global, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with a kept camera and a fresh GameManager, and reads
/// what the stand-ins print.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter ();

	protected GameTest ()
	{
		Host.Reset ();
		typeof (GameManager).GetField ("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
		Console.SetOut (output);
		var camera = Make ("Main Camera");
		camera.AddComponent<Camera> ();
		UnityEngine.Object.DontDestroyOnLoad (camera);
	}

	public void Dispose () => Console.SetOut (console);

	protected string Printed => output.ToString ();

	protected static GameObject Make (string name, GameObject parent = null, float x = 0f, float y = 0f, bool active = true)
	{
		var obj = new GameObject (name);
		if (parent != null)
			obj.transform.SetParent (parent.transform);
		obj.transform.localPosition = new Vector3 (x, y);
		obj.SetActive (active);
		return obj;
	}

	// Children named 0, 1, 2, ... spaced apart, as the scenes index them; buttons when a target is
	// given.
	protected static GameObject Row (string name, int count, GameObject parent = null, bool active = true, GameObject target = null, string message = null, float spacing = 1f)
	{
		var row = Make (name, parent);
		for (int i = 0; i < count; i++) {
			var child = target == null ? Make (i.ToString (), row) : Button (i.ToString (), target, message, row);
			child.transform.localPosition = new Vector3 (i * spacing, 0f);
			child.SetActive (active);
		}
		return row;
	}

	// The child at each index in turn.
	protected static GameObject Child (GameObject obj, params int [] path)
	{
		foreach (var i in path)
			obj = obj.transform.GetChild (i).gameObject;
		return obj;
	}

	protected static GameObject Button (string name, GameObject target, string message, GameObject parent = null)
	{
		var obj = Make (name, parent);
		var button = obj.AddComponent<tk2dButton> ();
		obj.AddComponent<BoxCollider> ();
		button.targetObject = target;
		button.messageName = message;
		return obj;
	}

	protected static tk2dTextMesh Text (GameObject parent) => Make ("Text", parent).AddComponent<tk2dTextMesh> ();

	// A tray button: its child 0 shows while its tool is held, its mesh and pulse otherwise.
	protected static GameObject TrayButton (string name = "button")
	{
		var obj = Make (name);
		Make ("held", obj, active: false);
		obj.AddComponent<MeshRenderer> ();
		obj.AddComponent<ScaleTo> ().enabled = false;
		return obj;
	}

	protected static GameObject Target (string name, float x = 0f, float y = 0f)
	{
		var obj = Make (name, null, x, y);
		obj.AddComponent<BoxCollider> ();
		return obj;
	}

	// Taps a button that sends the message to a new script of the type; the scene that loads.
	protected static string SceneAfterTap (System.Type script, string message, string buttonName = "Button")
	{
		var obj = Make (script.Name);
		obj.AddComponent (script);
		Host.Step ();
		Host.Tap (Button (buttonName, obj, message));
		Host.Step ();
		return Application.loadedLevelName;
	}

	static readonly Type [] Parts = { typeof (BoxCollider), typeof (MeshRenderer), typeof (AudioSource), typeof (Animator), typeof (tk2dSprite), typeof (ScaleTo) };

	// A tool in its tray spot with the parts tools look up on themselves.
	protected static T Tool<T> (float x = 0f, float y = -4f) where T : MonoBehaviour
	{
		var tool = Make (typeof (T).Name, null, x, y);
		foreach (var part in Parts)
			tool.AddComponent (part);
		return tool.AddComponent<T> ();
	}

	// Each object field not yet set becomes a hidden scene object named after it, with a child 0,
	// both with the parts the scripts look up, idle: pulse, animation and sound off.
	protected static T Fill<T> (T script) where T : MonoBehaviour
	{
		GameObject Scenic (string name, GameObject parent)
		{
			var obj = Make (name, parent, active: false);
			foreach (var part in Parts)
				obj.AddComponent (part);
			obj.GetComponent<ScaleTo> ().enabled = obj.GetComponent<Animator> ().enabled = obj.GetComponent<AudioSource> ().enabled = false;
			return obj;
		}
		foreach (var field in typeof (T).GetFields ().Where (f => f.FieldType == typeof (GameObject) && f.GetValue (script) == null)) {
			var obj = Scenic (field.Name, null);
			Scenic ("0", obj);
			field.SetValue (script, obj);
		}
		Host.Step ();
		return script;
	}

	// The expert clock with its Timer on child 0.
	protected static GameObject Clock ()
	{
		var clock = Make ("Clock");
		Make ("Time", clock).AddComponent<Timer> ();
		return clock;
	}

	protected static bool Stopped (GameObject clock) => clock.transform.GetChild (0).GetComponent<Timer> ().stop;

	// Press on the tool, drag it onto the target and release.
	protected static void DragOnto (GameObject tool, GameObject target)
	{
		Host.Press (tool);
		Host.Drag (target.transform.position);
		Host.Step ();
		Host.Release ();
	}
}
