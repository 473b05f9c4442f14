/*
 * Drives a draggable tool that the player presses, drags onto wounds and releases. Each contact
 * with a wound that is still visible locks the tool in place, plays a fill animation and shrinks
 * that wound, and the Filler tween's completion calls MoveOut to reset or finish. While the tool
 * is locked, iscollide blocks press and release handling, and isDrag freezes dragging until the
 * next press. After four contacts, onComplete brings in NextTool, and the tool destroys itself
 * when that tween ends.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragInjSuck : MonoBehaviour {

	private Vector3 screenPoint;
	private Vector3 offset;
	public GameObject InjectionCollider;
	public GameObject Pullar;
	public GameObject Filler;
	public GameObject Wounds;
	public GameObject NextTool;
	public GameObject StarParticles;
	/// <summary>
	/// Set when a wound is hit and cleared only by a fresh press, so the tool stays put even after
	/// MoveOut unlocks it.
	/// </summary>
	private bool isDrag;
	private bool isFill;
	private bool iscollide;
	/// <summary>
	/// Number of wounds treated so far; MoveOut ends the sequence when it reaches 4.
	/// </summary>
	private int count;
	public DragInjSuck () {}

	void OnMouseDown() {
		if (iscollide == false) {
			isDrag = false;
			screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
			// ScaleTo is turned off while the tool is held so it does not fight the fixed held
			// scale; release and MoveOut turn it back on.
			gameObject.GetComponent<ScaleTo> ().enabled = false;
			gameObject.transform.localScale = new Vector3 (0.4f, 0.4f, 1f);
			iTween.RotateTo (gameObject, new Vector3 (0f, 0f, 0), 0.2f);
			Wounds.transform.GetChild (0).transform.GetChild (0).gameObject.SetActive (true);
			Wounds.transform.GetChild (1).transform.GetChild (0).gameObject.SetActive (true);
			Wounds.transform.GetChild (2).transform.GetChild (0).gameObject.SetActive (true);
			Wounds.transform.GetChild (3).transform.GetChild (0).gameObject.SetActive (true);
		}
	}

	void OnMouseUp() {
		if (iscollide == false) {
			iTween.RotateTo (gameObject, new Vector3 (0, 0, 80.34f), 0.2f);
			gameObject.GetComponent<ScaleTo> ().enabled = true;
			iTween.MoveTo (gameObject, iTween.Hash (
				"x",  0f,
				"y",  -4f,
				"time", 0.3f));
		}
	}

	public void MoveOut(){
		// The MoveOut that follows the fourth contact finishes the sequence instead of resetting
		// the tool.
		if (count == 4) {
			onComplete ();
		} else {
			Filler.transform.localScale = new Vector3 (1, 0f, 1f);
			Pullar.transform.position = new Vector3 (Pullar.transform.position.x, Pullar.transform.position.y + 0.5f, 0);
			iscollide = false;
			iTween.RotateTo (gameObject, new Vector3 (0, 0, 80.34f), 0.2f);
			gameObject.GetComponent<ScaleTo> ().enabled = true;
			iTween.MoveTo (gameObject, iTween.Hash (
				"x",  0f,
				"y",  -4f,
				"time", 0.3f));
		}
		gameObject.GetComponent<AudioSource> ().enabled = false;
	}


	void OnMouseDrag() {
		if (isDrag) {
			return;
		}
		Vector3 curScreenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0);      
		Vector3 newPos = Camera.main.ScreenToWorldPoint (curScreenPoint) + offset;      
		transform.position = newPos;
		// Wounds already shrunk to zero x scale are skipped, so each one counts once, and break
		// stops at the first hit.
		for (int a = 0; a < Wounds.transform.childCount; a++) {
			if (Wounds.transform.GetChild (a).transform.localScale.x > 0) {
				if (InjectionCollider.GetComponent<BoxCollider>().bounds.Intersects(Wounds.transform.GetChild(a).GetComponent<BoxCollider>().bounds))
				{
					Wounds.transform.GetChild (a).transform.GetChild (0).GetComponent<MeshRenderer> ().enabled = false;
					iscollide = true;
					isDrag = true;
					count = count + 1;
					// Snaps the tool 0.75 units below the wound's centre so the fill animation
					// plays at a fixed spot.
					gameObject.transform.position = new Vector3 (Wounds.transform.GetChild (a).transform.position.x, Wounds.transform.GetChild (a).transform.position.y - 0.75f, 0);
					iTween.MoveTo (Pullar, iTween.Hash (
						"y",  Pullar.transform.position.y - 0.5f,
						"time", 1f,
						"easetype", iTween.EaseType.linear));
					iTween.ScaleTo (Filler, iTween.Hash (
						"y",  1f,
						"time", 1f,
						"easetype", iTween.EaseType.linear,
						"oncompletetarget", gameObject,
						"oncomplete", "MoveOut"));
					iTween.ScaleTo (Wounds.transform.GetChild(a).gameObject, iTween.Hash (
						"x",  0f,
						"y",  0f,
						"time", 1f,
						"easetype", iTween.EaseType.linear));
					gameObject.GetComponent<AudioSource> ().enabled = true;
					break;
				}
			}
		}
	}

	public void DestroyObect(){
		Destroy (gameObject);
	}

	void onComplete(){	
		NextTool.SetActive (true);
		StarParticles.SetActive (false);
		// Toggling off and then on restarts the star particle object.
		StarParticles.SetActive (true);
		iTween.MoveTo (gameObject, iTween.Hash (
			"x",  -8f,
			"time", 0.5f,
			"easetype", iTween.EaseType.linear));
		iTween.MoveTo (NextTool, iTween.Hash (
			"x",  0f,
			"time", 0.5f,
			"easetype", iTween.EaseType.linear,
			"oncompletetarget", gameObject,
			"oncomplete", "DestroyObect"));	
	}
}
