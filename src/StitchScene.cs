/*
 * Clicking a clip slides it off to x -10. The first click enables every clip button and its
 * highlight, and the fourth click starts the tool particles and brings the needle in.
 */
using UnityEngine;

public class StitchScene : MonoBehaviour {

    int count = 0;
    public GameObject Clips;
    public GameObject Needle;
    public GameObject ToolParticles;
    void Start () {
        DMAD.Instance.LogEvent("StitchScene");
	}
    public void onClipClick(GameObject Clip)
    {
        if(count==0)
        {
            for(int a=0;a<Clips.transform.childCount;a++)
            {
                Clips.transform.GetChild(a).GetComponent<tk2dButton>().enabled=true;
                Clips.transform.GetChild(a).transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        // Each clip disables itself once clicked, so four clicks mean four different clips.
        Clip.GetComponent<tk2dButton>().enabled = false;
        Clip.transform.GetChild(0).gameObject.SetActive(false);
        iTween.MoveTo(Clip, iTween.Hash("x", (-10f), "time", 1f, "easetype", iTween.EaseType.linear));
        count++;
        // count is never reset, so the needle slides in only on the fourth click.
        if (count == 4)
        {
            ToolParticles.SetActive(true);
            iTween.MoveTo(Needle, iTween.Hash("x",0f, "time", 1f, "easetype", iTween.EaseType.linear));
        }
       
    }
    public void onBackClick()
    {
        Application.LoadLevel("Operation");
    }
    public void onNextClick()
    {
        Application.LoadLevel("LastScene");
    }
	// Update is called once per frame
	void Update () {
	
	}
}
