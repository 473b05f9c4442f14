using UnityEngine;

/// <summary>
/// Expert countdown on the clock's child 0. A finished step sets stop; at zero the replay pop-up
/// opens and the count ends.
/// </summary>
public class Timer : MonoBehaviour {

	public float time = 60f;
	public bool stop;

	void Update () {
		if (stop || time <= 0f)
			return;
		time -= Time.deltaTime;
		if (time <= 0f) {
			time = 0f;
			GameObject.Find ("ReplayPopUp").transform.GetChild (0).gameObject.SetActive (true);
		}
	}
}
