/*
 * Drag-to-cut step: pressing shows a Pointer at Cut and a hand hint, and dragging moves the tool
 * until the ScalCollider object's collider reaches the Pointer. The tool then locks, snaps beside
 * the Pointer and slides down for 3 seconds with its AudioSource enabled while Cut grows.
 * onComplete hides Lines, grows Blood, restarts StarParticle, enables NextTool and retires the
 * tool. isCollide and IsDrag guard against restarting or undoing a finished cut.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
public class DragScalpel : MonoBehaviour {

    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject ScalCollider;
    public GameObject Pointer;
    public GameObject Cut;
    public GameObject NextTool;
    public GameObject Lines;
    public GameObject StarParticle;
    public GameObject Blood;
	public GameObject button;
	public GameObject nextButton;
	public GameObject handpointer;
	bool isCollide;
	/// <summary>
	/// Reset only on a press made before the lock. Once true, it freezes drag movement and stops
	/// OnMouseUp from sending the tool back.
	/// </summary>
	bool IsDrag;
    private void OnMouseDown()
    {
		if (!isCollide) {
			IsDrag = false;
			screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);

			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f));

			Pointer.transform.position = Cut.transform.position;

			iTween.RotateTo (gameObject, new Vector3 (0.0f, 0.0f, -44.0f), 0.2f);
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
			iTween.RotateTo (gameObject, new Vector3 (0.0f, 0.0f, 0.0f), 0.2f);
			iTween.MoveTo (gameObject, new Vector3 (-1.34f, -4.18f, 0.0f), 0.2f);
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

		if(ScalCollider.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
		{
			IsDrag = true;
			isCollide = true;
            Pointer.SetActive(false);
			handpointer.SetActive (false);
			gameObject.GetComponent<AudioSource> ().enabled = true;
			// With the Pointer at (x, y), the tool starts at (x + 0.58, y - 1.15) and ends at y -
			// 6.3 after 3 seconds, the same time Cut takes to scale.
			gameObject.transform.position= new Vector3(Pointer.transform.position.x + 0.58f, Pointer.transform.position.y - 1.15f, 0.0f);
            iTween.MoveTo(gameObject, iTween.Hash("y", Pointer.transform.position.y - 6.3f, "time", 3.0f, "easetype", iTween.EaseType.linear));
            iTween.ScaleTo(Cut, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 3.0f, "easetype", iTween.EaseType.linear,"oncompletetarget",gameObject,"oncomplete","onComplete"));
		}

    }
	void onComplete()
    {
		Lines.SetActive (false);
		iTween.ScaleTo(Blood, iTween.Hash("x", 1.0f, "time", 1.0f, "easetype", iTween.EaseType.linear));
		// Disabling the AudioSource ends the sound that was enabled when the cut began.
		gameObject.GetComponent<AudioSource> ().enabled = false;
		StarParticle.SetActive (false);
		StarParticle.SetActive (true);
		NextTool.SetActive(true);

		iTween.RotateTo(gameObject, new Vector3(0.0f, 0.0f, 0.0f), 0.2f);
        iTween.MoveTo(gameObject, new Vector3(-3.69f, -0.12f, 0.0f), 0.2f);
		button.transform.GetChild (0).gameObject.SetActive (false);
		button.GetComponent<MeshRenderer> ().enabled = true;
		nextButton.GetComponent<ScaleTo> ().enabled = true;
		// Destroy takes effect at the end of the frame, so the deactivation below still runs, and
		// afterwards the component receives no mouse events.
		Destroy (gameObject.GetComponent<DragScalpel> ());
		gameObject.SetActive (false);
        
	}
}
