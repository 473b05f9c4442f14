/*
 * Drives a draggable tool through a numbered series of passes, where each pass is a drag onto
 * Pointer followed by a timed slide that carries one child of layers or lungs along with the tool.
 * OnMouseDown shows Pointer at the spot for the current count, and OnMouseDrag makes the tool
 * follow the mouse until its collider meets Pointer's. On that contact it plays the pass and
 * schedules OpenDrag for even counts or CallNextTool for odd counts. Both send the tool back to
 * its rest spot and advance count; onComplete, reached only from CallNextTool, unlocks the next
 * tool or ends the level and hides this object. count, iscollide and isDrag are the shared state
 * that gates each mouse handler.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragPicker : MonoBehaviour
{
    private Vector3 screenPoint;
    /// <summary>
    /// Difference between the object's position and the mouse's world point at press time, added
    /// back while dragging so the tool does not jump to the cursor.
    /// </summary>
    private Vector3 offset;
    public GameObject Pointer;
    public GameObject button;
    public GameObject layers;
    public GameObject lungs;
    public GameObject CutterButton;
    public GameObject Cutter;
    public GameObject ScissorButton;
    public GameObject Scissor;
    public GameObject ribstray;
    public GameObject rib;
    public GameObject Baloons;
    public GameObject NextButton;
    public GameObject StarParticles;
    public GameObject Next;
    public GameObject Clock;
    /// <summary>
    /// Set once the tool reaches Pointer, and makes OnMouseDrag and OnMouseUp ignore input until
    /// the next accepted press clears it.
    /// </summary>
    private bool isDrag=false;
    /// <summary>
    /// Set on contact with Pointer and blocks OnMouseDown until OpenDrag or onComplete clears it.
    /// </summary>
    private bool iscollide = false;
    /// <summary>
    /// When set, the sequence starts at pass 4 and the rest spot uses x -1.54 instead of -2.11.
    /// </summary>
    public bool isInternal2=false;
    /// <summary>
    /// Index of the current pass, 0 to 7: even passes slide right and end in OpenDrag, odd passes
    /// slide left and end in CallNextTool, so each +1 moves to the next pass.
    /// </summary>
    private int count=0;
    // Start is called before the first frame update
    void Start()
    {
        if(isInternal2)
        {
            // Skips passes 0 to 3, so only lungs passes 4 and 5 and layers passes 6 and 7 run.
            count = 4;
        }
    }

    void OnMouseDown()
    {
        if (iscollide == false)
        {

            isDrag = false;
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            
            // Passes 0 and 1 leave Pointer wherever the scene placed it; later passes move it to
            // fixed targets, alternating right and left from pass 4 on.
            if(count==2)
            {
                Pointer.transform.position = new Vector3(0.2f, 0.06f, 0f);
            }
            else if (count == 3)
            {
                Pointer.transform.position = new Vector3(-1.56f, 0.06f, 0f);
            }
            else if (count == 4)
            {
                Pointer.transform.position = new Vector3(3f, 0f, 0f);
            }
            else if (count == 5)
            {
                Pointer.transform.position = new Vector3(-3f, 0f, 0f);
            }
            else if (count == 6)
            {
                Pointer.transform.position = new Vector3(3f, 0f, 0f);
            }
            else if (count == 7)
            {
                Pointer.transform.position = new Vector3(-3f, 0f, 0f);
            }
            Pointer.SetActive(true);
            // While the tool is held its own mesh shows and the tray button swaps to its child,
            // the reverse of what OnMouseUp and OpenDrag restore.
            gameObject.GetComponent<MeshRenderer>().enabled = true;
            button.transform.GetChild(0).gameObject.SetActive(true);
            button.GetComponent<MeshRenderer>().enabled = false;
            button.GetComponent<ScaleTo>().enabled = false;
        }
    }
    void OnMouseUp()
    {
        // A release before reaching Pointer snaps the tool back to its rest spot in 0.2 s; after a
        // hit isDrag is true, so the release is ignored and the pass animation runs on.
        if (!isDrag)
        {
            if (!isInternal2)
            {
                iTween.MoveTo(gameObject, iTween.Hash("x", -2.11f, "y", -4.67f, "time", 0.2f));
            }
            else
            {
                iTween.MoveTo(gameObject, iTween.Hash("x", -1.54f, "y", -4.67f, "time", 0.2f));
            }
            
            Pointer.SetActive(false);
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            button.transform.GetChild(0).gameObject.SetActive(false);
            button.GetComponent<MeshRenderer>().enabled = true;
            button.GetComponent<ScaleTo>().enabled = true;
        }
    }
    public void OpenDrag()
    {
        if(!isInternal2)
        {
            iTween.MoveTo(gameObject, iTween.Hash("x", -2.11f, "y", -4.67f, "time", 0.2f));
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash("x", -1.54f, "y", -4.67f, "time", 0.2f));
        }
        Pointer.SetActive(false);
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        button.transform.GetChild(0).gameObject.SetActive(false);
        button.GetComponent<MeshRenderer>().enabled = true;
        button.GetComponent<ScaleTo>().enabled = true;
        // After an even pass the sprite and its child get scale (1,1,1), undoing the (-1,1,1) that
        // onComplete sets after odd passes, so the mirror alternates between consecutive passes.
        if(count==0 || count == 2 || count == 4 || count == 6)
        {
            gameObject.transform.GetComponent<tk2dSprite>().scale= new Vector3(1, 1, 1); 
            gameObject.transform.GetChild(0).GetComponent<tk2dSprite>().scale = new Vector3(1, 1, 1);
        }
        iscollide = false;
        // Moves from an even pass to the following odd pass with the same tool, e.g. 2 becomes 3.
        count++;
    }
    void OnMouseDrag()
    {
        if (isDrag == true)
        {
            return;
        }
        Vector3 mouseScreenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
        // World point under the cursor plus the stored offset keeps the grabbed point under the
        // mouse.
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(mouseScreenPosition) + offset;
        transform.position = worldPosition;
        // Tested on every drag frame; the first overlap with Pointer's box locks the tool and
        // starts the pass for the current count.
        if (gameObject.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
        {
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
            Pointer.SetActive(false);
            iscollide = true;
            isDrag = true;
            if (count == 0)
            {
                // Snapping to Pointer makes the 4.75-unit slide start from the same spot, and the
                // second child of layers moves by the same amount over the same 1.5 s that the
                // Invoke delay waits.
                gameObject.transform.position = Pointer.transform.position;
                iTween.MoveTo(gameObject, iTween.Hash("x", gameObject.transform.position.x + 4.75f, "time", 1.5f, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(layers.transform.GetChild(1).gameObject, iTween.Hash("x", layers.transform.GetChild(1).transform.position.x + 4.75f, "time", 1.5f, "easetype", iTween.EaseType.linear));
                Invoke("OpenDrag", 1.5f);
            }
            // Odd passes slide 4.85 units left with the first child and finish through
            // CallNextTool instead of OpenDrag.
            if (count == 1)
            {
                gameObject.transform.position = Pointer.transform.position;
                iTween.MoveTo(gameObject, iTween.Hash("x", gameObject.transform.position.x - 4.85f, "time", 1.5f, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(layers.transform.GetChild(0).gameObject, iTween.Hash("x", layers.transform.GetChild(0).transform.position.x - 4.85f, "time", 1.5f, "easetype", iTween.EaseType.linear));
                Invoke("CallNextTool", 1.5f);
            }
            if (count == 2)
            {
                gameObject.transform.position = Pointer.transform.position;
                iTween.MoveTo(gameObject, iTween.Hash("x", gameObject.transform.position.x + 4.75f, "time", 1.5f, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(lungs.transform.GetChild(1).gameObject, iTween.Hash("x", lungs.transform.GetChild(1).transform.position.x + 4.75f, "time", 1.5f, "easetype", iTween.EaseType.linear));
                Invoke("OpenDrag", 1.5f);
            }
            if (count == 3)
            {
                gameObject.transform.position = Pointer.transform.position;
                iTween.MoveTo(gameObject, iTween.Hash("x", gameObject.transform.position.x -4.85f, "time", 1.5f, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(lungs.transform.GetChild(0).gameObject, iTween.Hash("x", lungs.transform.GetChild(0).transform.position.x - 4.85f, "time", 1.5f, "easetype", iTween.EaseType.linear));
                Invoke("CallNextTool", 1.5f);
            }
            // From pass 4 on, start points and end x values are fixed world coordinates rather
            // than offsets from Pointer.
            if (count == 4)
            {
                gameObject.transform.position = new Vector3(3.55f, 0f, 0f);
                iTween.MoveTo(gameObject, iTween.Hash("x", 0.1433551, "time", 1.5f, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(lungs.transform.GetChild(1).gameObject, iTween.Hash("x",1.41335f, "time", 1.5f, "easetype", iTween.EaseType.linear));
                Invoke("OpenDrag", 1.5f);
            }
            if (count == 5)
            {
                gameObject.transform.position = new Vector3(-3.29f, 0f, 0f);
                iTween.MoveTo(gameObject, iTween.Hash("x", -1.53f, "time", 1.5f, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(lungs.transform.GetChild(0).gameObject, iTween.Hash("x", -2.22f, "time", 1.5f, "easetype", iTween.EaseType.linear));
                Invoke("CallNextTool", 1.5f);
            }
            if (count == 6)
            {
                gameObject.transform.position = new Vector3(3.55f, 0f, 0f);
                iTween.MoveTo(gameObject, iTween.Hash("x", -0.78, "time", 1.5f, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(layers.transform.GetChild(1).gameObject, iTween.Hash("x", 2.46f, "time", 1.5f, "easetype", iTween.EaseType.linear));
                Invoke("OpenDrag", 1.5f);
            }
            if (count == 7)
            {
                gameObject.transform.position = new Vector3(-3.29f, 0f, 0f);
                iTween.MoveTo(gameObject, iTween.Hash("x", -0.78, "time", 1.5f, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(layers.transform.GetChild(0).gameObject, iTween.Hash("x",-3.19f , "time", 1.5f, "easetype", iTween.EaseType.linear));
                Invoke("CallNextTool", 1.5f);
            }

        }
    }
    /// <summary>
    /// Ends an odd pass: toggling StarParticles off then on restarts it, the tool returns to its
    /// rest spot, and onComplete is deferred through Invoke.
    /// </summary>
    public void CallNextTool()
    {
        StarParticles.SetActive(false);
        StarParticles.SetActive(true);
        if (!isInternal2)
        {
            iTween.MoveTo(gameObject, iTween.Hash("x", -2.11f, "y", -4.67f, "time", 0.2f));
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash("x", -1.54f, "y", -4.67f, "time", 0.2f));
        }        
        Pointer.SetActive(false);
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        button.transform.GetChild(0).gameObject.SetActive(false);
        button.GetComponent<MeshRenderer>().enabled = true;
        Invoke("onComplete", 0f);
    }
    private void onComplete()
    {
        // count is still the odd pass number here, so one of the branches 1, 3, 5 or 7 runs before
        // count is raised.
        if (count==1)
        {
            
            // iscollide is cleared here because OpenDrag is not part of this path; after pass 1
            // the cutter appears and its button starts its ScaleTo.
            iscollide = false;
            CutterButton.GetComponent<ScaleTo>().enabled = true;
            Cutter.SetActive(true);
        }
        if (count==3)
        {
            iscollide = false;
            ScissorButton.GetComponent<ScaleTo>().enabled = true;
            Scissor.SetActive(true);
        }
        if(count==5)
        {
            iscollide = false;
            // After pass 5 the ribs tray and rib slide to x -2 over 1 s.
            iTween.MoveTo(ribstray, iTween.Hash("x", -2f, "time", 1f, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(rib, iTween.Hash("x", -2f, "time", 1f, "easetype", iTween.EaseType.linear));
        }
        if(count==7)
        {
            // Pass 7 is the last: iscollide stays true, the clock moves to x 15, its Timer is told
            // to stop, balloons appear and NextButton slides to x 2.52.
            Clock.transform.position = new Vector3(15f, 0f, 0);
            Clock.transform.GetChild(0).GetComponent<Timer>().stop = true;
            Baloons.SetActive(true);
            iTween.MoveTo(NextButton, iTween.Hash("x", 2.52f, "time", 1f, "easetype", iTween.EaseType.linear));
        }
        gameObject.transform.GetComponent<tk2dSprite>().scale = new Vector3(-1, 1 ,1);
        gameObject.transform.GetChild(0).GetComponent<tk2dSprite>().scale = new Vector3(-1, 1, 1);
        // count now holds the next even pass, e.g. 2 after pass 1, and deactivating the object
        // ends its mouse input.
        count++;
        gameObject.SetActive(false);
    }
}
