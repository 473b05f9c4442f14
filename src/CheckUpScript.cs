/*
 * Sets up the check-up scene: logs an event, shows the clock only in expert mode, strips the
 * colliders from the first two masks and shows the chosen character. Next raises the saved
 * GameLevel according to the character, advances NextLevel and returns to level selection.
 */
using UnityEngine;

public class CheckUpScript : MonoBehaviour
{
	public GameObject Masks;
	public GameObject Characters;
	public GameObject Clock;
	void Awake()
	{
		DMAD.Instance.LogEvent ("CheckUpScene");
		if (GameManager.Instance.isExpert) {
			Invoke("ShowClock",0f);
		}
	}

	public void ShowClock(){
		Clock.SetActive (true);
	}

	void Start ()
	{
		Destroy (Masks.transform.GetChild (0).GetComponent<BoxCollider> ());
		Destroy (Masks.transform.GetChild (1).GetComponent<BoxCollider> ());
		// characterID is used directly as a child index, so it must be below the number of
		// children under Characters.
		Characters.transform.GetChild (GameManager.Instance.characterID).gameObject.SetActive (true);
	}

	public void onNextClick (GameObject MyButton)
	{
		MyButton.GetComponent<tk2dButton> ().enabled = false;
		// Character 0 raises the floor to 1 and any other character raises it to 6; a higher saved
		// value is kept.
		if(GameManager.Instance.characterID==0){
			if (PlayerPrefs.GetInt ("GameLevel") < 1) {
				PlayerPrefs.SetInt ("GameLevel", 1);
			}
				}
		else
		{
			if (PlayerPrefs.GetInt ("GameLevel") < 6) {
				PlayerPrefs.SetInt ("GameLevel", 6);
			}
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
