/*
 * Each drag frame in which this object's box overlaps Blood turns on the wipe sound, takes 0.01
 * off Blood's alpha, and grows the progress bar by 0.01. When an overlap frame finds the alpha at
 * or below zero, isDone locks all mouse handlers and onComplete runs. onComplete reveals NextTool
 * and slides children 2 and 3 of Buttons down to y -6.77. Half a second later, onDone raises child
 * 4 to y -4.02 and deactivates the tissue.
 */
using UnityEngine;

/// <summary>
/// Tissue tool that can be picked up again at any time until the blood is clean. Wiping over Blood
/// fades it out and fills the progress bar.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class DragTissue : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject Blood;
    public GameObject NextTool;
    public GameObject Pointer;
    public GameObject StarParticle;
    public GameObject button;
    public GameObject nextButton;
    public GameObject Buttons;
    public GameObject pbar;
    /// <summary>
    /// Once true, the press, drag and release handlers return at once.
    /// </summary>
    private bool isDone;

    private void OnMouseDown()
    {
        if (isDone)
            return;
        screenPoint = Camera.main.WorldToScreenPoint(base.gameObject.transform.position);
        offset = base.gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
        base.gameObject.GetComponent<MeshRenderer>().enabled = true;
        // Places the marker on Blood, the area to wipe.
        Pointer.transform.position = Blood.transform.position;
        Pointer.SetActive(true);
        button.transform.GetChild(0).gameObject.SetActive(true);
        button.GetComponent<MeshRenderer>().enabled = false;
        button.GetComponent<ScaleTo>().enabled = false;
        pbar.SetActive(true);
    }

    private void OnMouseUp()
    {
        if (isDone)
            return;
        iTween.MoveTo(base.gameObject, new Vector3(1.15f, -3.81f, 0f), 0.2f);
        base.gameObject.GetComponent<MeshRenderer>().enabled = false;
        button.transform.GetChild(0).gameObject.SetActive(false);
        button.GetComponent<MeshRenderer>().enabled = true;
        button.GetComponent<ScaleTo>().enabled = true;
        // Turns off the sound, since a drag can end while it is still on from an overlap frame.
        base.gameObject.GetComponent<AudioSource>().enabled = false;
        Pointer.SetActive(false);
    }

    private void OnMouseDrag()
    {
        if (isDone)
            return;
        Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(position) + offset;
        base.transform.position = mousePos;
        if (base.gameObject.GetComponent<BoxCollider>().bounds.Intersects(Blood.GetComponent<BoxCollider>().bounds))
        {
            // The wipe sound follows the overlap frame by frame: on while touching Blood and off
            // in the else branch.
            base.gameObject.GetComponent<AudioSource>().enabled = true;
            Pointer.SetActive(false);
            if (Blood.GetComponent<tk2dSprite>().color.a > 0f)
            {
                pbar.transform.GetChild(0).transform.localScale = new Vector3(1f, pbar.transform.GetChild(0).transform.localScale.y + 0.01f, 0f);
                // From full alpha, 100 overlap frames bring Blood to zero and add 1.0 to the bar's
                // y scale.
                Blood.GetComponent<tk2dSprite>().color = new UnityEngine.Color(1f, 1f, 1f, Blood.GetComponent<tk2dSprite>().color.a - 0.01f);
            }
            else
            {
                // Completion needs one more overlap frame after alpha has reached zero.
                pbar.SetActive(false);
                isDone = true;
                onComplete();
            }
        }
        else
        {
            base.gameObject.GetComponent<AudioSource>().enabled = false;
        }
    }

    private void onComplete()
    {
        base.gameObject.GetComponent<AudioSource>().enabled = false;
        Pointer.SetActive(false);
        base.gameObject.GetComponent<MeshRenderer>().enabled = false;
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);
        iTween.MoveTo(base.gameObject, new Vector3(-4.16f, -1.93f, 0f), 0.2f);
        NextTool.SetActive(true);
        button.transform.GetChild(0).gameObject.SetActive(false);
        button.GetComponent<MeshRenderer>().enabled = true;
        nextButton.GetComponent<ScaleTo>().enabled = true;
        base.gameObject.GetComponent<MeshRenderer>().enabled = false;
        iTween.MoveTo(Buttons.transform.GetChild(2).gameObject, iTween.Hash("y", -6.77f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(Buttons.transform.GetChild(3).gameObject, iTween.Hash("y", -6.77f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        // The 0.5 s delay matches the 0.5 s slide-out of children 2 and 3, so child 4 starts
        // moving in as they finish.
        Invoke("onDone", 0.5f);
    }

    public void onDone()
    {
        iTween.MoveTo(Buttons.transform.GetChild(4).gameObject, iTween.Hash("y", -4.02f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        base.gameObject.SetActive(false);
    }
}
