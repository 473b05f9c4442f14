// Stand-in for the game engine (UnityEngine): the built-in components the scripts in src/ use.
// Sound and drawing are not rendered; their components only keep the state the scripts set.
using System.Linq;

namespace UnityEngine
{
	// The box is the object's position plus center, size times the object's scale and its parents';
	// an empty box at the origin while the collider is disabled or its object inactive.
	public class BoxCollider : Behaviour
	{
		public Vector3 center;
		public Vector3 size = new Vector3 (1, 1, 1);

		public Bounds bounds {
			get {
				if (!enabled || !gameObject.activeInHierarchy)
					return new Bounds ();
				var s = size;
				for (var t = transform; t != null; t = t.parent)
					s = new Vector3 (s.x * System.Math.Abs (t.localScale.x), s.y * System.Math.Abs (t.localScale.y), s.z * System.Math.Abs (t.localScale.z));
				return new Bounds (transform.position + center, s);
			}
		}
	}

	public class MeshRenderer : Behaviour { }

	public class Animator : Behaviour { }

	public class AudioSource : Behaviour
	{
		public bool mute;
		public void Play () { }
	}

	// An orthographic camera: 100 screen pixels a world unit on a 1024 by 768 screen, centred on it.
	public class Camera : Behaviour
	{
		const float PixelsPerUnit = 100f, Width = 1024f, Height = 768f;

		public static Camera main => Host.All ().Where (g => g.activeInHierarchy).Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null);

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			var c = transform.position;
			return new Vector3 ((p.x - c.x) * PixelsPerUnit + Width / 2, (p.y - c.y) * PixelsPerUnit + Height / 2, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			var c = transform.position;
			return new Vector3 ((p.x - Width / 2) / PixelsPerUnit + c.x, (p.y - Height / 2) / PixelsPerUnit + c.y, p.z + c.z);
		}
	}
}
