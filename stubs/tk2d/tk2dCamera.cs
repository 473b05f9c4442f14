// Stand-in for the 2D Toolkit plug-in's camera: it keeps the zoom factor; nothing is drawn.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1f;
}
