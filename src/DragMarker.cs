/*
 * Drag-to-draw step: pressing shows a Pointer target at Lines and a hand hint, and dragging moves
 * the tool until its first child's collider reaches the Pointer. At that moment the tool locks,
 * snaps beside the Pointer and slides down for 3 seconds while Lines grows. Then onComplete and
 * onDone swap the button rows and retire the tool. isCollide and IsDrag together keep a finished
 * drag from being restarted, or undone by the release.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
public class DragMarker : MonoBehaviour {

    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject Pointer;
    public GameObject Lines;
    public GameObject NextTool;
	public GameObject StarParticle;
	public GameObject button;
	public GameObject nextButton;
	public GameObject Buttons;
	public GameObject handpointer;
	bool isCollide;
	/// <summary>
	/// Cleared only on a press made before the lock. Once set, it stops drag movement and makes
	/// OnMouseUp skip the return to the rest pose.
	/// </summary>
	bool IsDrag;

    private void OnMouseDown()
    {
		if (!isCollide) {
			IsDrag = false;
			screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);

			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f));

			Pointer.transform.position = Lines.transform.position;

			iTween.RotateTo (gameObject, new Vector3 (0.0f, 0.0f, -75.0f), 0.2f);
			iTween.ScaleTo (gameObject, new Vector3 (1.0f, 1.0f, 1.0f),0.2f);

			Pointer.SetActive (true);
			gameObject.GetComponent<MeshRenderer> ().enabled = true;
			button.transform.GetChild (0).gameObject.SetActive (true);
			button.GetComponent<MeshRenderer> ().enabled = false;
			button.GetComponent<ScaleTo> ().enabled = false;

			handpointer.SetActive (true);
		}
	}

	private void OnMouseUp()
	{
		if (!IsDrag) {
			iTween.RotateTo (gameObject, new Vector3 (0.0f, 0.0f, -31.0f), 0.2f);
			iTween.MoveTo (gameObject, new Vector3 (1.12f, -4.12f, 0.0f), 0.2f);

			Pointer.SetActive (false);
			gameObject.GetComponent<MeshRenderer> ().enabled = false;
			button.transform.GetChild (0).gameObject.SetActive (false);
			button.GetComponent<MeshRenderer> ().enabled = true;
			button.GetComponent<ScaleTo> ().enabled = true;
			handpointer.SetActive (false);
		}
	}

    private void OnMouseDrag()
    {
		if (IsDrag)
			return;
		Vector3 curScreenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f);
		
		Vector3 curPosition = Camera.main.ScreenToWorldPoint (curScreenPoint) + offset;
        transform.position = curPosition;

		if(gameObject.transform.GetChild(0).gameObject.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
		{
			IsDrag = true;
			isCollide = true;
			handpointer.SetActive (false);
            Pointer.SetActive(false);
            // With the Pointer at (x, y), the tool starts at (x + 0.93, y - 0.8) and ends at y -
            // 5.15. This is a linear fall timed to match the 3 second Lines scale.
            gameObject.transform.position = new Vector3(Pointer.transform.position.x + 0.93f, Pointer.transform.position.y - 0.8f, 0.0f);
            iTween.MoveTo(gameObject, iTween.Hash("y", Pointer.transform.position.y - 5.15f, "time", 3.0f, "easetype", iTween.EaseType.linear));
            // Only this tween carries the callback, so onComplete runs once Lines has finished
            // scaling.
            iTween.ScaleTo(Lines, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 3.0f, "easetype", iTween.EaseType.linear,"oncompletetarget",gameObject,"oncomplete","onComplete"));
		}
    }

	void onComplete()
    {
		StarParticle.SetActive (false);
		StarParticle.SetActive (true);
        iTween.MoveTo(gameObject, new Vector3(-3.85f, -1.78f, 0.0f), 0.2f);
        NextTool.SetActive(true);
		button.transform.GetChild (0).gameObject.SetActive (false);
		button.GetComponent<MeshRenderer> ().enabled = true;
		nextButton.GetComponent<ScaleTo> ().enabled = true;
		gameObject.GetComponent<MeshRenderer> ().enabled = false;


		iTween.MoveTo (Buttons.transform.GetChild (0).gameObject, iTween.Hash ("y", -6.77f, "time", 0.5f, "easetype", iTween.EaseType.linear));
		iTween.MoveTo (Buttons.transform.GetChild (1).gameObject, iTween.Hash ("y", -6.77f, "time", 0.5f, "easetype", iTween.EaseType.linear));
		// The 0.5 second delay matches the button tweens above, so the second pair starts moving
		// as the first pair ends.
		Invoke ("onDone", 0.5f);
	}
	public void onDone()
	{
		iTween.MoveTo (Buttons.transform.GetChild (2).gameObject, iTween.Hash ("y", -4.02f, "time", 0.5f, "easetype", iTween.EaseType.linear));
		iTween.MoveTo (Buttons.transform.GetChild (3).gameObject, iTween.Hash ("y", -4.02f, "time", 0.5f, "easetype", iTween.EaseType.linear));
		gameObject.SetActive (false);
		// Removing the component as well as deactivating the object leaves nothing here to answer
		// later mouse events.
		Destroy (gameObject.GetComponent<DragMarker> ());
	}
}
