/*
 * Logs the skin cutting scene and shows the clock only in expert mode. Next raises the saved
 * GameLevel to at least 2, advances NextLevel and returns to level selection.
 */
using UnityEngine;

public class SkinCutting : MonoBehaviour {

	public GameObject Clock;
	void Awake () {
        DMAD.Instance.LogEvent("SkinCuttingScene");
        if (GameManager.Instance.isExpert)
        {
            Clock.SetActive(true);
        }
        else
        {
            Clock.SetActive(false);
        }
	}
	void Start () {
	
	}
    public void onNextClick(GameObject MyButton)
    {
        MyButton.GetComponent<tk2dButton>().enabled = false;
        // GameLevel is only raised, so a player already past 2 keeps their progress.
        if (PlayerPrefs.GetInt("GameLevel") < 2)
            PlayerPrefs.SetInt("GameLevel", 2);

        GameManager.Instance.NextLevel = GameManager.Instance.NextLevel + 1;
        GameManager.Instance.isFirstTime = true;
        GameManager.Instance.isFromLast = true;
        Application.LoadLevel("LevelSelection");
    }
    public void onBackClick()
    {
        Application.LoadLevel("LevelSelection");
    }
}
