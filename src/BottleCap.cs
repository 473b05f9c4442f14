/*
 * On a click, hands control to Picker by enabling its BoxCollider and ScaleTo component, switches
 * on this object's AudioSource, then deactivates this object.
 */
using UnityEngine;

public class BottleCap : MonoBehaviour
{
	public GameObject Picker;
	Vector3 screenPoint;
	Vector3 offset;

	void OnMouseDown()
	{
		screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
		Picker.GetComponent<BoxCollider> ().enabled = true;
		gameObject.GetComponent<AudioSource> ().enabled = true;
		Picker.GetComponent<ScaleTo> ().enabled = true;
		gameObject.SetActive (false);
	}
}
