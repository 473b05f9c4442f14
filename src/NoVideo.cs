using UnityEngine;

public class NoVideo : MonoBehaviour {

	// Use this for initialization
	public NoVideo () {}
	void Start () {
	}

	/// <summary>
	/// Moves the panel off screen to x 7.5. Outside the level map it reopens the replay popup.
	/// </summary>
	public void onCrossClick(){
		this.gameObject.transform.position = new Vector3 (7.5f, 0f, -2f);
		if (Application.loadedLevelName != "LevelSelection") {
			GameObject.Find ("ReplayPopUp").transform.GetChild (0).gameObject.SetActive (true);
		}
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
