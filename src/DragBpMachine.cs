/*
 * Lets the player drag this object onto a target marker to start a blood-pressure reading, then
 * runs the reading and moves on to the next set of buttons. OnMouseDown, OnMouseDrag and OnMouseUp
 * move the object with the cursor and, once its collider overlaps Pointer's, lock dragging for
 * good and slide Machine into view. ShowBpAnim and ShowAnim share the count field: each one adds
 * to it, and when it reaches 8 RemoveMachine runs. RemoveMachine hides the machine, calls
 * onComplete and, half a second later, NextButtons, which swaps the button rows and then removes
 * this component.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragBpMachine : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject BpMachine;
    public GameObject Cotton;
    public GameObject Injection;
    public GameObject Pointer;
    public GameObject StarParticle;
    public GameObject button;
    public GameObject nextButton;
    public GameObject Machine;
    public GameObject Buttons;
    /// <summary>
    /// isDrag stops OnMouseDrag from moving the object, and iscollide stops the mouse-down and
    /// mouse-up handlers. Both become true together on the first overlap and are never reset.
    /// </summary>
    private bool isDrag;
    private bool iscollide;
    /// <summary>
    /// Shared progress counter. ShowBpAnim and ShowAnim both increase it, and the value 8 triggers
    /// RemoveMachine.
    /// </summary>
    private int count;
    private int num;
    /// <summary>
    /// Upper limit of the current 15-number run in ShowAnim. It grows by 15 after each run.
    /// </summary>
    private int finalnum = 15;

    private void OnMouseDown()
    {
        if (!this.iscollide)
        {
            this.screenPoint = Camera.main.WorldToScreenPoint(base.gameObject.transform.position);
            // Offset from the cursor's world point to the object, so the object keeps its grab
            // position while dragged. The cursor is converted at screen depth 0.
            this.offset = base.gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            this.Pointer.transform.position = new Vector3(-0.78f, -0.99f, 0f);
            this.Pointer.SetActive(true);
            // Only for character 1, the gauge child and the BpMachine itself get a fixed scale,
            // rotation and position.
            if (GameManager.Instance.characterID == 1)
            {
                this.BpMachine.transform.GetChild(1).transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                this.BpMachine.transform.GetChild(1).transform.localRotation = Quaternion.Euler(0f, 0f, -2.28f);
                this.BpMachine.transform.GetChild(1).transform.localPosition = new Vector3(0.59324f, -0.14f, 0f);
                this.BpMachine.transform.localPosition = new Vector3(-1.5f, -1.01f, 0f);
            }
            this.button.transform.GetChild(0).gameObject.SetActive(true);
            this.button.GetComponent<MeshRenderer>().enabled = false;
            base.gameObject.GetComponent<MeshRenderer>().enabled = true;
            this.button.GetComponent<ScaleTo>().enabled = false;
        }
    }

    private void OnMouseUp()
    {
        if (!this.iscollide)
        {
            this.button.transform.GetChild(0).gameObject.SetActive(false);
            this.button.GetComponent<MeshRenderer>().enabled = true;
            base.gameObject.GetComponent<MeshRenderer>().enabled = false;
            this.button.GetComponent<ScaleTo>().enabled = true;
            // A release before reaching the Pointer sends the object back to its resting position
            // over 0.3 seconds.
            iTween.MoveTo(base.gameObject, new Vector3(2.06f, -3.92f, 0f), 0.3f);
            this.Pointer.SetActive(false);
        }
    }

    private void OnMouseDrag()
    {
        if (!this.isDrag)
        {
            Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
            Vector3 vector = Camera.main.ScreenToWorldPoint(position) + this.offset;
            base.transform.position = vector;
            // The first frame on which the two box colliders' bounds overlap ends the drag. The
            // flags set below block all later drag, press and release handling.
            if (base.gameObject.GetComponent<BoxCollider>().bounds.Intersects(this.Pointer.GetComponent<BoxCollider>().bounds))
            {
                this.isDrag = true;
                this.iscollide = true;
                // Pointer jumps onto BpMachine's first child, the same child that ShowBpAnim
                // rotates.
                this.Pointer.transform.position = this.BpMachine.transform.GetChild(0).gameObject.transform.position;
                iTween.MoveTo(this.Machine, iTween.Hash(new object[]
                {
                    "x",
                    -2.28f,
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.linear
                }));
                this.BpMachine.SetActive(true);
                base.gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }

    public void ShowBpAnim()
    {
        // Rotates relative to the current angle, so each call turns the child a further 45
        // degrees. Eight calls make a full 360.
        iTween.RotateTo(this.BpMachine.transform.GetChild(0).gameObject, iTween.Hash(new object[]
        {
            "z",
            this.BpMachine.transform.GetChild(0).gameObject.transform.localRotation.eulerAngles.z - 45f,
            "time",
            0.5f,
            "easetype",
            iTween.EaseType.linear
        }));
        this.count++;
        if (this.count == 8)
        {
            base.Invoke("RemoveMachine", 0.5f);
        }
    }

    public void ShowAnim()
    {
        this.Machine.GetComponent<AudioSource>().enabled = true;
        this.Machine.transform.GetChild(0).gameObject.SetActive(true);
        // Shows num before increasing it. The first run shows 0 to 14: after 14 is shown num
        // becomes 15, which meets finalnum, so the run stops, count rises and finalnum becomes 30.
        // The next run shows 15 to 29.
        this.Machine.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = this.num.ToString();
        this.num++;
        // If count already reached 8, for example through ShowBpAnim, the counting stops here and
        // the machine is removed.
        if (this.count == 8)
        {
            base.Invoke("RemoveMachine", 0.5f);
            return;
        }
        if (this.num >= this.finalnum)
        {
            this.count++;
            this.finalnum += 15;
            if (this.count == 8)
            {
                base.Invoke("RemoveMachine", 0.5f);
            }
            return;
        }
        // Calls itself again after 0.05 seconds until the run reaches finalnum.
        base.Invoke("ShowAnim", 0.05f);
    }

    public void RemoveMachine()
    {
        iTween.MoveTo(this.Machine, iTween.Hash(new object[]
        {
            "x",
            -15f,
            "time",
            0.5f,
            "easetype",
            iTween.EaseType.linear
        }));
        this.Machine.GetComponent<AudioSource>().enabled = false;
        this.Pointer.SetActive(false);
        this.BpMachine.SetActive(false);
        // Buttons children 0 to 2 slide down to y -10. NextButtons later raises children 3 to 5,
        // so Buttons needs at least six children.
        iTween.MoveTo(this.Buttons.transform.GetChild(0).gameObject, iTween.Hash(new object[]
        {
            "y",
            -10f,
            "time",
            0.5f,
            "easetype",
            iTween.EaseType.linear
        }));
        iTween.MoveTo(this.Buttons.transform.GetChild(1).gameObject, iTween.Hash(new object[]
        {
            "y",
            -10f,
            "time",
            0.5f,
            "easetype",
            iTween.EaseType.linear
        }));
        iTween.MoveTo(this.Buttons.transform.GetChild(2).gameObject, iTween.Hash(new object[]
        {
            "y",
            -10f,
            "time",
            0.5f,
            "easetype",
            iTween.EaseType.linear
        }));
        this.onComplete();
        // The delay matches the 0.5 second tweens, so the new buttons rise once the old ones are
        // gone.
        base.Invoke("NextButtons", 0.5f);
    }

    public void NextButtons()
    {
        iTween.MoveTo(this.Buttons.transform.GetChild(3).gameObject, iTween.Hash(new object[]
        {
            "y",
            -4f,
            "time",
            0.5f,
            "easetype",
            iTween.EaseType.linear
        }));
        iTween.MoveTo(this.Buttons.transform.GetChild(4).gameObject, iTween.Hash(new object[]
        {
            "y",
            -4f,
            "time",
            0.5f,
            "easetype",
            iTween.EaseType.linear
        }));
        iTween.MoveTo(this.Buttons.transform.GetChild(5).gameObject, iTween.Hash(new object[]
        {
            "y",
            -4f,
            "time",
            0.5f,
            "easetype",
            iTween.EaseType.linear
        }));
        // Removing the component and deactivating the object means none of the mouse handlers can
        // run again.
        UnityEngine.Object.Destroy(base.gameObject.GetComponent<DragBpMachine>());
        base.gameObject.SetActive(false);
    }

    private void onComplete()
    {
        // Deactivating and then reactivating the particle object re-enables it even if it was
        // already active.
        this.StarParticle.SetActive(false);
        this.StarParticle.SetActive(true);
        this.Cotton.SetActive(true);
        this.button.transform.GetChild(0).gameObject.SetActive(false);
        this.button.GetComponent<MeshRenderer>().enabled = true;
        this.nextButton.GetComponent<ScaleTo>().enabled = true;
    }
}
