/*
 * Shows the clock only in expert mode, checking three seconds after start while the loading screen
 * is active and after 0.01 seconds otherwise.
 */
using UnityEngine;

public class ClockWait : MonoBehaviour {

    public GameObject Clock;
    public GameObject Loading;
	// Use this for initialization
	void Start () {
        if (Loading.activeSelf)
            Invoke("ShowClock", 3f);
        else
            Invoke("ShowClock", 0.01f);
	}
    public void ShowClock()
    {
        if (GameManager.Instance.isExpert)
        {
            Clock.SetActive(true);
        }
        else
        {
            Clock.SetActive(false);
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
