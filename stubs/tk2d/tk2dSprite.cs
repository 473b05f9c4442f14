// Stand-in for the 2D Toolkit plug-in's sprite: it keeps the colour, scale and sorting order the
// scripts set; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = new Color (1f, 1f, 1f, 1f);
	public Vector3 scale = new Vector3 (1f, 1f, 1f);
	public int SortingOrder;
}
