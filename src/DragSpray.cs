/*
 * Runs a spray step in which holding the tool over SprayEffect fills a progress bar. Pressing
 * swaps this mesh for SprayAfterPick, and dragging moves the tool. Each drag frame in which
 * SprayAfterPick overlaps SprayEffect raises SprayEffect's alpha and the bar's y scale by 0.01,
 * until alpha reaches 1. Leaving the target shows the Pointer again, and an early release sends
 * the tool to a rest spot picked by isStitching. On completion isDone locks input and Injection is
 * revealed. Without stitching, the object is deactivated 0.5 s later through onDone; with
 * stitching, it is deactivated at once after a fadingoutobj on SprayEffect is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragSpray : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject SprayEffect;
    public GameObject SprayAfterPick;
    public GameObject Injection;
    public GameObject Pointer;
    public GameObject StarParticle;
    public GameObject button;
    public GameObject nextButton;
    public GameObject Buttons;
    public GameObject pbar;
    /// <summary>
    /// Rest x is -1.99 when false and 0 when true, with y -3.95 in both cases.
    /// </summary>
    public bool isStitching;
    /// <summary>
    /// Once true, all three mouse handlers return without acting.
    /// </summary>
    private bool isDone;

    private void OnMouseDown()
    {
        if (!isDone)
        {
            screenPoint = Camera.main.WorldToScreenPoint(base.gameObject.transform.position);
            offset = base.gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            base.gameObject.GetComponent<MeshRenderer>().enabled = false;
            // The overlap test reads SprayAfterPick's box, not this object's.
            SprayAfterPick.SetActive(true);
            Pointer.transform.position = SprayEffect.transform.position;
            Pointer.SetActive(true);
            button.transform.GetChild(0).gameObject.SetActive(true);
            button.GetComponent<MeshRenderer>().enabled = false;
            button.GetComponent<ScaleTo>().enabled = false;
            pbar.SetActive(true);
        }
    }

    private void OnMouseUp()
    {
        if (!isDone)
        {
            if (!isStitching)
            {
                iTween.MoveTo(base.gameObject, new Vector3(-1.99f, -3.95f, 0f), 0.2f);
            }
            else
            {
                iTween.MoveTo(base.gameObject, new Vector3(0f, -3.95f, 0f), 0.2f);
            }
            base.gameObject.GetComponent<MeshRenderer>().enabled = false;
            button.transform.GetChild(0).gameObject.SetActive(false);
            button.GetComponent<MeshRenderer>().enabled = true;
            button.GetComponent<ScaleTo>().enabled = true;
            SprayAfterPick.SetActive(false);
            Pointer.SetActive(false);
        }
    }

    private void OnMouseDrag()
    {
        if (!isDone)
        {
            Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(position) + offset;
            base.transform.position = mousePos;
            // Progress rises only on frames where the boxes overlap, and it is never reset, so it
            // builds up across separate drags.
            if (SprayAfterPick.GetComponent<BoxCollider>().bounds.Intersects(SprayEffect.GetComponent<BoxCollider>().bounds))
            {
                Pointer.SetActive(false);
                if (SprayEffect.GetComponent<tk2dSprite>().color.a < 1f)
                {
                    // Bar x is forced to 1 and z to 0. Starting from alpha 0, 100 overlap frames
                    // bring alpha to 1 and add 1.0 to the bar's y scale.
                    pbar.transform.GetChild(0).transform.localScale = new Vector3(1f, pbar.transform.GetChild(0).transform.localScale.y + 0.01f, 0f);
                    SprayEffect.GetComponent<tk2dSprite>().color = new UnityEngine.Color(1f, 1f, 1f, SprayEffect.GetComponent<tk2dSprite>().color.a + 0.01f);
                }
                else
                {
                    // Set before onComplete, so later mouse callbacks do nothing.
                    isDone = true;
                    pbar.SetActive(false);
                    onComplete();
                }
            }
            else
            {
                Pointer.SetActive(true);
            }
        }
    }

    private void onComplete()
    {
        Pointer.SetActive(false);
        base.gameObject.GetComponent<MeshRenderer>().enabled = true;
        SprayAfterPick.SetActive(false);
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);
        SprayAfterPick.GetComponent<AudioSource>().enabled = false;
        if (!isStitching)
        {
            iTween.MoveTo(base.gameObject, new Vector3(-1.99f, -3.95f, 0f), 0.2f);
        }
        else
        {
            iTween.MoveTo(base.gameObject, new Vector3(0f, -3.95f, 0f), 0.2f);
        }
        Injection.SetActive(true);
        button.transform.GetChild(0).gameObject.SetActive(false);
        button.GetComponent<MeshRenderer>().enabled = true;
        nextButton.GetComponent<ScaleTo>().enabled = true;
        base.gameObject.GetComponent<MeshRenderer>().enabled = false;
        if (!isStitching)
        {
            // Invoked by its string name, so renaming onDone stops the delayed deactivation.
            Invoke("onDone", 0.5f);
        }
        else
        {
            // In this branch the object is deactivated right away, and no onDone is scheduled.
            SprayEffect.GetComponent<fadingoutobj>().enabled = true;
            base.gameObject.SetActive(false);
        }
    }

    public void onDone()
    {
        base.gameObject.SetActive(false);
    }
}
