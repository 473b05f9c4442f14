/*
 * Runs a drag-and-drop stethoscope step: pressing this object scales it up, shows the StethoPoint
 * target and swaps its visibility with button. Dragging moves it with the cursor, and when its
 * BoxCollider overlaps StethoPoint's, it snaps there, slides StethoMachine in and schedules
 * ScaleHeart 0.8 s later. ScaleHeart plays audio on the machine's first child and pulses it, then
 * OnComplete, 5 s later, plays StarParticle, moves the machine out, activates BPMachine and hides
 * this object via onDone. Releasing before reaching the target resets the tool to its rest spot.
 */
using UnityEngine;

public class StethoScript : MonoBehaviour
{
    public GameObject BPMachine, StethoMachine, StethoPoint;

    Vector3 ScreenPoint;
    Vector3 Offset;
    public GameObject button, nextButton, Buttons, StarParticle;
    /// <summary>
    /// Set on the first overlap; from then on OnMouseDown and OnMouseUp do nothing, so releasing
    /// the drag that reached the target does not undo the snap.
    /// </summary>
    bool IsDone = false;
    /// <summary>
    /// Once true, OnMouseDrag returns at its start, so the snapped position is not overwritten by
    /// further mouse movement.
    /// </summary>
    bool isDragging = false;
  

    // Start is called before the first frame update
    void Start() { 
    }

    // Update is called once per frame
    void Update()
    {
      
    }

    void OnMouseDown()
    {
        if (!IsDone)
            {

                iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "easetype", iTween.EaseType.linear));

            StethoPoint.SetActive(true);
            StethoPoint.transform.position = new Vector3(0.41f, -0.99f, 0f);

            ScreenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // Keeps the grab point under the cursor while dragging instead of jumping the object's
            // centre to it.
            Offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

            button.transform.GetChild(0).gameObject.SetActive(true);
            button.GetComponent<MeshRenderer>().enabled = false;
            gameObject.GetComponent<MeshRenderer>().enabled = true;
            button.GetComponent<ScaleTo>().enabled = false;
        }

    }

    void OnMouseUp()
    {
        if (!IsDone)
        {
            StethoPoint.SetActive(false);
            // A release before reaching the target shrinks the tool back to 0.9 and returns it to
            // its rest position.
            iTween.ScaleTo(gameObject, iTween.Hash("x", 0.9f, "y", 0.9f, "time", 0.5f, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(gameObject, new Vector3(-0.2f, -3.78f, 0f), 0.2f);
     
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            button.transform.GetChild(0).gameObject.SetActive(false);
            button.GetComponent<MeshRenderer>().enabled = true;
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            button.GetComponent<ScaleTo>().enabled = true;
        

        }
    }

    void OnMouseDrag()
    {
        if(isDragging)
        return;
        Vector3 CurrentPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 CurrentPosition = Camera.main.ScreenToWorldPoint(CurrentPos) + Offset;
        transform.position = CurrentPosition;
        
        // Checked on every drag frame against world-space bounds; the first overlap completes the
        // step.
        if (gameObject.GetComponent<BoxCollider>().bounds.Intersects(StethoPoint.GetComponent<BoxCollider>().bounds))
        {
            IsDone = true;
            isDragging=true;

            iTween.MoveTo(StethoMachine, iTween.Hash("x", 2.13f, "time", 0.8f, "easetype", iTween.EaseType.linear));
         
            gameObject.transform.position = StethoPoint.transform.position;
            StethoPoint.SetActive(false);
            // The 0.8 s delay matches the machine's slide-in time.
            Invoke("ScaleHeart", 0.8f);
        }

    }


    public void ScaleHeart()
    {
        StethoMachine.transform.GetChild(0).gameObject.GetComponent<AudioSource>().enabled = true;
        // pingPong makes the scale swing back and forth repeatedly; the audio is turned off 5 s
        // later in OnComplete.
        iTween.ScaleTo(StethoMachine.transform.GetChild(0).gameObject, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.5f, "easetype",
                iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));

        Invoke("OnComplete", 5f);
    }

    public void OnComplete()
    {
        StethoMachine.transform.GetChild(0).gameObject.GetComponent<AudioSource>().enabled = false;
        // Deactivating and then activating the particle object re-enables it, so its effect can
        // restart on each completion.
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);
        iTween.MoveTo(StethoMachine, iTween.Hash("x", 8f, "time", 0.8f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(gameObject, new Vector3(-4.14f, -2.95f, 0f), 0.2f);


        button.transform.GetChild(0).gameObject.SetActive(false);
        button.GetComponent<MeshRenderer>().enabled = true;
        nextButton.GetComponent<ScaleTo>().enabled = true;
        gameObject.transform.position = new Vector3(-8f, -2.6f, 0f);
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        BPMachine.SetActive(true);
        // Hides this object half a second after the hand-off to BPMachine.
        Invoke("onDone", 0.5f);

    }

    public void onDone()
    {
        gameObject.SetActive(false);
    }
}
