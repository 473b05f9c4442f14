/*
 * Drives a stitching scene. It logs the scene, shows the clock only in expert mode, and then leads
 * the player through retracters named "0" to "3" with a pointer. The last retracter starts the
 * wound animation and slides the tool buttons in. Next resets the level counters, marks the game
 * complete and returns to level selection.
 */
using UnityEngine;

public class MStitchingScene : MonoBehaviour
{

    public GameObject Retracters;
    public GameObject pointer;
    public GameObject woundanim;
    public GameObject Pin;
    public GameObject pinbutton;
    public GameObject Buttons;
    public GameObject Clock;
    void Awake()
    {
        DMAD.Instance.LogEvent("MaleStitchingScene");
        if (GameManager.Instance.isExpert)
        {
            Clock.SetActive(true);
        }
        else
        {
            Clock.SetActive(false);
        }
    }
    // Use this for initialization
    void Start()
    {
        pointer.SetActive(true);
    }
    public void onNextClick(GameObject MyButton)
    {
        // Disabling the clicked button keeps a second tap from loading the scene again.
        MyButton.GetComponent<tk2dButton>().enabled = false;
        PlayerPrefs.SetInt("isGameComplete", 1);
        GameManager.Instance.CurrentLevel = 0;
        GameManager.Instance.NextLevel = 0;
        GameManager.Instance.isFirstTime = true;
        GameManager.Instance.isFromLast = true;
        GameManager.Instance.isCP = true;
        Application.LoadLevel("LevelSelection");
    }
    public void onBackClick()
    {
        Application.LoadLevel("LevelSelection");
    }
    public void OnRetracterClick(GameObject Ret)
    {
        // Retracters "0" and "2" slide right and pass the pointer and enabled button to the child
        // at index name+1, so "0" leads to child 1 and "2" to child 3.
        if (Ret.name == "0" || Ret.name == "2")
        {
            iTween.MoveTo(Ret, iTween.Hash("x", 9f, "time", 1f, "easetype", iTween.EaseType.linear));
            // int.Parse needs a numeric name; this branch only runs for "0" or "2".
            int count = int.Parse(Ret.name);
            pointer.transform.position = Retracters.transform.GetChild(count + 1).transform.position;
            Retracters.transform.GetChild(count + 1).GetComponent<tk2dButton>().enabled = true;
        }
        else
        {
            // "3" ends the sequence. Any other name, such as "1", points to child 2. Both slide
            // left.
            if (Ret.name == "3")
            {
                pointer.SetActive(false);
                Pin.SetActive(true);
                pinbutton.GetComponent<ScaleTo>().enabled = true;
                woundanim.GetComponent<Animator>().enabled = true;
                woundanim.GetComponent<AudioSource>().enabled = true;
                iTween.MoveTo(Buttons, iTween.Hash("y", 0f, "time", 0.5f, "easetype", iTween.EaseType.linear));
            }
            else
            {
                pointer.transform.position = Retracters.transform.GetChild(2).transform.position;
                Retracters.transform.GetChild(2).GetComponent<tk2dButton>().enabled = true;
            }
            iTween.MoveTo(Ret, iTween.Hash("x", -9f, "time", 1f, "easetype", iTween.EaseType.linear));
        }

    }
}
