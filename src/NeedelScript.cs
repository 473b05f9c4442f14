/*
 * Runs a drag-to-staple tool over a series of wound points. Pressing shows the NeedelPoint target,
 * below Cut or on the next WoundS child in internal mode. Dragging onto the target plays the
 * stapler animation, and RotateObject and onComplete then advance the wound one and 1.25 seconds
 * later. When count reaches the last WoundS child index, the tool hides, stars play and the
 * bandage appears. Otherwise the tool returns to its rest spot for the next stitch.
 */
using UnityEngine;

public class NeedelScript : MonoBehaviour
{
    public GameObject StarParticles;
    public GameObject Bandage;

    public GameObject NeedelPoint;
    public GameObject steplerAnim;
    public GameObject WoundS;
    public GameObject Cut;
    public GameObject button;
    public GameObject nextButton;
    /// <summary>
    /// stitchcount is the index of the WoundS child now shown; RotateObject advances it by one per
    /// stitch.
    /// </summary>
    int stitchcount = 0;
    /// <summary>
    /// mycount picks the internal target child at mycount+1 and is advanced only when more stitches
    /// remain.
    /// </summary>
    int mycount = 0;
    Vector3 ScreenPoint;
    Vector3 Offset;
    public bool isInternal;
    /// <summary>
    /// count is the number of stitches done. With 8 WoundS children, the tool finishes after the
    /// seventh stitch, when count is 7.
    /// </summary>
    public int count = 0;
    /// <summary>
    /// IsDone is set on a hit and cleared in onComplete, so presses and releases during a stitch
    /// are ignored.
    /// </summary>
    bool IsDone;
    bool isDragging;
    int WoundCount=1;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnMouseDown()
    {
        if (IsDone == false)
        {

            if (isInternal == false)
            {
                // Externally the target starts at Cut only for the first stitch; later stitches
                // reuse the position lowered one unit after each hit.
                if (stitchcount == 0)
                    NeedelPoint.transform.position = Cut.transform.position;
                gameObject.transform.localScale = new Vector3(1,1,1);
            }
            else if (isInternal == true)
            {
                Debug.Log(mycount);
                NeedelPoint.transform.position = WoundS.transform.GetChild(mycount + 1).transform.position;
                // For mycount 2 to 5 the tool is mirrored in x; for example, mycount 3 targets
                // child 4 mirrored.
                if (mycount > 1 && mycount < 6)
                {
                    gameObject.transform.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    gameObject.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            NeedelPoint.SetActive(true);
            WoundS.SetActive(true);
            IsDone = false;
            // Clearing isDragging lets OnMouseDrag move the tool again.
            isDragging = false;
            ScreenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            Offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            gameObject.GetComponent<MeshRenderer>().enabled = true;
            button.transform.GetChild(0).gameObject.SetActive(true);
            button.GetComponent<MeshRenderer>().enabled = false;
            button.GetComponent<ScaleTo>().enabled = false;
        }
    }
    void OnMouseUp()
    {
        if (IsDone == false)
        {
            NeedelPoint.SetActive(false);
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            if (isInternal == true)
            {
                // Rest spots differ by mode: (1.48, -3.85) internally and (-1.87, -4) externally.
                gameObject.transform.position = new Vector3(1.48f, -3.85f, 0f);
            }
            else
            {
                gameObject.transform.position = new Vector3(-1.87f, -4f, 0f);
            }
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            button.transform.GetChild(0).gameObject.SetActive(false);
            button.GetComponent<MeshRenderer>().enabled = true;
            button.GetComponent<ScaleTo>().enabled = true;
        }
    }
    void OnMouseDrag()
    {
        if (isDragging == true)
            return;
        Vector3 cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);

        Vector3 cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint) + Offset;

        transform.position = cursorPosition;
        // A hit also needs the target's collider enabled.
        if (GetComponent<BoxCollider>().bounds.Intersects(NeedelPoint.GetComponent<BoxCollider>().bounds) && NeedelPoint.GetComponent<BoxCollider>().enabled == true)
        {
            GetComponent<AudioSource>().enabled = true;
            GetComponent<MeshRenderer>().enabled = false;
            if (isInternal == true)
            {
                // The stapler pose depends on count: for 2 to 5 it is mirrored one unit left of
                // the target, for 6 it goes to a fixed point, and otherwise it sits one unit right
                // of the target.
                if (count > 1 && count < 6)
                {

                    steplerAnim.transform.localScale = new Vector3(-1, 1, 1);
                    steplerAnim.transform.localRotation = Quaternion.Euler(0, 0, 400);
                    steplerAnim.transform.position = new Vector3(NeedelPoint.transform.position.x - 1, NeedelPoint.transform.position.y);
                }
                else if (count == 6)
                {
                    steplerAnim.transform.localScale = new Vector3(1, 1, 1);
                    steplerAnim.transform.localRotation = Quaternion.Euler(0, 0, 271.2f);
                    steplerAnim.transform.position = new Vector3(-0.37f, 2.82f, 0);
                }
                else
                {
                    steplerAnim.transform.localScale = new Vector3(1, 1, 1);
                    steplerAnim.transform.localRotation = Quaternion.Euler(0, 0, 323.59f);
                    steplerAnim.transform.position = new Vector3(NeedelPoint.transform.position.x + 1, NeedelPoint.transform.position.y);
                }
            }
            steplerAnim.SetActive(true);
            IsDone = true;
            isDragging = true;
            // External stitches lower the target one unit, so the next stitch lands below the
            // last.
            if (isInternal==false)
            NeedelPoint.transform.position = new Vector3(NeedelPoint.transform.position.x, NeedelPoint.transform.position.y-1);
            NeedelPoint.SetActive(false);
            // RotateObject runs one second after the hit, leaving time for the stapler animation.
            Invoke("RotateObject", 1.0f);
        }
    }
    public void RotateObject()
    {
        if (isInternal == false)
        {
            // Externally the previous wound child is hidden, so only one stays visible; internally
            // earlier children stay on.
            WoundS.transform.GetChild(stitchcount).gameObject.SetActive(false);
        }
        stitchcount++;
        count++;

        // WoundS must have more than stitchcount children here.
        WoundS.transform.GetChild(stitchcount).gameObject.SetActive(true);
        Invoke("onComplete", 0.25f);
    }
    public void onComplete()
    {

        Cut.SetActive(false);
        GetComponent<AudioSource>().enabled = false;
        // For example, with 5 children the tool finishes after the fourth stitch.
        if (count == WoundS.transform.childCount - 1)
        {
            steplerAnim.SetActive(false);
            StarParticles.SetActive(false);
            StarParticles.SetActive(true);
            // Deactivating the tool ends its mouse input; IsDone stays true.
            gameObject.SetActive(false);
            Bandage.SetActive(true);
            button.transform.GetChild(0).gameObject.SetActive(false);
            button.GetComponent<MeshRenderer>().enabled = true;
            if (isInternal)
                Invoke("NextTool", 1.0f);
            nextButton.GetComponent<ScaleTo>().enabled = true;
        }
        else
        {
            mycount++;
            if (isInternal == false)
                steplerAnim.transform.position = new Vector3(steplerAnim.transform.position.x, NeedelPoint.transform.position.y-0.001f, 0);
            steplerAnim.SetActive(false);
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            if (isInternal == true)
            {
                gameObject.transform.position = new Vector3(1.48f, -3.85f, 0f);
            }
            else
            {
                gameObject.transform.position = new Vector3(-1.87f, -4f, 0f);
            }
            IsDone = false;
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            button.transform.GetChild(0).gameObject.SetActive(false);
            button.GetComponent<MeshRenderer>().enabled = true;
            button.GetComponent<ScaleTo>().enabled = true;
        }
    }
    public void NextTool()
    {
    }
}
