/*
 * Keeps its game object shown for three seconds after Start, then deactivates it.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		Invoke ("ShowAd", 0.5f);
		Invoke ("SetLoadingFalse", 3.0f);
	}

	public void ShowAd ()
	{
	}
	
	public void SetLoadingFalse ()
	{
		this.gameObject.SetActive (false);
	}
}
