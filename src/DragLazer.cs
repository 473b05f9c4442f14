/*
 * Drag-to-clear tool: while held it follows the pointer, and whenever its first child's collider
 * overlaps the current germs child it shrinks that child each frame until hiding it. The count
 * index walks the germs children and the Gpointers children in step, so both must hold their
 * targets in the same order. Releasing snaps the tool back to rest. Clearing the last child brings
 * in NextTool and tweens this object away before destroying it.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
public class DragLazer : MonoBehaviour
{

    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject germs;
    public GameObject NextTool;
	public GameObject Gpointers;
	public GameObject StarParticles;
	/// <summary>
	/// Once true, every mouse handler returns early, so nothing touches Gpointers after it is
	/// destroyed.
	/// </summary>
	bool isDone;
	private int count;

    private void OnMouseDown()
    {
		if (isDone)
			return;

		screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f));

		gameObject.transform.GetChild (0).gameObject.SetActive (true);
		gameObject.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
		Gpointers.SetActive (true);
		gameObject.GetComponent<ScaleTo>().enabled = false;
		gameObject.GetComponent<AudioSource> ().Play ();



	}

	private void OnMouseUp()
	{
		if (!isDone) {
			iTween.MoveTo (gameObject, new Vector3 (0.0f, -4.24f, 0.0f), 0.2f);
			gameObject.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 31.0f);
			gameObject.transform.GetChild (0).gameObject.SetActive (false);
			gameObject.transform.GetChild (1).gameObject.SetActive (false);
			Gpointers.SetActive (false);
			gameObject.GetComponent<ScaleTo> ().enabled = true;
		}
	}

    private void OnMouseDrag()
    {
		if (isDone)
			return;
		
		Vector3 curScreenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f);
	
		Vector3 curPosition = Camera.main.ScreenToWorldPoint (curScreenPoint) + offset;
			transform.position = curPosition;
			// The second child shows only on frames with overlap, and a target that is already
			// inactive is skipped, so it makes no progress.
			if(gameObject.transform.GetChild(0).GetComponent<BoxCollider>().bounds.Intersects(germs.transform.GetChild(count).GetComponent<BoxCollider>().bounds) && germs.transform.GetChild (count).gameObject.activeSelf)
			{
				gameObject.transform.GetChild (1).gameObject.SetActive (true);
				// Each overlapping frame takes 0.008 off the x and y scale. A child starting at
				// 1.0 needs about 75 such frames to reach 0.4 and be hidden.
				if (germs.transform.GetChild (count).transform.localScale.x > 0.4)
					germs.transform.GetChild (count).transform.localScale = new Vector3 (germs.transform.GetChild (count).transform.localScale.x - 0.008f, germs.transform.GetChild (count).transform.localScale.y - 0.008f, 0.0f);
				else {
					germs.transform.GetChild (count).gameObject.SetActive (false);
					if (count == germs.transform.childCount - 1) {
						StarParticles.SetActive (false);
						// Turning the particles off and then on restarts them even if they were
						// already active.
						StarParticles.SetActive (true);
						Destroy (Gpointers);
						isDone = true;
						NextTool.SetActive (true);
						iTween.MoveTo (NextTool, iTween.Hash ("x", 0.0f, "time", 1.0f, "easetype", iTween.EaseType.linear));
						iTween.MoveTo (gameObject, iTween.Hash ("x", -8.0f,"time",1.0f,"easetype",iTween.EaseType.linear,"oncompletetarget",gameObject,"oncomplete","onComplete"));
					} else {
						Gpointers.transform.GetChild (count).GetComponent<MeshRenderer>().enabled = false;
						count++;
						Gpointers.transform.GetChild (count).GetComponent<MeshRenderer>().enabled = true;
					}
				}
			}else
				gameObject.transform.GetChild (1).gameObject.SetActive (false);
	}

	void onComplete()
	{
		Destroy (germs);
		Destroy (gameObject);
	}
}
