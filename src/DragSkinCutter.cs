/*
 * Lets the skin cutter be dragged onto Pointer at (1.37, -0.68) for a single timed cut. Pressing
 * straightens the cutter and stops its ScaleTo, and releasing before contact tilts it back to 45
 * degrees and returns it to (0, -4.28). Contact, tested with child 0's collider, starts the
 * cutter's Animator and AudioSource, raises its sorting order to 14 after 4 s and calls onComplete
 * after 7 s.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]

public class DragSkinCutter : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject Pointer;
    public GameObject SkinToHold;
    public GameObject SkinLayer;
    public GameObject Hook;
    public GameObject Suction;
    public GameObject StarParticles;
    /// <summary>
    /// Set on contact and never cleared, so presses, releases and drags are ignored once the cut
    /// starts.
    /// </summary>
    private bool isCollide;
    void OnMouseDown()
    {
        if (!isCollide)
        {
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            gameObject.GetComponent<ScaleTo>().enabled = false;
            gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            Pointer.transform.position = new Vector3(1.37f, -0.68f, 0f);
            Pointer.SetActive(true);
        }
    }

    void OnMouseUp()
    {
        if (!isCollide)
        {
            gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 45f);
            iTween.MoveTo(gameObject, new Vector3(0f,-4.28f, 0f), 0.2f);
            gameObject.GetComponent<ScaleTo>().enabled = true;
            Pointer.SetActive(false);
        }
    }
    void OnMouseDrag()
    {
        if (isCollide == true)
        {
            return;
        }
        Vector3 mouseScreenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(mouseScreenPosition) + offset;
        transform.position = worldPosition;
        if (gameObject.transform.GetChild(0).GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
        {
            Pointer.SetActive(false); 
            isCollide = true;
            gameObject.GetComponent<Animator>().enabled = true;
            gameObject.GetComponent<AudioSource>().enabled = true;
            // Both delays count from the moment of contact, so the sorting change comes 3 s before
            // onComplete.
            Invoke("SortObject", 4f);
            Invoke("onComplete", 7f);
        }
    }
    public void SortObject()
    {
        gameObject.GetComponent<tk2dSprite>().SortingOrder = 14;
    }
    private void onComplete()
    {
        // Sound and animation stop at the 7 s mark.
        gameObject.GetComponent<AudioSource>().enabled = false;
        StarParticles.SetActive(false);
        StarParticles.SetActive(true);
        // Skin layer, hook and held skin slide off to x 9 while the suction tool moves to x 0 and
        // the cutter leaves to x -8, all over 1 s.
        iTween.MoveTo(SkinLayer, iTween.Hash("x", 9f, "time", 1f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(Hook, iTween.Hash("x", 9f, "time", 1f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(SkinToHold, iTween.Hash("x", 9f, "time", 1f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(Suction, iTween.Hash("x", 0f, "time", 1f, "easetype", iTween.EaseType.linear));
        gameObject.GetComponent<Animator>().enabled = false;
        iTween.MoveTo(gameObject, iTween.Hash("x", -8f, "time", 1f, "easetype", iTween.EaseType.linear));
    }
}
