/*
 * Logs a selection event on start and loads the scene named after the clicked button's object.
 */
using UnityEngine;

public class CharacterSelection : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		DMAD.Instance.LogEvent ("character_selection");
	}

	public void onButtonClick (GameObject Level)
	{
		Application.LoadLevel (Level.name);
	}
	
}
