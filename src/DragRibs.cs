/*
 * Lets the rib be dragged from its tray onto Pointer, which is shown at the origin on press. A
 * release before contact sends the rib back to (-2, -2.6) and restarts its ScaleTo. On contact the
 * rib snaps to its fixed spot, draws at sorting order 6 and scales to 1 over 1 s, after which
 * onComplete restarts the stars, slides the tray out to x -10, starts the next button's ScaleTo
 * and shows the pin.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
public class DragRibs : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject Pointer;
    public GameObject nextbutton;
    public GameObject tray;
    public GameObject pin;
    public GameObject StarParticles;
    /// <summary>
    /// Set on contact and never cleared, so the drag works once.
    /// </summary>
    private bool isCollide;
    void OnMouseDown()
    {
        if (!isCollide)
        {
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            gameObject.GetComponent<ScaleTo>().enabled = false;
            Pointer.transform.position = new Vector3(0f, 0f, 0f);
            Pointer.SetActive(true);
        }
    }

    void OnMouseUp()
    {
        if (!isCollide)
        {
            iTween.MoveTo(gameObject, new Vector3(-2f, -2.6f, 0f), 0.2f);
            gameObject.GetComponent<MeshRenderer>().enabled = true;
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
        if (gameObject.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
        {
            Pointer.SetActive(false);
            isCollide = true;
            gameObject.transform.position = new Vector3(0.08f, 0.67f, 0f);
            gameObject.GetComponent<tk2dSprite>().SortingOrder = 6;
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 1f, "easetype", iTween.EaseType.linear));
            // The 1 s delay matches the scale tween.
            Invoke("onComplete", 1f);
        }
    }
    void onComplete()
    {
        StarParticles.SetActive(false);
        StarParticles.SetActive(true);
        iTween.MoveTo(tray, iTween.Hash("x", -10f, "time", 1f, "easetype", iTween.EaseType.linear));
        nextbutton.GetComponent<ScaleTo>().enabled = true;
        pin.SetActive(true);
    }
}
