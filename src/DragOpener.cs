/*
 * Four-stage drag step over the openers children. Each press aims the Pointer at the child picked
 * by count and gives the tool that child's rotation and sprite scale. Dragging the tool onto the
 * Pointer snaps it to (posx, posy), hides it and reveals that child. Stages 0 to 2 re-arm the tool
 * through openDrag; stage 3 stops the Clock's Timer and runs onComplete, whose last tween calls
 * DestroyObject. isCollide blocks presses and releases between a snap and the next re-arm, while
 * isDrag blocks drag movement until the next press.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
public class DragOpener : MonoBehaviour
{

    private Vector3 screenPoint;
    private Vector3 offset;
    /// <summary>
    /// Stage index from 0 to 3. It selects the openers child used as target and revealed, and only
    /// openDrag raises it.
    /// </summary>
    private int count;

    public GameObject openers;
    public GameObject Pointer;
    public GameObject Baloons;
    public GameObject Next;
	public GameObject SkinOpening;
	public GameObject button;
	public GameObject NextButton;
	public GameObject Clock;
	public GameObject Cut;
	/// <summary>
	/// Rest spot used both by the release tween and by the snap on a hit. rot is the resting angle
	/// for stages 0 and 2.
	/// </summary>
	public float posx;
	public float posy;
	public float rot;

	bool isDrag;
	bool isCollide;

    private void OnMouseDown()
    {
		if (!isCollide) {
			Debug.Log ("clicked");
			isDrag = false;
			screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);

			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f));

			Pointer.transform.position = openers.transform.GetChild (count).transform.position;

			gameObject.transform.localRotation = openers.transform.GetChild (count).transform.localRotation;

			// Copying the target child's tk2dSprite scale and rotation makes the held tool match
			// the pose of the child it is aimed at.
			gameObject.GetComponent<tk2dSprite> ().scale = openers.transform.GetChild (count).GetComponent<tk2dSprite> ().scale;
			gameObject.GetComponent<BoxCollider> ().center = new Vector3 (0.0f, 0.0f, 0.0f);

			Pointer.SetActive (true);
			gameObject.GetComponent<MeshRenderer> ().enabled = true;
			button.transform.GetChild (0).gameObject.SetActive (true);
			button.GetComponent<MeshRenderer> ().enabled = false;
			button.GetComponent<ScaleTo> ().enabled = false;

		}

	}

	private void OnMouseUp()
	{
		if (!isCollide) {
			Pointer.SetActive (false);
			gameObject.GetComponent<MeshRenderer> ().enabled = false;
			button.transform.GetChild (0).gameObject.SetActive (false);
			button.GetComponent<MeshRenderer> ().enabled = true;
			button.GetComponent<ScaleTo> ().enabled = true;
			iTween.MoveTo (gameObject, new Vector3 (posx, posy, 0.0f), 0.2f);
			// Stages 1 and 3 rest at 90 degrees and stages 0 and 2 at rot, the same split used
			// when snapping.
			if(count==1 || count==3)
				iTween.RotateTo (gameObject, new Vector3 (0.0f, 0.0f, 90.0f), 0.2f);
			else
				iTween.RotateTo (gameObject, new Vector3 (0.0f, 0.0f, rot), 0.2f);
				
		}
	}

    private void OnMouseDrag()
    {
		if(isDrag)
			return;
		Vector3 curScreenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f);

		Vector3 curPosition = Camera.main.ScreenToWorldPoint (curScreenPoint) + offset;
		transform.position = curPosition;

		// The collider-enabled check, together with the early isDrag return, stops the same hit
		// from firing again during the 0.1 second re-arm wait.
		if(gameObject.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds) && gameObject.GetComponent<BoxCollider>().enabled)
		{
			isDrag = true;
			isCollide = true;
			Pointer.SetActive(false);
			gameObject.transform.localPosition = new Vector3(posx, posy, 0.0f);
			gameObject.GetComponent<BoxCollider> ().center = new Vector3 (0.0f, 0.0f, 0.0f);
			gameObject.GetComponent<BoxCollider> ().enabled = false;
			if(count==1 || count==3)
				iTween.RotateTo (gameObject, new Vector3 (0.0f, 0.0f, 90.0f), 0.2f);
			else
				iTween.RotateTo (gameObject, new Vector3 (0.0f, 0.0f, rot), 0.2f);
			gameObject.GetComponent<MeshRenderer> ().enabled = false;
			openers.transform.GetChild (count).gameObject.SetActive (true);

			if (count < 3) {
				gameObject.GetComponent<BoxCollider>().enabled = false;
				// After 0.1 seconds openDrag re-enables the collider, raises count and clears
				// isCollide. If the button is still held by then, the release takes the
				// return-to-rest path.
				Invoke ("openDrag", 0.1f);

			}
			else
			{
				// Final stage: the Clock is moved to x 15 and its Timer's stop flag is set before
				// the finishing animation.
				Clock.transform.position = new Vector3 (15.0f, 0.0f, 0.0f);
				Clock.transform.GetChild (0).GetComponent<Timer> ().stop = true;
				onComplete ();

			}



		}
    }

	public void openDrag()
	{
		gameObject.GetComponent<MeshRenderer>().enabled=false;
		button.transform.GetChild (0).gameObject.SetActive (false);
		button.GetComponent<MeshRenderer> ().enabled = true;
		button.GetComponent<ScaleTo> ().enabled = true;
		gameObject.GetComponent<BoxCollider>().enabled=true;
		count++;
		isCollide = false;
	}

	public void DestroyObject()
	{ 
		Baloons.SetActive(true);
		iTween.MoveTo(NextButton, iTween.Hash("x", 2.57f, "time", 1.0f, "easetype", iTween.EaseType.linear));
		Destroy(gameObject);
	}

	void onComplete()
	{
		button.transform.GetChild (0).gameObject.SetActive (false);
		button.GetComponent<MeshRenderer> ().enabled = true;
		SkinOpening.SetActive (true);
		Cut.SetActive (false);
		iTween.MoveTo (openers.transform.GetChild (0).gameObject, iTween.Hash ("x", 2.41f, "time", 1.0f, "easetype", iTween.EaseType.linear, "islocal", true));
		iTween.MoveTo (openers.transform.GetChild (1).gameObject, iTween.Hash ("x", -0.5f, "time", 1.0f, "easetype", iTween.EaseType.linear, "islocal", true));
		iTween.MoveTo (openers.transform.GetChild (2).gameObject, iTween.Hash ("x", 2.47f, "time", 1.0f, "easetype", iTween.EaseType.linear, "islocal", true));
		iTween.MoveTo (openers.transform.GetChild (3).gameObject, iTween.Hash ("x", -0.51f, "time", 1.0f, "easetype", iTween.EaseType.linear, "islocal", true));

		iTween.RotateTo (openers.transform.GetChild (0).gameObject, iTween.Hash ("z", 24.44f, "time", 1.0f, "easetype", iTween.EaseType.linear, "islocal", true));
		iTween.RotateTo (openers.transform.GetChild (1).gameObject, iTween.Hash ("z", -24.44f, "time", 1.0f, "easetype", iTween.EaseType.linear, "islocal", true));
		iTween.RotateTo (openers.transform.GetChild (2).gameObject, iTween.Hash ("z", -26.9f, "time", 1.0f, "easetype", iTween.EaseType.linear, "islocal", true));
		// Only this last of the eight 1 second tweens carries the callback, so DestroyObject runs
		// when all four openers have finished moving.
		iTween.RotateTo (openers.transform.GetChild (3).gameObject, iTween.Hash ("z", 26.9f, "time", 1.0f, "easetype", iTween.EaseType.linear, "islocal", true,"oncompletetarget",gameObject,"oncomplete","DestroyObject"));
	}
}
