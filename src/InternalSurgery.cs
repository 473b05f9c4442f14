/*
 * Shows the clock only in expert mode. Next disables its own button, raises saved GameLevel to at
 * least 3, advances NextLevel and returns to level selection.
 */
using UnityEngine;

public class InternalSurgery : MonoBehaviour
{
	public GameObject Clock;
	void Awake()
	{
		DMAD.Instance.LogEvent ("InternalSurgery");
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
		// Only raises the saved value; a higher one is left alone.
		if (PlayerPrefs.GetInt ("GameLevel") < 3) {
			PlayerPrefs.SetInt ("GameLevel", 3);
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
