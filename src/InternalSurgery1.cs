/*
 * Drives the retractor step: clicking retractor "0" slides it left and enables the second
 * retractor, while clicking any other slides it right, starts the skin-closing animation and sound
 * and brings the needle in. Next saves progress of at least 4 and returns to level selection.
 */
using UnityEngine;

public class InternalSurgery1 : MonoBehaviour
{
	
	public GameObject pointer,Retracters,SkinClosing,Needle,Clock;
	
	// Use this for initialization
	void Awake()
	{
		DMAD.Instance.LogEvent ("InternalSurgery1");
		if (GameManager.Instance.isExpert)
			Clock.SetActive (true);
		else
			Clock.SetActive (false);
	}

	void Start ()
	{
		
	}
	public void onRetracterClick (GameObject obj)
	{
		// Branches on the object's name: "0" is the first retractor, and every other name takes
		// the closing branch.
		if (obj.name == "0") {
			iTween.MoveTo (obj, iTween.Hash ("x", -8f, "time", 1f, "easetype", iTween.EaseType.linear));
			pointer.transform.position = new Vector3 (0.6f, 0.41f, 0f);
			Retracters.transform.GetChild (1).GetComponent<tk2dButton> ().enabled = true;
		} else {
			iTween.MoveTo (obj, iTween.Hash ("x", 8f, "time", 1f, "easetype", iTween.EaseType.linear));
			pointer.SetActive (false);
			SkinClosing.GetComponent<Animator> ().enabled = true;
			SkinClosing.GetComponent<AudioSource> ().enabled = true;
			iTween.MoveTo (Needle, iTween.Hash ("x", 0f, "time", 1f, "easetype", iTween.EaseType.linear));
		}
	}

	public void onNextClick (GameObject MyButton)
	{
		// Disabling the button first keeps a second click from advancing NextLevel twice.
		MyButton.GetComponent<tk2dButton> ().enabled = false;
		if (PlayerPrefs.GetInt ("GameLevel") < 4) {
			PlayerPrefs.SetInt ("GameLevel", 4);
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
