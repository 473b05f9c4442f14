/*
 * Logs the scene and slides Dog to x 2.79 over 2 s. Meanwhile the camera zooms by 0.0002 per
 * frame, and the next build index loads at ZoomFactor 1.04, about 200 frames from 1.0. The buttons
 * step one build index forward or back.
 */
using UnityEngine;

public class SplashStory2 : MonoBehaviour {
	
	public GameObject mycam;
	public GameObject Dog;
	public GameObject Charac;
	private bool isZoom;
	
	// Use this for initialization
	void Start ()
	{
		DMAD.Instance.LogEvent("SplashStory");
		
		iTween.MoveTo(Dog, iTween.Hash("x", 2.79f, "time", 2, "easetype", iTween.EaseType.linear));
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
