// Stand-in for the 2D Toolkit plug-in's button: a tap (press and release on its collider), while
// the button is enabled, sends its message to the target with the button's GameObject.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName;

	void OnMouseUp ()
	{
		if (enabled)
			targetObject.SendMessage (messageName, gameObject);
	}
}
