using UnityEngine;
using UnityEngine.SceneManagement;
public class AmbulanceMain : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Logs an event named Ambulance_main each time this scene starts.
		DMAD.Instance.LogEvent ("Ambulance_main");
	}

	// Update is called once per frame
	void Update () {

	}
	public void onNextClick(){
		SceneManager.LoadScene ("SurgerySelection");
	}
}
