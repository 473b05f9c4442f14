// Stand-in for the 2D Toolkit plug-in's text mesh: it keeps the text; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}
