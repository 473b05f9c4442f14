// Stand-in for the iTween tween plug-in: MoveTo, RotateTo and ScaleTo with a linear ease and the
// none, loop and pingPong loop types, written from how the scripts in src/ call it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }
	public enum LoopType { none, loop, pingPong }

	string kind;
	Hashtable args;
	Vector3 from, to;
	float elapsed;
	bool begun, completed, stopped;

	// Keys are matched in any case.
	public static Hashtable Hash (params object [] args)
	{
		var hash = new Hashtable (StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args) => Launch (target, "move", args);
	public static void MoveTo (GameObject target, Vector3 position, float time) => MoveTo (target, Axes (position, time));
	public static void RotateTo (GameObject target, Hashtable args) => Launch (target, "rotate", args);
	public static void RotateTo (GameObject target, Vector3 rotation, float time) => RotateTo (target, Axes (rotation, time));
	public static void ScaleTo (GameObject target, Hashtable args) => Launch (target, "scale", args);
	public static void ScaleTo (GameObject target, Vector3 scale, float time) => ScaleTo (target, Axes (scale, time));

	static Hashtable Axes (Vector3 v, float time) => Hash ("x", v.x, "y", v.y, "z", v.z, "time", time);

	// A new tween of the same kind replaces the running one, whose oncomplete is then not sent.
	static void Launch (GameObject target, string kind, Hashtable args)
	{
		foreach (var running in target.GetComponents<iTween> ())
			if (running.kind == kind) {
				running.stopped = true;
				Destroy (running);
			}
		var tween = target.AddComponent<iTween> ();
		tween.kind = kind;
		tween.args = args;
	}

	float Number (string key, float otherwise) => args.ContainsKey (key) ? Convert.ToSingle (args [key]) : otherwise;
	bool IsLocal => args.ContainsKey ("islocal") && (bool)args ["islocal"];

	Vector3 Current ()
	{
		if (kind == "move")
			return IsLocal ? transform.localPosition : transform.position;
		return kind == "rotate" ? transform.localRotation.eulerAngles : transform.localScale;
	}

	void Apply (Vector3 v)
	{
		if (kind == "move" && IsLocal)
			transform.localPosition = v;
		else if (kind == "move")
			transform.position = v;
		else if (kind == "rotate")
			transform.localRotation = Quaternion.Euler (v.x, v.y, v.z);
		else
			transform.localScale = v;
	}

	// Only the axes named change. A looping tween sends its oncomplete once, when its first run
	// ends, and goes on.
	void Update ()
	{
		if (stopped)
			return;
		if (!begun) {
			begun = true;
			from = Current ();
			to = new Vector3 (Number ("x", from.x), Number ("y", from.y), Number ("z", from.z));
		}
		elapsed += Time.deltaTime;
		var run = elapsed / Number ("time", 1f);
		var loop = args.ContainsKey ("looptype") ? (LoopType)args ["looptype"] : LoopType.none;
		var p = run;
		if (loop == LoopType.none)
			p = Math.Min (run, 1f);
		else if (loop == LoopType.loop)
			p = run % 1f;
		else
			p = (float)Math.Floor (run) % 2 == 0 ? run % 1f : 1f - run % 1f;
		Apply (p >= 1f ? to : from + (to - from) * p);
		if (run < 1f || completed)
			return;
		completed = true;
		if (loop == LoopType.none) {
			stopped = true;
			Destroy (this);
		}
		if (args.ContainsKey ("oncomplete"))
			(args.ContainsKey ("oncompletetarget") ? (GameObject)args ["oncompletetarget"] : gameObject).SendMessage ((string)args ["oncomplete"]);
	}
}
