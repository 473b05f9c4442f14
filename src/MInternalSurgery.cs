/*
 * Shows Clock only in expert mode. onNextClick records progress, sets flags on GameManager and
 * returns to LevelSelection.
 */
using UnityEngine;

public class MInternalSurgery : MonoBehaviour
{
	public GameObject Clock;

	// Use this for initialization
	void Awake ()
	{
		DMAD.Instance.LogEvent("MaleInternalSurgery");
		if(GameManager.Instance.isExpert)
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
	
	public void onNextClick (GameObject MyButton)
	{
		MyButton.GetComponent<tk2dButton> ().enabled = false;
		// Saved GameLevel only rises. A stored 5 becomes 8, and a stored 10 stays 10.
		if(PlayerPrefs.GetInt("GameLevel")<8)
			PlayerPrefs.SetInt("GameLevel",8);
		// NextLevel is kept in GameManager only, so it is not saved between runs.
		GameManager.Instance.NextLevel = GameManager.Instance.NextLevel+1;

		GameManager.Instance.isFirstTime = true;
		GameManager.Instance.isFromLast = true;
		Application.LoadLevel ("LevelSelection");
	}
	
	public void onBackClick ()
	{	
		Application.LoadLevel ("LevelSelection");
	}
}
