/*
 * Runs a thermometer step. Pressing shows child 2 and hides the mesh, and dragging makes the
 * thermometer follow the cursor. When this object's own box overlaps the Pointer, it snaps to
 * (-1.05, 0.76) and starts a counter. ShowAnim calls itself again every 0.05 s and writes count
 * into child 0's text mesh before incrementing, so the display runs from 0 to 100. onComplete
 * shows StethoScop and the star effect, enables nextButton's ScaleTo, removes this component and
 * deactivates the object.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragThermometer : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject Pointer;
    public GameObject StethoScop;
    public GameObject StarParticle;
    public GameObject button;
    public GameObject nextButton;
    private bool isDrag;
    private bool iscollide;
    /// <summary>
    /// Starts at 0 and counts how many ShowAnim ticks have run.
    /// </summary>
    private int count;

    private void OnMouseDown()
    {
        if (!iscollide)
        {
            screenPoint = Camera.main.WorldToScreenPoint(base.gameObject.transform.position);
            offset = base.gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            base.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            base.gameObject.transform.GetChild(2).gameObject.SetActive(true);
            base.gameObject.GetComponent<MeshRenderer>().enabled = false;
            Pointer.SetActive(true);
            button.transform.GetChild(0).gameObject.SetActive(true);
            button.GetComponent<MeshRenderer>().enabled = false;
            button.GetComponent<ScaleTo>().enabled = false;
        }
    }

    private void OnMouseUp()
    {
        if (!iscollide)
        {
            base.gameObject.transform.GetChild(2).gameObject.SetActive(false);
            base.gameObject.GetComponent<MeshRenderer>().enabled = true;
            iTween.MoveTo(base.gameObject, new Vector3(-1.95f, -3.8f, 0f), 0.2f);
            base.gameObject.GetComponent<MeshRenderer>().enabled = false;
            Pointer.SetActive(false);
            button.transform.GetChild(0).gameObject.SetActive(false);
            button.GetComponent<MeshRenderer>().enabled = true;
            button.GetComponent<ScaleTo>().enabled = true;
        }
    }

    private void OnMouseDrag()
    {
        if (!isDrag)
        {
            Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(position) + offset;
            base.transform.position = mousePos;
            // Unlike the other drag tools, the hit test here uses this object's own collider.
            if (base.gameObject.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
            {
                isDrag = true;
                iscollide = true;
                Pointer.SetActive(false);
                // Snaps straight to the reading spot with no tween.
                base.gameObject.transform.position = new Vector3(-1.05f, 0.76f, 0f);
                ShowAnim();
            }
        }
    }

    public void ShowAnim()
    {
        // Audio and children are switched on again on every tick, and only the text changes
        // between ticks.
        base.gameObject.GetComponent<AudioSource>().enabled = true;
        base.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        // The number is written before the increment, so the first tick shows 0 and the last shows
        // 100.
        base.gameObject.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = count.ToString();
        base.gameObject.transform.GetChild(1).gameObject.SetActive(true);
        count++;
        // The tick that raises count to 101 ends the loop. The first tick runs at once and the
        // next 100 follow at 0.05 s each, so onComplete fires about 5.5 s after the hit.
        if (count == 101)
        {
            Invoke("onComplete", 0.5f);
        }
        else
        {
            Invoke("ShowAnim", 0.05f);
        }
    }

    private void onComplete()
    {
        base.gameObject.GetComponent<AudioSource>().enabled = false;
        base.gameObject.transform.GetChild(1).gameObject.SetActive(false);
        StarParticle.SetActive(true);
        StethoScop.SetActive(true);
        button.transform.GetChild(0).gameObject.SetActive(false);
        button.GetComponent<MeshRenderer>().enabled = true;
        nextButton.GetComponent<ScaleTo>().enabled = true;
        iTween.MoveTo(base.gameObject, new Vector3(-4.11f, 0.15f, 0f), 0.2f);
        // Destroy removes the component at the end of the frame, so the SetActive call below still
        // runs.
        Destroy(base.gameObject.GetComponent<DragThermometer>());
        base.gameObject.SetActive(false);
    }
}
