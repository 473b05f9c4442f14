/*
 * Runs a drag-and-drop mask step. Pressing shows the Pointer at a fixed spot, and dragging makes
 * the mask follow the cursor. Once MaskCollider overlaps the Pointer, the mask snaps to a face
 * position chosen by GameManager.Instance.characterID, Steam starts, and OxyMachine slides in. A
 * release before the hit tweens the mask back to (2, -4.25). isDrag and iscollide latch together
 * on the hit, and after that the press, drag and release handlers do nothing.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragMask : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject MaskCollider;
    public GameObject OxyMachine;
    public GameObject StarParticle;
    public GameObject Pointer;
    public GameObject Steam;
    public GameObject button;
    private bool isDrag;
    private bool iscollide;

    private void OnMouseDown()
    {
        if (!iscollide)
        {
            screenPoint = Camera.main.WorldToScreenPoint(base.gameObject.transform.position);
            offset = base.gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            // The target is a fixed world point rather than another object's position.
            Pointer.transform.position = new Vector3(0.15f, 0.98f, 0f);
            base.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            Pointer.SetActive(true);
            base.gameObject.GetComponent<MeshRenderer>().enabled = true;
            button.transform.GetChild(0).gameObject.SetActive(true);
            button.GetComponent<MeshRenderer>().enabled = false;
            button.GetComponent<ScaleTo>().enabled = false;
        }
    }

    private void OnMouseUp()
    {
        if (!iscollide)
        {
            iTween.MoveTo(base.gameObject, new Vector3(2f, -4.25f, 0f), 0.2f);
            base.gameObject.GetComponent<MeshRenderer>().enabled = false;
            button.transform.GetChild(0).gameObject.SetActive(false);
            button.GetComponent<MeshRenderer>().enabled = true;
            button.GetComponent<ScaleTo>().enabled = true;
            Pointer.SetActive(false);
        }
    }

    private void OnMouseDrag()
    {
        if (!isDrag)
        {
            Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(position) + offset;
            base.transform.position = mousePos;
            // The hit test uses MaskCollider's box, not this object's own collider.
            if (MaskCollider.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
            {
                isDrag = true;
                iscollide = true;
                Pointer.SetActive(false);
                Debug.Log("collide");
                // A characterID of 1 gets (0.08, 0.12), and any other value gets (0.06, 0.19).
                if (GameManager.Instance.characterID == 1)
                {
                    base.gameObject.transform.position = new Vector3(0.08f, 0.12f, 0f);
                }
                else
                {
                    base.gameObject.transform.position = new Vector3(0.06f, 0.19f, 0f);
                }
                // Sets z scale to 0, unlike the uniform 1 used on press.
                base.gameObject.transform.localScale = new Vector3(1f, 1f, 0f);
                Steam.SetActive(true);
                // onComplete runs in the same drag frame as the hit.
                onComplete();
            }
        }
    }

    private void onComplete()
    {
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);
        // Changes only x, to -1.76 over 1 s, and keeps OxyMachine's y and z.
        iTween.MoveTo(OxyMachine, iTween.Hash("x", -1.76f, "time", 1f, "easetype", iTween.EaseType.linear));
    }
}
