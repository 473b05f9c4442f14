/*
 * Skips straight to build-index scene 1 when the "Accepted" preference is already 1. Otherwise it
 * waits for AcceptPolicy, which stores that flag and loads the same scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class PrivacyPolicyScript : MonoBehaviour {
	public GameObject Panel;
	// Use this for initialization
	void Awake() {
		if (PlayerPrefs.GetInt ("Accepted") == 1) {
			Panel.SetActive (false);
			SceneManager.LoadScene (1);
		}

	}
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void AcceptPolicy(){
		PlayerPrefs.SetInt ("Accepted", 1);
		SceneManager.LoadScene (1);
	}
	public void readMore(){
		Application.OpenURL ("http://www.studio.example/privacy-policy/");
	}
}
