/*
 * Logs the scene, then zooms the camera by 0.0002 per frame and loads the next build index once
 * ZoomFactor reaches 1.04. From 1.0 that takes about 200 frames, so the timing depends on frame
 * rate.
 */
using UnityEngine;

public class SplashStory : MonoBehaviour {

	public GameObject mycam;
	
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
			mycam.GetComponent<tk2dCamera>().ZoomFactor += 0.0002f;
			
			if(mycam.GetComponent<tk2dCamera>().ZoomFactor >= 1.04f)
			{
				Application.LoadLevel(Application.loadedLevel + 1);
				isZoom = false;
			}
		}
	}
}
