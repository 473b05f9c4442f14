// The start: does the engine's part for the game's first scenes. It builds the privacy notice and
// the main menu as their scenes hold them, then taps through them as a player would.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	/// <summary>
	/// Made as a root unless a parent is given, and switched inactive last, so an inactive object
	/// stays in the hierarchy though GameObject.Find skips it.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, bool active = true)
	{
		var obj = new GameObject (name);
		if (parent != null)
			obj.transform.SetParent (parent.transform);
		obj.SetActive (active);
		return obj;
	}

	/// <summary>
	/// A tap reaches the button only through its BoxCollider. On release, tk2dButton sends the
	/// message to the target, with the button object as the argument.
	/// </summary>
	static GameObject Button (string name, GameObject target, string message, bool active = true)
	{
		var obj = Make (name, null, active);
		obj.AddComponent<BoxCollider> ();
		var button = obj.AddComponent<tk2dButton> ();
		button.targetObject = target;
		button.messageName = message;
		return obj;
	}

	/// <summary>
	/// The half second after each tap is 30 frames. That lets a scene load asked for by the tap
	/// happen and the new scene's scripts wake.
	/// </summary>
	static void Tap (string name)
	{
		Console.WriteLine ("Tap " + name);
		Host.Tap (GameObject.Find (name));
		Host.Run (0.5f);
	}

	static void Main ()
	{
		// Build indices follow this list, so PrivacyPolicy is 0 and LevelSelection is 2.
		// LevelSelection has no builder, so loading it only clears the scene.
		Host.BuildOrder.AddRange (new [] { "PrivacyPolicy", "MainMenu", "LevelSelection" });
		Host.Builders ["PrivacyPolicy"] = () => {
			Make ("Main Camera").AddComponent<Camera> ();
			var script = Make ("PrivacyPolicy").AddComponent<PrivacyPolicyScript> ();
			script.Panel = Make ("Panel");
			Button ("Accept", script.gameObject, "AcceptPolicy").transform.SetParent (script.Panel.transform);
			Button ("Read more", script.gameObject, "readMore").transform.SetParent (script.Panel.transform);
		};
		Host.Builders ["MainMenu"] = () => {
			Make ("Main Camera").AddComponent<Camera> ();
			var menu = Make ("MainMenu").AddComponent<MainMenu> ();
			menu.BgSound = Make ("BGMusic");
			menu.BgSound.AddComponent<AudioSource> ();
			menu.MusicButton = Button ("Sound off", menu.gameObject, "Soundoff");
			menu.SoundOffButton = Button ("Sound on", menu.gameObject, "SoundOn");
			menu.ExitMenu = Make ("ExitPanel", null, false);
			Button ("Rate us", menu.gameObject, "RateUs");
			Button ("Play", menu.gameObject, "LevelSelection");
		};

		SceneManager.LoadScene (0);
		Host.Run (0.5f);
		// Find sees only active objects. If Accept is gone, consent is taken as stored, which the
		// PlayerPrefs file can keep from an earlier run.
		if (GameObject.Find ("Accept") != null)
			Tap ("Accept");
		else
			Console.WriteLine ("Consent is stored: the notice passes on");
		Host.Run (0.5f);
		Console.WriteLine ("Music muted: " + GameObject.Find ("BGMusic").GetComponent<AudioSource> ().mute);
		Tap ("Sound off");
		Console.WriteLine ("Music muted: " + GameObject.Find ("BGMusic").GetComponent<AudioSource> ().mute);
		Tap ("Rate us");
		Tap ("Play");
		Console.WriteLine ("Now in scene " + Application.loadedLevel + ", " + Application.loadedLevelName);
	}
}
