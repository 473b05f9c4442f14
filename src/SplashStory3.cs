/*
 * Logs the scene, then zooms twice as fast as the other splash scenes, at 0.0004 per frame up to
 * 1.08. From 1.0 that is also about 200 frames before the next build index loads.
 */
using UnityEngine;

public class SplashStory3 : MonoBehaviour {
	
	public GameObject mycam;
	public GameObject Dog;
	public GameObject Charac;
	private bool isZoom;
	
	// Use this for initialization
	void Start ()
	{
		DMAD.Instance.LogEvent("SplashStory");
		
		isZoom = true;
	}
	
	public void NextButton()
	{
		Application.LoadLevel(Application.loadedLevel + 1);
	}
	
	public void BackButton()
	{
		Application.LoadLevel(Application.loadedLevel-1);
	}
	
	void Update () 
	{
		if(isZoom)
		{
			mycam.GetComponent<tk2dCamera>().ZoomFactor += 0.0004f;
			
			if(mycam.GetComponent<tk2dCamera>().ZoomFactor >= 1.08f)
			{
				Application.LoadLevel(Application.loadedLevel + 1);
				isZoom = false;
			}
		}
	}
}
