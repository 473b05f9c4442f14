/*
 * Lets the player drag a bandage onto a wound target. Pressing shows the target pointer and a hand
 * hint. Releasing before a hit snaps the bandage back, and overlapping the pointer's collider
 * starts a scripted application. When the BanApply scale tween finishes, onComplete stops the
 * clock timer, plays balloons and stars, and slides the next button in. isColide blocks later
 * presses once the bandage is applied, and isDrag stops drag handling after the hit.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragBandage : MonoBehaviour
{

    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject Pointer;
    public GameObject BanApply;
    bool isDrag;
    bool isColide;
    public GameObject Baloons;
    public GameObject NextButton;
    public GameObject button;
    public GameObject HandPointer;
    public GameObject PopUp;
    public GameObject Clock;
    public GameObject StarParticle;
    void OnMouseDown()
    {
        // isColide stays true after a successful application, so later presses do nothing.
        if (isColide == false)
        {
            isDrag = false;

            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // offset keeps the grab point under the cursor; OnMouseDrag adds it back to each
            // cursor world position.
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easetype", iTween.EaseType.linear));
            Pointer.transform.position = BanApply.transform.position;
            Pointer.SetActive(true);
            gameObject.GetComponent<MeshRenderer>().enabled = true;
            // While the bandage is held, the tool button shows its first child and stops pulsing;
            // OnMouseUp and onComplete swap this back.
            button.transform.GetChild(0).gameObject.SetActive(true);
            button.GetComponent<MeshRenderer>().enabled = false;
            button.GetComponent<ScaleTo>().enabled = false;
            HandPointer.SetActive(true);
        }
    }
    void OnMouseUp()
    {
        // isDrag is true only after a hit, so releasing during the application animation does not
        // snap the bandage home.
        if (isDrag == false)
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            iTween.MoveTo(gameObject, new Vector3(1.92f, -4.01f, 0f), 0.2f);
            Pointer.SetActive(false);
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            button.transform.GetChild(0).gameObject.SetActive(false);
            button.GetComponent<MeshRenderer>().enabled = true;
            button.GetComponent<ScaleTo>().enabled = true;
            HandPointer.SetActive(false);
        }
    }
    void OnMouseDrag()
    {

        if (isDrag == true)
            return;
        Vector3 cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);

        Vector3 cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint) + offset;

        transform.position = cursorPosition;
        // Overlap is tested on world-space collider bounds on every drag frame, not through
        // physics contacts.
        if (GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
        {
            isDrag = true;
            isColide = true;
            Pointer.SetActive(false);
            HandPointer.SetActive(false);
            // The bandage jumps to a fixed start point and moves down 5.5 units over 1.5 seconds,
            // while BanApply widens to 1.4 in x; that tween's completion calls onComplete.
            gameObject.transform.position = new Vector3(-0.39f, 3.35f);
            iTween.MoveTo(this.gameObject, iTween.Hash("y", gameObject.transform.position.y - 5.5f, "time", 1.5f, "easetype", iTween.EaseType.linear));
            iTween.ScaleTo(BanApply, iTween.Hash("x", 1.4f, "time", 1.5f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "onComplete"));

        }

    }
    void onComplete()
    {
        // Moving the clock to x 15 takes it off its place, and the stop flag on its first child's
        // Timer halts the countdown.
        Clock.transform.position = new Vector3(15, 0, 0);
        Clock.transform.GetChild(0).GetComponent<Timer>().stop = true;
        Baloons.SetActive(true);
        // Turning the particle object off and then on restarts its effect.
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);
        iTween.MoveTo(gameObject, new Vector3(1.92f, -4.01f, 0f), 0.2f);
        iTween.MoveTo(NextButton, iTween.Hash("x", 2.53f, "time", 1f, "easetype", iTween.EaseType.linear));
        GetComponent<MeshRenderer>().enabled = false;
        button.transform.GetChild(0).gameObject.SetActive(false);
        button.GetComponent<MeshRenderer>().enabled = true;
    }
    public void ShowAd()
    {
        DMAD.Instance.LogEvent("drag_bandage");
        // The popup appears half a second after the event is logged.
        Invoke("ShowPopUp", 0.5f);
    }
    public void ShowPopUp()
    {
        PopUp.SetActive(true);
        // Removing this component stops any further mouse handling on the bandage.
        Destroy(gameObject.GetComponent<DragBandage>());
    }
}
