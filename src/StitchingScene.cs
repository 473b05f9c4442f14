/*
 * Drives the stitching scene. It logs the scene, shows the clock only in expert mode, and leads
 * the player through retracters named "0" to "3" with a pointer. After "3" it starts the wound
 * animation and raises the tool buttons to y 0. Next unlocks expert mode, raises saved progress
 * and returns to level selection.
 */
using UnityEngine;

public class StitchingScene : MonoBehaviour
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
        DMAD.Instance.LogEvent("StitchingScene");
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
	void Start () {
        pointer.SetActive(true);
	}
    public void onNextClick(GameObject MyButton)
    {
        // Disabling the clicked button keeps a second tap from loading the scene again.
        MyButton.GetComponent<tk2dButton>().enabled = false;
        // GameLevel is only raised, to 5 at most here, and the isExpert pref is stored as 1.
        if (PlayerPrefs.GetInt("GameLevel") < 5)
            PlayerPrefs.SetInt("GameLevel", 5);

        PlayerPrefs.SetInt("isExpert", 1);

        GameManager.Instance.NextLevel = GameManager.Instance.NextLevel + 1;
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
        // "0" and "2" slide right and pass the pointer and enabled button to child name+1, so "0"
        // leads to child 1 and "2" to child 3.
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
