/*
 * Runs four scissor cuts, one per child of Pointers, with count choosing which child is the
 * current target. Pressing shows that target and hides the tray button; dragging moves the
 * scissors until their child 0 overlaps the target, which places ScissorAnim just below it and
 * calls openDrag after 2 s. openDrag returns the scissors and advances count for cuts 0 to 2. On
 * cut 3 it calls onComplete, which chains to onDone and, through iTween's oncomplete callback, to
 * RemoveTray, where the heart and this object are destroyed.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
public class DragScissor : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject Pointers;
    public GameObject stitches;
    public GameObject ScissorAnim;
    public GameObject Heart;
    public GameObject Tray;
    public GameObject VeinsTray;
    public GameObject button;
    public GameObject Buttons;
    public GameObject StarParticle;
    private bool isCollide;
    private bool isDrag;
    /// <summary>
    /// Index into Pointers' children; only 0 to 3 are reached, since openDrag stops raising it at
    /// 3.
    /// </summary>
    private int count;
    void OnMouseDown()
    {
        if (!isCollide)
        {
            isDrag = false;
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            Pointers.transform.GetChild(count).gameObject.SetActive(true);
            gameObject.GetComponent<MeshRenderer>().enabled = true;
            button.transform.GetChild(0).gameObject.SetActive(true);
            button.GetComponent<MeshRenderer>().enabled = false;
            button.GetComponent<ScaleTo>().enabled = false;
        }
    }

    void OnMouseUp()
    {
        // Only a release before contact snaps the scissors back to (1.82, -4.16); after contact
        // isDrag stays true until the next accepted press.
        if (!isDrag)
        {
            iTween.MoveTo(gameObject, new Vector3(1.82f,-4.16f, 0f), 0.2f);
            Pointers.transform.GetChild(count).gameObject.SetActive(false);
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            button.transform.GetChild(0).gameObject.SetActive(false);
            button.GetComponent<MeshRenderer>().enabled = true;
            button.GetComponent<ScaleTo>().enabled = true;
        }
    }
    void OnMouseDrag()
    {
        if (isDrag == true)
        {
            return;
        }
        Vector3 mouseScreenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(mouseScreenPosition) + offset;
        transform.position = worldPosition;
        if (gameObject.transform.GetChild(0).GetComponent<BoxCollider>().bounds.Intersects(Pointers.transform.GetChild(count).GetComponent<BoxCollider>().bounds))
        {
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            isCollide = true;
            isDrag = true;
            Pointers.transform.GetChild(count).gameObject.SetActive(false);
            // The animation sits 0.4 units below the target's position.
            ScissorAnim.transform.position = new Vector3(Pointers.transform.GetChild(count).transform.position.x, Pointers.transform.GetChild(count).transform.position.y-0.4f, 0f);
            ScissorAnim.SetActive(true);
            Invoke("openDrag", 2f);
        }
    }
    public void openDrag()
    {
        // The fourth cut finishes the step; isCollide stays true, so later presses do nothing.
        if (count == 3)
        {
            onComplete();
        }
        else
        {
            ScissorAnim.SetActive(false);
            iTween.MoveTo(gameObject, new Vector3(1.82f, -4.16f, 0f), 0.2f);
            Pointers.transform.GetChild(count).gameObject.SetActive(false);
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            button.transform.GetChild(0).gameObject.SetActive(false);
            button.GetComponent<MeshRenderer>().enabled = true;
            button.GetComponent<ScaleTo>().enabled = true;
            isCollide = false;
            count++;
        }
    }
    private void onComplete()
    {
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);
        ScissorAnim.SetActive(false);
        iTween.MoveTo(gameObject, new Vector3(1.82f, -4.16f, 0f), 0.2f);
        button.transform.GetChild(0).gameObject.SetActive(false);
        button.GetComponent<MeshRenderer>().enabled = true;
        // The tray slides to x -1.69 and Buttons to y -2.51 over 1 s, the same delay used before
        // onDone.
        iTween.MoveTo(Tray, iTween.Hash("x", -1.69f, "time", 1f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(Buttons, iTween.Hash("y", -2.51f, "time", 1f, "easetype", iTween.EaseType.linear));
        Invoke("onDone", 1f);
    }
    public void RemoveTray()
    {
        // Both the heart and the scissors are destroyed, so this is the scissors' last call; tray
        // child 0 is shown, the tray leaves to x -10 and VeinsTray enters at x -1.32.
        Destroy(Heart);
        Tray.transform.GetChild(0).gameObject.SetActive(true);
        iTween.MoveTo(Tray, iTween.Hash("x", -10f, "time", 1f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(VeinsTray, iTween.Hash("x", -1.32f, "time", 1f, "easetype", iTween.EaseType.linear));
        Destroy(gameObject);
    }
    public void onDone()
    {
        // The heart's animation and sound stop before it shrinks to 0.2 scale while moving to 1
        // unit above the tray; the scale tween's completion calls RemoveTray on this object.
        Heart.GetComponent<Animator>().enabled = false;
        Heart.GetComponent<AudioSource>().enabled = false;
        iTween.MoveTo(Heart, iTween.Hash("x", Tray.transform.position.x, "y", Tray.transform.position.y+1f, "time", 1f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(Heart,iTween.Hash("x", 0.2f, "y", 0.2f, "time", 1f, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "RemoveTray"));
    }
}
