/*
 * Lets the player drag this stent onto the Pointer target; on overlap it snaps into place and
 * shrinks, then closes the skin, replays the stars, slides away and enables the first opener
 * button. The isCollide flag shuts out further press, drag and release handling once the target is
 * reached.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]

public class DragStent : MonoBehaviour
{

	Vector3 screenPoint;
	Vector3 offset;
	public GameObject Pointer, Openers, SkinClosing, SkinOpening, Cut;
	int count;
	public GameObject StarParticle;
	/// <summary>
	/// Set once the stent overlaps the Pointer and never cleared, so all three mouse handlers stop
	/// acting.
	/// </summary>
	private bool isCollide = false;

	//determines movement
	void OnMouseDown()
	{

		if (!isCollide) {
			screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
			gameObject.GetComponent<ScaleTo> ().enabled = false;
			Pointer.transform.position = new Vector3 (-0.8f, 0.28f, 0f);
			iTween.RotateTo (gameObject, new Vector3 (0f, 0f, 97f), 0.2f);
			iTween.ScaleTo (gameObject, new Vector3 (1.2f, 1.2f, 1f), 0.2f);
			Pointer.SetActive (true);
		}
	}

	void OnMouseUp()
	{
		if (!isCollide) {
			iTween.RotateTo (gameObject, new Vector3 (0f, 0f, 0f), 0.2f);
			gameObject.GetComponent<ScaleTo> ().enabled = true;
			// A release before reaching the target sends the stent back to its resting spot and
			// restores its idle scaling.
			iTween.MoveTo (gameObject, new Vector3 (0f, -4.24f, 0f), 0.2f);
			Pointer.SetActive (false);
		}
	}

	//method to make object move
	void OnMouseDrag()
	{
		if (isCollide)
			return;
		Vector3 curScreenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0f);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint (curScreenPoint) + offset;
		transform.position = curPosition;
		// Tested after moving, so the overlap check uses this frame's position.
		if (gameObject.GetComponent<BoxCollider> ().bounds.Intersects (Pointer.GetComponent<BoxCollider> ().bounds)) {
			isCollide = true;
			Pointer.SetActive (false);
			gameObject.transform.position = new Vector3 (-0.79f, 0.33f, 0f);
			iTween.ScaleTo (gameObject, iTween.Hash ("x", 0.7f, "y", 0.7f, "time", 1f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "onComplete"));
		}
	}

	void onComplete()
	{
		SkinOpening.SetActive (false);
		SkinClosing.SetActive (true);
		StarParticle.SetActive (false);
		// Switched off first so its activation runs again even when it was already active.
		StarParticle.SetActive (true);

		iTween.MoveTo (gameObject, iTween.Hash ("x", -8f, "time", 0.5f, "easetype", iTween.EaseType.linear));
		Openers.transform.GetChild (0).GetComponent<tk2dButton> ().enabled = true;
		Pointer.transform.position = Openers.transform.GetChild (0).transform.position;
		Pointer.SetActive (true);
		Cut.SetActive (false);
		// Removing this script before hiding the object keeps any later event from reaching these
		// handlers.
		Destroy (gameObject.GetComponent<DragStent> ());
		gameObject.SetActive (false);
	}
}
