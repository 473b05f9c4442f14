/*
 * Two-stage drag step: each press aims pointer at the openers child chosen by count, and dragging
 * the tool onto it reveals that child. Stage 0 flips the sprite and returns the tool through
 * openDrag for another go. Stage 1 hides the tool, tweens both openers children to new spots and
 * shows SkinOpening. One second later it restarts StarParticles and slides NextTool in.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
public class DragRetracter : MonoBehaviour {

    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject pointer;
    public GameObject MyCamera;
	public GameObject SkinOpening;
    public GameObject openers;
	public GameObject StarParticles;
	public GameObject NextTool;
    private int count;
    public bool isInternal;
	/// <summary>
	/// Set on every hit. openDrag clears it after stage 0, so it stays true, blocking all presses,
	/// only after stage 1.
	/// </summary>
	bool isDone;
    bool isCollide;

	private void OnMouseDown()
    {
		if (!isDone) {
			// isCollide is still true after the stage 0 hit because openDrag leaves it set.
			// Clearing it here lets the next drag move the tool.
			isCollide = false;
			screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);

			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f));

			pointer.transform.position = openers.transform.GetChild (count).transform.position;
			pointer.SetActive (true);
			gameObject.GetComponent<ScaleTo> ().enabled = false;
			if (count == 0)
				gameObject.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
			else
				gameObject.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 6.2f);
			gameObject.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

		}
    }

	private void OnMouseUp()
	{
		// After a hit the release is ignored; at stage 0, openDrag has already sent the tool back.
		if (!isCollide) {
			pointer.SetActive (false);
			gameObject.GetComponent<ScaleTo> ().enabled = true;
			gameObject.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, -6.22f);
			iTween.MoveTo (gameObject, new Vector3 (0.0f, -4.05f, 0.0f), 0.2f);
		}
	}

    private void OnMouseDrag()
    {
		if(isCollide)
			return;
		
		Vector3 curScreenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f);
	
		Vector3 curPosition = Camera.main.ScreenToWorldPoint (curScreenPoint) + offset;
			transform.position = curPosition;
		if(gameObject.GetComponent<BoxCollider>().bounds.Intersects(pointer.GetComponent<BoxCollider>().bounds))
		{
			isDone = true;
			isCollide = true;
			pointer.SetActive(false);
			openers.transform.GetChild (count).gameObject.SetActive (true);
			if (count == 0) {
				// A negative x scale mirrors the tk2dSprite horizontally for the second stage.
				gameObject.GetComponent<tk2dSprite>().scale = new Vector3 (-1.0f, 1.0f, 1.0f);
				openDrag ();

			}
			else {
				gameObject.GetComponent<MeshRenderer> ().enabled = false;
				iTween.MoveTo (openers.transform.GetChild (0).gameObject, iTween.Hash ("x", -2.19f, "y", 0.1899f, "time", 0.75f, "easetype", iTween.EaseType.linear));
				iTween.MoveTo (openers.transform.GetChild (1).gameObject, iTween.Hash ("x", 0.54f, "y", 0.38f, "time", 0.75f, "easetype", iTween.EaseType.linear));
				SkinOpening.SetActive (true);
				// onComplete runs 1 second after the hit, a quarter second after the 0.75 second
				// opener tweens end.
				Invoke ("onComplete", 1.0f);
			}
		}
    }

	public void openDrag()
	{
		gameObject.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, -6.22f);
		iTween.MoveTo (gameObject, new Vector3 (0.0f, -4.05f, 0.0f), 0.2f);
		pointer.SetActive (false);
		gameObject.GetComponent<ScaleTo> ().enabled = true;
		isDone = false;
		count++;
	}

	void onComplete()
	{

		StarParticles.SetActive (false);
		StarParticles.SetActive (true);
		iTween.MoveTo (NextTool, iTween.Hash ("x", 0.0f, "time", 0.75f, "easetype", iTween.EaseType.linear));

	}
}
