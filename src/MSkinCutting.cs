/*
 * Logs the skin-cutting scene and shows the clock only in expert mode. Next disables its button,
 * raises saved GameLevel to at least 7, advances NextLevel and returns to level selection.
 */
using UnityEngine;

public class MSkinCutting : MonoBehaviour
{
	public GameObject Clock;
	void Awake()
	{
		DMAD.Instance.LogEvent ("SkinCuttingScene");
		if (GameManager.Instance.isExpert)
			Clock.SetActive (true);
		else
			Clock.SetActive (false);
	}

	void Start ()
	{
	
	}
	
	public void onNextClick (GameObject MyButton)
	{
		MyButton.GetComponent<tk2dButton> ().enabled = false;
		if (PlayerPrefs.GetInt ("GameLevel") < 7) {
			PlayerPrefs.SetInt ("GameLevel", 7);
		}
		GameManager.Instance.NextLevel = GameManager.Instance.NextLevel + 1;
		GameManager.Instance.isFirstTime = true;
		GameManager.Instance.isFromLast = true;
		Application.LoadLevel ("LevelSelection");
	}
	
	public void onBackClick ()
	{
		Application.LoadLevel ("LevelSelection");
	}
}
