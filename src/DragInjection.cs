/*
 * Runs a drag-and-drop syringe step. The player presses the syringe and drags it until
 * InjectionCollider overlaps the Pointer target. The syringe then tweens into place, pushes its
 * plunger and empties the filler. Press and release show or hide the child meshes and the button's
 * first child, and a release before a hit sends the syringe back to one of two rest spots chosen
 * by isSkincutting. After a hit, iscollide and isDrag lock out further mouse input, and iTween
 * completion callbacks chain the rest: the approach move ends in injectPatient, the plunger move
 * ends in MoveOut, and MoveOut calls onComplete. Update fades DetEffect while isFill is set.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragInjection : MonoBehaviour
{
    private Vector3 screenPoint;
    /// <summary>
    /// World-space gap between the object and the cursor, taken on press so dragging keeps the grip
    /// point instead of jumping the object's centre onto the cursor.
    /// </summary>
    private Vector3 offset;
    public GameObject InjectionCollider;
    public GameObject Pullar;
    public GameObject Filler;
    public GameObject Pointer;
    public GameObject DetEffect;
    public GameObject Mask;
    public GameObject StarParticle;
    public GameObject button;
    public GameObject nextButton;
    /// <summary>
    /// Set on a hit so OnMouseDrag stops moving the object while the scripted tweens run.
    /// </summary>
    private bool isDrag;
    /// <summary>
    /// True from injectPatient until DetEffect's alpha reaches zero, and Update fades only while it
    /// is set.
    /// </summary>
    private bool isFill;
    /// <summary>
    /// Latched true on a hit, after which press and release do nothing, so the syringe cannot be
    /// picked up again.
    /// </summary>
    private bool iscollide;
    /// <summary>
    /// Picks the release rest x: 0.08 when false, -1.54 when true, with y -4.08 in both cases.
    /// </summary>
    public bool isSkincutting;

    private void OnMouseDown()
    {
        if (!iscollide)
        {
            isDrag = false;
            screenPoint = Camera.main.WorldToScreenPoint(base.gameObject.transform.position);
            // Uses the same z of 0 as OnMouseDrag, so on the first drag frame the two conversions
            // cancel and the object stays put.
            offset = base.gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            base.gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.8f);
            iTween.RotateTo(base.gameObject, new Vector3(0f, 0f, 45f), 0.2f);
            // Puts the target marker on DetEffect, the spot InjectionCollider has to reach.
            Pointer.transform.position = DetEffect.transform.position;
            Pointer.SetActive(true);
            base.gameObject.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
            base.gameObject.transform.GetChild(1).GetComponent<MeshRenderer>().enabled = true;
            base.gameObject.transform.GetChild(2).GetComponent<MeshRenderer>().enabled = true;
            // These three button changes are reversed by OnMouseUp when the syringe is dropped
            // without a hit.
            button.transform.GetChild(0).gameObject.SetActive(true);
            button.GetComponent<MeshRenderer>().enabled = false;
            button.GetComponent<ScaleTo>().enabled = false;
        }
    }

    private void OnMouseUp()
    {
        if (!iscollide)
        {
            Pointer.SetActive(false);
            iTween.RotateTo(base.gameObject, new Vector3(0f, 0f, 88f), 0.2f);
            if (!isSkincutting)
            {
                iTween.MoveTo(base.gameObject, iTween.Hash("x", 0.08f, "y", -4.08f, "time", 0.2f));
            }
            else
            {
                iTween.MoveTo(base.gameObject, iTween.Hash("x", -1.54f, "y", -4.08f, "time", 0.2f));
            }
            base.gameObject.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
            base.gameObject.transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
            base.gameObject.transform.GetChild(2).GetComponent<MeshRenderer>().enabled = false;
            button.transform.GetChild(0).gameObject.SetActive(false);
            button.GetComponent<MeshRenderer>().enabled = true;
            button.GetComponent<ScaleTo>().enabled = true;
        }
    }

    public void injectPatient()
    {
        base.gameObject.GetComponent<AudioSource>().enabled = true;
        isFill = true;
        // Moves the plunger 0.45 left and 0.3 down over 1.7 s, then iTween calls MoveOut on this
        // object by its string name, so renaming MoveOut breaks the chain.
        iTween.MoveTo(Pullar, iTween.Hash("x", Pullar.transform.position.x - 0.45f, "y", Pullar.transform.position.y - 0.3, "time", 1.7f, "easetype", iTween.EaseType.linear, "oncompletetarget", base.gameObject, "oncomplete", "MoveOut"));
        // The 2 s filler shrink lasts longer than the 1.7 s plunger move, so the filler can still
        // be shrinking when MoveOut runs.
        iTween.ScaleTo(Filler, iTween.Hash("y", 0f, "time", 2f, "easetype", iTween.EaseType.linear));
    }

    public void MoveOut()
    {
        iTween.MoveTo(base.gameObject, iTween.Hash("x", -4.08f, "y", 0.14f, "time", 0.2f));
        base.gameObject.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
        base.gameObject.transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
        base.gameObject.transform.GetChild(2).GetComponent<MeshRenderer>().enabled = false;
        button.transform.GetChild(0).gameObject.SetActive(false);
        button.GetComponent<MeshRenderer>().enabled = true;
        // Here it is nextButton's ScaleTo that is enabled, not button's as in OnMouseUp, which
        // moves the prompt on to the next step.
        nextButton.GetComponent<ScaleTo>().enabled = true;
        // Called straight away, without waiting for the 0.2 s move above to finish.
        onComplete();
    }

    private void OnMouseDrag()
    {
        if (!isDrag)
        {
            Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(position) + offset;
            base.transform.position = mousePos;
            // Tests InjectionCollider's box against Pointer's box, not this object's own collider.
            if (InjectionCollider.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
            {
                iscollide = true;
                isDrag = true;
                Pointer.SetActive(false);
                iTween.RotateTo(base.gameObject, iTween.Hash("z", 124f, "time", 1f, "easetype", iTween.EaseType.linear));
                // Ends 1 right of and 0.8 above the Pointer after 1 s, then iTween calls
                // injectPatient by name.
                iTween.MoveTo(base.gameObject, iTween.Hash("x", Pointer.transform.position.x + 1f, "y", Pointer.transform.position.y + 0.8f, "time", 1f, "easetype", iTween.EaseType.linear, "oncompletetarget", base.gameObject, "oncomplete", "injectPatient"));
            }
        }
    }

    private void Update()
    {
        if (isFill)
        {
            if (DetEffect.GetComponent<tk2dSprite>().color.a > 0f)
            {
                // Takes 0.007 off alpha each frame and resets RGB to white, so a fully opaque
                // effect takes about 143 frames (1 / 0.007). The fade speed therefore depends on
                // frame rate.
                DetEffect.GetComponent<tk2dSprite>().color = new UnityEngine.Color(1f, 1f, 1f, DetEffect.GetComponent<tk2dSprite>().color.a - 0.007f);
            }
            else
            {
                isFill = false;
            }
        }
    }

    private void onComplete()
    {
        DetEffect.SetActive(false);
        Mask.SetActive(true);
        StarParticle.SetActive(false);
        // Turning the object off and back on in one call sequence runs its disable and enable
        // callbacks again.
        StarParticle.SetActive(true);
        base.gameObject.SetActive(false);
        // Only this component is destroyed, so the deactivated object and its other components
        // remain.
        Destroy(base.gameObject.GetComponent<DragInjection>());
    }
}
